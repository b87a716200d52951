using System;
using System.Drawing.Imaging;

namespace TorriVio.Example
{
    /// <summary>
    /// Writes the status bar image of a skin to a PNG file.
    /// Usage: TorriVio.Example.exe INSTALL_FOLDER SKIN ORDER OUTPUT.png
    /// The skin's icons are INSTALL_FOLDER\Skin\SKIN\&lt;icon&gt;.png, as the library names them.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("usage: TorriVio.Example.exe INSTALL_FOLDER SKIN ORDER OUTPUT.png");
                return 2;
            }
            var items = IconProvider.GetStatusItemList(args[2]);
            Console.WriteLine("order: " + string.Join(", ", items));
            using (var image = IconProvider.GetIMEStatusBarImage(items, args[1], args[0]))
            {
                image.Save(args[3], ImageFormat.Png);
                Console.WriteLine("wrote {0}x{1} {2}", image.Width, image.Height, args[3]);
            }
            return 0;
        }
    }
}
