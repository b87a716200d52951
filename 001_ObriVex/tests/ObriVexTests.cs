/*
 * Tests the key converter on known and unknown syllables, runs the loading dialog on a UI thread
 * until it closes, and checks the process controller against real processes. For the controller,
 * /bin/sleep is copied under the server's executable name. A second sleep gets a copy of libz
 * preloaded as going9.ime, so both a server and a client exist. Dispose kills what is left and
 * deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Going9.TestSupport;
using Xunit;

namespace ObriVex.Tests
{
    public class BPMFToBrinerioTests
    {
        private readonly BPMFToBrinerio converter = new BPMFToBrinerio();

        [Fact]
        public void ConvertsSyllablesToKeys()
        {
            // For this syllable the reordered key has the same three characters as the plain key,
            // with the first two swapped.
            var key = converter.getBrinerioKey("ㄅㄠˇ");
            Assert.Equal("q;v", key.BrinerioKey);
            Assert.Equal("1l3", key.BPMFKey);
            Assert.Equal(";qv", converter.getReorderBrinerioKey("ㄅㄠˇ").BrinerioKey);
            // Each syllable's keys stay joined by the same '+' in both results; a key may itself
            // contain a space.
            var list = converter.getReorderBrinerioKeyList("ㄅㄚ+ㄩㄝˋ", '+');
            Assert.Equal("iqr+ ,m", list.BrinerioKey);
            Assert.Equal("18+m,4", list.BPMFKey);
        }

        [Fact]
        public void UnknownSyllables()
        {
            // A single unknown syllable gives the default pair; in a list it empties both keys.
            Assert.Null(converter.getBrinerioKey("x").BrinerioKey);
            Assert.Null(converter.getReorderBrinerioKey("x").BPMFKey);
            // The list case gives empty strings, not null as the single-syllable calls do.
            var list = converter.getReorderBrinerioKeyList("ㄅㄚ+x+ㄩㄝˋ", '+');
            Assert.Equal("", list.BrinerioKey);
            Assert.Equal("", list.BPMFKey);
        }
    }

    public class LoadingFormTests
    {
        /// <summary>
        /// The Shown handler checks the marquee bar and sets the close flag. The 10 s guard ends
        /// the message loop if the form never closes, so closedByTick is false and the test fails
        /// instead of hanging.
        /// </summary>
        private static void ShowAndClose(Func<LoadingForm> create)
        {
            UiThread.Run(() =>
            {
                var form = create();
                var bar = (ProgressBar)form.Controls["progBarStatus"];
                bool closedByTick = false;
                form.Shown += (s, e) =>
                {
                    Assert.True(form.Visible);
                    Assert.Equal(ProgressBarStyle.Marquee, bar.Style);
                    form.SetCloseFlag();
                };
                form.FormClosed += (s, e) => closedByTick = true;
                var guard = new System.Windows.Forms.Timer { Interval = 10000 };
                guard.Tick += (s, e) => { guard.Stop(); Application.ExitThread(); };
                guard.Start();
                // The title is checked before Run, so the constructor must set it.
                Assert.Equal("資料載入中 請稍候...", form.Text);
                Application.Run(form);
                Assert.True(closedByTick);
            });
        }

        [Fact]
        public void OpensAndClosesOnTickAfterCloseFlag()
        {
            ShowAndClose(() => new LoadingForm());
            ShowAndClose(() => new LoadingForm(true));
        }
    }

    public class Go9ProcessControllerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, server and
        /// client.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "go9proc" + Guid.NewGuid().ToString("N"));
        private Process server;
        private Process client;

        public Go9ProcessControllerTests()
        {
            Directory.CreateDirectory(folder);
            // A server is a process whose executable is goimeserverchasew4.exe; a client is any
            // process with a module named going9.ime loaded (a copy of a shared library here).
            string serverExe = Path.Combine(folder, "goimeserverchasew4.exe");
            File.Copy("/bin/sleep", serverExe);
            // Takes libz.so.1 from the first /usr/lib subfolder that has it; First throws if none
            // does.
            string library = Directory.GetDirectories("/usr/lib").Select(d => Path.Combine(d, "libz.so.1")).First(File.Exists);
            string module = Path.Combine(folder, "going9.ime");
            File.Copy(library, module);
            server = Process.Start(new ProcessStartInfo(serverExe, "60") { UseShellExecute = false });
            var clientInfo = new ProcessStartInfo("/bin/sleep", "60") { UseShellExecute = false };
            // LD_PRELOAD loads the copy into sleep, so the client shows a module named going9.ime.
            clientInfo.EnvironmentVariables["LD_PRELOAD"] = module;
            client = Process.Start(clientInfo);
            // Gives both processes time to start and load the module before the controller looks
            // for them.
            Thread.Sleep(500);
        }

        public void Dispose()
        {
            foreach (var p in new[] { server, client })
                if (!p.HasExited) p.Kill();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FindsListsAndCleansUpServerAndClient()
        {
            var controller = new Go9ProcessController();
            Assert.True(controller.haveGoingServerRunning());
            Assert.True(controller.haveGoingClientRunning());
            // "SLEEP" finds the client named "sleep", so the name filter ignores case.
            Assert.True(controller.haveGoingClientRunning("SLEEP"));
            Assert.False(controller.haveGoingClientRunning("notepad"));
            // PIDs are compared as strings, and exactly one entry must carry the server's id.
            var serverDetail = Assert.Single(controller.getGoingServerRunningList(), d => d.PID == server.Id.ToString());
            Assert.Equal("goimeserverchasew4.exe", serverDetail.FilesName);
            var clientDetail = Assert.Single(controller.getGoingClientRunningList(), d => d.PID == client.Id.ToString());
            Assert.Equal("sleep", clientDetail.FilesName);

            Assert.True(controller.cleanupGoingProcess());
            Assert.True(server.WaitForExit(5000));
            Assert.True(client.WaitForExit(5000));
            Assert.False(controller.haveGoingRunning());
        }

        [Fact]
        public void CleansOneSideOnly()
        {
            var controller = new Go9ProcessController();
            // Client cleanup alone must leave the server running.
            Assert.True(controller.cleanupGoingClientProcess());
            Assert.True(client.WaitForExit(5000));
            Assert.False(server.HasExited);
            Assert.True(controller.cleanupGoingServerProcess());
            Assert.True(server.WaitForExit(5000));
        }

        [Fact]
        public void KillReportsFailures()
        {
            var controller = new Go9ProcessController();
            server.Kill();
            server.WaitForExit();
            // A gone process fails, the rest are still tried, and an empty list succeeds.
            var list = new System.Collections.Generic.List<ProcessDetail>
            {
                new ProcessDetail(server.Id.ToString(), "", ""),
                new ProcessDetail(client.Id.ToString(), "", "")
            };
            // The result is false because the server is gone, yet the client is still killed
            // afterwards.
            Assert.False(controller.KillProcess(list));
            Assert.True(client.WaitForExit(5000));
            Assert.True(controller.KillProcess(new System.Collections.Generic.List<ProcessDetail>()));
        }
    }
}
