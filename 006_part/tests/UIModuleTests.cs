/*
 * These tests call Module1's entry points the way the native input method would, then check
 * UiLayer and the windows. The window tests go through OnUiThread, which builds fresh windows
 * before each test and disposes them afterwards. Tests that only touch UiLayer skip that step, but
 * they must remove their handlers because the singleton outlives each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using GOForms;
using TorriVio;
using Going9.TestSupport;
using Xunit;

namespace OVIMEUIManagedBrinerio4.Tests
{
    /// <summary>
    /// Each test plays the native input method on a thread of its own, which sets up new windows.
    /// </summary>
    public class UIModuleTests
    {
        /// <summary>
        /// Renewing the UI first records the current thread as its owner. Reset in finally disposes
        /// the windows even when an assertion fails.
        /// </summary>
        private static void OnUiThread(Action test)
        {
            UiThread.Run(() =>
            {
                try
                {
                    Module1.RenewManagedUI();
                    test();
                }
                finally
                {
                    UIs.Reset();
                }
            });
        }

        [Fact]
        public unsafe void EngineStateReachesTheUiLayer()
        {
            var seen = new List<string>();
            var layer = UiLayer.Instance;
            Action<bool> zhEn = v => seen.Add("zhen " + v);
            Action<bool> width = v => seen.Add("full " + v);
            Action<int> module = v => seen.Add("module " + v);
            Action<G9OutputFilterId> filter = v => seen.Add("filter " + (int)v);
            Action<bool> tts = v => seen.Add("tts " + v);
            Action<bool> f9 = v => seen.Add("f9 " + v);
            Action context = () => seen.Add("context");
            Action kernel = () => seen.Add("kernel");
            layer.ZhEnStateChanged += zhEn;
            layer.HalfOrFullwidthStateChanged += width;
            layer.ActiveModuleChanged += module;
            layer.OutputFilterChanged += filter;
            layer.TTSOnOffChanged += tts;
            layer.ReplaceReturnToF9Changed += f9;
            layer.ContextActivated += context;
            layer.KernelInitialized += kernel;
            // The handlers are removed in finally so that later calls from other tests do not add
            // to this list.
            try
            {
                Module1.ZhEnStateChanged(null, true);
                Module1.HalfOrFullwidthStateChanged(null, true);
                Module1.ActiveModuleChanged(null, 3);
                // Cast from 2, the filter id reaches the handler as the integer 2.
                Module1.OutputFilterChanged(null, (G9OutputFilterId)2);
                Module1.TTSOnOffChanged(null, true);
                Module1.ReplaceReturnToF9Changed(null, false);
                Module1.ContextActivated(null);
                Module1.KernelInitialized(null);
            }
            finally
            {
                layer.ZhEnStateChanged -= zhEn;
                layer.HalfOrFullwidthStateChanged -= width;
                layer.ActiveModuleChanged -= module;
                layer.OutputFilterChanged -= filter;
                layer.TTSOnOffChanged -= tts;
                layer.ReplaceReturnToF9Changed -= f9;
                layer.ContextActivated -= context;
                layer.KernelInitialized -= kernel;
            }
            // The UI hears "English mode" where the engine says "not Chinese".
            Assert.Equal(new[] { "zhen False", "full True", "module 3", "filter 2", "tts True", "f9 False", "context", "kernel" }, seen);
        }

        [Fact]
        public unsafe void RegistrationWindowAndCandidateReachTheUiLayer()
        {
            fixed (char* user = "u", build = "b", serial = "s", disk = "d", expire = "e", modified = "m")
                Module1.SetRegistration(null, user, build, serial, disk, expire, modified);
            var layer = UiLayer.Instance;
            Assert.Equal("u b s d e m", string.Join(" ", layer.UserName, layer.BuildDate, layer.ProductSN, layer.DiskSerialNumber, layer.ExpiredDate, layer.IsModifyDate));
            // A handle value round-trips unchanged into layer.ImeWnd and is never dereferenced.
            Module1.SetImeWnd(null, (HWND__*)0x1234);
            Assert.Equal(new IntPtr(0x1234), layer.ImeWnd);
            // A value set on the managed side is what the native-facing getter returns.
            layer.SelectedIndexOf1DCandidate = 4;
            Assert.Equal(4, Module1.SelectedIndexOf1DCandidate(null));
            Assert.Equal((G9OutputFilterId)4, Module1.ActiveOutputFilterId(null));
            // Sets the UIManager flag that the next line checks.
            Module1.ActivateUIManager(null);
            Assert.True(layer.UIManager.IsActive);
        }

        [Fact]
        public unsafe void CompositionWindow()
        {
            OnUiThread(() =>
            {
                // The location is set before the window is shown and must still hold once it is
                // visible.
                Module1.SetCompWndLocation(50, 60);
                fixed (char* font = "DejaVu Sans")
                {
                    // The window's height is the font height plus 4, so going from 10 to 30 pixels
                    // adds roughly 20 pixels, more than the 15 asserted.
                    Module1.SetCompWndFont(10, font);
                    int small = Module1.CompWndHeight();
                    Module1.SetCompWndFont(30, font);
                    Assert.True(Module1.CompWndHeight() > small + 15);
                }
                Assert.False(Module1.IsCompWndVisible());
                Module1.ShowCompWnd();
                // DoEvents handles pending messages so the window's shown state settles before the
                // checks.
                Application.DoEvents();
                var window = UIs.Instance().CompWnd();
                Assert.True(Module1.IsCompWndVisible() && Module1.CompWndVisible());
                Assert.Equal(new Point(50, 60), window.Location);
                // SetFont uses GraphicsUnit.Pixel, so Font.Size reports the 30 pixels passed in.
                Assert.Equal(30f, window.Font.Size);
                Assert.Equal("DejaVu Sans", window.Font.Name);
                Module1.ClearComp();
                // With the label empty, the caret x is just the label's left edge, 2.
                Assert.Equal(2, Module1.CompWndCaretPosX());
                Module1.HideCompWnd();
                Assert.False(Module1.IsCompWndVisible());
            });
        }

        [Fact]
        public unsafe void NotifyWindowShowsItsText()
        {
            OnUiThread(() =>
            {
                // SetNotifyStr shows the window itself when it is hidden, so no separate show call
                // is made.
                fixed (char* text = "已切換為英數")
                    Module1.SetNotifyStr(text);
                var window = UIs.Instance().NotifyWnd();
                Assert.True(window.Visible);
                Assert.Equal("已切換為英數", window.Controls[0].Text);
                // The client width is the label's preferred width plus 8, so it always exceeds the
                // label's width.
                Assert.True(window.ClientSize.Width > window.Controls[0].PreferredSize.Width);
            });
        }

        [Fact]
        public unsafe void StatusWindow()
        {
            OnUiThread(() =>
            {
                // Eight bytes of unmanaged memory give a distinct non-null pointer; it is only
                // compared and is freed in finally.
                var services = (IGoingServerServices*)Marshal.AllocHGlobal(8);
                try
                {
                    Module1.InitStatusWnd(services);
                    var window = UIs.Instance().StatusWnd();
                    Assert.Equal(IconProvider.GetStatusItemList(IconProvider.DEFAULT_STATUS_ICON_ORDER).Select(i => i.ToString()), window.Controls.Cast<Control>().Select(c => c.Name));
                    // EndButton is the tenth item, at index 9, so its x is 27 × 9 = 243.
                    Assert.Equal(new Rectangle(27 * 9, 0, 27, 27), window.Controls["EndButton"].Bounds);
                    // Assert.Same relies on IconProvider returning the same Image object for the
                    // same icon info.
                    Assert.Same(IconProvider.GetStatusBarIcon("", "", IconProvider.StatusBarIconInfo.NewCH), ((PictureBox)window.Controls["ZhEn"]).Image);
                    Assert.True(services == ((GOImeClientClrWrapperImpl)window.ImeClient).Services);

                    Module1.SetStatusWndLocation(70, 80);
                    Module1.ShowStatusWnd();
                    // A second show must be harmless on a window that is already visible.
                    Module1.ShowStatusWnd();
                    Application.DoEvents();
                    Assert.True(window.Visible);
                    Assert.Equal(new Point(70, 80), window.Location);

                    Assert.False(Module1.IsStatusMenuVisible());
                    // Showing the menu directly stands in for a right-click.
                    window.ContextMenuStrip.Show(window, Point.Empty);
                    Assert.True(Module1.IsStatusMenuVisible());
                    Module1.HideStatusMenus();
                    Assert.False(Module1.IsStatusMenuVisible());
                    Module1.HideStatusWnd();
                    Assert.False(window.Visible);
                }
                finally
                {
                    Marshal.FreeHGlobal((IntPtr)services);
                }
            });
        }

        [Fact]
        public void ManagedUISetUp()
        {
            OnUiThread(() =>
            {
                // A second InitManagedUI on the same thread records the same id and keeps the
                // existing windows.
                Module1.InitManagedUI();
                Assert.False(Module1.IsOnOtherThread());
                bool fromAnotherThread = false;
                // IsOnOtherThread compares the caller's thread id with the recorded one, so from
                // this thread it is true.
                var other = new Thread(() => fromAnotherThread = Module1.IsOnOtherThread());
                other.Start();
                other.Join();
                Assert.True(fromAnotherThread);
                var first = UIs.Instance();
                // Neither call may replace the existing instance, as the Assert.Same below checks.
                Module1.EnsureUIs();
                Module1.TouchUIs();
                Assert.Same(first, UIs.Instance());
                var status = first.StatusWnd();
                // Renewing disposes the old windows and builds a new instance, so the old status
                // window is disposed and the new one is not.
                Module1.RenewManagedUI();
                Assert.NotSame(first, UIs.Instance());
                Assert.True(status.IsDisposed);
                Assert.False(UIs.Instance().StatusWnd().IsDisposed);
            });
        }
    }
}
