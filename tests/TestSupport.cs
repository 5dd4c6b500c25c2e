using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LaunchAppletEXE;
using Pelrevan.FCStepper;

// The simulated controllers and the windows are shared by the whole process: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program's forms as a user would: reaches their private controls and handlers, lets
/// their message loop run, and answers the message boxes they raise.
/// </summary>
static class Ui
{
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	static MemberInfo Find(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			MemberInfo m = (MemberInfo)t.GetField(name, All) ?? t.GetProperty(name, All);
			if (m != null) return m;
		}
		throw new MissingMemberException(name);
	}

	/// <summary>A field or property, private ones included, of the object or its bases.</summary>
	public static T Get<T>(object o, string name)
	{
		MemberInfo m = Find(o.GetType(), name);
		return (T)(m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o));
	}

	/// <summary>Calls a method, private ones included; handlers get (null, EventArgs.Empty) when no argument is given.</summary>
	public static object Call(object o, string name, params object[] args)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.DeclaringType == t
				&& (x.GetParameters().Length == args.Length || args.Length == 0 && x.GetParameters().Length == 2));
			if (m == null) continue;
			if (args.Length == 0 && m.GetParameters().Length == 2) args = new object[] { null, EventArgs.Empty };
			try { return m.Invoke(o, args); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		throw new MissingMethodException(name);
	}

	/// <summary>Runs the message loop until the condition holds; false when it timed out.</summary>
	public static bool Pump(Func<bool> until, int milliseconds = 10000)
	{
		DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
		while (!until())
		{
			if (DateTime.Now > end) return false;
			Application.DoEvents();
			Thread.Sleep(20);
		}
		return true;
	}

	/// <summary>Lets the message loop run for a while.</summary>
	public static void Wait(int milliseconds)
	{
		Pump(() => false, milliseconds);
	}

	/// <summary>
	/// Runs the action and closes every modal window it opens (message boxes) with the given
	/// result; returns their texts, caption and message.
	/// </summary>
	public static List<string> Answering(Action action, DialogResult result = DialogResult.OK)
	{
		var before = Application.OpenForms.Cast<Form>().ToList();
		var texts = new List<string>();
		var timer = new System.Windows.Forms.Timer { Interval = 200 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !before.Contains(f)).ToArray())
			{
				texts.Add(f.Text + ": " + string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text)) + MessageOf(f));
				f.DialogResult = result;
				f.Close();
			}
		};
		timer.Start();
		try { action(); }
		finally { timer.Stop(); timer.Dispose(); }
		return texts;
	}

	// Mono draws a message box's text itself rather than in a Label.
	static string MessageOf(Form f)
	{
		FieldInfo m = f.GetType().GetField("msgbox_text", All);
		return m == null ? "" : " " + m.GetValue(f);
	}

	/// <summary>The rows (attributes and leaf elements) that an XmlGrid shows, by label.</summary>
	public static Dictionary<string, GridItem> Rows(XmlViewer.XmlGrid grid)
	{
		GridItem root = grid.Controls.OfType<PropertyGrid>().Single().SelectedGridItem;
		while (root.Parent != null) root = root.Parent;
		return Descendants(root).Where(r => r.PropertyDescriptor != null).ToDictionary(r => r.Label);
	}

	static IEnumerable<GridItem> Descendants(GridItem item)
	{
		return item.GridItems.Cast<GridItem>().SelectMany(c => Descendants(c).Prepend(c));
	}

	/// <summary>
	/// Starts the program as a user does: the launcher's Discover, tick the simulated instrument,
	/// Launch Applet. Returns the applet window it opened.
	/// </summary>
	public static FCStepperApplet Launch(out LaunchApplet launcher)
	{
		launcher = new LaunchApplet();
		launcher.Show();
		Call(launcher, "buttonDiscover_Click");
		var list = Get<CheckedListBox>(launcher, "DiscoveredInstrumentList");
		for (int i = 0; i < list.Items.Count; i++)
			list.SetItemChecked(i, (string)list.Items[i] == "COM1");
		Call(launcher, "buttonlaunch_Click");
		FCStepperApplet applet = Application.OpenForms.OfType<FCStepperApplet>().Last();
		// Closing the applet makes the launcher end the process: the tests close it themselves.
		typeof(Form).GetEvent("FormClosing").RemoveEventHandler(applet,
			Delegate.CreateDelegate(typeof(FormClosingEventHandler), launcher, "cs_FormClosing"));
		return applet;
	}

	/// <summary>Stops the applet as its host does and closes both windows.</summary>
	public static void Stop(FCStepperApplet applet, LaunchApplet launcher)
	{
		applet.StopApplet();
		applet.Dispose();
		launcher.Dispose();
	}
}
