using System.Globalization;
using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Text box showing the position a device reports, in the format the device gives.
    /// </summary>
    public class PositionTextBox : TextBox
    {
        /// <summary>
        /// Handler for a device's PositionChanged event; it may be raised on the polling thread.
        /// For example 1.23456 with "F3" shows "1.235".
        /// </summary>
        public void Device_PositionChanged(int axis, double newPosition, string strFormat)
        {
            string text = newPosition.ToString(strFormat, CultureInfo.CurrentCulture.NumberFormat);
            if (InvokeRequired)
                BeginInvoke(new MethodInvoker(delegate { Text = text; }));
            else
                Text = text;
        }
    }
}
