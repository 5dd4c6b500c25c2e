using System.Windows.Forms;

namespace Pelrevan.FCStepper.AppletToolBox
{
    /// <summary>
    /// Button whose caption and enabled flag follow the controller state (set by its form).
    /// </summary>
    public class StateButton : Button
    {
    }
}
