/*
 * Drives the launched applet's Main page against the simulated controller through its private
 * controls, reading the Initialize button's caption, the status LED, the position box and the
 * slide as the page's view of the controller. The constructor waits for the first poll, records
 * where the axis was and whether it was referenced, then sends RS and waits for the Initialize
 * caption. Only then does it subscribe to ButtonStateChanged, so m_captions holds just the
 * transitions a test causes. Dispose re-enables and homes when needed, drives back to the recorded
 * position, and re-sends RS only if the axis had been unreferenced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LaunchAppletEXE;
using Pelrevan.FCStepper;
using Pelrevan.FCStepper.AppletToolBox;
using Xunit;

/// <summary>
/// The Main page from the launcher's start against the simulated controller: state display,
/// Initialize/Disable/Enable/Stop, relative and absolute moves, the cyclic motion. Each test starts
/// from a reset (not referenced) axis and puts it back where it was found.
/// </summary>
[Collection("SimulatedControllers")]
public class MainPageTests : IDisposable
{
	private readonly LaunchApplet m_launcher;
	private readonly FCStepperApplet m_applet;
	private readonly MainControl m_main;
	private readonly Control m_cyclic;
	/// <summary>
	/// Read once polling has produced a real number; Dispose sends the axis back here with PA.
	/// </summary>
	private readonly double m_foundPosition;
	/// <summary>
	/// Dispose resets the axis again only when this is false, so a referenced axis is left
	/// referenced.
	/// </summary>
	private readonly bool m_foundReferenced;
	/// <summary>
	/// Each caption change after the constructor's reset, with " (off)" appended when the button
	/// was disabled.
	/// </summary>
	private readonly List<string> m_captions = new List<string>();

	public MainPageTests()
	{
		m_applet = Ui.Launch(out m_launcher);
		m_main = Ui.Get<MainControl>(m_applet, "m_main");
		m_cyclic = Ui.Get<Control>(m_main, "groupBoxCMotion");
		// Both values are recorded next and the position is sent back in Dispose, so the poll must
		// first report a nonzero state and a position that is not NaN.
		Assert.True(Ui.Pump(() => m_main.Device.ControllerState != 0 && !double.IsNaN(m_main.Device.CurrentPosition)));
		m_foundPosition = m_main.Device.CurrentPosition;
		m_foundReferenced = !m_main.Device.IsNotReferenced();
		Send("RS");
		Assert.True(Ui.Pump(() => Caption == "Initialize"));
		// Subscribing after the reset keeps the reset's own caption changes out of the list.
		m_main.ButtonStateChanged += (text, enabled) => m_captions.Add(text + (enabled ? "" : " (off)"));
	}

	public void Dispose()
	{
		// A test may end with the axis disabled; the Initialize button re-enables it before any
		// move.
		if (m_main.Device.IsDisabled())
			Click(m_main, "buttonInitialize");
		// Homing first lets the PA move below start from a referenced axis.
		if (m_main.Device.IsNotReferenced() || m_main.Device.IsInConfiguration())
			Home();
		// InvariantCulture keeps a decimal point whatever the machine's culture, so 1.5 goes out
		// as PA1.5, not PA1,5.
		Send("PA" + m_foundPosition.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Ui.Pump(() => m_main.Device.CurrentPosition == m_foundPosition && m_main.Device.IsReady());
		if (!m_foundReferenced)
			Send("RS");
		Ui.Stop(m_applet, m_launcher);
	}

	private string Caption
	{
		get { return Ui.Get<Button>(m_main, "buttonInitialize").Text; }
	}

	private StateLed Led
	{
		get { return Ui.Get<StateLed>(m_main, "ledAppletStatus"); }
	}

	/// <summary>
	/// The current address is prefixed, so "RS" on axis 1 is sent as "1RS"; the reply is discarded.
	/// </summary>
	private void Send(string command)
	{
		string reply = "";
		m_main.Device.WriteCommand(m_main.Device.ControllerAddress + command, ref reply);
	}

	private static void Click(object owner, string button)
	{
		Ui.Get<Button>(owner, button).PerformClick();
	}

	private static void Type(object owner, string textBox, string text)
	{
		Ui.Get<TextBox>(owner, textBox).Text = text;
	}

	private Control Target(int number)
	{
		return Ui.Get<Control>(m_cyclic, "targetMotionControl" + number);
	}

	/// <summary>Waits until the axis rests at the position, shown in the box and on the slide.</summary>
	private bool RestsAt(double position, int ms = 5000)
	{
		// The box must match F6 exactly (0.5 as "0.500000") and the slide must equal the position
		// exactly, so this passes only once the display has caught up with the reading.
		return Ui.Pump(() => m_main.Device.IsReady() && Caption == "Disable"
			&& Ui.Get<TextBox>(m_main, "textBoxPosition").Text == position.ToString("F6")
			&& Ui.Get<Slide>(m_main, "slideCurrentPosition").Value == position, ms);
	}

	private void Home()
	{
		Click(m_main, "buttonInitialize");
		// The home position is 0, and the Disable caption shows the axis is enabled and idle
		// again.
		Assert.True(RestsAt(0));
	}

	private void SetUpCycle(string loops, string dwell)
	{
		// Targets at +0.3 and -0.3 around home keep each move of the cycle short.
		Type(Target(1), "textBoxTarget", "0.3");
		Type(Target(2), "textBoxTarget", "-0.3");
		Type(m_cyclic, "textBoxLoop", loops);
		Type(m_cyclic, "textBoxTempoTime", dwell);
	}

	private string Loop
	{
		get { return Ui.Get<TextBox>(m_cyclic, "textBoxCurrentLoop").Text; }
	}

	private List<string> Status
	{
		get { return Ui.Get<ListBox>(m_applet, "listBoxStatus").Items.Cast<string>().ToList(); }
	}

	private bool CycleInProgress
	{
		get { return m_main.IsCycleInProgress(); }
	}

	[Fact]
	public void InitializeHomesTheAxisAndTheDisplayFollowsTheState()
	{
		Assert.Equal(Color.Orange, Led.OffColor);
		Assert.Equal(StateLed.LedBlinkMode.None, Led.BlinkMode);
		Home();
		// Distinct keeps first occurrences in order: a blank caption while disabled during homing,
		// then Disable.
		Assert.Equal(new[] { "  (off)", "Disable" }, m_captions.Distinct());
		Assert.Equal(Color.GreenYellow, Led.OffColor);
		Assert.Equal(StateLed.LedBlinkMode.None, Led.BlinkMode);
	}

	[Fact]
	public void DisableAndEnableFollowTheButton()
	{
		Home();
		Click(m_main, "buttonInitialize");
		Assert.True(Ui.Pump(() => Caption == "Enable"));
		Assert.Equal(0x3C, m_main.Device.ControllerState);
		Assert.Equal(StateLed.LedBlinkMode.Blink, Led.BlinkMode);
		Click(m_main, "buttonInitialize");
		Assert.True(Ui.Pump(() => Caption == "Disable"));
		Assert.Equal(0x34, m_main.Device.ControllerState);
	}

	[Fact]
	public void StopDuringAMoveHaltsTheAxisWhereItIs()
	{
		Home();
		// A 10-unit relative move gives the test time to press Stop while the axis is still
		// moving.
		Send("PR10");
		Assert.True(Ui.Pump(() => Caption == "Stop" && Led.BlinkMode == StateLed.LedBlinkMode.Blink));
		Click(m_main, "buttonInitialize");
		Assert.True(Ui.Pump(() => Caption == "Disable"));
		double stopped = m_main.Device.CurrentPosition;
		// The stop must land after the move began and well before its 10-unit end.
		Assert.InRange(stopped, 0.01, 5);
		Assert.True(RestsAt(stopped, 1000));
	}

	[Fact]
	public void ConfigurationStateOffersExit()
	{
		// PW1 puts the controller in configuration state, which the page shows as Exit with a red
		// LED.
		Send("PW1");
		Assert.True(Ui.Pump(() => Caption == "Exit" && Led.OnColor == Color.Red));
		// A value typed here is set once the axis is ready, and the entry boxes open again.
		Type(m_main, "textBoxVelocity", Ui.Get<TextBox>(m_main, "textBoxCurrVelocity").Text);
		Click(m_main, "buttonInitialize");
		Assert.True(Ui.Pump(() => Caption == "Initialize"));
		Assert.Equal(0x0C, m_main.Device.ControllerState);
		Home();
		Assert.True(Ui.Pump(() => Ui.Get<TextBox>(m_main, "textBoxVelocity").Text == ""));
		Assert.True(Ui.Get<TextBox>(m_main, "textBoxAcceleration").Enabled);
	}

	[Fact]
	public void StepMovesBothWays()
	{
		Home();
		object steps = Ui.Get<IncrementalMotionGroupControl>(m_main, "groupBoxIMotion");
		Type(steps, "textBoxStep", "0.5");
		Click(steps, "buttonPlus");
		Assert.True(RestsAt(0.5));
		Click(steps, "buttonMinus");
		Assert.True(RestsAt(0));
	}

	[Fact]
	public void StepBeyondTheLimitIsRefused()
	{
		Home();
		object steps = Ui.Get<IncrementalMotionGroupControl>(m_main, "groupBoxIMotion");
		// A 30-unit step is refused by the controller, so the PR error is logged and the axis
		// stays home.
		Type(steps, "textBoxStep", "30");
		Click(steps, "buttonPlus");
		Assert.Contains("Error in command PR: C", Status);
		Assert.True(RestsAt(0, 1000));
	}

	[Fact]
	public void GoMovesToEachTarget()
	{
		Home();
		SetUpCycle("1", "0");
		Click(Target(2), "buttonGo");
		// Going to target 2 first makes each move a visible change: to -0.3, then to 0.3.
		Assert.True(RestsAt(-0.3));
		Click(Target(1), "buttonGo");
		Assert.True(RestsAt(0.3));
	}

	[Fact]
	public void CycleRunsItsLoopsWithDwell()
	{
		Home();
		SetUpCycle("2", "200");
		Stopwatch clock = Stopwatch.StartNew();
		// The cycle's worker thread touches the window only through Invoke.
		Control.CheckForIllegalCrossThreadCalls = true;
		Click(m_cyclic, "buttonCyclic");
		Assert.True(Ui.Pump(() => Loop == "1/2"));
		// The 15 s limit covers the moves plus the dwells.
		Assert.True(Ui.Pump(() => !CycleInProgress, 15000));
		Control.CheckForIllegalCrossThreadCalls = false;
		// Five moves, each followed by the dwell.
		Assert.True(clock.ElapsedMilliseconds >= 5 * 200);
		Assert.Equal("2/2", Loop);
		Assert.True(Ui.Pump(() => Status.Contains("2 cycle(s) complete")));
		// The cycle ends on target 1, at 0.3.
		Assert.True(RestsAt(0.3));
		// A cycle count that the key filter lets through but that does not parse is reported.
		Type(m_cyclic, "textBoxLoop", "-");
		Click(m_cyclic, "buttonCyclic");
		Assert.True(Ui.Pump(() => !CycleInProgress && Status.Any(s => s.StartsWith("Error in move to target"))));
	}

	[Fact]
	public void StopMidCycleEndsAfterTheMoveUnderWay()
	{
		Home();
		SetUpCycle("5", "0");
		Click(m_cyclic, "buttonCyclic");
		// Waiting for 1/5 makes sure the cycle is running before the second click stops it.
		Assert.True(Ui.Pump(() => Loop == "1/5"));
		Click(m_cyclic, "buttonCyclic");
		Assert.True(Ui.Pump(() => !CycleInProgress && m_main.Device.IsReady()));
		// The counter never advanced and no completion is logged, while the move under way to
		// target 2 finished at -0.3.
		Assert.Equal("1/5", Loop);
		Assert.DoesNotContain("1 cycle(s) complete", Status);
		Assert.True(RestsAt(-0.3));
	}

	[Fact]
	public void LeavingMainDuringACycleAsksFirst()
	{
		Home();
		SetUpCycle("20", "0");
		TabControl tabs = Ui.Get<TabControl>(m_applet, "tabControl");
		Click(m_cyclic, "buttonCyclic");
		Assert.True(Ui.Pump(() => CycleInProgress));
		// The confirmation is closed with No, so the tab change is cancelled and the cycle goes
		// on.
		var asked = Ui.Answering(() => tabs.SelectedTab = Ui.Get<TabPage>(m_applet, "tabPageParameters"), DialogResult.No);
		Assert.Contains("A cycle is in progress", Assert.Single(asked));
		Assert.Equal("tabPageMain", tabs.SelectedTab.Name);
		Assert.True(CycleInProgress);
		// Answering Yes lets the tab change through and ends the cycle.
		asked = Ui.Answering(() => tabs.SelectedTab = Ui.Get<TabPage>(m_applet, "tabPageParameters"), DialogResult.Yes);
		Assert.Single(asked);
		Assert.Equal("tabPageParameters", tabs.SelectedTab.Name);
		Assert.True(Ui.Pump(() => !CycleInProgress));
		// Back on Main, polling resumes and reports the axis ready.
		tabs.SelectedTab = Ui.Get<TabPage>(m_applet, "tabPageMain");
		Assert.True(Ui.Pump(() => m_main.Device.IsReady()));
	}
}
