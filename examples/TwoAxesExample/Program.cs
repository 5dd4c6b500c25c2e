/*
 * Runs a two-axis applet window over two simulated axes that move on a Windows Forms timer. Each
 * 50 ms tick, SimulatedAxis moves its position toward the target or by the jog velocity, clamps it
 * to its travel limits and raises PositionChanged when the value changed. TwoAxesForm hands the
 * same two axes to a joystick control and a tracking control. It sends axis positions to the
 * position boxes and logs memorized positions to the status list. Main builds the mouse bindings,
 * creates the axes and the form, and narrows the limits once the window is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormHandler;
using Pelrevan.FCStepper.AppletFormInterface;
using Pelrevan.FCStepper.AppletToolBox;

namespace TwoAxesExample
{
	/// <summary>
	/// A simulated axis: it jogs at the commanded velocity (percent of its top speed) or runs toward
	/// the commanded target, within its travel limits, and reports its position and limits.
	/// </summary>
	public class SimulatedAxis : IJoystickDeviceInterface, ITrackingDeviceInterface
	{
		/// <summary>
		/// Jog velocity is a percent of this, so MoveJogging(40) gives 2 units per second; a target
		/// run moves at most SPEED * TICK = 0.25 units per tick.
		/// </summary>
		const double SPEED = 5; // units per second at 100 %
		const double TICK = 0.05; // s
		private int m_axis;
		private double m_left, m_right, m_position, m_velocity, m_target;
		private bool m_toTarget;
		private string m_error = "@";
		/// <summary>
		/// This is the Windows Forms timer, so Step and the events it raises run on the UI thread.
		/// </summary>
		private Timer m_timer = new Timer();

		public event ChangedPositionHandler PositionChanged;
		public event ChangedLimitHandler LimitChanged;
		public event ChangedStateHandler ControllerStateChanged;

		public SimulatedAxis(double left, double right)
		{
			m_left = left;
			m_right = right;
			m_timer.Interval = (int)(TICK * 1000);
			// The timer starts here, so the axis is live from construction on.
			m_timer.Tick += delegate { Step(); };
			m_timer.Start();
		}

		/// <summary>
		/// Every event carries this number, which stays 0 until it is set.
		/// </summary>
		public int Axis { set { m_axis = value; } }
		public double Position { get { return m_position; } }
		public double LeftEndOfRun { get { return m_left; } }
		public double RightEndOfRun { get { return m_right; } }
		public double GetLeftEndOfRun() { return m_left; }
		public double GetRightEndOfRun() { return m_right; }
		public bool IsDisabled() { return false; }
		/// <summary>
		/// Returns the last code and resets it to "@", so a second call reports "@".
		/// </summary>
		public string ExecuteGetErrorCommand() { string e = m_error; m_error = "@"; return e; }

		/// <summary>
		/// The position is not clamped here; the next Step pulls it in, so at 8 with new limits
		/// -5..5 it becomes 5.
		/// </summary>
		public void SetLimits(double left, double right)
		{
			m_left = left;
			m_right = right;
			if (LimitChanged != null)
				LimitChanged(m_axis, left, right);
		}

		public void MoveJogging(double velocity) { m_toTarget = false; m_velocity = velocity * SPEED / 100; }
		public void StopMotion() { m_toTarget = false; m_velocity = 0; }
		/// <summary>
		/// While a target run is pending the step adds to that target, so target 3 plus step 1 aims
		/// at 4; a result outside the limits is refused by MoveAbsolute.
		/// </summary>
		public void MoveRelative(double step) { MoveAbsolute((m_toTarget ? m_target : m_position) + step); }

		public void MoveAbsolute(double targetPosition)
		{
			// Out of travel: refused, the error code tells it
			if (targetPosition < m_left || targetPosition > m_right)
			{
				// A refused target leaves any current jog or target run going.
				m_error = "C";
				return;
			}
			m_target = targetPosition;
			m_toTarget = true;
		}

		public void ActivateTrackingMode() { SetTracking(true); }
		public void DesactivateTrackingMode() { SetTracking(false); }

		private void SetTracking(bool tracking)
		{
			// Only the state event is raised; position and motion are unchanged.
			if (ControllerStateChanged != null)
				ControllerStateChanged(m_axis, string.Empty, tracking ? 0x46 : 0x32);
		}

		private void Step()
		{
			// Example: a target of 1 from 0 is reached in four ticks of 0.25; a 100 % jog also
			// moves 0.25 per tick.
			double next = m_position;
			if (m_toTarget)
				next += Math.Max(-SPEED * TICK, Math.Min(SPEED * TICK, m_target - m_position));
			else
				next += m_velocity * TICK;
			// A jog past a limit stops at that limit but keeps its velocity, so it moves again
			// once the limits widen.
			next = Math.Max(m_left, Math.Min(m_right, next));
			// No event while the axis is still or held at a limit.
			if (next != m_position)
			{
				m_position = next;
				if (PositionChanged != null)
					PositionChanged(m_axis, m_position, "F3");
			}
		}
	}

	/// <summary>
	/// The two-axis applet with a joystick on its jog page and a tracking panel on its tracking page.
	/// </summary>
	public class TwoAxesForm : AppletTwoAxesForm
	{
		public JoystickControl Joystick = new JoystickControl();
		public TrackingControl Tracking = new TrackingControl();
		public CheckBox TrackingAvailable = new CheckBox();

		public TwoAxesForm(SimulatedAxis x, SimulatedAxis y, MouseConfiguration mouse)
		{
			Text = "Two axes example";
			tabPageJog.Text = "Jog";
			tabPageJog.Controls.Add(Joystick);
			Tracking.Location = new Point(120, 10);
			tabPageTracking.Controls.Add(Tracking);
			TrackingAvailable.Text = "Tracking available";
			TrackingAvailable.AutoSize = true;
			TrackingAvailable.Location = new Point(10, 10);
			TrackingAvailable.Checked = true;
			// Each toggle repeats the constructor's final UpdateTabVisible call, with the box's
			// new state as the third flag.
			TrackingAvailable.CheckedChanged += delegate { UpdateTabVisible(true, true, TrackingAvailable.Checked); };
			tabPageMainX.Controls.Add(TrackingAvailable);

			Joystick.FormInterface = this;
			Tracking.FormInterface = this;
			// Both controls get the same axis objects, so joystick and tracking commands act on
			// one set of positions.
			Joystick.initializeInterface(X, x);
			Joystick.initializeInterface(Y, y);
			Tracking.initializeInterface(X, x);
			Tracking.initializeInterface(Y, y);
			Joystick.LoadMouseConfiguration(mouse);
			Tracking.LoadMouseConfiguration(mouse);
			x.PositionChanged += textBoxPositionX.Device_PositionChanged;
			y.PositionChanged += textBoxPositionY.Device_PositionChanged;
			// Reads the positions when the event fires, e.g. "Memorized (1.250 ; -0.500)".
			VoidHandler memorize = delegate
			{
				InsertTextInStatusListBox(string.Format("Memorized ({0:F3} ; {1:F3})", x.Position, y.Position));
			};
			Joystick.MemorizeCurrentPosition += memorize;
			Tracking.MemorizeCurrentPosition += memorize;
			UpdateTabVisible(true, true, true);
		}
	}

	static class Program
	{
		static MouseAction Bind(MouseButtonType button)
		{
			// A new object per call; in the chained assignments below, both properties share that
			// one object.
			MouseAction a = new MouseAction();
			a.MouseButton = button;
			a.MouseButtonSpecified = true;
			a.MouseEvent = MouseEventType.MouseDown;
			a.MouseEventSpecified = true;
			return a;
		}

		/// <summary>
		/// Windows Forms requires a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Left button enters joystick or tracking mode, right button leaves it, middle memorizes.
			MouseConfiguration mouse = new MouseConfiguration();
			mouse.EnterPositionJoystick = mouse.EnterPositionTracking = Bind(MouseButtonType.Left);
			mouse.ExitPositionJoystick = mouse.ExitPositionTracking = Bind(MouseButtonType.Right);
			mouse.MemorizeCurrentPosition = Bind(MouseButtonType.Middle);

			SimulatedAxis x = new SimulatedAxis(-10, 10);
			SimulatedAxis y = new SimulatedAxis(-10, 10);
			TwoAxesForm form = new TwoAxesForm(x, y, mouse);
			// The axes report their travel through LimitChanged once the window is up
			form.Shown += delegate { x.SetLimits(-10, 10); y.SetLimits(-5, 5); };
			Application.Run(form);
		}
	}
}
