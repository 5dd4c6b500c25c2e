/*
 * A Windows Forms panel for one motion device that shows its position, end-of-run limits,
 * velocity, acceleration and controller state, and lets the user home, enable, disable or stop the
 * device and send new parameter values. The host calls initializeInterface with a device and a
 * communication flag. The private Device setter then subscribes the device's Changed events, and
 * those callbacks refresh the read-only boxes, the slide, the LED and the Initialize button
 * caption. A click on that button chooses its device command from the current caption. The Set
 * button pauses polling, sends values chosen by GetValueToSet, reads them back, and restarts
 * polling. The host keeps its own copy of the button and LED through the ButtonStateChanged and
 * LedStateChanged events.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;

using Pelrevan.FCStepper.AppletFormInterface;         // Dialog and StatusListBox interface
using Pelrevan.FCStepper.AppletFormHandler;           // Delegates definition
using Pelrevan.FCStepper.AppletToolBox;                // Led
using Pelrevan.FCStepper.CommonApplet.AppletToolBox.Controls;

using Properties = Pelrevan.FCStepper.StandAlone.Properties;

#endregion

namespace Pelrevan.FCStepper
{
    /// <summary>
    /// Until initializeInterface is called, Device is null and none of the device callbacks are
    /// wired, so the panel shows only its designer defaults.
    /// </summary>
    public class MainControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Velocity, acceleration and limits are always shown with two decimals. The position
        /// precision comes from m_strPrecisionFormat instead.
        /// </summary>
        private const string STR_FORMAT_DOUBLE = "F2";


        #region private fields

        /// <summary>
        /// Assigned only through FormInterface. The state callback, the Initialize click and the
        /// Set click all write to its status list box or log, so it has to be set before device
        /// events or clicks arrive.
        /// </summary>
        IAppletBaseForm m_formInterface;

        /// <summary>
        /// Changed only through the private Device setter, which keeps the event subscriptions and
        /// both motion group boxes in step with this field.
        /// </summary>
        DeviceInterface m_Device;
        /// <summary>
        /// State text chosen by Device_ControllerStateChanged. It is sent to the LED tooltip and
        /// with every LED notification to the host, and it stays empty until the first state
        /// change.
        /// </summary>
        string m_instrumentStateVal = String.Empty;
        /// <summary>
        /// Replaced by "F" plus the device digit count once a device with a non-negative NbDigits
        /// is attached.
        /// </summary>
        private string m_strPrecisionFormat = "F6";

        /// <summary>
        /// Status text written by the state callback and the Set click. In this control it is read
        /// back only through StatusVal.
        /// </summary>
        string m_statusVal = String.Empty;

        #endregion

        #region Private Events

        /// <summary>
        /// Holds the host handlers for ButtonStateChanged. It is null when nobody subscribed, which
        /// is why every call site checks it first.
        /// </summary>
        private ChangeButtonStateHandler m_eventChangeState;
        /// <summary>
        /// Holds the host handlers for LedStateChanged. They receive the LED colours, blink mode,
        /// interval, enabled flag and state text together.
        /// </summary>
        private ChangeLedStateHandler m_eventChangeLedState;
        /// <summary>
        /// Holds the subscribers of MemorizeCurrentPosition and is invoked with no arguments by the
        /// Save Pos. button.
        /// </summary>
        private VoidHandler m_memorizeCurrentPosition;

        #endregion

        #region private Control variables

        private System.Windows.Forms.GroupBox groupBoxInit;
        private System.Windows.Forms.Button buttonInitialize;
        private System.Windows.Forms.Button buttonMemorizeCurrentPosition;
        private IncrementalMotionGroupControl groupBoxIMotion;
        private PositionTextBox textBoxPosition;
        private StateLed ledAppletStatus;
        private System.Windows.Forms.GroupBox groupBoxCPosition;
        private CyclicMotionGroupControl groupBoxCMotion;
        /// <summary>
        /// Holds both the read-only current-value boxes and the editable entry boxes with the Set
        /// button, so enabling or disabling it affects all of them at once.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxCurrentValues;
        /// <summary>
        /// Editable entry for a new velocity. textBoxCurrVelocity next to it is read-only and
        /// carries the last reported value in its Tag.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxVelocity;
        private System.Windows.Forms.TextBox textBoxCurrVelocity;
        private System.Windows.Forms.Label labelVelocity;
        private System.Windows.Forms.Button buttonSetValues;
        /// <summary>
        /// Entry for a new maximum end of run, sent by SetValues through SetRightEndOfRun.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxMaxRun;
        private System.Windows.Forms.TextBox textBoxCurrMaxLimit;
        /// <summary>
        /// Entry for a new minimum end of run, sent by SetValues through SetLeftEndOfRun.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxMinRun;
        private System.Windows.Forms.TextBox textBoxCurrMinLimit;
        private System.Windows.Forms.Label labelCurrMaxLimit;
        private System.Windows.Forms.Label labelCurrMinlimit;
        /// <summary>
        /// Its Range follows the device limits and its Value follows positions that fall inside
        /// that range. It is disabled in the designer, so it only displays.
        /// </summary>
        private Slide slideCurrentPosition;
        private System.Windows.Forms.Label labelAcceleration;
        private System.Windows.Forms.TextBox textBoxCurrAcceleration;
        private System.Windows.Forms.TextBox textBoxAcceleration;

        /// <summary>
        /// Designer component container. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Public fields

        /// <summary>
        /// 'Set' the reference to the ContainerCaptureForm interface and 
        /// set the same to AppletBase too.
        /// </summary>
        /// <value>'Set' the reference to the ContainerCaptureForm interface.</value>
        public IAppletBaseForm FormInterface
        {
            // Write-only: the control keeps the value in m_formInterface and hands the same
            // reference to the cyclic motion group.
            set
            {
                this.m_formInterface = value;
                // The cyclic motion group also needs the form interface, and only receives it
                // through this setter.
                this.groupBoxCMotion.FormInterface = value;
            }
        }
        /// <summary>
        /// 'Get' returns the mot_Device and 'Set' sets the object.
        /// </summary>
        /// <value>'Set' sets the mot_Device.</value>
        public DeviceInterface Device
        {
            // Returns the attached device, which may be null before initializeInterface is called
            // or after a null device has been attached.
            get
            {
                return this.m_Device;
            }
            // Detaches every handler from the previous device before swapping, so a re-attached or
            // replaced device never fires into this control twice.
            private set
            {
                if (this.m_Device != null)
                {
                    // Removing a newly created delegate works because delegate equality compares
                    // the target and the method, so it matches the instance added earlier.
                    this.m_Device.ControllerStateChanged -= new ChangedStateHandler(Device_ControllerStateChanged);
                    this.m_Device.LimitChanged -= new ChangedLimitHandler(Device_LimitChanged);
                    this.m_Device.VelocityChanged -= new ChangedVelocityHandler(Device_VelocityChanged);
                    this.m_Device.AccelerationChanged -= new ChangedAccelerationHandler(Device_AccelerationChanged);

                    this.m_Device.PositionChanged -= new ChangedPositionHandler(this.Device_PositionChanged);
                    // The position text box has its own handler on the same event, so it must be
                    // detached here as well as this control's.
                    this.m_Device.PositionChanged -= new ChangedPositionHandler(this.textBoxPosition.Device_PositionChanged);
                }

                // The field is replaced only after the old subscriptions are gone and before the
                // new ones are added, so no handler stays attached to two devices.
                this.m_Device = value;
                // The motion group boxes get the same device reference, keeping all three controls
                // on one device, including when it is null.
                this.groupBoxIMotion.Device = value;
                this.groupBoxCMotion.Device = value; 

                if (this.m_Device != null)
                {
                    this.m_Device.ControllerStateChanged += new ChangedStateHandler(Device_ControllerStateChanged);
                    this.m_Device.LimitChanged += new ChangedLimitHandler(Device_LimitChanged);
                    this.m_Device.VelocityChanged += new ChangedVelocityHandler(Device_VelocityChanged);
                    this.m_Device.AccelerationChanged += new ChangedAccelerationHandler(Device_AccelerationChanged);

                    this.m_Device.PositionChanged += new ChangedPositionHandler(this.Device_PositionChanged);
                    this.m_Device.PositionChanged += new ChangedPositionHandler(this.textBoxPosition.Device_PositionChanged);
                }
            }
        }
        /// <summary>
        /// Exposes the Initialize click logic so a host can bind its own button to the same
        /// caption-driven action.
        /// </summary>
        public EventHandler ButtonInitializeClick
        {
            // Returns the single delegate created in the constructor, so a host can later
            // unsubscribe the same instance it subscribed.
            get
            {
                return this.m_ButtonInitializeClick;
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Raised when Save Position Button is clicked.
        /// </summary>
        public event VoidHandler MemorizeCurrentPosition
        {
            // Explicit accessors keep subscribers in a private field, so the control can
            // null-check the field and invoke it directly.
            add
            {
                this.m_memorizeCurrentPosition += value;
            }
            remove
            {
                this.m_memorizeCurrentPosition -= value;
            }
        }
        /// <summary>
        /// Raised from SetEnabled and Device_ControllerStateChanged with the Initialize button
        /// caption and its enabled flag.
        /// </summary>
        public event ChangeButtonStateHandler ButtonStateChanged
        {
            add
            {
                this.m_eventChangeState += value;
            }
            remove
            {
                this.m_eventChangeState -= value;
            }
        }
        /// <summary>
        /// Raised at the same points as ButtonStateChanged, carrying the LED appearance and
        /// m_instrumentStateVal.
        /// </summary>
        public event ChangeLedStateHandler LedStateChanged
        {
            add
            {
                this.m_eventChangeLedState += value;
            }
            remove
            {
                this.m_eventChangeLedState -= value;
            }
        }
        #endregion
        #region	Public Methods

        /// <summary>
        /// Exposes the status text set by the state callback and the Set click. A host write is
        /// overwritten at the next state change.
        /// </summary>
        public string StatusVal
        {
            get
            {
                return m_statusVal;
            }
            set
            {
                this.m_statusVal = value;
            }
        }

        /// <summary>
        /// The setter only swaps the field. A replacement slide is not added to the form, but the
        /// position and limit callbacks drive it from then on.
        /// </summary>
        public Slide SlideCurrentPosition
        {
            get { return slideCurrentPosition; }
            set { slideCurrentPosition = value; }
        }

        /// <summary>
        /// Created once in the constructor and bound to buttonInitialize_Click, whose action
        /// depends on the caption at the time of the call.
        /// </summary>
        private EventHandler m_ButtonInitializeClick;
        /// <summary>
        /// InitializeComponent must run first, because the FormInterface and Device setters write
        /// into group boxes it creates.
        /// </summary>
        public MainControl()
        {
            InitializeComponent();

            m_ButtonInitializeClick = new System.EventHandler(this.buttonInitialize_Click);
        }
        /// <summary>
        /// Host entry point. With bCommOK false, a non-null device is still attached and its events
        /// subscribed, but the panel is disabled and reset.
        /// </summary>
        public void initializeInterface(DeviceInterface dev, bool bCommOK)
        {       
            // The device is attached first, so the motion group boxes already hold it when
            // SetEnabled and SetDefaultValues reach them.
            this.Device = dev;           
            
            // Without a device or without communication, the whole panel is disabled and reset to
            // zeros, so stale values from a previous device are not shown.
            if (dev == null || !bCommOK)
            {
                SetEnabled(false);
                // SetDefaultValues runs after SetEnabled, so its Initialize caption and enabled
                // flag replace the ones SetEnabled set, while groupBoxInit stays disabled.
                SetDefaultValues();
            }
            else
            {
                SetEnabled(true);               
                // Runs after enabling, so the current limits, velocity and acceleration are read
                // from the device into the boxes and the slide range.
                UpdateMotionParameters();

                // A negative digit count keeps the previous format. For example, NbDigits 3 gives
                // "F3", which formats 1.23456 as "1.235".
                if (Device.NbDigits >= 0)
                    m_strPrecisionFormat = "F" + Device.NbDigits.ToString();
            }
        }

        /// <summary>
        /// Public so a host can refresh the read-only boxes and the slide range on demand. It reads
        /// m_Device directly, so a device must be attached.
        /// </summary>
        public void UpdateMotionParameters()
        {
            // int.MinValue stands in for the axis argument. These handlers never read the axis, so
            // this only pushes the device's current values into the display.
            this.Device_LimitChanged(int.MinValue, m_Device.GetLeftEndOfRun(), m_Device.GetRightEndOfRun());
            this.Device_VelocityChanged(int.MinValue, m_Device.GetVelocity());
            this.Device_AccelerationChanged(int.MinValue, m_Device.GetAcceleration());
        }

        /// <summary>
        /// Read-only boxes show "0" and the entry boxes are emptied. Any entry box that held text
        /// raises TextChanged, which re-evaluates the Set button. Only the Text of the
        /// current-value boxes is reset; their Tag keeps the last reported value.
        /// </summary>
        public void SetDefaultValues()
        {
            SetButtonInitializeEnable(true, "Initialize");

            textBoxCurrMinLimit.Text = "0";
            textBoxCurrMaxLimit.Text = "0";
            textBoxCurrVelocity.Text = "0";
            textBoxCurrAcceleration.Text = "0";
            textBoxPosition.Text = "0";
            textBoxMinRun.Text = string.Empty;
            textBoxMaxRun.Text = string.Empty;
            textBoxVelocity.Text = string.Empty;
            textBoxAcceleration.Text = string.Empty;
            // Each motion group box resets its own fields.
            groupBoxCMotion.SetDefaultValues();
            groupBoxIMotion.SetDefaultValues();
        }

        /// <summary>
        /// Enables or disables every section as one unit. The motion group boxes are switched
        /// through their own SetEnabled, not through Enabled.
        /// </summary>
        public void SetEnabled(bool value)
        {
            SetGroupBoxCurrentValuesEnable(value);
            groupBoxInit.Enabled = value;
            groupBoxCMotion.SetEnabled(value);
            groupBoxIMotion.SetEnabled(value);
            groupBoxCPosition.Enabled = value;
            // Keeps the current caption and changes only the enabled flag, so the action a later
            // click takes is unchanged.
            SetButtonInitializeEnable(value, buttonInitialize.Text);

            // The LED's Enabled flag is also sent to the host in the notification that follows.
            ledAppletStatus.Enabled = value;

            // Hosts that mirror the Initialize button and LED are notified each time the enabled
            // state is applied.
            if (m_eventChangeState != null) m_eventChangeState(buttonInitialize.Text, buttonInitialize.Enabled);
            if (m_eventChangeLedState != null)
                m_eventChangeLedState(ledAppletStatus.OnColor, ledAppletStatus.OffColor, ledAppletStatus.BlinkMode,
                                      ledAppletStatus.BlinkInterval, ledAppletStatus.Enabled, this.m_instrumentStateVal);
        }

        /// <summary>
        /// Reports the cyclic group's own flag, so this is true only for cycles started through
        /// that group.
        /// </summary>
        public bool IsCycleInProgress()
        {
            return groupBoxCMotion.IsCycleStarted;
        }
        #endregion	

        #region Device Events Callback
        /// <summary>
        /// The axis and strFormat arguments are not used here.
        /// </summary>
        private void Device_PositionChanged(int axis, double newPosition, string strFormat)
        {
            // A position outside the slide range is ignored, and the slide keeps its last in-range
            // value. The numeric text box is updated by its own handler regardless.
            if (newPosition >= slideCurrentPosition.Range.Minimum && newPosition <= slideCurrentPosition.Range.Maximum)
                slideCurrentPosition.Value = newPosition;
        }
        /// <summary>
        /// The Tag keeps the unrounded double, and the Text uses the current culture. For example,
        /// 2.5 shows as "2.50", or as "2,50" where the decimal separator is a comma.
        /// </summary>
        private void Device_VelocityChanged(int axis, double newVelocity)
        {
            this.textBoxCurrVelocity.Text = newVelocity.ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);
            this.textBoxCurrVelocity.Tag = newVelocity;
        }

        /// <summary>
        /// Same as velocity: two-decimal text for display, and the full double in the Tag for
        /// GetValueToSet.
        /// </summary>
        private void Device_AccelerationChanged(int axis, double newAcceleration)
        {
            this.textBoxCurrAcceleration.Text = newAcceleration.ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);
            this.textBoxCurrAcceleration.Tag = newAcceleration;
        }

        /// <summary>
        /// Called by the device when limits change and by UpdateMotionParameters with int.MinValue
        /// as the axis.
        /// </summary>
        private void Device_LimitChanged(int axis, double newLeftEndOfRun, double newRightEndOfRun)
        {
            string strLeft = newLeftEndOfRun.ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);
            string strRight = newRightEndOfRun.ToString(STR_FORMAT_DOUBLE, CultureInfo.CurrentCulture.NumberFormat);

            this.textBoxCurrMinLimit.Text = strLeft;
            this.textBoxCurrMaxLimit.Text = strRight;
            // The boxes show two decimals; their Tag keeps the full value that Set sends again.
            this.textBoxCurrMinLimit.Tag = newLeftEndOfRun;
            this.textBoxCurrMaxLimit.Tag = newRightEndOfRun;

            // The slide range is rebuilt from the text "left; right". For example, limits -12.5
            // and 25 give "-12.5; 25", parsed by Range.Parse.
            string strslideRange = String.Format("{0}; {1}", newLeftEndOfRun, newRightEndOfRun);
            // The range is reassigned only when it differs, so a repeated limit notification does
            // not reset the slide.
            if (this.slideCurrentPosition.Range != Range.Parse(strslideRange))
                this.slideCurrentPosition.Range = Range.Parse(strslideRange);
        }

        /// <summary>
        /// The branches are tested in a fixed order and only the first match applies. A device that
        /// reports several states at once is shown as the earliest one in this chain.
        /// </summary>
        private void Device_ControllerStateChanged(int axis, string newError, int newState)
        {
            // The error check runs on its own before the state chain, so a reported error is
            // listed and logged and the matching state branch is still applied.
            if (!String.IsNullOrEmpty(this.Device.CurrentControllerError))
            {
                // The message is the error resource text followed directly by the device's error
                // string.
                this.m_formInterface.InsertTextInStatusListBox(Properties.Resources.Error_Positioner_Error +
                                                               this.Device.CurrentControllerError);
                // Logging is optional. Without a log, the status list box entry is the only
                // record.
                if(this.m_formInterface.ConexLog != null)
                    this.m_formInterface.ConexLog.Error(m_formInterface.LogSource, Properties.Resources.Error_Positioner_Error + Device.CurrentControllerError);
            }

            // Each branch sets the LED look, the two status strings, which group boxes are
            // enabled, and the Initialize button caption. buttonInitialize_Click later picks its
            // action from that caption.
            if (m_Device.IsNotReferenced())
            {
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.None;
                ledAppletStatus.OffColor = Color.Orange;

                // Not referenced: the LED does not blink and has an orange off colour. Entry
                // fields stay enabled, motion is disabled, and the Initialize caption makes the
                // next click start a home search.
                m_instrumentStateVal = Properties.Resources.Not_Referenced;
                this.m_statusVal = Properties.Resources.Not_Initialized;

                SetGroupBoxCurrentValuesEnable(true);
                DisableMoveBtnFrmMainTab();

                SetButtonInitializeEnable(true, Properties.Resources.Initialize);
            }
            else if (m_Device.IsInConfiguration())
            {
                // 870 milliseconds, twice the 435 ms blink used while homing or moving.
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 870);
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                ledAppletStatus.OnColor = Color.Red;
                ledAppletStatus.OffColor = Color.Black;

                m_instrumentStateVal = Properties.Resources.Configuration;
                m_statusVal = Properties.Resources.Not_Initialized;

                SetGroupBoxCurrentValuesEnable(true);
                DisableMoveBtnFrmMainTab();

                // The Exit caption makes the next click call ExitConfiguration.
                SetButtonInitializeEnable(true, Properties.Resources.Exit);
            }
            else if (m_Device.IsHoming())
            {
                ledAppletStatus.OnColor = Color.GreenYellow;
                ledAppletStatus.OffColor = Color.Black;
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 435);

                m_instrumentStateVal = Properties.Resources.Homing;
                // While homing, the current-value group is disabled, so no parameters can be typed
                // or sent.
                m_statusVal = Properties.Resources.Communicating;

                SetGroupBoxCurrentValuesEnable(false);
                DisableMoveBtnFrmMainTab();

                // During homing the button is disabled and its caption is a single space, which
                // matches none of the captions buttonInitialize_Click checks for.
                SetButtonInitializeEnable(false, " ");
            }
            else if (m_Device.IsMoving())
            {
                ledAppletStatus.OnColor = Color.GreenYellow;
                ledAppletStatus.OffColor = Color.Black;
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 435);

                m_instrumentStateVal = Properties.Resources.Moving;
                m_statusVal = Properties.Resources.Communicating;

                DisableMoveBtnFrmMainTab();
                SetGroupBoxCurrentValuesEnable(false);

                // The StopMotion caption makes the next click stop the device and any running
                // cycle.
                SetButtonInitializeEnable(true, Properties.Resources.StopMotion);
            }
            else if (m_Device.IsReady())
            {
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.None;
                ledAppletStatus.OffColor = Color.GreenYellow;

                m_instrumentStateVal = Properties.Resources.Ready;
                m_statusVal = Properties.Resources.Initialized;

                SetGroupBoxCurrentValuesEnable(true);
                EnableMoveBtnFrmMainTab();
                // The Disable caption makes the next click call GoToDisableState.
                SetButtonInitializeEnable(true, Properties.Resources.Disable);

                // Only the Ready and DisabledT branches replay pending parameter values; ReadyT
                // and Disabled do not.
                RestoreCurrentValuesInControls();
            }
            else if (m_Device.IsDisabled())
            {
                ledAppletStatus.OnColor = Color.GreenYellow;
                ledAppletStatus.OffColor = Color.Black;
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 870);

                m_instrumentStateVal = Properties.Resources.Disable;
                m_statusVal = Properties.Resources.Not_Initialized;

                DisableMoveBtnFrmMainTab();
                SetGroupBoxCurrentValuesEnable(true);

                // The Enable caption makes the next click call ExitDisableState.
                SetButtonInitializeEnable(true, Properties.Resources.Enable);
            }
            else if (m_Device.IsReadyT())
            {
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.None;
                ledAppletStatus.OffColor = Color.GreenYellow;

                m_instrumentStateVal = Properties.Resources.Ready;
                m_statusVal = Properties.Resources.Initialized;

                SetGroupBoxCurrentValuesEnable(true);
                EnableMoveBtnFrmMainTab();
                // ReadyT is shown exactly like Ready, with the same LED, texts and Disable
                // caption, except that no pending values are restored.
                SetButtonInitializeEnable(true, Properties.Resources.Disable);
            }
            else if (m_Device.IsDisabledT())
            {
                ledAppletStatus.OnColor = Color.GreenYellow;
                ledAppletStatus.OffColor = Color.Black;
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 870);

                this.m_instrumentStateVal = Properties.Resources.Disable;
                this.m_statusVal = Properties.Resources.Not_Initialized;

                DisableMoveBtnFrmMainTab();
                SetGroupBoxCurrentValuesEnable(true);

                SetButtonInitializeEnable(true, Properties.Resources.Enable);

                RestoreCurrentValuesInControls();
            }
            else if (m_Device.IsTracking())
            {
                // Tracking is shown exactly like Moving: fast blink, motion disabled, and a
                // StopMotion caption.
                ledAppletStatus.OnColor = Color.GreenYellow;
                ledAppletStatus.OffColor = Color.Black;
                ledAppletStatus.BlinkMode = StateLed.LedBlinkMode.Blink;
                this.ledAppletStatus.BlinkInterval = new TimeSpan(0, 0, 0, 0, 435);

                this.m_instrumentStateVal = Properties.Resources.Moving;
                this.m_statusVal = Properties.Resources.Communicating;

                DisableMoveBtnFrmMainTab();
                SetGroupBoxCurrentValuesEnable(false);

                SetButtonInitializeEnable(true, Properties.Resources.StopMotion);
            }
            // The tooltip update is posted with BeginInvoke, so it runs later on the LED's UI
            // thread and does not block this callback.
            ledAppletStatus.BeginInvoke(this.ledAppletStatus.ToolTipDelegate, new object[] { m_instrumentStateVal });

            // The host is told the final button caption and enabled flag, plus the LED state,
            // after whichever branch ran, so its own copy matches this control.
            if (m_eventChangeState != null) m_eventChangeState(buttonInitialize.Text, buttonInitialize.Enabled);
            // When none of the state checks matched, the LED and the button keep their earlier
            // settings, and the host still receives them with the previous state text.
            if (m_eventChangeLedState != null)
                m_eventChangeLedState(ledAppletStatus.OnColor, ledAppletStatus.OffColor, ledAppletStatus.BlinkMode,
                                      ledAppletStatus.BlinkInterval, ledAppletStatus.Enabled, this.m_instrumentStateVal);
        }
        #endregion

        #region Callback controls

        /// <summary>
        /// Delegate type that lets SetGroupBoxCurrentValuesEnable be passed to Control.Invoke.
        /// </summary>
        private delegate void SetGroupBoxCurrentValuesEnableCallback(bool bEnabled);
        /// <summary>
        /// Device callbacks may arrive on another thread. This re-enters itself through a
        /// synchronous Invoke so the Enabled change always runs on the UI thread.
        /// </summary>
        private void SetGroupBoxCurrentValuesEnable(bool bEnabled)
        {
            // InvokeRequired is true when the caller is not on the thread that created the group
            // box, for example in a device callback.
            if (this.groupBoxCurrentValues.InvokeRequired)
            {
                SetGroupBoxCurrentValuesEnableCallback callBack = new SetGroupBoxCurrentValuesEnableCallback(SetGroupBoxCurrentValuesEnable);
                // Invoke is synchronous, so the calling thread waits until the UI thread has
                // applied the change.
                this.Invoke(callBack, new object[] { bEnabled });
            }
            else
            {
                this.groupBoxCurrentValues.Enabled = bEnabled;
            }
        }

        /// <summary>
        /// Delegate type matching SetButtonInitializeEnable, used for the same marshalling.
        /// </summary>
        private delegate void SetButtonInitializeEnableCallback(bool bEnabled, string text);
        /// <summary>
        /// Same thread marshalling as above. The caption and the enabled flag change together,
        /// because the click handler relies on the caption.
        /// </summary>
        private void SetButtonInitializeEnable(bool bEnabled, string text)
        {
            if (this.buttonInitialize.InvokeRequired)
            {
                SetButtonInitializeEnableCallback callBack = new SetButtonInitializeEnableCallback(SetButtonInitializeEnable);
                // The caption and the flag travel in one Invoke, so the UI thread never applies
                // one without the other.
                this.Invoke(callBack, new object[] { bEnabled, text });
            }
            else
            {
                this.buttonInitialize.Enabled = bEnabled;
                this.buttonInitialize.Text = text;
            }
        }
        #endregion
        #region UI controls callback

        /// <summary>
        /// The action is chosen by comparing the button caption with resource strings. Changing one
        /// of those strings, or a caption set in Device_ControllerStateChanged, changes what a
        /// click does.
        /// </summary>
        private void buttonInitialize_Click(object sender, EventArgs e)
        {
            // Any exception from a device call is caught. The button keeps its caption until the
            // next controller state notification changes it.
            try
            {
                if (buttonInitialize.Text == Properties.Resources.Initialize)
                {
                    // Home search for the not-referenced state. The state callback then moves the
                    // caption through the homing and later states.
                    m_Device.HomeSearch();
                }
                else if (buttonInitialize.Text == Properties.Resources.Exit)
                {
                    m_Device.ExitConfiguration();
                    // Exit and Disable pass the same ReadyToDisable texts and CMD_MM0 to
                    // CheckErrorInCommand. Enable passes the DisableToReady pair and CMD_MM1.
                    m_Device.CheckErrorInCommand(MethodBase.GetCurrentMethod().Name + " " +
                        Properties.Resources.Error_InCommandExecution,
                        Properties.Resources.ReadyToDisable, Properties.Resources.ReadyToDisable,
                        Properties.Resources.CMD_MM0);
                }
                else if (buttonInitialize.Text == Properties.Resources.Disable)
                {
                    m_Device.GoToDisableState();
                    m_Device.CheckErrorInCommand(MethodBase.GetCurrentMethod().Name + " " +
                        Properties.Resources.Error_InCommandExecution,
                        Properties.Resources.ReadyToDisable, Properties.Resources.ReadyToDisable,
                        Properties.Resources.CMD_MM0);
                }
                else if (buttonInitialize.Text == Properties.Resources.Enable)
                {
                    m_Device.ExitDisableState();
                    m_Device.CheckErrorInCommand(MethodBase.GetCurrentMethod().Name + " " +
                        Properties.Resources.Error_InCommandExecution,
                        Properties.Resources.DisableToReady, Properties.Resources.DisableToReady,
                        Properties.Resources.CMD_MM1);
                }
                else if (buttonInitialize.Text == Properties.Resources.StopMotion)
                {
                    // StopMotion halts the device and also tells the cyclic group to stop.
                    StopMotion();
                }
            }
            catch (Exception ex)
            {
                // Without a log the exception is not reported anywhere.
                if (this.m_formInterface.ConexLog != null)
                    this.m_formInterface.ConexLog.Error(m_formInterface.LogSource, "Exception occured in button Initialize. Message = " + ex.Message);
            }

        }

        /// <summary>
        /// Raised with no arguments. Subscribers read the position themselves.
        /// </summary>
        private void buttonMemorizeCurrentPosition_Click(object sender, EventArgs e)
        {
            // The handler is called only when at least one subscriber exists.
            if (this.m_memorizeCurrentPosition != null)
                this.m_memorizeCurrentPosition();
        }

        private void buttonSetValues_Click(object sender, System.EventArgs e)
        {
            // Polling is paused while the set-and-read sequence runs, so poll traffic does not
            // interleave with those commands. It is restarted afterwards whether or not the state
            // check passed.
            m_Device.StopPolling();
            // Set before the state check, so the status stays Communicating even when nothing is
            // written, until the next controller state change.
            m_statusVal = Properties.Resources.Communicating;

            // Values are written only in the four idle states. In any other state the click only
            // pauses and restarts polling. An entry that is no number is reported and polling
            // still restarts.
            if (m_Device.IsReady() || m_Device.IsDisabled() || m_Device.IsReadyT() || m_Device.IsDisabledT())
            {
                try
                {
                    SetValues();
                    // The values are read back only if all four sends completed without an
                    // exception.
                    ReadValues();
                }
                catch (Exception ex)
                {
                    // Errors, for example an entry that is not a number, go to the status list box
                    // with this method's name as prefix.
                    m_formInterface.InsertTextInStatusListBox(MethodBase.GetCurrentMethod().Name + " " + Properties.Resources.Error_InCommandExecution + ex.Message);
                }
            }
            m_Device.StartPolling();
        }

        /// <summary>
        /// The device motion is stopped first, then the cyclic group is told to stop, so the cycle
        /// does not issue its next move.
        /// </summary>
        public void StopMotion()
        {
            m_Device.StopMotion();
            groupBoxCMotion.StopCycle();
        }
        /// <summary>
        /// Delegates to the public StopMotion.
        /// </summary>
        private void buttonStop_Click(object sender, System.EventArgs e)
        {
            this.StopMotion();
        }
        /// <summary>
        /// Wired to all four entry boxes, so each edit re-evaluates whether Set may be used.
        /// </summary>
        private void textBox_TextChanged(object sender, System.EventArgs e)
        {   
            EnableSetBtnFrmMainTab();
        }

        /// <summary>
        /// All four KeyPress handlers allow a decimal separator, so decimal values can be typed for
        /// every parameter.
        /// </summary>
        private void textBoxVelocity_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, true);
        }

        private void textBoxAcceleration_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, true);
        }

        private void textBoxMinRun_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, true);
        }

        private void textBoxMaxRun_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, true);
        }
        #endregion

        /// <summary>
        /// Called from the Ready and DisabledT branches of the state callback. An exception leaves
        /// the flag set, so the next of those notifications tries again.
        /// </summary>
        public void RestoreCurrentValuesInControls()
        {
            try
            {
                // Pending values are applied at most once. The flag is cleared only after
                // SetValues and ReadValues both return in one of the idle states.
                if (m_Device.m_bRestoreCurrentParameters)
                {
                    if (m_Device.IsReady() || m_Device.IsDisabled() || m_Device.IsReadyT() || m_Device.IsDisabledT())
                    {
                        SetValues();
                        ReadValues();
                        m_Device.m_bRestoreCurrentParameters = false;
                    }
                }
            }
            catch (Exception ex)
            {
                m_formInterface.InsertTextInStatusListBox(MethodBase.GetCurrentMethod().Name + " " + Properties.Resources.Error_InCommandExecution + ex.Message);
            }

        }
        /// <summary>
        /// Picks the value to send for one parameter. A non-blank entry that differs from the
        /// current value wins; otherwise the current value is used, in full from the box's Tag
        /// rather than its two-decimal text. Example: current "10.00" and new "" gives 10 and
        /// true; current "10.00" and new "12.5" gives 12.5 and true; both blank gives 0 and false.
        /// </summary>
        private bool GetValueToSet(TextBox textBoxCurrent, string strNewValue, out double value)
        {
            // Default when neither box holds anything, returned together with false.
            value = 0;
            string strCurrentValue = textBoxCurrent.Text;

            bool bRes = false;
            // Any non-blank current value makes this return true, so every displayed parameter is
            // sent again, even when its entry box is empty.
            if (strCurrentValue.Trim() != String.Empty)
            {
                // The Tag is used when it holds a double. Otherwise the text is parsed, for
                // example the designer's "0" gives 0 before any device event has arrived.
                value = textBoxCurrent.Tag is double ? (double)textBoxCurrent.Tag : Convert.ToDouble(strCurrentValue.Trim(), CultureInfo.CurrentCulture.NumberFormat);
                bRes = true;
            }

            // The comparison is on trimmed text, not on numbers. With current "10.00" and new
            // "10", the strings differ and 10 is sent.
            if (strNewValue.Trim() != String.Empty && strNewValue.Trim() != strCurrentValue.Trim())
            {
                value = Convert.ToDouble(strNewValue.Trim(), CultureInfo.CurrentCulture.NumberFormat);
                bRes = true;
            }
            return bRes;
        }
        /// <summary>
        /// Each parameter's value is chosen by GetValueToSet, so a parameter whose current box
        /// shows a value is sent again even when its entry box is empty.
        /// </summary>
        private void SetValues()
        {
            double value = 0;
            // The min limit, max limit, velocity and acceleration are sent in this order. Each
            // entry box is cleared only when CheckErrorInCommand reports success, so a rejected
            // value stays visible for correction.
            if (GetValueToSet(this.textBoxCurrMinLimit, this.textBoxMinRun.Text, out value))
            {
                // The value is sent before CheckErrorInCommand checks the outcome with the error
                // text, success text, context and command name given.
                m_Device.SetLeftEndOfRun(value);
                if (m_Device.CheckErrorInCommand(Properties.Resources.Error_MinRunLimit_Set,
                        Properties.Resources.MinRunLimit_Set_Success, Properties.Resources.SetValues, Properties.Resources.CMD_SL))
                    textBoxMinRun.Text = String.Empty;                
            }

            // The maximum limit is still sent when the minimum limit was rejected, because only an
            // exception stops the sequence.
            if (GetValueToSet(this.textBoxCurrMaxLimit, this.textBoxMaxRun.Text, out value))
            {
                m_Device.SetRightEndOfRun(value);
                if (m_Device.CheckErrorInCommand(Properties.Resources.Error_MaxRunLimit_Set,
                        Properties.Resources.MaxRunLimit_Set_Success, Properties.Resources.SetValues, Properties.Resources.CMD_SR))
                    textBoxMaxRun.Text = String.Empty;                
            }

            if (GetValueToSet(this.textBoxCurrVelocity, this.textBoxVelocity.Text, out value))
            {
                m_Device.SetVelocity(value);
                if (m_Device.CheckErrorInCommand(Properties.Resources.Error_Velocity_Set,
                        Properties.Resources.Velocity_Set_Success, Properties.Resources.SetValues, Properties.Resources.CMD_VA))
                    textBoxVelocity.Text = String.Empty;                
            }

            if (GetValueToSet(this.textBoxCurrAcceleration, this.textBoxAcceleration.Text, out value))
            {
                m_Device.SetAcceleration(value);
                if (m_Device.CheckErrorInCommand(Properties.Resources.Error_Acceleration_Set,
                        Properties.Resources.Acceleration_Set_Success, Properties.Resources.SetValues, Properties.Resources.CMD_AC))
                    textBoxAcceleration.Text = String.Empty;
            }
        }

        /// <summary>
        /// Reading back the limits, velocity and acceleration is expected to raise the Changed
        /// events, which refresh the read-only current-value boxes.
        /// </summary>
        private void ReadValues()
        {
            // Each Update call asks the device for the value again. The matching Changed event
            // handlers then write the boxes and the Tags.
            m_Device.UpdateLimits();
            m_Device.UpdateVelocity();
            m_Device.UpdateAcceleration();
        }

        /// <summary>
        /// Disables both motion group boxes through their own SetEnabled.
        /// </summary>
        private void DisableMoveBtnFrmMainTab()
        {
            this.groupBoxCMotion.SetEnabled(false);
            this.groupBoxIMotion.SetEnabled(false);
        }

        /// <summary>
        /// Enables both motion group boxes, used only in the Ready and ReadyT branches.
        /// </summary>
        private void EnableMoveBtnFrmMainTab()
        {
            this.groupBoxCMotion.SetEnabled(true);
            this.groupBoxIMotion.SetEnabled(true);
        }

        /// <summary>
        /// The Set button is enabled only with a device in an idle state and at least one non-blank
        /// entry box. Outside those states, all four entry boxes are also disabled; they are enabled
        /// again in an idle state, e.g. when the restore there clears the values typed before.
        /// </summary>
        private void EnableSetBtnFrmMainTab()
        {
            // Idle here means Ready, Disabled, ReadyT or DisabledT. With no device attached,
            // everything is disabled.
            if (m_Device != null && (m_Device.IsReady() || m_Device.IsDisabled() || m_Device.IsReadyT() || m_Device.IsDisabledT()))
            {
                textBoxMinRun.Enabled = true;
                textBoxMaxRun.Enabled = true;
                textBoxVelocity.Enabled = true;
                textBoxAcceleration.Enabled = true;
                // Whitespace-only entries count as empty, matching the Trim checks in
                // GetValueToSet.
                if (textBoxMinRun.Text.Trim() == string.Empty &&
                textBoxMaxRun.Text.Trim() == string.Empty &&
                textBoxVelocity.Text.Trim() == string.Empty &&
                textBoxAcceleration.Text.Trim() == string.Empty)
                {
                    buttonSetValues.Enabled = false;
                }
                else
                    buttonSetValues.Enabled = true;
            }
            else
            {
                // Outside the idle states the entry boxes become read-only for the user. Text
                // already typed stays until restored or cleared.
                textBoxMinRun.Enabled = false;
                textBoxMaxRun.Enabled = false;
                textBoxVelocity.Enabled = false;
                textBoxAcceleration.Enabled = false;
                buttonSetValues.Enabled = false;
            }
        }
        /// <summary>
        /// Allows digits, control keys, '-' anywhere, and the culture's decimal separator. The
        /// separator comparison works only when the separator is a single character.
        /// </summary>
        private void NumericTextbox(object sender, KeyPressEventArgs e, bool allowDecimal)
        {
            // Every caller in this control passes true. The else branch allows only digits,
            // control keys and '-'.
            if (allowDecimal)
            {
                // The separator comes from the current culture, for example "." or ",".
                string ds = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                if (!char.IsControl(e.KeyChar)
                    && !char.IsDigit(e.KeyChar)
                    && (e.KeyChar.ToString() != ds)
                    && (e.KeyChar != '-'))
                {
                    // Marking the key as handled stops it from reaching the text box.
                    e.Handled = true;
                }

                // only allow one decimal point
                if ((e.KeyChar.ToString() == ds) && ((sender as TextBox).Text.IndexOf(ds) > -1))
                {
                    // For example, with "." as the separator, typing "." into "1.5" is rejected
                    // and typing it into "15" is allowed. The check looks at the whole text,
                    // including any selected part that the key would replace.
                    e.Handled = true;
                }
            }
            else
            {
                if (!Char.IsControl(e.KeyChar)
                    && !char.IsDigit(e.KeyChar)
                    && (e.KeyChar != '-'))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
            {
                // Releases the designer components only on an explicit dispose. The base class
                // then releases the control itself.
                if( disposing && components != null )
                {
                    components.Dispose();
                }
                base.Dispose( disposing );
            }

        #region Designer
        #region region Windows Form Designer generated code

  

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
            this.groupBoxInit = new System.Windows.Forms.GroupBox();
            this.buttonMemorizeCurrentPosition = new System.Windows.Forms.Button();
            this.buttonInitialize = new System.Windows.Forms.Button();
            this.groupBoxCPosition = new System.Windows.Forms.GroupBox();
            this.slideCurrentPosition = new Pelrevan.FCStepper.AppletToolBox.Slide();
            this.ledAppletStatus = new Pelrevan.FCStepper.AppletToolBox.StateLed();
            this.textBoxPosition = new Pelrevan.FCStepper.AppletToolBox.PositionTextBox();
            this.groupBoxCMotion = new Pelrevan.FCStepper.CommonApplet.AppletToolBox.Controls.CyclicMotionGroupControl();
            this.groupBoxIMotion = new Pelrevan.FCStepper.AppletToolBox.IncrementalMotionGroupControl();
            this.groupBoxCurrentValues = new System.Windows.Forms.GroupBox();
            this.textBoxVelocity = new System.Windows.Forms.TextBox();
            this.textBoxCurrVelocity = new System.Windows.Forms.TextBox();
            this.labelVelocity = new System.Windows.Forms.Label();
            this.buttonSetValues = new System.Windows.Forms.Button();
            this.textBoxMaxRun = new System.Windows.Forms.TextBox();
            this.textBoxCurrMaxLimit = new System.Windows.Forms.TextBox();
            this.textBoxMinRun = new System.Windows.Forms.TextBox();
            this.textBoxCurrMinLimit = new System.Windows.Forms.TextBox();
            this.labelCurrMaxLimit = new System.Windows.Forms.Label();
            this.labelCurrMinlimit = new System.Windows.Forms.Label();
            this.labelAcceleration = new System.Windows.Forms.Label();
            this.textBoxCurrAcceleration = new System.Windows.Forms.TextBox();
            this.textBoxAcceleration = new System.Windows.Forms.TextBox();
            this.groupBoxInit.SuspendLayout();
            this.groupBoxCPosition.SuspendLayout();
            this.groupBoxCurrentValues.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxInit
            // 
            this.groupBoxInit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxInit.Controls.Add(this.buttonMemorizeCurrentPosition);
            this.groupBoxInit.Controls.Add(this.buttonInitialize);
            this.groupBoxInit.Location = new System.Drawing.Point(3, 3);
            this.groupBoxInit.Name = "groupBoxInit";
            this.groupBoxInit.Size = new System.Drawing.Size(526, 54);
            this.groupBoxInit.TabIndex = 9;
            this.groupBoxInit.TabStop = false;
            this.groupBoxInit.Text = "Initialization and Configuration";
            // 
            // buttonMemorizeCurrentPosition
            // 
            this.buttonMemorizeCurrentPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMemorizeCurrentPosition.Location = new System.Drawing.Point(351, 16);
            this.buttonMemorizeCurrentPosition.Name = "buttonMemorizeCurrentPosition";
            this.buttonMemorizeCurrentPosition.Size = new System.Drawing.Size(147, 29);
            this.buttonMemorizeCurrentPosition.TabIndex = 4;
            this.buttonMemorizeCurrentPosition.Text = "Save Pos.";
            this.buttonMemorizeCurrentPosition.UseVisualStyleBackColor = true;
            this.buttonMemorizeCurrentPosition.Click += new System.EventHandler(this.buttonMemorizeCurrentPosition_Click);
            // 
            // buttonInitialize
            // 
            this.buttonInitialize.Location = new System.Drawing.Point(32, 19);
            this.buttonInitialize.Name = "buttonInitialize";
            this.buttonInitialize.Size = new System.Drawing.Size(138, 26);
            this.buttonInitialize.TabIndex = 0;
            this.buttonInitialize.Text = "Initialize";
            this.buttonInitialize.UseVisualStyleBackColor = true;
            this.buttonInitialize.Click += new System.EventHandler(this.buttonInitialize_Click);
            // 
            // groupBoxCPosition
            // 
            this.groupBoxCPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.groupBoxCPosition.Controls.Add(this.slideCurrentPosition);
            this.groupBoxCPosition.Controls.Add(this.ledAppletStatus);
            this.groupBoxCPosition.Controls.Add(this.textBoxPosition);
            this.groupBoxCPosition.Location = new System.Drawing.Point(3, 60);
            this.groupBoxCPosition.Name = "groupBoxCPosition";
            this.groupBoxCPosition.Size = new System.Drawing.Size(526, 71);
            this.groupBoxCPosition.TabIndex = 11;
            this.groupBoxCPosition.TabStop = false;
            this.groupBoxCPosition.Text = "Current Position";
            // 
            // slideCurrentPosition
            // 
            this.slideCurrentPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.slideCurrentPosition.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("slideCurrentPosition.BackgroundImage")));
            this.slideCurrentPosition.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.slideCurrentPosition.CaptionBackColor = System.Drawing.SystemColors.AppWorkspace;
            this.slideCurrentPosition.Enabled = false;
            this.slideCurrentPosition.FillBackColor = System.Drawing.SystemColors.AppWorkspace;
            this.slideCurrentPosition.FillColor = System.Drawing.SystemColors.AppWorkspace;
            this.slideCurrentPosition.Location = new System.Drawing.Point(4, 18);
            this.slideCurrentPosition.Name = "slideCurrentPosition";
            this.slideCurrentPosition.PointerColor = System.Drawing.SystemColors.ControlText;
            this.slideCurrentPosition.Size = new System.Drawing.Size(383, 44);
            this.slideCurrentPosition.TabIndex = 29;
            this.slideCurrentPosition.TickStyle = System.Windows.Forms.TickStyle.BottomRight;
            this.slideCurrentPosition.Value = 0;
            // 
            // ledAppletStatus
            // 
            this.ledAppletStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ledAppletStatus.BlinkInterval = System.TimeSpan.Parse("00:00:00.5000000");
            this.ledAppletStatus.Location = new System.Drawing.Point(482, 18);
            this.ledAppletStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.ledAppletStatus.Name = "ledAppletStatus";
            this.ledAppletStatus.OffColor = System.Drawing.Color.Empty;
            this.ledAppletStatus.OnColor = System.Drawing.Color.Empty;
            this.ledAppletStatus.Size = new System.Drawing.Size(30, 30);
            this.ledAppletStatus.TabIndex = 28;
            // 
            // textBoxPosition
            // 
            this.textBoxPosition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPosition.Location = new System.Drawing.Point(399, 23);
            this.textBoxPosition.Name = "textBoxPosition";
            this.textBoxPosition.ReadOnly = true;
            this.textBoxPosition.Size = new System.Drawing.Size(78, 22);
            this.textBoxPosition.TabIndex = 13;
            this.textBoxPosition.Text = "0";
            // 
            // groupBoxCMotion
            // 
            this.groupBoxCMotion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxCMotion.Device = null;
            this.groupBoxCMotion.Location = new System.Drawing.Point(3, 202);
            this.groupBoxCMotion.Name = "groupBoxCMotion";
            this.groupBoxCMotion.Size = new System.Drawing.Size(523, 102);
            this.groupBoxCMotion.TabIndex = 15;
            // 
            // groupBoxIMotion
            // 
            this.groupBoxIMotion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxIMotion.Device = null;
            this.groupBoxIMotion.Location = new System.Drawing.Point(3, 135);
            this.groupBoxIMotion.Name = "groupBoxIMotion";
            this.groupBoxIMotion.Size = new System.Drawing.Size(523, 65);
            this.groupBoxIMotion.TabIndex = 14;
            // 
            // groupBoxCurrentValues
            // 
            this.groupBoxCurrentValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxCurrentValues.Controls.Add(this.textBoxVelocity);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxCurrVelocity);
            this.groupBoxCurrentValues.Controls.Add(this.labelVelocity);
            this.groupBoxCurrentValues.Controls.Add(this.buttonSetValues);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxAcceleration);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxCurrAcceleration);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxMaxRun);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxCurrMaxLimit);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxMinRun);
            this.groupBoxCurrentValues.Controls.Add(this.labelAcceleration);
            this.groupBoxCurrentValues.Controls.Add(this.textBoxCurrMinLimit);
            this.groupBoxCurrentValues.Controls.Add(this.labelCurrMaxLimit);
            this.groupBoxCurrentValues.Controls.Add(this.labelCurrMinlimit);
            this.groupBoxCurrentValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxCurrentValues.Location = new System.Drawing.Point(4, 302);
            this.groupBoxCurrentValues.Name = "groupBoxCurrentValues";
            this.groupBoxCurrentValues.Size = new System.Drawing.Size(522, 87);
            this.groupBoxCurrentValues.TabIndex = 16;
            this.groupBoxCurrentValues.TabStop = false;
            this.groupBoxCurrentValues.Text = "Motion Configuration Values";
            // 
            // textBoxVelocity
            // 
            this.textBoxVelocity.Location = new System.Drawing.Point(154, 23);
            this.textBoxVelocity.Name = "textBoxVelocity";
            this.textBoxVelocity.Size = new System.Drawing.Size(54, 21);
            this.textBoxVelocity.TabIndex = 20;
            this.textBoxVelocity.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxVelocity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxVelocity_KeyPress);
            // 
            // textBoxCurrVelocity
            // 
            this.textBoxCurrVelocity.Location = new System.Drawing.Point(98, 23);
            this.textBoxCurrVelocity.Name = "textBoxCurrVelocity";
            this.textBoxCurrVelocity.ReadOnly = true;
            this.textBoxCurrVelocity.Size = new System.Drawing.Size(54, 21);
            this.textBoxCurrVelocity.TabIndex = 21;
            this.textBoxCurrVelocity.Text = "0";
            // 
            // labelVelocity
            // 
            this.labelVelocity.AutoSize = true;
            this.labelVelocity.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVelocity.Location = new System.Drawing.Point(7, 26);
            this.labelVelocity.Name = "labelVelocity";
            this.labelVelocity.Size = new System.Drawing.Size(65, 16);
            this.labelVelocity.TabIndex = 22;
            this.labelVelocity.Text = "Velocity : ";
            // 
            // buttonSetValues
            // 
            this.buttonSetValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetValues.Enabled = false;
            this.buttonSetValues.Location = new System.Drawing.Point(471, 23);
            this.buttonSetValues.Name = "buttonSetValues";
            this.buttonSetValues.Size = new System.Drawing.Size(45, 49);
            this.buttonSetValues.TabIndex = 19;
            this.buttonSetValues.Text = "Set";
            this.buttonSetValues.UseVisualStyleBackColor = true;
            this.buttonSetValues.Click += new System.EventHandler(this.buttonSetValues_Click);
            // 
            // textBoxMaxRun
            // 
            this.textBoxMaxRun.Location = new System.Drawing.Point(409, 51);
            this.textBoxMaxRun.Name = "textBoxMaxRun";
            this.textBoxMaxRun.Size = new System.Drawing.Size(54, 21);
            this.textBoxMaxRun.TabIndex = 6;
            this.textBoxMaxRun.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxMaxRun.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMaxRun_KeyPress);
            // 
            // textBoxCurrMaxLimit
            // 
            this.textBoxCurrMaxLimit.Location = new System.Drawing.Point(353, 51);
            this.textBoxCurrMaxLimit.Name = "textBoxCurrMaxLimit";
            this.textBoxCurrMaxLimit.ReadOnly = true;
            this.textBoxCurrMaxLimit.Size = new System.Drawing.Size(54, 21);
            this.textBoxCurrMaxLimit.TabIndex = 18;
            this.textBoxCurrMaxLimit.Text = "0";
            // 
            // textBoxMinRun
            // 
            this.textBoxMinRun.Location = new System.Drawing.Point(409, 23);
            this.textBoxMinRun.Name = "textBoxMinRun";
            this.textBoxMinRun.Size = new System.Drawing.Size(54, 21);
            this.textBoxMinRun.TabIndex = 4;
            this.textBoxMinRun.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxMinRun.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMinRun_KeyPress);
            // 
            // textBoxCurrMinLimit
            // 
            this.textBoxCurrMinLimit.Location = new System.Drawing.Point(353, 23);
            this.textBoxCurrMinLimit.Name = "textBoxCurrMinLimit";
            this.textBoxCurrMinLimit.ReadOnly = true;
            this.textBoxCurrMinLimit.Size = new System.Drawing.Size(54, 21);
            this.textBoxCurrMinLimit.TabIndex = 14;
            this.textBoxCurrMinLimit.Text = "0";
            // 
            // labelCurrMaxLimit
            // 
            this.labelCurrMaxLimit.AutoSize = true;
            this.labelCurrMaxLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurrMaxLimit.Location = new System.Drawing.Point(219, 53);
            this.labelCurrMaxLimit.Name = "labelCurrMaxLimit";
            this.labelCurrMaxLimit.Size = new System.Drawing.Size(135, 16);
            this.labelCurrMaxLimit.TabIndex = 17;
            this.labelCurrMaxLimit.Text = "Maximum end of run : ";
            // 
            // labelCurrMinlimit
            // 
            this.labelCurrMinlimit.AutoSize = true;
            this.labelCurrMinlimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurrMinlimit.Location = new System.Drawing.Point(219, 26);
            this.labelCurrMinlimit.Name = "labelCurrMinlimit";
            this.labelCurrMinlimit.Size = new System.Drawing.Size(131, 16);
            this.labelCurrMinlimit.TabIndex = 16;
            this.labelCurrMinlimit.Text = "Minimum end of run : ";
            // 
            // labelAcceleration
            // 
            this.labelAcceleration.AutoSize = true;
            this.labelAcceleration.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAcceleration.Location = new System.Drawing.Point(7, 53);
            this.labelAcceleration.Name = "labelAcceleration";
            this.labelAcceleration.Size = new System.Drawing.Size(92, 16);
            this.labelAcceleration.TabIndex = 17;
            this.labelAcceleration.Text = "Acceleration : ";
            // 
            // textBoxCurrAcceleration
            // 
            this.textBoxCurrAcceleration.Location = new System.Drawing.Point(98, 51);
            this.textBoxCurrAcceleration.Name = "textBoxCurrAcceleration";
            this.textBoxCurrAcceleration.ReadOnly = true;
            this.textBoxCurrAcceleration.Size = new System.Drawing.Size(54, 21);
            this.textBoxCurrAcceleration.TabIndex = 18;
            this.textBoxCurrAcceleration.Text = "0";
            // 
            // textBoxAcceleration
            // 
            this.textBoxAcceleration.Location = new System.Drawing.Point(154, 51);
            this.textBoxAcceleration.Name = "textBoxAcceleration";
            this.textBoxAcceleration.Size = new System.Drawing.Size(54, 21);
            this.textBoxAcceleration.TabIndex = 6;
            this.textBoxAcceleration.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxAcceleration.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAcceleration_KeyPress);
            // 
            // MainControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBoxCurrentValues);
            this.Controls.Add(this.groupBoxCMotion);
            this.Controls.Add(this.groupBoxIMotion);
            this.Controls.Add(this.groupBoxCPosition);
            this.Controls.Add(this.groupBoxInit);
            this.Name = "MainControl";
            this.Size = new System.Drawing.Size(536, 394);
            this.groupBoxInit.ResumeLayout(false);
            this.groupBoxCPosition.ResumeLayout(false);
            this.groupBoxCPosition.PerformLayout();
            this.groupBoxCurrentValues.ResumeLayout(false);
            this.groupBoxCurrentValues.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
