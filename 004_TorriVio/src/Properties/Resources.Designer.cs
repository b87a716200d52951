namespace TorriVio.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx; the status bar's "&lt;icon&gt;_U" images are read
    /// by name through ResourceManager.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("TorriVio.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap copyright10_U
        {
            get { return (Bitmap)ResourceManager.GetObject("copyright10_U", resourceCulture); }
        }

        internal static Bitmap register
        {
            get { return (Bitmap)ResourceManager.GetObject("register", resourceCulture); }
        }

        internal static Bitmap register_o
        {
            get { return (Bitmap)ResourceManager.GetObject("register_o", resourceCulture); }
        }

        internal static Bitmap DefaultCaretBg
        {
            get { return (Bitmap)ResourceManager.GetObject("DefaultCaretBg", resourceCulture); }
        }

        internal static Bitmap NotFoundImg
        {
            get { return (Bitmap)ResourceManager.GetObject("NotFoundImg", resourceCulture); }
        }
    }
}
