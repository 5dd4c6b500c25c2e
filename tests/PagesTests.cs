/*
 * Each test launches the applet through the launcher, switches the tab control to one page and
 * calls that page's private handlers directly, wrapping those that raise message boxes in
 * Ui.Answering. Checks read combo-box items, the status list and the diagnostics response box as
 * joined strings, and some query the simulated controller directly through WriteCommand to confirm
 * what the page changed. Tests that alter shared state, the controller address or the saved setup
 * file, restore it in a finally block, and each test closes with Ui.Stop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LaunchAppletEXE;
using Pelrevan.FCStepper;
using Pelrevan.FCStepper.AppletToolBox;
using Xunit;

/// <summary>
/// The Address, Diagnostics and Setup pages, each opened from the launcher against the simulated
/// controllers at addresses 1 and 2.
/// </summary>
public class PagesTests
{
	/// <summary>
	/// Selecting the tab runs the page's own switch-in code; the 300 ms wait lets its messages be
	/// processed before the test reads the page.
	/// </summary>
	static FCStepperApplet Open(string page, out LaunchApplet launcher)
	{
		FCStepperApplet applet = Ui.Launch(out launcher);
		Ui.Get<TabControl>(applet, "tabControl").SelectedTab = Ui.Get<TabPage>(applet, page);
		Ui.Wait(300);
		return applet;
	}

	/// <summary>
	/// Items are joined with "|", so two axes give "1: SIM-STAGE |2: SIM-STAGE ", trailing spaces
	/// kept.
	/// </summary>
	static string Items(ComboBox box)
	{
		return string.Join("|", box.Items.Cast<object>());
	}

	/// <summary>
	/// The lines are joined with "/", so Assert.Contains on the result matches a substring of any
	/// one line.
	/// </summary>
	static string Status(FCStepperApplet applet)
	{
		return string.Join("/", Ui.Get<ListBox>(applet, "listBoxStatus").Items.Cast<object>());
	}

	[Fact]
	public void AddressPageDiscoversAddsSwitchesAndRemovesAxes()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageAddress", out launcher);
		var detected = Ui.Get<AxisComboBox>(applet, "detectedAxisComboBox");
		var selected = Ui.Get<AxisComboBox>(applet, "selectedAxisComboBox");
		var axis = Ui.Get<AxisComboBox>(applet, "axisComboBox");
		var device = Ui.Get<DeviceInterface>(applet, "m_ConexDevice");
		// Message boxes raised by Discover are closed with OK; the button is enabled again once
		// discovery ends, and the wait for that is capped at 15 s.
		Ui.Answering(() =>
		{
			Ui.Call(applet, "buttonDiscover_Click");
			Ui.Wait(300);
			Assert.True(Ui.Pump(() => Ui.Get<Button>(applet, "buttonDiscover").Enabled, 15000));
		});
		Assert.Equal("1: SIM-STAGE |2: SIM-STAGE ", Items(detected));

		// Adding the second detected axis leaves both axes listed, and the axis combo mirrors the
		// list, so index 1 there switches the device to address 2.
		detected.SelectedIndex = 1;
		Ui.Call(applet, "buttonAdd_Click");
		Assert.Equal("1: SIM-STAGE |2: SIM-STAGE ", Items(selected));
		Assert.Equal(Items(selected), Items(axis));
		axis.SelectedIndex = 1;
		Assert.Equal(2, device.ControllerAddress);

		// Choosing the axis to remove also switches the applet to it; axis 1 is chosen again after.
		selected.SelectedIndex = 1;
		Ui.Call(applet, "buttonDelete_Click");
		axis.SelectedIndex = 0;
		// After the delete only axis 1 remains, in both lists.
		Assert.Equal("1: SIM-STAGE ", Items(selected));
		Assert.Equal(Items(selected), Items(axis));
		Assert.Equal(1, device.ControllerAddress);
		Ui.Stop(applet, launcher);
	}

	[Fact]
	public void SetAddressMovesTheControllerThroughConfigurationMode()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageAddress", out launcher);
		var device = Ui.Get<DeviceInterface>(applet, "m_ConexDevice");
		var address = Ui.Get<ComboBox>(applet, "comboBoxAddress");
		string reply = "";
		try
		{
			// Index 2 of the address combo gives address 3, as the ControllerAddress check
			// confirms.
			address.SelectedIndex = 2;
			Ui.Answering(() => Ui.Call(applet, "buttonSetAddress_Click"));
			Assert.Equal(3, device.ControllerAddress);
			// A TS query at the new address shows the controller now answers there.
			device.WriteCommand("3TS", ref reply);
			Assert.Equal("3TS00000C", reply);
			Assert.StartsWith("3:", Items(Ui.Get<AxisComboBox>(applet, "axisComboBox")));
		}
		finally
		{
			// Runs even when an assertion fails, putting the controller back at address 1 for
			// later tests.
			address.SelectedIndex = 0;
			Ui.Answering(() => Ui.Call(applet, "buttonSetAddress_Click"));
		}
		reply = "";
		// A fresh TS query at address 1 confirms the restore.
		device.WriteCommand("1TS", ref reply);
		Assert.Equal("1TS00000C", reply);
		Ui.Stop(applet, launcher);
	}

	[Fact]
	public void AddressIsSetOnlyInConfigurationState()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageAddress", out launcher);
		var device = Ui.Get<DeviceInterface>(applet, "m_ConexDevice");
		// Called outside configuration state, the change is refused: the address stays 1 and the
		// status list gives the reason.
		device.SetControllerAddress(3);
		Assert.Equal(1, device.ControllerAddress);
		Assert.Contains("Controller must be in CONFIGURATION state", Status(applet));
		Ui.Stop(applet, launcher);
	}

	/// <summary>
	/// Fills the command box and runs the Send handler, closing any message box it raises.
	/// </summary>
	static void Type(FCStepperApplet applet, string command)
	{
		Ui.Get<TextBox>(applet, "textBoxCommand").Text = command;
		Ui.Answering(() => Ui.Call(applet, "buttonSend_Click"));
	}

	[Fact]
	public void DiagnosticsPageSendsCommandsShowsErrorsAndClears()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageDiagnostics", out launcher);
		var response = Ui.Get<RichTextBox>(applet, "richTextBoxResponse");
		var history = Ui.Get<ListBox>(applet, "listBoxCommandHistory");
		var command = Ui.Get<TextBox>(applet, "textBoxCommand");
		command.Text = "1VE";
		// Enter in the command box sends it as the button does; OnKeyPress is called directly with
		// a carriage return.
		Ui.Call(command, "OnKeyPress", new KeyPressEventArgs('\r'));
		Type(applet, "1XY12");
		Type(applet, "1PA100");
		// Removing "\r" lets the expected text use "\n" alone, whatever line ends the box holds.
		Assert.Contains("FCStepper>>1VE\nFCStepper<<1VE FCStepper controller simulation 1.0", response.Text.Replace("\r", ""));
		// The history keeps every sent command in order, including the invalid one and the refused
		// one.
		Assert.Equal("FCStepper:1VE|FCStepper:1XY12|FCStepper:1PA100", string.Join("|", history.Items.Cast<object>()));
		Assert.Contains("1XY12 DisplayResponse", Status(applet));
		Assert.Contains("Error in command 1PA100: C", Status(applet));

		Ui.Call(applet, "buttonClear_Click");
		Assert.Empty(history.Items);
		Assert.Equal("", response.Text);
		// Enter on another page sends nothing.
		command.Text = "1VE";
		var tabs = Ui.Get<TabControl>(applet, "tabControl");
		tabs.SelectedTab = Ui.Get<TabPage>(applet, "tabPageAbout");
		Ui.Call(tabs, "OnKeyPress", new KeyPressEventArgs('\r'));
		Assert.Empty(history.Items);
		Ui.Stop(applet, launcher);
	}

	[Fact]
	public void HomeQueryTypedIsRefusedWithoutBeingSent()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageDiagnostics", out launcher);
		Ui.Get<TextBox>(applet, "textBoxCommand").Text = " ";
		// A blank command leaves Send disabled.
		Assert.False(Ui.Get<Button>(applet, "buttonSend").Enabled);
		Type(applet, "1or?");
		Assert.Contains("FCStepper<<Invalid command", Ui.Get<RichTextBox>(applet, "richTextBoxResponse").Text);
		// Sent, it would have left error C (out of range) behind.
		string reply = "";
		Ui.Get<DeviceInterface>(applet, "m_ConexDevice").WriteCommand("1TE", ref reply);
		// The error query answers "@" rather than C, so the typed query never reached the
		// controller.
		Assert.Equal("1TE@", reply);
		Ui.Stop(applet, launcher);
	}

	[Fact]
	public void SendCommandFileSendsEachLineWithTheConfiguredDelay()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageDiagnostics", out launcher);
		var device = Ui.Get<MainControl>(applet, "m_main").Device;
		// The Scripts1 folder sits one level above the test binaries' folder.
		string scripts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "Scripts1");
		Stopwatch watch = Stopwatch.StartNew();
		// The file the Send Command file button's dialog would return.
		Ui.Call(applet, "ReadCommandFile", Path.Combine(scripts, "Example.txt"), device);
		// Three script lines with the delay between them take at least two delays of 100 ms.
		Assert.True(watch.ElapsedMilliseconds >= 2 * 100);
		// The pattern fixes the order of sent and received lines but leaves the version text,
		// state digits and position free; the final "|" comes from the empty last line.
		Assert.Matches(@"^FCStepper>>1VE\|FCStepper<<1VE FCStepper.*\|FCStepper>>1TS\|FCStepper<<1TS0000..\|FCStepper>>1TP\|FCStepper<<1TP[-.\d]+\|$",
			string.Join("|", Ui.Get<RichTextBox>(applet, "richTextBoxResponse").Lines));

		// A missing file is reported in the status list, not thrown.
		Ui.Call(applet, "ReadCommandFile", Path.Combine(scripts, "Missing.txt"), device);
		Assert.Contains("Error while opening the file", Status(applet));
		Ui.Stop(applet, launcher);
	}

	[Fact]
	public void SetupSaveWritesTheGridAndAppliesPollingAndBufferDepth()
	{
		LaunchApplet launcher;
		FCStepperApplet applet = Open("tabPageSetUp", out launcher);
		// 100 and 10 are the values the finally block restores.
		var grid = Ui.Get<XmlViewer.XmlGrid>(applet, "m_xmlGridsetup");
		var rows = Ui.Rows(grid);
		Assert.Equal("100", rows["PollingInterval"].Value);
		Assert.Equal("10", rows["BufferDepth"].Value);
		var device = Ui.Get<DeviceInterface>(applet, "m_ConexDevice");
		var managers = Ui.Get<MemorizedPositionManager[]>(applet, "m_memorizedPositionManager");
		string file = Ui.Get<string>(applet, "m_configurationXMLFullPath").Replace('\\', '/');
		// Each value is written through the row's PropertyDescriptor onto its parent object, as
		// editing the grid does, and then the Save handler runs with its message boxes closed.
		Action<int, int> save = (polling, depth) =>
		{
			rows["PollingInterval"].PropertyDescriptor.SetValue(rows["PollingInterval"].Parent.Value, polling);
			rows["BufferDepth"].PropertyDescriptor.SetValue(rows["BufferDepth"].Parent.Value, depth);
			Ui.Answering(() => Ui.Call(applet, "buttonSetupSave_Click"));
		};
		try
		{
			save(250, 3);
			Assert.Contains("PollingInterval=\"250\"", File.ReadAllText(file));
			Assert.Equal(250, device.PollingInterval);
			// The new depth reaches the memorized-position manager of every axis.
			Assert.All(managers, m => Assert.Equal(3, m.MaxMemorizePosition));
			// The axis stays selected, so the Main page polls again.
			Assert.Equal(1, Ui.Get<AxisComboBox>(applet, "axisComboBox").SelectedAxisAddress);
		}
		finally
		{
			// Puts back the values read at the start, leaving the file and the device as found.
			save(100, 10);
		}
		Ui.Stop(applet, launcher);
	}
}
