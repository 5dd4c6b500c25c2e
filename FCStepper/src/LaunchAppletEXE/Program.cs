using System;
using System.Windows.Forms;

namespace LaunchAppletEXE {
  static class Program {
    /// <summary>
    /// Opens the launcher; its own closing ends the process.
    /// </summary>
    [STAThread]
    static void Main() {
      Application.EnableVisualStyles();
      Application.Run(new LaunchApplet());
    }
  }
}
