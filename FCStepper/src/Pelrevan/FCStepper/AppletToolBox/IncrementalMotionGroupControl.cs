/*
 * Moves an axis by a signed step typed by the user: both buttons go through MoveByStep, which
 * parses the step, sends the relative move and then asks the device to check its error state. Any
 * exception from parsing or from the device ends in the status list of the hosting form instead of
 * propagating. The group can be enabled or disabled from any thread, and the numeric key filter
 * defined here is shared with the target entries.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormInterface;

using Properties = Pelrevan.FCStepper.StandAlone.Properties;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Step entry with two buttons moving the axis relatively by the step, backwards or forwards
    /// (PR). Errors go to the status list of the form holding the control.
    /// </summary>
    public class IncrementalMotionGroupControl : UserControl
    {
        private DeviceInterface m_device;

        public IncrementalMotionGroupControl()
        {
            InitializeComponent();
        }

        public DeviceInterface Device
        {
            set { m_device = value; }
        }

        public void SetDefaultValues()
        {
            textBoxStep.Text = string.Empty;
        }

        private delegate void SetEnabledCallback(bool value);
        /// <summary>
        /// May be called from a device thread; the change is made on the UI thread.
        /// </summary>
        public void SetEnabled(bool value)
        {
            // Invoke blocks the calling thread until the UI thread has applied the change,
            // re-entering SetEnabled where InvokeRequired is false.
            if (groupBoxIMotion.InvokeRequired)
                this.Invoke(new SetEnabledCallback(SetEnabled), new object[] { value });
            else
                groupBoxIMotion.Enabled = value;
        }

        private void MoveByStep(double direction)
        {
            if (m_device == null)
                return;
            try
            {
                // Parsing comes first, so a text that does not convert sends no move at all.
                double step = Convert.ToDouble(textBoxStep.Text.Trim(), CultureInfo.CurrentCulture.NumberFormat);
                // direction is -1 or 1: a step of 0.5 moves by -0.5 or +0.5, while a typed step of
                // -2 swaps the buttons, the plus button then moving by -2.
                m_device.MoveRelative(direction * step);
                // A move the controller refused shows in its error code (TE), not in the reply.
                m_device.CheckErrorInCommand(Properties.Resources.Error_Incremental_Move, Properties.Resources.Incremental_Move_Success,
                    Properties.Resources.Incremental_Move_Success, Properties.Resources.CMD_PR);
            }
            catch (Exception ex)
            {
                IAppletBaseForm form = FindForm() as IAppletBaseForm;
                if (form != null)
                    form.InsertTextInStatusListBox(Properties.Resources.Error_Incremental_Move + " " + ex.Message);
            }
        }

        private void buttonMinus_Click(object sender, EventArgs e)
        {
            MoveByStep(-1);
        }

        private void buttonPlus_Click(object sender, EventArgs e)
        {
            MoveByStep(1);
        }

        private void textBoxStep_TextChanged(object sender, EventArgs e)
        {
            // Both buttons start disabled and follow this rule, so a whitespace-only step never
            // reaches MoveByStep.
            bool hasStep = textBoxStep.Text.Trim() != string.Empty;
            buttonMinus.Enabled = hasStep;
            buttonPlus.Enabled = hasStep;
        }

        /// <summary>
        /// Digits, control keys, '-' and one decimal separator of the current culture; the target
        /// entries of TargetMotionControl use it too.
        /// </summary>
        internal static void NumericKeyPress(object sender, KeyPressEventArgs e)
        {
            string ds = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Setting Handled drops the character; control keys such as Backspace pass.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar.ToString() != ds && e.KeyChar != '-')
                e.Handled = true;
            // With '.' as separator and the text "1.5", a further '.' is dropped; the cast
            // requires the sender to be a TextBox.
            if (e.KeyChar.ToString() == ds && ((TextBox)sender).Text.IndexOf(ds) > -1)
                e.Handled = true;
        }

        #region Component Designer generated code
        private System.Windows.Forms.GroupBox groupBoxIMotion;
        private System.Windows.Forms.Label labelStep;
        private System.Windows.Forms.TextBox textBoxStep;
        private System.Windows.Forms.Button buttonMinus;
        private System.Windows.Forms.Button buttonPlus;

        private void InitializeComponent()
        {
            this.groupBoxIMotion = new System.Windows.Forms.GroupBox();
            this.labelStep = new System.Windows.Forms.Label();
            this.textBoxStep = new System.Windows.Forms.TextBox();
            this.buttonMinus = new System.Windows.Forms.Button();
            this.buttonPlus = new System.Windows.Forms.Button();
            this.groupBoxIMotion.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxIMotion
            // 
            this.groupBoxIMotion.Controls.Add(this.labelStep);
            this.groupBoxIMotion.Controls.Add(this.textBoxStep);
            this.groupBoxIMotion.Controls.Add(this.buttonMinus);
            this.groupBoxIMotion.Controls.Add(this.buttonPlus);
            this.groupBoxIMotion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxIMotion.Name = "groupBoxIMotion";
            this.groupBoxIMotion.TabStop = false;
            this.groupBoxIMotion.Text = "Incremental Motion / PR";
            // 
            // labelStep
            // 
            this.labelStep.AutoSize = true;
            this.labelStep.Location = new System.Drawing.Point(9, 28);
            this.labelStep.Name = "labelStep";
            this.labelStep.Text = "Step";
            // 
            // textBoxStep
            // 
            this.textBoxStep.Location = new System.Drawing.Point(50, 25);
            this.textBoxStep.Name = "textBoxStep";
            this.textBoxStep.Size = new System.Drawing.Size(80, 22);
            this.textBoxStep.TabIndex = 0;
            this.textBoxStep.TextChanged += new System.EventHandler(this.textBoxStep_TextChanged);
            this.textBoxStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(NumericKeyPress);
            // 
            // buttonMinus
            // 
            this.buttonMinus.Enabled = false;
            this.buttonMinus.Location = new System.Drawing.Point(140, 23);
            this.buttonMinus.Name = "buttonMinus";
            this.buttonMinus.Size = new System.Drawing.Size(60, 26);
            this.buttonMinus.TabIndex = 1;
            this.buttonMinus.Text = "- Step";
            this.buttonMinus.UseVisualStyleBackColor = true;
            this.buttonMinus.Click += new System.EventHandler(this.buttonMinus_Click);
            // 
            // buttonPlus
            // 
            this.buttonPlus.Enabled = false;
            this.buttonPlus.Location = new System.Drawing.Point(206, 23);
            this.buttonPlus.Name = "buttonPlus";
            this.buttonPlus.Size = new System.Drawing.Size(60, 26);
            this.buttonPlus.TabIndex = 2;
            this.buttonPlus.Text = "+ Step";
            this.buttonPlus.UseVisualStyleBackColor = true;
            this.buttonPlus.Click += new System.EventHandler(this.buttonPlus_Click);
            // 
            // IncrementalMotionGroupControl
            // 
            this.Controls.Add(this.groupBoxIMotion);
            this.Name = "IncrementalMotionGroupControl";
            this.Size = new System.Drawing.Size(474, 65);
            this.groupBoxIMotion.ResumeLayout(false);
            this.groupBoxIMotion.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
