using System.Linq;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormHandler;
using Pelrevan.FCStepper.AppletFormInterface;
using Pelrevan.FCStepper.AppletToolBox;
using Xunit;

/// <summary>
/// The two-axis toolbox controls on a test axis that jumps where it is sent: the joystick jogs,
/// the tracking panel follows the pointer, the two-axis form shows its tracking page on demand.
/// </summary>
public class TwoAxesTests
{
	class TestAxis : IJoystickDeviceInterface, ITrackingDeviceInterface
	{
		public double Position, Velocity;
		public int Axis { set { } }
		public event ChangedPositionHandler PositionChanged;
		public event ChangedLimitHandler LimitChanged;
		public event ChangedStateHandler ControllerStateChanged;
		public double LeftEndOfRun { get { return -10; } }
		public double RightEndOfRun { get { return 10; } }
		public double GetLeftEndOfRun() { return -10; }
		public double GetRightEndOfRun() { return 10; }
		public bool IsDisabled() { return false; }
		public void StopMotion() { Velocity = 0; }
		public void MoveJogging(double velocity) { Velocity = velocity; Position += velocity / 100; }
		public void MoveAbsolute(double target) { Position = target; }
		public void MoveRelative(double step) { Position += step; }
		public string ExecuteGetErrorCommand() { return "@"; }
		public void ActivateTrackingMode() { }
		public void DesactivateTrackingMode() { }
	}

	static MouseAction Down(MouseButtonType button)
	{
		return new MouseAction { MouseButton = button, MouseButtonSpecified = true, MouseEvent = MouseEventType.MouseDown, MouseEventSpecified = true };
	}

	static MouseConfiguration Mouse()
	{
		return new MouseConfiguration
		{
			EnterPositionJoystick = Down(MouseButtonType.Left), ExitPositionJoystick = Down(MouseButtonType.Right),
			EnterPositionTracking = Down(MouseButtonType.Left), ExitPositionTracking = Down(MouseButtonType.Right),
			MemorizeCurrentPosition = Down(MouseButtonType.Middle)
		};
	}

	static void Press(Control panel, MouseButtons button)
	{
		Ui.Call(panel, "OnMouseDown", new MouseEventArgs(button, 1, panel.Width / 2, panel.Height / 2, 0));
	}

	[Fact]
	public void JoystickJogsTheAxesTowardThePointerAndMemorizes()
	{
		TestAxis x = new TestAxis(), y = new TestAxis();
		JoystickControl joystick = new JoystickControl();
		using (Form form = new Form())
		{
			form.Controls.Add(joystick);
			form.Show();
			joystick.initializeInterface(JoystickControl.X, x);
			joystick.initializeInterface(JoystickControl.Y, y);
			joystick.LoadMouseConfiguration(Mouse());
			int memorized = 0;
			joystick.MemorizeCurrentPosition += delegate { memorized++; };
			Panel panel = Ui.Get<Panel>(joystick, "panelPositionJoystick");
			Label label = Ui.Get<Label>(joystick, "labelMessage");
			bool offUiThread = false;
			label.TextChanged += delegate { offUiThread |= label.InvokeRequired; };

			Press(panel, MouseButtons.Left);
			Assert.True(Ui.Pump(() => Ui.Get<bool>(joystick, "m_isJoystickPositionMode")));
			Ui.Wait(300); // the pointer warped to the centre has reported its move
			// Up and right of the centre: both axes jog forward
			Ui.Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, panel.Width - 10, 10, 0));
			Assert.True(Ui.Pump(() => x.Position > 1 && y.Position > 1));
			Press(panel, MouseButtons.Middle);
			Press(panel, MouseButtons.Right);

			// The jog worker has ended before the stop is sent, and touched the label only on the UI thread
			Assert.False(Ui.Get<System.Threading.Thread>(joystick, "m_threadJoystickPosition").IsAlive);
			Assert.False(offUiThread);
			Assert.Equal(1, memorized);
			Assert.Equal(0, x.Velocity);
			Assert.Equal(0, y.Velocity);
		}
	}

	[Fact]
	public void TrackingMovesTheAxesToThePointer()
	{
		TestAxis x = new TestAxis(), y = new TestAxis();
		TrackingControl tracking = new TrackingControl();
		using (Form form = new Form())
		{
			form.Controls.Add(tracking);
			form.Show();
			tracking.initializeInterface(TrackingControl.X, x);
			tracking.initializeInterface(TrackingControl.Y, y);
			// A starting sensibility of 0 shows the whole stage, as 1 does
			tracking.SetParameters(0, 0.001, 0.001, 20, 20, 0.01, false, false);
			tracking.LoadMouseConfiguration(Mouse());
			Panel panel = Ui.Get<Panel>(tracking, "panelPositionTracking");

			Press(panel, MouseButtons.Left);
			Assert.True(Ui.Get<bool>(tracking, "m_isTrackingPositionMode"));
			Ui.Wait(300); // the pointer warped onto the stage position has reported its move
			// Three quarters right, one quarter down on a -10..10 window: (5 ; 5)
			Ui.Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, panel.Width * 3 / 4, panel.Height / 4, 0));
			Assert.True(Ui.Pump(() => x.Position > 4 && y.Position > 4));
			Press(panel, MouseButtons.Right);

			Assert.InRange(x.Position, 4.8, 5.2);
			Assert.InRange(y.Position, 4.8, 5.2);
			Assert.False(Ui.Get<bool>(tracking, "m_isTrackingPositionMode"));
		}
	}

	[Fact]
	public void TwoAxesFormHidesAndShowsItsTrackingPage()
	{
		using (AppletTwoAxesForm form = new AppletTwoAxesForm())
		{
			TabControl tabs = Ui.Get<TabControl>(form, "tabControl");
			TabPage page = Ui.Get<TabPage>(form, "tabPageTracking");

			form.UpdateTabVisible(true, true, false);
			Assert.DoesNotContain(page, tabs.TabPages.Cast<TabPage>());
			form.UpdateTabVisible(true, false, true);
			Assert.Equal(3, tabs.TabPages.IndexOf(page));
		}
	}
}
