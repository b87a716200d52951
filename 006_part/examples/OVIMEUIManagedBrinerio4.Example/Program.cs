/*
 * A console handler goes on every UiLayer event before any Module1 call, so each state call later
 * prints what the UI heard. InitManagedUI runs first because it records the UI thread and creates
 * the windows the later calls use.
 */
using System;
using System.Windows.Forms;
using GOForms;

namespace OVIMEUIManagedBrinerio4.Example
{
    /// <summary>
    /// Plays the native input method's part: sets up the managed UI, places and shows the status,
    /// composition and notify windows, sends the engine's state, then keeps the windows up until
    /// they are closed (or the process is stopped).
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that owns its windows.
        /// </summary>
        [STAThread]
        static unsafe void Main(string[] args)
        {
            var layer = UiLayer.Instance;
            layer.ZhEnStateChanged += v => Console.WriteLine("UI: English mode " + v);
            layer.HalfOrFullwidthStateChanged += v => Console.WriteLine("UI: full width " + v);
            layer.ActiveModuleChanged += v => Console.WriteLine("UI: active module " + v);
            layer.OutputFilterChanged += v => Console.WriteLine("UI: output filter " + (int)v);
            layer.TTSOnOffChanged += v => Console.WriteLine("UI: speech " + v);
            layer.ReplaceReturnToF9Changed += v => Console.WriteLine("UI: Return replaced with F9 " + v);
            layer.ContextActivated += () => Console.WriteLine("UI: context activated");
            layer.KernelInitialized += () => Console.WriteLine("UI: kernel initialized");

            // Must run before the window calls, since it records this thread and creates the
            // windows.
            Module1.InitManagedUI();
            Console.WriteLine("UI thread is the one that set up the UI: " + !Module1.IsOnOtherThread());
            // No server services exist here, so the pointer passed is null.
            Module1.InitStatusWnd(null);
            Module1.SetStatusWndLocation(40, 300);
            Module1.ShowStatusWnd();
            Module1.SetCompWndLocation(40, 100);
            // The fixed statement pins the string, and its pointer is valid only for the single
            // call it wraps.
            fixed (char* font = "DejaVu Sans")
                Module1.SetCompWndFont(24, font);
            Module1.ShowCompWnd();
            fixed (char* text = "Brinerio: 已切換為中文")
                Module1.SetNotifyStr(text);
            Console.WriteLine("composition window height " + Module1.CompWndHeight() + ", caret x " + Module1.CompWndCaretPosX());

            // The UI prints "English mode False" for this true.
            Module1.ZhEnStateChanged(null, true);
            Module1.HalfOrFullwidthStateChanged(null, true);
            Module1.ActiveModuleChanged(null, 2);
            Module1.OutputFilterChanged(null, (G9OutputFilterId)1);
            Module1.TTSOnOffChanged(null, false);
            Module1.ReplaceReturnToF9Changed(null, true);
            Module1.ContextActivated(null);
            Module1.KernelInitialized(null);
            // All six strings are pinned in one fixed statement. SetRegistration stores them in
            // UiLayer, where they are read back below.
            fixed (char* user = "user", date = "2026-12-13", serial = "SN-1", disk = "", expire = "1911-01-01", modified = "False")
                Module1.SetRegistration(null, user, date, serial, disk, expire, modified);
            Console.WriteLine("registration kept for " + layer.UserName + ", expires " + layer.ExpiredDate);

            // With no form given, the message loop runs until Application.Exit is called or the
            // process ends.
            Application.Run();
        }
    }
}
