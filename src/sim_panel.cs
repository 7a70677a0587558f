/*
 * Panel whose constructor enables double buffering to reduce flicker when repainting.
 */
using System.Windows.Forms;

public class sim_panel: Panel
{
    public sim_panel()
    {
        DoubleBuffered = true;
    }
}
