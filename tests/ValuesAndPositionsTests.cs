using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LaunchAppletEXE;
using Pelrevan.FCStepper;
using Pelrevan.FCStepper.AppletToolBox;
using Xunit;

/// <summary>
/// The Main page's motion values, the memorized positions and the
/// Parameters page, run from the launcher against the simulated controller.
/// </summary>
public class ValuesAndPositionsTests
{
	LaunchApplet m_launcher;
	FCStepperApplet m_applet;
	object m_main;
	DeviceInterface m_dev;

	/// <summary>Launches the applet and homes the axis (Initialize) until the page shows it ready.</summary>
	void Start()
	{
		m_applet = Ui.Launch(out m_launcher);
		m_main = Ui.Get<object>(m_applet, "m_main");
		m_dev = Ui.Get<DeviceInterface>(m_applet, "m_ConexDevice");
		Ui.Pump(() => m_dev.ControllerState != 0);
		if (m_dev.IsNotReferenced())
			Ui.Call(m_main, "buttonInitialize_Click");
		Assert.True(Ui.Pump(() => Ui.Get<Button>(m_main, "buttonInitialize").Text == "Disable"));
	}

	/// <summary>Back at 0, not referenced, as the controller was found; closing saves the configuration.</summary>
	void Finish()
	{
		m_dev.MoveAbsolute(0);
		Ui.Pump(() => m_dev.IsReady() && m_dev.CurrentPosition == 0);
		string reply = "";
		m_dev.WriteCommand(m_dev.ControllerAddress + "RS", ref reply);
		Ui.Stop(m_applet, m_launcher);
	}

	void SetValues(string min, string max, string velocity, string acceleration)
	{
		Ui.Get<TextBox>(m_main, "textBoxMinRun").Text = min;
		Ui.Get<TextBox>(m_main, "textBoxMaxRun").Text = max;
		Ui.Get<TextBox>(m_main, "textBoxVelocity").Text = velocity;
		Ui.Get<TextBox>(m_main, "textBoxAcceleration").Text = acceleration;
		Ui.Call(m_main, "buttonSetValues_Click");
	}

	string Current(string box)
	{
		return Ui.Get<TextBox>(m_main, "textBoxCurr" + box).Text;
	}

	[Fact]
	public void SetValuesWritesTheControllerAndReadsBack()
	{
		Start();
		try
		{
			SetValues("-20", "20", "3", "8");
			Assert.Equal(new[] { "-20.00", "20.00", "3.00", "8.00" },
				new[] { Current("MinLimit"), Current("MaxLimit"), Current("Velocity"), Current("Acceleration") });
			Assert.Equal(3, m_dev.GetVelocity());
			// Setting only the velocity sends the acceleration again in full, not as shown.
			SetValues("", "", "", "8.125");
			SetValues("", "", "4", "");
			Assert.Equal(8.125, m_dev.GetAcceleration());
		}
		finally
		{
			SetValues("-25", "25", "5", "10");
			Finish();
		}
	}

	[Fact]
	public void RefusedLimitIsReportedAndKeptForCorrection()
	{
		Start();
		var status = Ui.Get<ListBox>(m_applet, "listBoxStatus");
		SetValues("5", "", "", "");
		Assert.Contains("Error in command SL: C", status.Items.Cast<string>());
		Assert.Equal("-25.00", Current("MinLimit"));
		Assert.Equal("5", Ui.Get<TextBox>(m_main, "textBoxMinRun").Text);
		// An entry that is no number is reported, and polling goes on.
		SetValues("", "", "1-2", "");
		Assert.Contains(status.Items.Cast<string>(), s => s.StartsWith("buttonSetValues_Click command execution failed"));
		Assert.True(Ui.Pump(() => Ui.Get<bool>(m_dev, "m_pollingFlag")));
		// Without a device the page clears the entry it kept.
		Ui.Call(m_main, "initializeInterface", null, false);
		Assert.Equal("", Ui.Get<TextBox>(m_main, "textBoxVelocity").Text);
		Finish();
	}

	[Fact]
	public void SavedPositionsAreListedGoneToAndKeptAcrossRestart()
	{
		Start();
		var manager = Ui.Get<MemorizedPositionManager[]>(m_applet, "m_memorizedPositionManager")[0];
		manager.ConfigurationString = "";
		foreach (double p in new[] { 1.5, -2 })
		{
			m_dev.MoveAbsolute(p);
			Ui.Pump(() => m_dev.IsReady() && m_dev.CurrentPosition == p);
			Ui.Call(m_main, "buttonMemorizeCurrentPosition_Click");
		}
		var list = Ui.Get<ComboBox>(m_applet, "memorizePositionListBox1");
		list.SelectedIndex = 1;
		Ui.Call(list, "OnSelectionChangeCommitted", System.EventArgs.Empty);
		Assert.True(Ui.Pump(() => m_dev.IsReady() && m_dev.CurrentPosition == 1.5));
		Ui.Stop(m_applet, m_launcher);

		Start();
		list = Ui.Get<ComboBox>(m_applet, "memorizePositionListBox1");
		Assert.Equal(new[] { "Position #2 (-2.0000)", "Position #1 (1.5000)" }, list.Items.Cast<object>().Select(o => o.ToString()));
		Ui.Get<MemorizedPositionManager[]>(m_applet, "m_memorizedPositionManager")[0].ConfigurationString = "";
		Finish();
	}

	[Fact]
	public void RollingBufferDropsTheOldestAtDepthAndAxisSwitchStillLists()
	{
		Start();
		var manager = Ui.Get<MemorizedPositionManager[]>(m_applet, "m_memorizedPositionManager")[0];
		manager.ConfigurationString = "";
		manager.MaxMemorizePosition = 2;
		for (int i = 0; i < 3; i++)
			Ui.Call(m_main, "buttonMemorizeCurrentPosition_Click");
		// What an axis switch runs: it read past the list once the counter ran ahead of it.
		Ui.Call(m_applet, "updateMemorizedPositions");
		var list = Ui.Get<ComboBox>(m_applet, "memorizePositionListBox1");
		Assert.Equal(new[] { "Position #3 (0.0000)", "Position #2 (0.0000)" }, list.Items.Cast<object>().Select(o => o.ToString()));
		manager.ConfigurationString = "";
		Finish();
	}

	[Fact]
	public void ParametersShowTheControllerValuesAndUnknownForOneMissing()
	{
		Start();
		Ui.Get<TabControl>(m_applet, "tabControl").SelectedTab = Ui.Get<TabPage>(m_applet, "tabPageParameters");
		var pp = Ui.Get<Control>(m_applet, "m_parametersPP");
		Ui.Wait(500);
		var reply = m_dev.GetConfigurationParameters();
		foreach (string cmd in new[] { "AC", "VA", "JR", "SL", "SR", "BA", "BH", "FRM", "QIL", "OH", "OT", "KI", "KP", "HT" })
			Assert.Equal(Regex.Match(reply[0], @"\d+" + cmd + @"([-\d.]+)\r").Groups[1].Value,
				Ui.Get<ParameterReadOnlyControl>(pp, "param" + cmd).CurrentValue);
		// The controller's own ZT reply without its KP line, read through the page's parsing.
		reply[0] = Regex.Replace(reply[0], @"\d+KP[^\n]*\n", "");
		Ui.Call(pp, "GetAllParameters", pp, reply);
		Assert.Equal("Unknown", Ui.Get<ParameterReadOnlyControl>(pp, "paramKP").CurrentValue);
		Assert.NotEqual("Unknown", Ui.Get<ParameterReadOnlyControl>(pp, "paramKI").CurrentValue);
		Ui.Get<TabControl>(m_applet, "tabControl").SelectedTab = Ui.Get<TabPage>(m_applet, "tabPageMain");
		Finish();
	}
}
