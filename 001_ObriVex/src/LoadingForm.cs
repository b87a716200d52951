/*
 * Shows a topmost loading window whose timer advances a progress bar; calling SetCloseFlag makes
 * the form close itself on the next timer tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObriVex
{
    public partial class LoadingForm : Form
    {
        private bool m_isWaitClose;

        public LoadingForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the executable's icon replaces the resource icon
            // set there.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        public LoadingForm(bool force) : this()
        {
        }

        public void SetCloseFlag()
        {
            m_isWaitClose = true;
        }

        private void LoadingForm_Load(object sender, EventArgs e)
        {
            tProgress.Start();
        }

        private void tProgress_Tick(object sender, EventArgs e)
        {
            // Wraps to 0 past 100, the bar's default Maximum, because assigning a higher Value
            // throws.
            if (progBarStatus.Value + 1 > 100)
                progBarStatus.Value = 0;
            else
                progBarStatus.Value += 1;
            // Closing from the tick handler keeps Close on the UI thread.
            if (m_isWaitClose)
                Close();
        }

        private ProcessTimer tProcess = new ProcessTimer();
    }
}
