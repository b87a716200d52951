/*
 * Starts the Windows Forms app. It scans the command-line arguments for one containing the
 * ProviderMsgEnum prefix, parses it into the static argFromAp, and then runs ShowTipControl.
 */
using System;
using System.Windows.Forms;

namespace BrinerioHelper
{
    static class Program
    {
        /// <summary>
        /// Set in Main before the form runs, and stays none when no argument matches.
        /// </summary>
        public static BrinerioHelperArg.ProviderMsgEnum argFromAp { get; set; }
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            argFromAp = BrinerioHelperArg.ProviderMsgEnum.none;

            foreach (var item in arg)
            {
                // This is a substring match anywhere in the argument; if several match, the last
                // one wins.
                if (item.IndexOf(BrinerioHelperArg.BRINERIO_HELPER_ARG_PREFIX) >= 0)
                {
                    argFromAp = BrinerioHelperArg.getBrinerioHelperArg(item);
                }
            }

            Application.Run(new ShowTipControl());
        }
    }
}
