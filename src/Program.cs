using System;
using System.Windows.Forms;

namespace EasyFlow
{
  static class Program
  {
    /// <summary>
    /// Der Haupteinstiegspunkt für die Anwendung.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      // Must run before any window is created, so it sits ahead of Application.Run.
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new frmEasyFlow());
    }
  }
}
