using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TorriVio;

namespace GOForms.GOWidgets
{
    /// <summary>
    /// The composition window: the text being composed, in the font the input method sets.
    /// </summary>
    internal class GOCompWnd : GOWForm
    {
        private readonly Label m_lblComp = new Label { AutoSize = true, Location = new Point(2, 2) };

        internal GOCompWnd()
        {
            BackColor = Color.White;
            Controls.Add(m_lblComp);
            ClientSize = new Size(200, Font.Height + 4);
        }

        /// <summary>
        /// Sets the composition font, height in pixels; the window's height follows it.
        /// </summary>
        internal void SetFont(int height, string name)
        {
            Font = new Font(name, height, GraphicsUnit.Pixel);
            ClientSize = new Size(ClientSize.Width, Font.Height + 4);
        }

        internal void ClearComp()
        {
            m_lblComp.Text = "";
        }

        /// <summary>
        /// The caret's x in the window: after the composed text.
        /// </summary>
        internal int GetCaretPosX()
        {
            return m_lblComp.Left + (m_lblComp.Text.Length == 0 ? 0 : TextRenderer.MeasureText(m_lblComp.Text, Font).Width);
        }
    }

    /// <summary>
    /// The notify window: one line of text for the user.
    /// </summary>
    internal class GONotifyWnd : GOWForm
    {
        private readonly Label m_lblNotify = new Label { AutoSize = true, Location = new Point(4, 4) };

        internal GONotifyWnd()
        {
            BackColor = Color.LightYellow;
            Controls.Add(m_lblNotify);
        }

        /// <summary>
        /// Shows the text, the window sized to it.
        /// </summary>
        internal void SetNotifyStr(string text)
        {
            m_lblNotify.Text = text;
            ClientSize = new Size(m_lblNotify.PreferredWidth + 8, m_lblNotify.PreferredHeight + 8);
            if (!Visible)
            {
                Show();
            }
        }
    }

    /// <summary>
    /// The status window: the status bar's icons in TorriVio's default order, and its menu.
    /// </summary>
    internal class GOStatusWnd : GOWForm
    {
        /// <summary>The built-in icon of each status item, the same art as its skin file.</summary>
        private static readonly Dictionary<IconProvider.StatusItem, IconProvider.StatusBarIconInfo> s_itemIcons = new Dictionary<IconProvider.StatusItem, IconProvider.StatusBarIconInfo>
        {
            { IconProvider.StatusItem.Logo, IconProvider.StatusBarIconInfo.NewLogo },
            { IconProvider.StatusItem.ZhEn, IconProvider.StatusBarIconInfo.NewCH },
            { IconProvider.StatusItem.EngFuHa, IconProvider.StatusBarIconInfo.NewHalf },
            { IconProvider.StatusItem.OutputType, IconProvider.StatusBarIconInfo.NewTrad },
            { IconProvider.StatusItem.Symbol, IconProvider.StatusBarIconInfo.NewSymbol },
            { IconProvider.StatusItem.TTSDoc, IconProvider.StatusBarIconInfo.NewTTSDoc },
            { IconProvider.StatusItem.ShortCode, IconProvider.StatusBarIconInfo.NewShortCode },
            { IconProvider.StatusItem.IMEType, IconProvider.StatusBarIconInfo.NewZhuyin },
            { IconProvider.StatusItem.Preference, IconProvider.StatusBarIconInfo.NewOption },
            { IconProvider.StatusItem.EndButton, IconProvider.StatusBarIconInfo.NewBackground },
        };

        private readonly ContextMenuStrip m_statusMenu = new ContextMenuStrip();

        internal GOImeClientClrWrapper ImeClient { get; private set; }

        internal GOStatusWnd()
        {
            ContextMenuStrip = m_statusMenu;
        }

        /// <summary>
        /// Lays out one 27-pixel icon per status item, in the default order.
        /// </summary>
        internal void Initialize()
        {
            Controls.Clear();
            int x = 0;
            foreach (var item in IconProvider.GetStatusItemList(IconProvider.DEFAULT_STATUS_ICON_ORDER))
            {
                Controls.Add(new PictureBox
                {
                    Name = item.ToString(),
                    Bounds = new Rectangle(x, 0, 27, 27),
                    Image = IconProvider.GetStatusBarIcon("", "", s_itemIcons[item]),
                    ContextMenuStrip = m_statusMenu,
                });
                x += 27;
            }
            ClientSize = new Size(x, 27);
        }

        internal bool IsStatusMenuVisible()
        {
            return m_statusMenu.Visible;
        }

        internal void HideStatusMenus()
        {
            m_statusMenu.Hide();
        }

        internal void SetGOImeClientClrWrapper(GOImeClientClrWrapper wrapper)
        {
            ImeClient = wrapper;
        }
    }
}
