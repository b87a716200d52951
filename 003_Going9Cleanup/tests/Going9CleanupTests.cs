/*
 * Tests the cleanup program in two ways. One test runs the built Going9Cleanup.exe under mono with
 * HOME set to a fresh folder, then checks which profile folders are deleted and which are kept.
 * The registry tests call Program.REGCleanUp directly against Mono's file-backed registry. They
 * seed layout keys, the Preload list and hot keys, then check what survives and the returned code.
 * Dispose removes every name those tests may create.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Going9Cleanup.Tests
{
    public class FolderCleanupTests : IDisposable
    {
        private readonly string home = Path.Combine(Path.GetTempPath(), "g9home" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(home, true);
        }

        private string Make(string relative)
        {
            string path = Path.Combine(home, relative);
            // Each folder gets a subfolder, so the test only passes if the program deletes
            // non-empty folders.
            Directory.CreateDirectory(Path.Combine(path, "sub"));
            return path;
        }

        [Fact]
        public void ProgramRemovesTheProfileFolders()
        {
            const string ie = "AppData/Local/Microsoft/Windows/Temporary Internet Files/";
            var removed = new[]
            {
                Make("AppData/Local/VirtualStore/Program Files/SelreLix/Going9"),
                Make("AppData/Local/VirtualStore/Program Files/SelreLix/Brinerio"),
                Make(ie + "Low/Going32"),
                // The root drive "/" leaves an empty drive segment in the per-drive path.
                Make(ie + "Virtualized/Program Files/SelreLix/Going9"),
                Make(ie + "Virtualized/Program Files/SelreLix/Brinerio"),
            };
            // A sibling under the same parent with another name must survive.
            string kept = Make("AppData/Local/VirtualStore/Program Files/SelreLix/Other");

            // The program as its start command runs it, with an empty registry of its own.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Going9Cleanup.exe");
            // Standard output is read to the end before WaitForExit, so a full pipe cannot block
            // the child.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["HOME"] = home;
            // MONO_IOMAP=all lets Mono map the program's backslash paths and letter case onto the
            // Unix file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The program gets a registry of its own with nothing installed, hence the message
            // that no installed input method was found.
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "registry");
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output + process.StandardError.ReadToEnd());
                // The program builds this path by appending backslash-separated segments to HOME.
                Assert.Contains("Cleanup Folder : " + home + "\\AppData\\Local\\VirtualStore\\Program Files\\SelreLix\\Going9", output);
                Assert.Contains("並未偵測到已安裝的輸入法", output);
            }
            foreach (string path in removed)
                Assert.False(Directory.Exists(path), path);
            Assert.True(Directory.Exists(kept));
        }
    }

    public class RegistryCleanupTests : IDisposable
    {
        private const string Layouts = @"System\CurrentControlSet\Control\Keyboard Layouts\";
        private const string HotKeys = @"Control Panel\Input Method\Hot Keys\";

        static RegistryCleanupTests()
        {
            // HKLM goes to a folder of the tests' own; HKCU is Mono's per-user registry.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "g9reg" + Guid.NewGuid().ToString("N")));
        }

        public void Dispose()
        {
            // Deleting with false throws nothing when a value or key is absent, so Dispose works
            // after any test.
            using (var preload = Registry.CurrentUser.CreateSubKey(@"Keyboard Layout\Preload"))
                foreach (string name in new[] { "t1", "t2", "t3" })
                    preload.DeleteValue(name, false);
            foreach (string name in new[] { "00000100", "00000101", "00000102", "00000103", "00000200", "abc" })
                Registry.CurrentUser.DeleteSubKeyTree(HotKeys + name, false);
            foreach (string name in new[] { "E0F10404", "E0F20404", "E0F30404" })
                Registry.LocalMachine.DeleteSubKeyTree(Layouts + name, false);
        }

        private static void HotKey(string name, byte[] target, string modifiers, string virtualKey)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(HotKeys + name))
            {
                key.SetValue("Target IME", target, RegistryValueKind.Binary);
                key.SetValue("Key Modifiers", Bytes(modifiers), RegistryValueKind.Binary);
                key.SetValue("Virtual Key", Bytes(virtualKey), RegistryValueKind.Binary);
            }
        }

        private static byte[] Bytes(string hex)
        {
            // Reads pairs of hex digits into bytes, e.g. "01000000" gives { 0x01, 0x00, 0x00, 0x00
            // }.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        private static bool HotKeyExists(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(HotKeys + name))
                return key != null;
        }

        private static void Seed()
        {
            // The first two layouts name going9.ime in different letter case and both are removed
            // later, so the match ignores case; the third stays.
            Registry.LocalMachine.CreateSubKey(Layouts + "E0F10404").SetValue("Ime File", "going9.ime");
            Registry.LocalMachine.CreateSubKey(Layouts + "E0F20404").SetValue("Ime File", "GOING9.IME");
            Registry.LocalMachine.CreateSubKey(Layouts + "E0F30404").SetValue("Ime File", "OTHER.IME");
            using (var preload = Registry.CurrentUser.CreateSubKey(@"Keyboard Layout\Preload"))
            {
                // Preload entries t1 and t3 refer to the method's layouts and t2 to the other one.
                preload.SetValue("t1", "E0F10404");
                preload.SetValue("t2", "E0F30404");
                preload.SetValue("t3", "E0F20404");
            }
        }

        [Fact]
        public void RemovesPreloadLayoutsAndHotKeysOfTheMethod()
        {
            Seed();
            // Bytes 04 04 F1 E0 read backwards give E0F10404, a layout of the method, so 00000100
            // is removed; 00000101 points to the kept layout.
            HotKey("00000100", new byte[] { 0x04, 0x04, 0xF1, 0xE0 }, "01000000", "20000000");
            HotKey("00000101", new byte[] { 0x04, 0x04, 0xF3, 0xE0 }, "01000000", "20000000");

            Assert.Equal(0, Program.REGCleanUp());

            using (var preload = Registry.CurrentUser.OpenSubKey(@"Keyboard Layout\Preload"))
            {
                Assert.Null(preload.GetValue("t1"));
                // Only Preload values that name a removed layout are deleted.
                Assert.Equal("E0F30404", preload.GetValue("t2"));
                Assert.Null(preload.GetValue("t3"));
            }
            Assert.Null(Registry.LocalMachine.OpenSubKey(Layouts + "E0F10404"));
            Assert.Null(Registry.LocalMachine.OpenSubKey(Layouts + "E0F20404"));
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Layouts + "E0F30404"));
            Assert.False(HotKeyExists("00000100"));
            Assert.True(HotKeyExists("00000101"));
        }

        [Fact]
        public void HotKeyRules()
        {
            Seed();
            // The modifier pair removes a key whose sixth character is "1", whatever its target;
            // "Target IME" matches only in reversed byte order; a sixth character other than "1"
            // keeps the key.
            HotKey("00000102", new byte[] { 0, 0, 0, 0 }, "06C00000", "30000000");
            HotKey("00000103", new byte[] { 0xE0, 0xF1, 0x04, 0x04 }, "01000000", "20000000");
            // Its target also matches in reversed order, yet the key stays.
            HotKey("00000200", new byte[] { 0x04, 0x04, 0xF1, 0xE0 }, "06C00000", "30000000");

            Assert.Equal(0, Program.REGCleanUp());
            Assert.False(HotKeyExists("00000102"));
            Assert.True(HotKeyExists("00000103"));
            Assert.True(HotKeyExists("00000200"));
        }

        [Fact]
        public void ExitCodes()
        {
            // No layout of the method: nothing to clean, and success.
            Assert.Equal(0, Program.REGCleanUp());
            // A hot-key name shorter than six characters fails the hot-key step.
            Seed();
            // "abc" has only three characters, so the hot-key step fails and REGCleanUp returns 1.
            HotKey("abc", new byte[] { 0, 0, 0, 0 }, "01000000", "20000000");
            Assert.Equal(1, Program.REGCleanUp());
        }
    }
}
