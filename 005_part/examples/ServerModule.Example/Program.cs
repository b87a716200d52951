using System;
using System.Text;

namespace ServerModule.Example
{
    /// <summary>
    /// Plays the native server's part: calls the module's registration functions and prints what
    /// they return. The install folder comes from HKLM SOFTWARE\VELRATO Technology\Brinerio4
    /// "InstallDir"; its Reg\IQ_RegsterAP_Data.ini holds [Product] ProductNO and [Config] Path.
    /// </summary>
    static class Program
    {
        static unsafe void Main(string[] args)
        {
            Console.WriteLine("install folder: " + Module1.GetGoing9InstallDir());
            Console.WriteLine("product number (INI): " + Module1.GetProductNO(false));
            Console.WriteLine("product number (INI, else registry): " + Module1.GetProductNO(true));
            Console.WriteLine("product number (registry): " + Module1.GetProductNO_FromRegistry());
            Console.WriteLine("config path: " + Module1.GetConfigPath());
            Console.WriteLine("expire date: " + ((DateTime)Module1.GetExpireDate()).ToString("yyyy-MM-dd"));
            try
            {
                std.WideString result;
                Module1.isModifyProductDate(&result);
                Console.WriteLine("product date modified: answered");
            }
            catch (DllNotFoundException ex)
            {
                Console.WriteLine("product date check refused: " + ex.Message);
            }
            Console.WriteLine("disk serial: \"" + Module1.GetDiskSerialNumber() + "\"");
            foreach (string digits in args)
            {
                StringBuilder hex = null;
                Module1.GetHexCode(digits, ref hex);
                Console.WriteLine("hex of " + digits + ": " + hex);
            }
        }
    }
}
