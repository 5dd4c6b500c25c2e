/*
 * Tests drive the launcher and the applet over the simulated COM1, checking the saved instrument
 * key, Discover, launch refusals, the log file, the About list and the host entry points. WithIni
 * writes a fresh ini for one test and puts back the former text in a finally block, so a failing
 * assertion still restores it. The host test skips the launcher: it calls StartApplet with paired
 * key and value arrays, then checks that StopApplet writes the _Host configuration XML.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LaunchAppletEXE;
using Pelrevan.FCStepper;
using Xunit;

/// <summary>
/// The launcher (Discover, Launch, the ini file) and the applet's host calls and About page, over
/// the simulated instrument COM1.
/// </summary>
[Collection("SimulatedControllers")]
public class LauncherTests
{
	/// <summary>
	/// Two GetDirectoryName calls climb from the assembly file to its folder's parent: for
	/// /a/bin/x.dll, Config is /a/Config.
	/// </summary>
	private static readonly string Config = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(LaunchApplet).Assembly.Location)), "Config");
	private static readonly string Ini = Path.Combine(Config, "Pelrevan.FCStepper.Configuration.ini");

	// Writes the launcher's ini, runs the test, then puts the former ini back.
	private static void WithIni(string key, string log, Action test)
	{
		// The former ini is read before anything is written, so a missing ini throws before any
		// change.
		string old = File.ReadAllText(Ini);
		File.WriteAllText(Ini, "[FCStepper Applet]\r\nInstrumentKey=" + key + "\r\nLog=" + log + "\r\n");
		try { test(); }
		finally { File.WriteAllText(Ini, old); }
	}

	[Fact]
	public void LaunchSavesTheTickedInstrumentAndDiscoverReticksIt()
	{
		// With an empty key the launcher starts from no saved choice, and launching must write
		// COM1 into the ini.
		WithIni("", "0", () =>
		{
			LaunchApplet launcher;
			FCStepperApplet applet = Ui.Launch(out launcher);
			Assert.True(applet.IsOpened());
			Assert.Equal("COM1", applet.Text);
			Assert.Contains("InstrumentKey=COM1", File.ReadAllText(Ini));
			Ui.Stop(applet, launcher);

			// A second launcher reads the saved key, and Discover ticks COM1 again.
			using (var again = new LaunchApplet())
			{
				Ui.Call(again, "buttonDiscover_Click");
				Assert.Equal("1", Ui.Get<Label>(again, "labelInstrumentsNumber").Text);
				Assert.Equal(new object[] { "COM1" }, Ui.Get<CheckedListBox>(again, "DiscoveredInstrumentList").CheckedItems.Cast<object>());
			}
		});
	}

	[Fact]
	public void LaunchWithNoneOrTwoTickedTellsWhy()
	{
		using (var launcher = new LaunchApplet())
		{
			Func<string> launch = () => string.Join(" ", Ui.Answering(() => Ui.Call(launcher, "buttonlaunch_Click")));
			Assert.Contains("No instrument found. Click Discover first.", launch());

			Ui.Call(launcher, "buttonDiscover_Click");
			var list = Ui.Get<CheckedListBox>(launcher, "DiscoveredInstrumentList");
			list.SetItemChecked(0, false);
			Assert.Contains("Select an instrument in the list.", launch());

			// COM2 is added by hand so that two items are ticked.
			list.Items.Add("COM2", true);
			list.SetItemChecked(0, true);
			Assert.Contains("Select only one instrument.", launch());
			// None of the three refusals leaves an applet window open.
			Assert.Empty(Application.OpenForms.OfType<FCStepperApplet>());
		}
	}

	[Fact]
	public void LogOneInTheIniWritesTheAppletLog()
	{
		string logFile = Path.GetFullPath("FCStepper_COM1.log");
		// Deleted first, so the check below sees only this run's log.
		File.Delete(logFile);
		WithIni("COM1", "1", () =>
		{
			LaunchApplet launcher;
			FCStepperApplet applet = Ui.Launch(out launcher);
			Ui.Stop(applet, launcher);
		});
		// Read after WithIni has restored the ini, once the applet has stopped.
		Assert.Contains("Log initialized", File.ReadAllText(logFile));
	}

	[Fact]
	public void LogKeyThatIsNoNumberIsReportedAndLeavesLogOff()
	{
		WithIni("COM1", "yes", () =>
		{
			LaunchApplet launcher = null;
			var boxes = Ui.Answering(() => launcher = new LaunchApplet());
			Assert.Single(boxes);
			// The unreadable Log value leaves logging off, while "2" still decodes to true.
			Assert.False(Ui.Get<bool>(launcher, "m_logEnabled"));
			Assert.True((bool)Ui.Call(launcher, "decode_Log_Key", "2"));
			launcher.Dispose();
		});
	}

	[Fact]
	public void AboutPageShowsVersionsControllerKeyModelsAndAxes()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Ui.Launch(out launcher);
		applet.SetAppletActiveTab("About");
		// Rows with empty text are skipped; a repeated row text would make ToDictionary throw.
		var about = Ui.Get<ListView>(applet, "listViewAbout").Items.Cast<ListViewItem>()
			.Where(i => i.Text != "").ToDictionary(i => i.Text, i => i.SubItems[1].Text.Trim());
		Ui.Stop(applet, launcher);

		Assert.Equal("FCStepper", about["Assembly"]);
		Assert.Equal(typeof(FCStepperApplet).Assembly.GetName().Version.ToString(), about["Assembly version"]);
		// These match the simulated VE reply with its leading space trimmed, and the simulated ID.
		Assert.Equal("FCStepper controller simulation 1.0", about["Controller version"]);
		Assert.Equal("COM1", about["Instrument key"]);
		Assert.Equal("FCStepper", about["Supported models"]);
		Assert.Equal("SIM-STAGE", about["Axis 1"]);
	}

	[Fact]
	public void HostStartsSelectsPagesAndStopSavesTheConfiguration()
	{
		string file = Path.Combine(Config, "Pelrevan.FCStepper.Configuration_Host.xml");
		// Deleted first, so the file checked below is the one StopApplet writes.
		File.Delete(file);
		var applet = new FCStepperApplet();
		applet.EnableLog(false);
		// Keys and values pair by index: InstrumentKey is COM1, and Caption becomes the window
		// text.
		applet.StartApplet(new[] { "InstrumentKey", "Caption" }, new[] { "COM1", "Host" });
		applet.Show();
		Assert.True(applet.IsOpened());
		Assert.Equal("Host", applet.Text);
		var tabs = Ui.Get<TabControl>(applet, "tabControl");
		foreach (string page in new[] { "Setup", "Diagnostics", "Main" })
		{
			applet.SetAppletActiveTab(page);
			Assert.Equal(page, tabs.SelectedTab.Text);
		}

		// Memorizing a position first gives the rolling buffer its Position #1 entry to save.
		Ui.Call(applet, "OnMemorizeCurrentPosition");
		Ui.Answering(() => applet.StopApplet());
		Assert.True(applet.IsDisposed);
		Assert.Contains("RollingBuffer1=\"Position #1;", File.ReadAllText(file));
		File.Delete(file);
	}
}
