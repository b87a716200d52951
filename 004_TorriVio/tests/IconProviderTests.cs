/*
 * Tests IconProvider's status bar helpers: turning a comma-separated order into StatusItem values,
 * looking icons up in a skin with a built-in fallback and a cached answer, and drawing the 378×40
 * status bar image. SkinImageTests gives each test a fresh install folder and a random skin name.
 * That keeps the per-skin cache from carrying answers from one test to another.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;
using static TorriVio.IconProvider;

namespace TorriVio.Tests
{
    public class StatusItemOrderTests
    {
        [Fact]
        public void KeepsTheConfiguredOrder()
        {
            // Indexes 3, 1 and 0 become OutputType, ZhEn and Logo, in the order given.
            Assert.Equal(new System.Collections.Generic.List<StatusItem> { StatusItem.OutputType, StatusItem.ZhEn, StatusItem.Logo }, GetStatusItemList("3,1,0"));
        }

        [Theory]
        [InlineData("3,x,0")]
        [InlineData("3,1,11")]
        [InlineData("-1,2")]
        public void ABadEntryGivesTheDefaultOrder(string order)
        {
            // A non-number, 11 or -1 anywhere replaces the whole result with all ten items in
            // index order 0 to 9.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => (StatusItem)i), GetStatusItemList(order));
        }

        [Fact]
        public void MapsIndexes()
        {
            Assert.Equal(StatusItem.TTSDoc, GetStatusItemByIndex("5"));
            Assert.Equal(StatusItem.Undefined, GetStatusItemByIndex("five"));
            // Index 10 is past the last item and maps to Undefined, as non-numeric text does.
            Assert.Equal(StatusItem.Undefined, GetStatusItemByIndex(10u));
            // Empty entries do not count as bad: ",," gives an empty list rather than the default
            // order.
            Assert.Empty(GetStatusItemList(",,"));
        }
    }

    public class SkinImageTests : IDisposable
    {
        private readonly string install = Path.Combine(Path.GetTempPath(), "torrivio" + Guid.NewGuid().ToString("N"));
        private readonly string skin = "S" + Guid.NewGuid().ToString("N");

        public SkinImageTests()
        {
            Directory.CreateDirectory(install);
        }

        public void Dispose()
        {
            Directory.Delete(install, true);
        }

        /// <summary>
        /// Writes a skin icon where the library's backslash path names it: on Linux GDI+ takes
        /// "Skin\&lt;skin&gt;\&lt;icon&gt;.png" as one file name.
        /// </summary>
        private string Icon(string name, Color color, int size = 27)
        {
            string path = Path.Combine(install, @"Skin\" + skin + @"\" + name + ".png");
            using (var bitmap = new Bitmap(size, size))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void StatusBarIconFromSkinElseBuiltInElseNotFound()
        {
            Icon("NewCH", Color.Red, 9);
            // A skin icon is returned at its own size, 9 px here, not scaled.
            var fromSkin = GetStatusBarIcon(skin, install, StatusBarIconInfo.NewCH);
            Assert.Equal(9, fromSkin.Width);
            Assert.Equal(Color.Red.ToArgb(), fromSkin.GetPixel(4, 4).ToArgb());

            // NewEn has no skin file, so the opaque 27 px built-in image is returned.
            var builtIn = GetStatusBarIcon(skin, install, StatusBarIconInfo.NewEn);
            Assert.Equal(27, builtIn.Width);
            Assert.Equal(255, builtIn.GetPixel(4, 4).A);

            // An icon with no skin file and no built-in image gives the transparent not-found
            // image.
            var notFound = GetStatusBarIcon(skin, install, StatusBarIconInfo.UndefineIconInfo);
            Assert.Equal(0, notFound.GetPixel(4, 4).A);

            // The first answer stays for that skin and icon.
            Icon("NewEn", Color.Blue);
            // Assert.Same shows that the cached object comes back even after a skin file has been
            // written.
            Assert.Same(builtIn, GetStatusBarIcon(skin, install, StatusBarIconInfo.NewEn));
        }

        [Fact]
        public void StatusBarImageDrawsTheSkinInOrder()
        {
            Icon("NewLogo", Color.Red);
            Icon("NewCH", Color.Lime);
            Icon("NewTrad", Color.Blue);
            Icon("NewOption", Color.Yellow);
            Icon("NewBackground", Color.Cyan);

            using (var image = GetIMEStatusBarImage(GetStatusItemList("9,8,3,1,0"), skin, install))
            {
                Assert.Equal(new Size(378, 40), image.Size);
                // Slot k starts at x = 3 + k * 27 + 1; slot 0 stays empty.
                Func<int, int> slot = k => image.GetPixel(3 + k * 27 + 1 + 10, 15).ToArgb();
                Assert.Equal(0, image.GetPixel(3 + 10, 15).A);
                Assert.Equal(Color.Blue.ToArgb(), slot(1));
                Assert.Equal(Color.Lime.ToArgb(), slot(2));
                Assert.Equal(Color.Red.ToArgb(), slot(3));
                Assert.Equal(Color.Yellow.ToArgb(), slot(4));
                Assert.Equal(Color.Cyan.ToArgb(), slot(5));
            }
        }

        [Fact]
        public void StatusBarImageWithoutSkinIsBlank()
        {
            // An empty skin name still gives the full-size image, left transparent.
            using (var image = GetIMEStatusBarImage(GetStatusItemList("0,1"), "", install))
            {
                Assert.Equal(new Size(378, 40), image.Size);
                Assert.Equal(0, image.GetPixel(40, 15).A);
            }
        }

        [Fact]
        public void BuiltInImages()
        {
            // Every built-in image, including both register variants, is 27×27.
            foreach (var image in new[] { GetCopyRightImage, getRegisterImage(), getRegisterImage(true), GetDefaultCaretBg })
                Assert.Equal(new Size(27, 27), image.Size);
            // GetImageFromFile returns the file's pixels, so the red 5 px icon reads back red.
            var copy = (Bitmap)GetImageFromFile(Icon("NewHsu", Color.Red, 5));
            Assert.Equal(Color.Red.ToArgb(), copy.GetPixel(2, 2).ToArgb());
        }
    }
}
