using System.Drawing;
using System.Windows.Forms;

namespace GOForms
{
    /// <summary>
    /// The form the input method's floating windows derive from: no border, above other windows,
    /// out of the task bar, and shown without taking the focus from the application being typed in.
    /// </summary>
    internal class GOWForm : Form
    {
        internal GOWForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Moves the window to x, y in screen coordinates.
        /// </summary>
        internal void RequestSetLocation(int x, int y)
        {
            Location = new Point(x, y);
        }
    }
}
