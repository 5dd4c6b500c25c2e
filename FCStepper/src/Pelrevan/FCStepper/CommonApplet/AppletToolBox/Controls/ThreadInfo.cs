using System.Threading;

namespace Pelrevan.FCStepper.CommonApplet.AppletToolBox.Controls
{
    /// <summary>
    /// What a cyclic motion run is started with: its first target and the thread running it.
    /// </summary>
    public class ThreadInfo
    {
        public string m_targetValue;
        public Thread m_threadForCycle;
    }
}
