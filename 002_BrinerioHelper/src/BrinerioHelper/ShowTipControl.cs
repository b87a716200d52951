/*
 * Shows a fixed 420×80 window titled with the helper's name. Its one centred label holds the
 * notice convertEnumString gives for Program.argFromAp. The field is read in the constructor, so
 * set it first.
 */
using System.Windows.Forms;

namespace BrinerioHelper
{
    /// <summary>
    /// The window that shows the notice selected by Program.argFromAp.
    /// </summary>
    public class ShowTipControl : Form
    {
        private Label lblTip;

        public ShowTipControl()
        {
            lblTip = new Label();
            lblTip.Name = "lblTip";
            lblTip.Dock = DockStyle.Fill;
            lblTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblTip.Text = BrinerioHelperArg.convertEnumString(Program.argFromAp);
            Controls.Add(lblTip);
            ClientSize = new System.Drawing.Size(420, 80);
            Text = BrinerioHelperArg.BRINERIO_HELPER_APP_NAME;
        }
    }
}
