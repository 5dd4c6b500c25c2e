/*
 * Lets the user type an absolute target and send it to a cyclic-motion device with the Go button.
 * The text is read in the current culture, a failed conversion or device call is written to the
 * status list of the hosting form, and CommandSent is raised only after MoveAbsolute has returned.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Pelrevan.FCStepper.AppletFormInterface;

using Properties = Pelrevan.FCStepper.StandAlone.Properties;

namespace Pelrevan.FCStepper.AppletToolBox.Controls
{
    /// <summary>
    /// Target entry with a Go button that moves the axis to it (PA). TargetChanged is raised when
    /// the entry changes, CommandSent after the move was sent.
    /// </summary>
    public class TargetMotionControl : UserControl
    {
        private ICyclicMotionDeviceInterface m_device;

        public event EventHandler TargetChanged;
        public event EventHandler CommandSent;

        public TargetMotionControl()
        {
            InitializeComponent();
        }

        public ICyclicMotionDeviceInterface Device
        {
            set { m_device = value; }
        }
        public string Target
        {
            get { return textBoxTarget.Text; }
        }
        /// <summary>
        /// The target's number, shown on its Go button ("Go 2").
        /// </summary>
        public string Number
        {
            set { buttonGo.Text = "Go " + value; }
        }

        public void SetDefaultValues()
        {
            textBoxTarget.Text = string.Empty;
        }

        private void buttonGo_Click(object sender, EventArgs e)
        {
            // With no device bound the click does nothing and raises no event.
            if (m_device == null)
                return;
            try
            {
                // In a culture with a comma separator, " 12,5 " trims to "12,5" and is sent as
                // 12.5; the key filter accepts '-' anywhere, so a text such as "1-2" is rejected
                // here by Convert and reported.
                m_device.MoveAbsolute(Convert.ToDouble(Target.Trim(), CultureInfo.CurrentCulture.NumberFormat));
            }
            catch (Exception ex)
            {
                // The message is dropped when the control sits on a form that does not implement
                // IAppletBaseForm.
                IAppletBaseForm form = FindForm() as IAppletBaseForm;
                if (form != null)
                    form.InsertTextInStatusListBox(Properties.Resources.Error_Target_Move + " " + ex.Message);
                return;
            }
            if (CommandSent != null)
                CommandSent(this, EventArgs.Empty);
        }

        private void textBoxTarget_TextChanged(object sender, EventArgs e)
        {
            // A blank or whitespace-only entry keeps Go disabled, as it starts in the designer.
            buttonGo.Enabled = Target.Trim() != string.Empty;
            if (TargetChanged != null)
                TargetChanged(this, EventArgs.Empty);
        }

        #region Component Designer generated code
        private System.Windows.Forms.TextBox textBoxTarget;
        private System.Windows.Forms.Button buttonGo;

        private void InitializeComponent()
        {
            this.textBoxTarget = new System.Windows.Forms.TextBox();
            this.buttonGo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxTarget
            // 
            this.textBoxTarget.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBoxTarget.Name = "textBoxTarget";
            this.textBoxTarget.TabIndex = 0;
            this.textBoxTarget.TextChanged += new System.EventHandler(this.textBoxTarget_TextChanged);
            this.textBoxTarget.KeyPress += new System.Windows.Forms.KeyPressEventHandler(IncrementalMotionGroupControl.NumericKeyPress);
            // 
            // buttonGo
            // 
            this.buttonGo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonGo.Enabled = false;
            this.buttonGo.Name = "buttonGo";
            this.buttonGo.Size = new System.Drawing.Size(89, 24);
            this.buttonGo.TabIndex = 1;
            this.buttonGo.Text = "Go 1";
            this.buttonGo.UseVisualStyleBackColor = true;
            this.buttonGo.Click += new System.EventHandler(this.buttonGo_Click);
            // 
            // TargetMotionControl
            // 
            this.Controls.Add(this.buttonGo);
            this.Controls.Add(this.textBoxTarget);
            this.Name = "TargetMotionControl";
            this.Size = new System.Drawing.Size(89, 52);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
