/*
 * Lets the user enter a cycle count, a dwell time and two target positions, then moves the device
 * back and forth between the targets on a worker thread. Every change in the four inputs re-runs
 * CalculateCyclicEnabled, so the cycle button is usable only when all of them hold text. The
 * button sets m_startCycle and starts the worker. The worker reads the flag before each move, and
 * StopCycle or the worker's own cleanup clears it. Because polling is stopped during a run,
 * cyclicCommand waits on each move with its own sleep-and-query loop. UI updates from the worker
 * go through Invoke.
 */
using System;
using System.Threading;
using System.Globalization;
using Pelrevan.FCStepper.AppletFormInterface;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletToolBox.Controls;

namespace Pelrevan.FCStepper.CommonApplet.AppletToolBox.Controls
{
    /// <summary>
    /// Runs a back-and-forth motion between the two target controls on a background thread; polling
    /// is stopped for the run and restarted after it.
    /// </summary>
    public class CyclicMotionGroupControl : UserControl
    {
        #region Members
        /// <summary>
        /// One device serves this control and both target controls; the Device setter keeps them in
        /// step.
        /// </summary>
        private ICyclicMotionDeviceInterface m_device;
        /// <summary>
        /// Must be set before a cycle runs or a target command is sent, since StartCycle and
        /// targetMotionControl_CommandSent read strings, the log and the status bar through it.
        /// </summary>
        private IAppletBaseForm m_formInterface;
        #endregion
        #region Public Properties

        public ICyclicMotionDeviceInterface Device
        {
            get
            {
                return m_device;
            }
            set
            {
                // The target controls get the same device first, so their own commands and this
                // control's cycles go to one device.
                targetMotionControl1.Device = value;
                targetMotionControl2.Device = value;
                m_device = value;
            }
        }
        /// <summary>
        /// Write-only; the control only reads it.
        /// </summary>
        public IAppletBaseForm FormInterface
        {
            set
            {
                m_formInterface = value;
            }
        }
        /// <summary>
        /// Mirrors m_startCycle, so it turns false as soon as StopCycle is called, even while the
        /// worker is still finishing its current move and dwell.
        /// </summary>
        public bool IsCycleStarted
        {
            get
            {
                return m_startCycle;
            }
        }
        #endregion

        #region Public Methods
        public CyclicMotionGroupControl()
        {
            InitializeComponent();
            // Stored once so worker-thread updates of the cycle counter can be marshalled to the
            // UI thread.
            m_setTextBoxDelegate = new SetTextboxCurrentLoopValue(UpdateCurrentLoopTextbox);
        }
        /// <summary>
        /// Clearing textBoxLoop raises TextChanged, which disables the cycle button until a count
        /// is typed again; the dwell goes back to "0".
        /// </summary>
        public void SetDefaultValues()
        {
            textBoxLoop.Text = "";
            textBoxCurrentLoop.Text = "";
            textBoxTempoTime.Text = "0";
            targetMotionControl1.SetDefaultValues();
            targetMotionControl2.SetDefaultValues();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Setting e.Handled drops the keystroke. With allowDecimal, digits, control keys, '-' and
        /// the culture's decimal separator pass, but a second separator is rejected; in a culture
        /// using ',' a '.' is refused. '-' is accepted at any position, so text such as "1-2" can
        /// still reach Convert and throw there.
        /// </summary>
        private void NumericTextbox(object sender, KeyPressEventArgs e, bool allowDecimal)
        {
            if (allowDecimal == true)
            {
                string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if ((char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar.ToString() == decimalSeparator || e.KeyChar == '-') == false)
                {
                    e.Handled = true;
                }

                // only TAB, BACKSPACE or DELETE if decimal key
                if (e.KeyChar.ToString() == decimalSeparator && ((TextBox)sender).Text.IndexOf(decimalSeparator) > -1)
                {
                    e.Handled = true;
                }
            }
            else
            {//We don't allow double
                if ((char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar) || e.KeyChar == '-') == false)
                {
                    e.Handled = true;
                }
            }
        }
        #region Cyclic
        /// <summary>
        /// From the worker thread this re-enters itself on the UI thread through
        /// m_setTextBoxDelegate; Invoke blocks the worker until the text is set.
        /// </summary>
        private void UpdateCurrentLoopTextbox(string currentLoop)
        {
            if (textBoxCurrentLoop.InvokeRequired)
            {
                textBoxCurrentLoop.Invoke(m_setTextBoxDelegate, new object[] { currentLoop });
            }
            else
                textBoxCurrentLoop.Text = currentLoop;
        }
        /// <summary>
        /// Blocks the calling thread until the device reports it is no longer moving, updating
        /// state and position on each pass because polling is stopped; it always returns true.
        /// </summary>
        private bool cyclicCommand(int cycleNumber, string targetPosition)
        {
            // Starts true so the loop below runs at least once, giving one sleep and one state
            // check even for a move that ends at once. The target text is parsed with the current
            // culture, and text it cannot parse throws up to StartCycle's catch.
            bool bReadyToMove = true;
            // Wait per check is the polling interval plus 150 ms, capped at 1000 ms, e.g. a 200 ms
            // interval gives 350 ms and 900 ms gives 1000.
            int pollingInterval = Device.PollingInterval + 150;	//To have enought time to execute polling commands
            if (pollingInterval > 1000)
                pollingInterval = 1000;
            //Move to the Target position
            //In the MOTIONPROFILE applet the state is update thanks to the polling binded with the labels timer. This timer was stopped with this line
            //  of code : m_device.StopPolling(); This is the same action we don't start polling, that why we need to update periodically now :
            // 1 - We move
            Device.MoveAbsolute(Convert.ToDouble(targetPosition, CultureInfo.CurrentCulture.NumberFormat));
            while (bReadyToMove)
            {
                //  2 - We wait for the polling time
                Thread.Sleep(pollingInterval);
                // 3 - We ask the state and the position
                Device.UpdateControllerState();//Because we stopped polling
                // Read after UpdateControllerState so the moving test uses the state just fetched;
                // the loop ends on the first check that reports no motion.
                bReadyToMove = Device.IsMoving();

                // Also runs after the final check, so the shown position is refreshed once the
                // move has ended.
                Device.UpdateCurrentPosition();
            }
            return true;
        }
        /// <summary>
        /// Runs on the worker thread. Text that Convert cannot parse ends the cycle with an error in
        /// the status list.
        /// </summary>
        private void StartCycle(object targetMotion)
        {
            try
            {
                bool bReadyToMove = true;
                // A negative count, possible because '-' is accepted, skips the loop below, so
                // only the first move to target 1 is made.
                int loopNumber = Convert.ToInt32(textBoxLoop.Text.Trim(), CultureInfo.CurrentCulture.NumberFormat);
                int dwellTime = 0;
                // The dwell is the larger of the polling interval and the typed value, e.g. a 100 ms
                // interval with "500" typed gives 500 ms.
                dwellTime = Device.PollingInterval; //We will use this time 2 times one at 0 loops and one time between two motion
                // Unlike the loop count, this text is not trimmed, and it is parsed twice. A
                // negative dwell leaves the polling interval in place.
                if (dwellTime < Convert.ToInt32(textBoxTempoTime.Text, CultureInfo.CurrentCulture.NumberFormat))
                    dwellTime = Convert.ToInt32(textBoxTempoTime.Text, CultureInfo.CurrentCulture.NumberFormat);
                // Clears the "i/n" display left by an earlier run.
                UpdateCurrentLoopTextbox(string.Empty);
                // Polling must stop before the first move because cyclicCommand itself queries state
                // and position.
                Device.StopPolling();

                // The button image is set on the UI thread through Invoke.
                buttonCyclic.Invoke(new MethodInvoker(delegate { buttonCyclic.Image = Pelrevan.FCStepper.StandAlone.Properties.Resources.CycleStop; }));

                // Sent after polling stops and before the first move.
                Device.ExecuteGetErrorCommand();
                #region First Command
                // The first move to target 1 does not count as a cycle; each numbered cycle below then
                // goes to target 2 and back to target 1.
                bReadyToMove = cyclicCommand(0, targetMotionControl1.Target.Trim());
                if (dwellTime > 0)
                    Thread.Sleep(dwellTime);
                #endregion
                #region All followwing commands
                // m_startCycle is checked before each of the two moves, so a stop takes effect only
                // after the move and dwell that are under way finish.
                for (int i = 1; i <= loopNumber; i++)
                {
                    // Example: a count of 3 gives seven moves, target 1 once, then target 2 and
                    // target 1 three times, each followed by the dwell, while the counter shows
                    // "1/3" to "3/3".
                    if (m_startCycle && bReadyToMove)
                    {
                        UpdateCurrentLoopTextbox(i.ToString() + "/" + loopNumber.ToString());
                        bReadyToMove = cyclicCommand(i, targetMotionControl2.Target.Trim());
                        if (dwellTime > 0)
                            Thread.Sleep(dwellTime);
                    }
                    else
                    {
                        // A stop seen before the move to target 2 logs when a log exists, shows
                        // the stop text in the status bar and leaves the loop; cleanup after the
                        // catch still runs.
                        if (m_formInterface.ConexLog != null) m_formInterface.ConexLog.Info(m_formInterface.LogSource, m_formInterface.GetString("Motion_Stop"));
                        m_formInterface.StatusBarText = m_formInterface.GetString("Motion_Stop");
                        break;
                    }

                    if (m_startCycle && bReadyToMove)
                    {
                        bReadyToMove = cyclicCommand(i, targetMotionControl1.Target.Trim());
                        if (dwellTime > 0)
                            Thread.Sleep(dwellTime);
                        // Reported only after the return to target 1, so a stop between the two
                        // halves leaves that cycle unreported.
                        m_formInterface.UpdateStatusListbox(String.Format("{0} {1}", i.ToString(), m_formInterface.GetString("Cycle_Complete")));
                    }
                    else
                    {
                        // Same stop handling as above, for a stop seen before the return to target
                        // 1.
                        if (m_formInterface.ConexLog != null) m_formInterface.ConexLog.Info(m_formInterface.LogSource, m_formInterface.GetString("Motion_Stop"));
                        m_formInterface.StatusBarText = m_formInterface.GetString("Motion_Stop");
                        break;
                    }
                }
                #endregion
            }
            catch (Exception exception)
            {
                // An error is written only to the status list; the cycle counter keeps its last
                // value.
                m_formInterface.UpdateStatusListbox(m_formInterface.GetString("Error_Target_Move") + " " + exception.Message);
            }

            // Reached after the loop ends or breaks or after an error, so the button image and polling
            // are restored either way.
            m_startCycle = false;

            // Invoked from the worker, so the image changes on the UI thread.
            buttonCyclic.Invoke(new MethodInvoker(delegate { buttonCyclic.Image = Pelrevan.FCStepper.StandAlone.Properties.Resources.Cycle; }));
            // Polling resumes only here, after the worker's last move or error, so the labels
            // update again.
            Device.StartPolling();
        }
        /// <summary>
        /// The worker runs StartCycle with the target text as its object argument.
        /// </summary>
        private void StartThread(string targetValue)
        {
            ThreadInfo threadInfo = new ThreadInfo();
            threadInfo.m_targetValue = targetValue;
            threadInfo.m_threadForCycle = new Thread(new ParameterizedThreadStart(StartCycle));
            // Background so a running cycle does not keep the process alive on exit.
            threadInfo.m_threadForCycle.IsBackground = true;
            threadInfo.m_threadForCycle.Start(threadInfo.m_targetValue);
        }
        /// <summary>
        /// The start branch sets m_startCycle on the UI thread before the thread starts, so the
        /// worker sees true at its first check.
        /// </summary>
        private void buttonCyclic_Click(object sender, EventArgs e)
        {
            // The same button starts the cycle or, while one runs, requests it to stop.
            if (m_startCycle == false)
            {
                m_startCycle = true;
                StartThread(targetMotionControl1.Target.Trim());
            }
            else
            {
                StopCycle();
            }
        }
        private bool CalculateCyclicEnabled()
        {
            bool bCyclicEnabled = false;
            // The button is enabled only when all four fields are non-empty; the second test is
            // then always true.
            if (textBoxLoop.Text.Trim() == string.Empty || targetMotionControl1.Target.Trim() == string.Empty || targetMotionControl2.Target.Trim() == string.Empty || textBoxTempoTime.Text.Trim() == string.Empty)
                bCyclicEnabled = false;
            else if (textBoxLoop.Text.Trim() != string.Empty || targetMotionControl1.Target.Trim() != string.Empty || targetMotionControl2.Target.Trim() != string.Empty || textBoxTempoTime.Text.Trim() != string.Empty)
                bCyclicEnabled = true;
            return bCyclicEnabled;
        }
        /// <summary>
        /// Shared by the loop and dwell boxes and by both target controls' TargetChanged events.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            buttonCyclic.Enabled = CalculateCyclicEnabled();
        }
        /// <summary>
        /// Integer only, so the decimal separator is refused.
        /// </summary>
        private void textBoxLoop_KeyPress(object sender, KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, false);
        }
        /// <summary>
        /// Integer only as well; the dwell is in milliseconds.
        /// </summary>
        private void textBoxTempoTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            NumericTextbox(sender, e, false);
        }
        #region GUI
        /// <summary>
        /// May be called from any thread; each setter below moves its work to the UI thread.
        /// </summary>
        public void SetEnabled(bool value)
        {
            SetGroupBoxTMotionEnable(value);
            SetGroupBoxCMotionEnable(value);
            // While a cycle runs the button stays enabled so it can still stop the cycle.
            if (m_startCycle)
            {
                SetButtonCycleEnable(true);
            }
            else
                SetButtonCycleEnable(value && CalculateCyclicEnabled());
        }
        delegate void SetGroupBoxTMotionEnableCallback(bool bEnabled);
        /// <summary>
        /// When called off the UI thread, it calls itself again through this.Invoke with the same
        /// argument, and the second call takes the else branch. The two setters below follow the
        /// same pattern.
        /// </summary>
        private void SetGroupBoxTMotionEnable(bool bEnabled)
        {
            if (groupBoxTMotion.InvokeRequired)
            {
                // Wraps this same method so the Invoke below re-enters it on the UI thread.
                SetGroupBoxTMotionEnableCallback d = new SetGroupBoxTMotionEnableCallback(SetGroupBoxTMotionEnable);
                this.Invoke(d, new object[] { bEnabled });
            }
            else
            {
                groupBoxTMotion.Enabled = bEnabled;
            }
        }
        delegate void SetGroupBoxCMotionEnableCallback(bool bEnabled);
        /// <summary>
        /// Same cross-thread pattern, for the outer group box.
        /// </summary>
        private void SetGroupBoxCMotionEnable(bool bEnabled)
        {
            if (groupBoxCMotion.InvokeRequired)
            {
                SetGroupBoxCMotionEnableCallback d = new SetGroupBoxCMotionEnableCallback(SetGroupBoxCMotionEnable);
                this.Invoke(d, new object[] { bEnabled });
            }
            else
            {
                groupBoxCMotion.Enabled = bEnabled;
            }
        }
        delegate void SetButtonCycleEnableCallback(bool bEnabled);
        /// <summary>
        /// Same cross-thread pattern, for the cycle button.
        /// </summary>
        private void SetButtonCycleEnable(bool bEnabled)
        {
            if (buttonCyclic.InvokeRequired)
            {
                SetButtonCycleEnableCallback d = new SetButtonCycleEnableCallback(SetButtonCycleEnable);
                this.Invoke(d, new object[] { bEnabled });
            }
            else
            {
                buttonCyclic.Enabled = bEnabled;
            }
        }
        #endregion GUI
        #region Asynch call from Applet Form
        /// <summary>
        /// StopCycle from another thread
        /// </summary>
        public void StopCycle()
        {
            // Only clears the flag; StartCycle sees it before its next move.
            m_startCycle = false;
        }
        #endregion Asynch Call
        #endregion Cyclic

        #region TargetMotion
        /// <summary>
        /// After either target control sends a command, the device checks it for an error. The call
        /// receives the localized error text, the success text twice and the text under the key
        /// "PA". Nothing is checked while no device is set.
        /// </summary>
        private void targetMotionControl_CommandSent(object sender, EventArgs e)
        {
            // Only the device is tested here; m_formInterface must already be set.
            if (Device != null)
                Device.CheckErrorInCommand(
                    m_formInterface.GetString("Error_Target_Move"),
                    m_formInterface.GetString("Target_Move_Success"),
                    m_formInterface.GetString("Target_Move_Success"),
                    m_formInterface.GetString("PA"));
        }
        #endregion TargetMotion
        #endregion

        #region Private Members
        /// <summary>
        /// Set by the button before the worker starts, cleared by StopCycle or by the worker when
        /// it ends; the worker reads it before each move.
        /// </summary>
        private bool m_startCycle = false;
        /// <summary>
        /// Created once in the constructor and reused by every cross-thread counter update.
        /// </summary>
        private SetTextboxCurrentLoopValue m_setTextBoxDelegate;
        private delegate void SetTextboxCurrentLoopValue(string currentLoop);

        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxCMotion;
        private System.Windows.Forms.GroupBox groupBoxTMotion;
        private System.Windows.Forms.Label labelCurrentLoop;
        private System.Windows.Forms.TextBox textBoxLoop;
        private System.Windows.Forms.Label labelTempoTime;
        private System.Windows.Forms.Label labelLoop;
        private System.Windows.Forms.TextBox textBoxCurrentLoop;
        private System.Windows.Forms.Button buttonCyclic;
        private System.Windows.Forms.TextBox textBoxTempoTime;
        private Pelrevan.FCStepper.AppletToolBox.Controls.TargetMotionControl targetMotionControl1;
        private Pelrevan.FCStepper.AppletToolBox.Controls.TargetMotionControl targetMotionControl2;
        private System.Windows.Forms.Label labelMsec;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Disposes the designer container only when called from Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button starts disabled, and the dwell box starts at "0", so by default the dwell
        /// equals the polling interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxCMotion = new System.Windows.Forms.GroupBox();
            this.labelMsec = new System.Windows.Forms.Label();
            this.groupBoxTMotion = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.targetMotionControl1 = new Pelrevan.FCStepper.AppletToolBox.Controls.TargetMotionControl();
            this.targetMotionControl2 = new Pelrevan.FCStepper.AppletToolBox.Controls.TargetMotionControl();
            this.textBoxLoop = new System.Windows.Forms.TextBox();
            this.labelTempoTime = new System.Windows.Forms.Label();
            this.labelLoop = new System.Windows.Forms.Label();
            this.textBoxCurrentLoop = new System.Windows.Forms.TextBox();
            this.textBoxTempoTime = new System.Windows.Forms.TextBox();
            this.labelCurrentLoop = new System.Windows.Forms.Label();
            this.buttonCyclic = new System.Windows.Forms.Button();
            this.groupBoxCMotion.SuspendLayout();
            this.groupBoxTMotion.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCMotion
            // 
            this.groupBoxCMotion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxCMotion.Controls.Add(this.buttonCyclic);
            this.groupBoxCMotion.Controls.Add(this.labelMsec);
            this.groupBoxCMotion.Controls.Add(this.groupBoxTMotion);
            this.groupBoxCMotion.Controls.Add(this.textBoxLoop);
            this.groupBoxCMotion.Controls.Add(this.labelTempoTime);
            this.groupBoxCMotion.Controls.Add(this.labelLoop);
            this.groupBoxCMotion.Controls.Add(this.textBoxCurrentLoop);
            this.groupBoxCMotion.Controls.Add(this.textBoxTempoTime);
            this.groupBoxCMotion.Controls.Add(this.labelCurrentLoop);
            this.groupBoxCMotion.Location = new System.Drawing.Point(0, 0);
            this.groupBoxCMotion.Name = "groupBoxCMotion";
            this.groupBoxCMotion.Size = new System.Drawing.Size(474, 96);
            this.groupBoxCMotion.TabIndex = 14;
            this.groupBoxCMotion.TabStop = false;
            this.groupBoxCMotion.Text = "Cyclic Motion ";
            // 
            // labelMsec
            // 
            this.labelMsec.AutoSize = true;
            this.labelMsec.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMsec.Location = new System.Drawing.Point(100, 62);
            this.labelMsec.Name = "labelMsec";
            this.labelMsec.Size = new System.Drawing.Size(37, 15);
            this.labelMsec.TabIndex = 18;
            this.labelMsec.Text = "msec";
            // 
            // groupBoxTMotion
            // 
            this.groupBoxTMotion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBoxTMotion.Controls.Add(this.splitContainer1);
            this.groupBoxTMotion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxTMotion.Location = new System.Drawing.Point(260, 8);
            this.groupBoxTMotion.Name = "groupBoxTMotion";
            this.groupBoxTMotion.Size = new System.Drawing.Size(208, 82);
            this.groupBoxTMotion.TabIndex = 4;
            this.groupBoxTMotion.TabStop = false;
            this.groupBoxTMotion.Text = "Target Motion / PA";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer1.Location = new System.Drawing.Point(6, 21);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.targetMotionControl1);
            this.splitContainer1.Panel2.Controls.Add(this.targetMotionControl2);
            this.splitContainer1.Size = new System.Drawing.Size(196, 59);
            this.splitContainer1.SplitterDistance = 93;
            this.splitContainer1.TabIndex = 15;
            // 
            // targetMotionControl1
            // 
            this.targetMotionControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.targetMotionControl1.Device = null;
            this.targetMotionControl1.Location = new System.Drawing.Point(3, 3);
            this.targetMotionControl1.Name = "targetMotionControl1";
            this.targetMotionControl1.Size = new System.Drawing.Size(89, 52);
            this.targetMotionControl1.TabIndex = 14;
            this.targetMotionControl1.TargetChanged += new System.EventHandler(this.textBox_TextChanged);
            this.targetMotionControl1.CommandSent += new System.EventHandler(this.targetMotionControl_CommandSent);
            // 
            // targetMotionControl2
            // 
            this.targetMotionControl2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.targetMotionControl2.Device = null;
            this.targetMotionControl2.Location = new System.Drawing.Point(4, 3);
            this.targetMotionControl2.Name = "targetMotionControl2";
            this.targetMotionControl2.Number = "2";
            this.targetMotionControl2.Size = new System.Drawing.Size(92, 52);
            this.targetMotionControl2.TabIndex = 15;
            this.targetMotionControl2.TargetChanged += new System.EventHandler(this.textBox_TextChanged);
            this.targetMotionControl2.CommandSent += new System.EventHandler(this.targetMotionControl_CommandSent);
            // 
            // textBoxLoop
            // 
            this.textBoxLoop.Location = new System.Drawing.Point(50, 30);
            this.textBoxLoop.Name = "textBoxLoop";
            this.textBoxLoop.Size = new System.Drawing.Size(48, 22);
            this.textBoxLoop.TabIndex = 12;
            this.textBoxLoop.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxLoop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLoop_KeyPress);
            // 
            // labelTempoTime
            // 
            this.labelTempoTime.AutoSize = true;
            this.labelTempoTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTempoTime.Location = new System.Drawing.Point(8, 63);
            this.labelTempoTime.Name = "labelTempoTime";
            this.labelTempoTime.Size = new System.Drawing.Size(38, 15);
            this.labelTempoTime.TabIndex = 16;
            this.labelTempoTime.Text = "Dwell";
            // 
            // labelLoop
            // 
            this.labelLoop.AutoSize = true;
            this.labelLoop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoop.Location = new System.Drawing.Point(9, 32);
            this.labelLoop.Name = "labelLoop";
            this.labelLoop.Size = new System.Drawing.Size(36, 15);
            this.labelLoop.TabIndex = 0;
            this.labelLoop.Text = "Cycle";
            // 
            // textBoxCurrentLoop
            // 
            this.textBoxCurrentLoop.Location = new System.Drawing.Point(200, 29);
            this.textBoxCurrentLoop.Name = "textBoxCurrentLoop";
            this.textBoxCurrentLoop.ReadOnly = true;
            this.textBoxCurrentLoop.Size = new System.Drawing.Size(49, 22);
            this.textBoxCurrentLoop.TabIndex = 15;
            // 
            // textBoxTempoTime
            // 
            this.textBoxTempoTime.Location = new System.Drawing.Point(50, 60);
            this.textBoxTempoTime.Name = "textBoxTempoTime";
            this.textBoxTempoTime.Size = new System.Drawing.Size(48, 22);
            this.textBoxTempoTime.TabIndex = 14;
            this.textBoxTempoTime.Text = "0";
            this.textBoxTempoTime.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxTempoTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTempoTime_KeyPress);
            // 
            // labelCurrentLoop
            // 
            this.labelCurrentLoop.AutoSize = true;
            this.labelCurrentLoop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurrentLoop.Location = new System.Drawing.Point(120, 31);
            this.labelCurrentLoop.Name = "labelCurrentLoop";
            this.labelCurrentLoop.Size = new System.Drawing.Size(77, 15);
            this.labelCurrentLoop.TabIndex = 17;
            this.labelCurrentLoop.Text = "Current cycle";
            // 
            // buttonCyclic
            // 
            this.buttonCyclic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonCyclic.Enabled = false;
            this.buttonCyclic.Image = Pelrevan.FCStepper.StandAlone.Properties.Resources.Cycle;
            this.buttonCyclic.Location = new System.Drawing.Point(198, 57);
            this.buttonCyclic.Name = "buttonCyclic";
            this.buttonCyclic.Size = new System.Drawing.Size(51, 23);
            this.buttonCyclic.TabIndex = 13;
            this.buttonCyclic.UseVisualStyleBackColor = true;
            this.buttonCyclic.Click += new System.EventHandler(this.buttonCyclic_Click);
            // 
            // CyclicMotionGroupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupBoxCMotion);
            this.Name = "CyclicMotionGroupControl";
            this.Size = new System.Drawing.Size(474, 101);
            this.groupBoxCMotion.ResumeLayout(false);
            this.groupBoxCMotion.PerformLayout();
            this.groupBoxTMotion.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
