/*
 * Runs the three ObriVex pieces in turn from the command line. Each argument is converted to a key
 * and a reordered key, then all arguments are converted once more as one '+'-separated list. The
 * loading dialog then runs until a timer asks it to close. Last, the server and client processes
 * found are printed, cleaned up and checked again.
 */
using System;
using System.Windows.Forms;

namespace ObriVex.Example
{
    /// <summary>
    /// Converts the Bopomofo syllables given on the command line, shows and closes the loading
    /// dialog, then reports and cleans up running server and client processes.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var converter = new BPMFToBrinerio();
            foreach (var bpmf in args)
            {
                var key = converter.getBrinerioKey(bpmf);
                var reordered = converter.getReorderBrinerioKey(bpmf);
                Console.WriteLine("{0}: key \"{1}\" ({2}), reordered \"{3}\"", bpmf, key.BrinerioKey, key.BPMFKey, reordered.BrinerioKey);
            }
            // Joining with '+' and passing '+' as the separator splits the list back into the same
            // syllables; as the tests show, one unknown syllable makes both list keys empty.
            var list = converter.getReorderBrinerioKeyList(string.Join("+", args), '+');
            Console.WriteLine("list: \"{0}\" ({1})", list.BrinerioKey, list.BPMFKey);

            var form = new LoadingForm();
            // This is the Windows Forms timer, so Tick runs on the dialog's message loop. It
            // starts from Shown, so the 1.5 s count from when the dialog appears.
            var closer = new Timer { Interval = 1500 };
            // Stopping first means the flag is set only once; closing the form afterwards is what
            // ends Application.Run.
            closer.Tick += (s, e) => { closer.Stop(); form.SetCloseFlag(); };
            form.Shown += (s, e) => { Console.WriteLine("loading dialog shown: " + form.Text); closer.Start(); };
            Application.Run(form);
            Console.WriteLine("loading dialog closed");

            var controller = new Go9ProcessController();
            foreach (var detail in controller.getGoingServerRunningList())
                Console.WriteLine("server: pid {0} {1}", detail.PID, detail.FilesName);
            foreach (var detail in controller.getGoingClientRunningList())
                Console.WriteLine("client: pid {0} {1}", detail.PID, detail.FilesName);
            // Cleanup reports true or false, and haveGoingRunning then shows whether any server or
            // client is still alive.
            Console.WriteLine("cleanup: " + controller.cleanupGoingProcess());
            Console.WriteLine("still running: " + controller.haveGoingRunning());
        }
    }
}
