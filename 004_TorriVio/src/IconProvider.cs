/*
 * Supplies the images for an input-method status bar: fixed embedded images, per-skin icons, and a
 * composed preview strip. A comma-separated order string is parsed into a list of StatusItem
 * values, and any bad entry replaces the whole list with the default order. That list drives
 * GetIMEStatusBarImage, which loads each item's PNG from the skin folder and draws them side by
 * side. GetStatusBarIcon loads icons named after StatusBarIconInfo members from the skin folder
 * and falls back to embedded resources. It caches every result in a static dictionary that only
 * grows.
 */
namespace TorriVio
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;

    using TorriVio.Properties;

    /// <summary>
    /// Provide Icon resources
    /// </summary>
    public class IconProvider
    {
        /// <summary>
        /// Lists each defined item from 0 to 9 exactly once. GetStatusItemList uses it whenever the
        /// configured order has an invalid entry.
        /// </summary>
        public const string DEFAULT_STATUS_ICON_ORDER = "0,1,2,3,4,5,6,7,8,9";
        /// <summary>
        /// Added to a StatusBarIconInfo name to form the embedded resource key, so NewCH looks up
        /// "NewCH_U".
        /// </summary>
        public const string SKIN_EXT_NAME = "_U";
        /// <summary>
        /// The numeric values are the entries of the order string. Undefined is what the lookup
        /// methods return for anything unparsable or out of range.
        /// </summary>
        public enum StatusItem : uint
        {
            Logo = 0,
            ZhEn = 1,
            EngFuHa = 2,
            OutputType = 3,
            Symbol = 4,
            TTSDoc = 5,
            ShortCode = 6,
            IMEType = 7,
            Preference = 8,
            EndButton = 9,
            Undefined = 99
        }

        /// <summary>
        /// Member names are used as text through ToString(). They form both the skin PNG file name
        /// (name + ".png") and the resource key (name + SKIN_EXT_NAME), so renaming a member
        /// changes which files and resources are found.
        /// </summary>
        public enum StatusBarIconInfo
        {
            NewLogo, NewLogo1, NewBackground,
            NewCH, NewEn,
            NewTrad, NewSimp, NewOption, NewSymbol, NewShortCode,
            NewHalf, NewFull, NewZhuyin, NewCangjie, NewHsu, NewST, NewHen, NewTon, NewEten, 
            NewEten26,
            NewOutput_TradTon, NewOutput_TradHan, NewOutput_TradZh,
            NewOutput_SimpTon, NewOutput_SimpHan, NewOutput_SimpZh,
            NewTTSDoc, NewTTSTypeSyn, NewOutput_Braille,
            NewOutput_Zhuyin,
            NewOutput_Ton,
            NewOutput_Han,
            NewSuCheng,
            NewOutput_TradTon_O,NewOutput_TradHan_O,NewOutput_TradZh_O,
            NewOutput_SimpTon_O,NewOutput_SimpHan_O,NewOutput_SimpZh_O,
            NewTTSDoc_O,NewTTSTypeSyn_O,NewOutput_Braille_O,
            NewLogo_O,NewLogo1_O,NewBackground_O,
            NewCH_O,NewEn_O,
            NewTrad_O,NewSimp_O,NewOption_O,NewSymbol_O,NewShortCode_O,
            NewHalf_O,NewFull_O,NewZhuyin_O,NewCangjie_O,NewHsu_O,NewST_O,NewHen_O,NewTon_O,NewEten_O,
            NewEten26_O,
            NewOutput_Zhuyin_O,
            NewOutput_Ton_O,
            NewOutput_Han_O,
            NewSuCheng_O,

            UndefineIconInfo
        }


        /// <summary>
        /// Cache keyed by skin name concatenated with the icon name. It is created on first use and
        /// never cleared, so callers receive the same shared Bitmap instance each time. Disposing a
        /// returned bitmap would leave a disposed object in the cache.
        /// </summary>
        private static Dictionary<string, Bitmap> m_ctrlImageBufferList;
        public static Image GetCopyRightImage
        {
            get
            {
                return Resources.copyright10_U;
            }
        }

        /// <summary>
        /// Gets the register image.
        /// </summary>
        /// <param name="isMouseOver">if set to <c>true</c> [is mouse over].</param>
        /// <returns></returns>
        public static Image getRegisterImage(bool isMouseOver = false)
        {
            if (isMouseOver)
            {
                return Resources.register_o;
            }

            return Resources.register;
        }

        public static Image GetDefaultCaretBg
        {
            get
            {
                return Resources.DefaultCaretBg;
            }
        }

        /// <summary>
        /// Gets the status item by its index.
        /// </summary>
        /// <param name="Itemindex">The status index.</param>
        /// <returns></returns>
        public static StatusItem GetStatusItemByIndex(string Itemindex)
        {
            uint itemIndex = 0;
            // Uses uint parsing, so negative or non-numeric text such as "-1" or "abc" yields
            // Undefined without reaching the enum check.
            if (uint.TryParse(Itemindex, out itemIndex))
            {
                return GetStatusItemByIndex(itemIndex);
            }
            else
            {
                return StatusItem.Undefined;
            }
        }
        public static StatusItem GetStatusItemByIndex(uint index)
        {
            // The value is passed as uint, which matches the enum's underlying type as IsDefined
            // requires. 3 becomes OutputType, 12 becomes Undefined, and 99 maps to Undefined
            // because it is defined as such.
            if (Enum.IsDefined(typeof(StatusItem), index))
            {
                return (StatusItem)index;
            }
            else
            {
                return StatusItem.Undefined;
            }
        }

        /// <summary>
        /// Gets the status item list.
        /// </summary>
        /// <param name="statusInfo">The status info.</param>
        /// <returns></returns>
        public static List<StatusItem> GetStatusItemList(string statusInfo)
        {
            // RemoveEmptyEntries turns "1,,2" into two entries. An empty string yields no entries
            // and so an empty list, and a null string throws here.
            string[] items = statusInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int setItemIndex = -1;
            bool findError = false;
            foreach (string index in items)
            {
                try
                {
                    // Undefined is one of the names but no valid entry, so the last entry is
                    // the name count minus two.
                    if (!int.TryParse(index, out setItemIndex) ||
                       setItemIndex > Enum.GetNames(typeof(StatusItem)).Length - 2 ||
                       setItemIndex < 0)
                    {
                        findError = true;
                        break;
                    }
                }
                catch (Exception)
                {
                    findError = true;
                    break;
                }
            }

            if (findError)
            {
                // The whole list falls back to the default order, not just the bad entry. For
                // example, "0,3,12" fails on 12 (limit 11 names − 2 = 9) and becomes 0 through 9.
                // Duplicates such as "1,1" are not rejected.
                statusInfo = DEFAULT_STATUS_ICON_ORDER;
                items = statusInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Every remaining entry is now known to parse as an int from 0 to 9, which
            // CreateStatusItem relies on.
            return CreateStatusItem(items);
        }

        /// <summary>
        /// Gets the status bar icon.
        /// </summary>
        /// <param name="skinName">Name of the skin.</param>
        /// <param name="sbIconInfo">The sb icon info.</param>
        /// <returns></returns>
        public static Bitmap GetStatusBarIcon(string skinName, string go9InstallPath, StatusBarIconInfo sbIconInfo)
        {
            Bitmap image = null;
            if (m_ctrlImageBufferList == null)
            {
                m_ctrlImageBufferList = new Dictionary<string, Bitmap>(32);
            }
            // The key combines skin and icon name. A cached fallback image therefore keeps being
            // returned even if the skin file appears later in the process.
            if (!m_ctrlImageBufferList.TryGetValue(skinName + sbIconInfo.ToString(), out image))
            {
                // Looks for <install path>\Skin\<skin>\<icon name>.png. If the file is missing,
                // the embedded resource or NotFoundImg is used instead.
                FileInfo imageFile = new FileInfo(Path.Combine(go9InstallPath, @"Skin\" + skinName + @"\" + sbIconInfo.ToString() + @".png"));

                if (!imageFile.Exists)
                    image = GetStatusBarIconFromResource(sbIconInfo);
                else
                {
                    // The pixels are copied into a new bitmap so the one opened from the file can
                    // be disposed at once. This releases the file that GDI+ holds while a Bitmap
                    // loaded from it is alive.
                    using (Bitmap bitmap = new Bitmap(imageFile.FullName))
                    {
                        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                        PixelFormat format = bitmap.PixelFormat;
                        image = bitmap.Clone(rect, format);
                    }
                }
                // Cannot collide with an existing key because it runs only after TryGetValue
                // missed.
                m_ctrlImageBufferList.Add(skinName + sbIconInfo.ToString(), image);
                imageFile = null;
            }

            return image;
        }

        /// <summary>
        /// Same copy-then-dispose pattern as GetStatusBarIcon, but with no cache. The caller owns
        /// the returned image and should dispose it. A missing or unreadable file throws.
        /// </summary>
        public static Image GetImageFromFile(string fileFullPath)
        {
            Image image;
            using (Bitmap bitmap = new Bitmap(fileFullPath))
            {
                Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                PixelFormat format = bitmap.PixelFormat;
                image = bitmap.Clone(rect, format);
            }

            return image;
        }

        public static Bitmap GetIMEStatusBarImage(List<StatusItem> itemList, string stringSkinStyle, string installFolder)
        {
            // The result is a 378×40 canvas. A null or empty skin returns it blank.
            Bitmap img = new Bitmap(378, 40);

            if (string.IsNullOrEmpty(stringSkinStyle))
            {
                return img;
            }

            try
            {
                var skin = stringSkinStyle;
                // The strip holds 12 slots of 27 pixels (324 wide). Icons are drawn here first and
                // copied onto the canvas only at the end.
                using var iconBmp = new Bitmap(324, 27);
                // Only the top-left 27×27 pixels of each icon file are used. When the destination
                // is narrower, as for the end button, that region is scaled to fit.
                Rectangle rectSrc = new Rectangle(0, 0, 27, 27);
                Rectangle rectDst = new Rectangle(0, 0, 27, 27);
                using Graphics g = Graphics.FromImage(iconBmp);
                Image iconImg = null;
                rectDst = new Rectangle(1, 0, 27, 27);

                bool needShowEndButton = false;
                int drawIndex = 0;
                foreach (StatusItem item in itemList)
                {
                    // EndButton and Preference are skipped here because they are always drawn
                    // after the other items, in that order.
                    if (item == StatusItem.EndButton)
                    {
                        needShowEndButton = true;
                        continue;
                    }
                    else if (item == StatusItem.Preference)
                    {
                        continue;
                    }

                    // Incremented before drawing, so slot 0 stays empty and the first icon lands
                    // at x = 28. With the default order, the eight regular items fill slots 1–8,
                    // Preference slot 9 (x = 244) and the end button slot 10 (x = 271).
                    drawIndex++;
                    rectDst = new Rectangle(drawIndex * 27 + 1, 0, 27, 27);

                    switch (item)
                    {
                        case StatusItem.Logo:
                        case StatusItem.ZhEn:
                        case StatusItem.EngFuHa:
                        case StatusItem.OutputType:
                        case StatusItem.Symbol:
                        case StatusItem.TTSDoc:
                        case StatusItem.ShortCode:
                        case StatusItem.IMEType:
                            iconImg = GetImageFromFile(
                                Path.Combine(installFolder, "Skin\\" + skin + @"\" + GetStatusBarIconFileName(item)));
                            break;
                    }

                    // An item not handled by the switch, such as Undefined, leaves iconImg null.
                    // Its slot is still consumed but left empty.
                    if (iconImg != null)
                    {
                        g.DrawImage(iconImg, rectDst, rectSrc, GraphicsUnit.Pixel);
                        iconImg.Dispose();
                        iconImg = null;
                    }
                }

                // Preference is drawn whether or not the list contained it.
                drawIndex++;
                rectDst = new Rectangle(drawIndex * 27 + 1, 0, 27, 27);

                iconImg = GetImageFromFile(
                    Path.Combine(installFolder, "Skin\\" + skin + @"\" + GetStatusBarIconFileName(StatusItem.Preference)));
                g.DrawImage(iconImg, rectDst, rectSrc, GraphicsUnit.Pixel);
                iconImg.Dispose();

                if (needShowEndButton)
                {
                    drawIndex++;
                    // The end button gets a 21-pixel-wide slot, so its 27-pixel source region is
                    // squeezed horizontally.
                    rectDst = new Rectangle(drawIndex * 27 + 1, 0, 21, 27);

                    iconImg = GetImageFromFile(
                        Path.Combine(installFolder, "Skin\\" + skin + @"\" + GetStatusBarIconFileName(StatusItem.EndButton)));
                    g.DrawImage(iconImg, rectDst, rectSrc, GraphicsUnit.Pixel);
                    iconImg.Dispose();
                }

                // Copied at offset (3, 3) only after every load succeeded. If any file fails to
                // load, the catch below skips this step and the canvas is returned blank rather
                // than partly drawn.
                using (Graphics imgGraphics = Graphics.FromImage(img))
                    imgGraphics.DrawImage(iconBmp, 3, 3);
            }
            catch (Exception)
            {
            }

            return img;
        }

        private static string GetStatusBarIconFileName(StatusItem sItem)
        {
            // Each item maps to one fixed file regardless of any current mode. For example,
            // OutputType always uses NewTrad.png and IMEType always uses NewZhuyin.png. These
            // names match StatusBarIconInfo members, and Undefined is the only item without a
            // file.
            switch (sItem)
            {
                case StatusItem.Logo:
                    return "NewLogo.png";
                case StatusItem.ZhEn:
                    return "NewCH.png";
                case StatusItem.EngFuHa:
                    return "NewHalf.png";
                case StatusItem.OutputType:
                    return "NewTrad.png";
                case StatusItem.Symbol:
                    return "NewSymbol.png";
                case StatusItem.ShortCode:
                    return "NewShortCode.png";
                case StatusItem.IMEType:
                    return "NewZhuyin.png";
                case StatusItem.Preference:
                    return "NewOption.png";
                case StatusItem.EndButton:
                    return "NewBackground.png";
                case StatusItem.TTSDoc:
                    return "NewTTSDoc.png";
                default:
                    return "";
            }
        }
        private static Bitmap GetStatusBarIconFromResource(StatusBarIconInfo sbIconInfo)
        {
            try
            {
                // For example, NewCH looks up "NewCH_U" in the current resource culture.
                var obj = Resources.ResourceManager.GetObject(sbIconInfo.ToString() + SKIN_EXT_NAME,
                    Resources.Culture);
                if (obj == null)
                {
                    obj = Resources.NotFoundImg;
                }

                // A resource that exists but is not a Bitmap makes this cast throw, and the catch
                // then returns NotFoundImg.
                return (Bitmap)obj;
            }
            catch (Exception)
            {
                return Resources.NotFoundImg;
            }
        }

        /// <summary>
        /// Creates the status bar item.
        /// </summary>
        /// <param name="items">The order of the status to display.</param>
        /// <returns></returns>
        private static List<StatusItem> CreateStatusItem(string[] items)
        {
            var retItems = new List<StatusItem>();
            foreach (string item in items)
            {
                // Parses as int and then casts through uint to the enum. It throws on text that is
                // not an integer, so callers must validate first, as GetStatusItemList does.
                retItems.Add((StatusItem)(uint)int.Parse(item));
            }

            return retItems;
        }
    }
}
