/*
 * Tests Module1's lookups of the install folder, product number and config path. These read a
 * registry key and an INI file in that folder. The file also tests IniFileController's matching
 * rules, how the licence functions behave when their library is not loaded, and GetHexCode. The
 * static constructor points the registry at a private folder before any test runs. Each test
 * instance creates its own install folder and product key and removes both in Dispose.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace ServerModule.Tests
{
    public class RegistrationTests : IDisposable
    {
        private const string Product = @"SOFTWARE\VELRATO Technology\Brinerio4";
        /// <summary>
        /// A new GUID per instance gives each test its own folder, since xUnit creates one instance
        /// per test.
        /// </summary>
        private readonly string install = Path.Combine(Path.GetTempPath(), "brinerio4" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A static constructor runs once, before the first instance constructor, so the redirect
        /// is set before Registry.LocalMachine is first touched.
        /// </summary>
        static RegistrationTests()
        {
            // HKLM goes to a folder of the tests' own.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "b4reg" + Guid.NewGuid().ToString("N")));
        }

        public RegistrationTests()
        {
            Directory.CreateDirectory(install);
            // GetGoing9InstallDir returns this InstallDir value, as the first test asserts.
            Registry.LocalMachine.CreateSubKey(Product).SetValue("InstallDir", install);
        }

        public void Dispose()
        {
            // Passing false keeps this from throwing when a test such as WithoutInstallFolder has
            // already deleted the key.
            Registry.LocalMachine.DeleteSubKeyTree(Product, false);
            Directory.Delete(install, true);
        }

        /// <summary>
        /// Writes the install folder's INI; on Linux the code's "Reg\..." path is one file name.
        /// </summary>
        private void Ini(string text)
        {
            File.WriteAllText(Path.Combine(install, @"Reg\IQ_RegsterAP_Data.ini"), text);
        }

        [Fact]
        public void LooksUpInstallFolderProductAndConfig()
        {
            // The spaces around '=' test trimming; with a value in the INI, both flags of
            // GetProductNO give the same result.
            Ini("[Product]\nProductNO = GO9-1234\n[Config]\nPath=D:\\Going9\n");
            Assert.Equal(install, Module1.GetGoing9InstallDir());
            Assert.Equal("GO9-1234", Module1.GetProductNO(false));
            Assert.Equal("GO9-1234", Module1.GetProductNO(true));
            Assert.Equal("D:\\Going9", Module1.GetConfigPath());
        }

        [Fact]
        public void EmptyProductNumberFallsBackToTheRegistry()
        {
            // With true, an empty INI value falls back to the registry: no Info key gives "", an
            // Info key without ProductNO gives "NC91", and a ProductNO value gives "REG-77". With
            // false the registry is never read, so the result stays "".
            Ini("[Product]\nProductNO=\n");
            Assert.Equal("", Module1.GetProductNO(true));
            Registry.LocalMachine.CreateSubKey(Product + @"\Info");
            Assert.Equal("NC91", Module1.GetProductNO(true));
            Registry.LocalMachine.CreateSubKey(Product + @"\Info").SetValue("ProductNO", "REG-77");
            Assert.Equal("REG-77", Module1.GetProductNO(true));
            Assert.Equal("", Module1.GetProductNO(false));
        }

        [Fact]
        public void WithoutInstallFolder()
        {
            // The key exists here because the constructor made it, so deleting it without the
            // false flag cannot throw.
            Registry.LocalMachine.DeleteSubKeyTree(Product);
            Assert.Equal("", Module1.GetGoing9InstallDir());
            Assert.Equal("", Module1.GetConfigPath());
        }

        [Fact]
        public void IniLookupRules()
        {
            string path = Path.Combine(install, "test.ini");
            var ini = new IniFileController(path);
            // The file does not exist yet, and the lookup returns "".
            Assert.Equal("", ini.IniReadValue("Product", "ProductNO"));
            // ProductNO=outside sits before any section and is ignored. Section and key names
            // match without regard to case or surrounding spaces, and the value is trimmed to
            // "A1".
            File.WriteAllText(path, "; comment\nProductNO=outside\n[ product ]\n  productno =  A1 \n[Config]\nOther=x\n");
            Assert.Equal("A1", ini.IniReadValue("PRODUCT", "ProductNO"));
            Assert.Equal("", ini.IniReadValue("Config", "ProductNO"));
            Assert.Equal("", ini.IniReadValue("Missing", "Other"));
        }
    }

    public class LicenceTests
    {
        [Fact]
        public unsafe void WithoutTheLicenceLibraryTheCheckRefuses()
        {
            // Here GetExpireDate returns 1911-01-01, the date check throws DllNotFoundException
            // and the disk serial is "".
            Assert.Equal(new DateTime(1911, 1, 1), (DateTime)Module1.GetExpireDate());
            // Unmanaged memory the size of a WideString (32 bytes) serves as the result buffer; it
            // is freed after the call.
            var result = (std.WideString*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(std.WideString));
            Assert.Throws<DllNotFoundException>(() => Module1.isModifyProductDate(result));
            System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)result);
            Assert.Equal("", Module1.GetDiskSerialNumber());
        }

        /// <summary>
        /// Each pair of decimal digits becomes one unpadded hex digit: "12" gives 12, so "C";
        /// "0510" gives 5 and 10, so "5A". The odd last digit of "123" is dropped. The builder
        /// starts as null and GetHexCode assigns it.
        /// </summary>
        [Theory]
        [InlineData("12", "C")]
        [InlineData("0510", "5A")]
        [InlineData("123", "C")]
        [InlineData("", "")]
        public void HexCodeOfDecimalPairs(string source, string expected)
        {
            StringBuilder result = null;
            Module1.GetHexCode(source, ref result);
            Assert.Equal(expected, result.ToString());
        }
    }
}
