using System.Drawing;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// One read-only controller parameter: its label and its current value. Command is the
    /// parameter's mnemonic, searched for in the device's configuration reply.
    /// </summary>
    public class ParameterReadOnlyControl : UserControl
    {
        private const string STR_UNKNOWN = "Unknown";

        private System.Windows.Forms.Label labelParameter = new System.Windows.Forms.Label();
        private TextBox textBoxCurrentValue = new TextBox();
        private string m_command = string.Empty;
        private string m_defaultValue = string.Empty;

        public ParameterReadOnlyControl()
        {
            textBoxCurrentValue.ReadOnly = true;
            textBoxCurrentValue.TextAlign = HorizontalAlignment.Right;
            textBoxCurrentValue.Width = 90;
            textBoxCurrentValue.Dock = DockStyle.Right;
            labelParameter.TextAlign = ContentAlignment.MiddleLeft;
            labelParameter.Dock = DockStyle.Fill;
            // The label, added first, fills what the value box docked on the right leaves.
            Controls.Add(labelParameter);
            Controls.Add(textBoxCurrentValue);
        }

        public string Command
        {
            get { return m_command; }
            set { m_command = value; }
        }
        public string CurrentValue
        {
            get { return textBoxCurrentValue.Text; }
            set { textBoxCurrentValue.Text = value; }
        }
        public string DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }
        public string Label
        {
            get { return labelParameter.Text; }
            set { labelParameter.Text = value; }
        }

        /// <summary>
        /// Shows that the device gave no value for this parameter.
        /// </summary>
        public void CurrentValueUnknown()
        {
            textBoxCurrentValue.Text = STR_UNKNOWN;
        }
    }
}
