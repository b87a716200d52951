using GOForms.GOWidgets;

namespace GOForms
{
    /// <summary>
    /// The managed UI's windows, made on the first call to Instance().
    /// </summary>
    internal class UIs
    {
        private static UIs s_instance;
        private readonly GOCompWnd m_compWnd = new GOCompWnd();
        private readonly GONotifyWnd m_notifyWnd = new GONotifyWnd();
        private readonly GOStatusWnd m_statusWnd = new GOStatusWnd();

        internal static UIs Instance()
        {
            if (s_instance == null)
            {
                s_instance = new UIs();
            }
            return s_instance;
        }

        /// <summary>
        /// Closes the windows; the next Instance() makes new ones.
        /// </summary>
        internal static void Reset()
        {
            if (s_instance != null)
            {
                s_instance.m_compWnd.Dispose();
                s_instance.m_notifyWnd.Dispose();
                s_instance.m_statusWnd.Dispose();
                s_instance = null;
            }
        }

        internal GOCompWnd CompWnd() => m_compWnd;

        internal GONotifyWnd NotifyWnd() => m_notifyWnd;

        internal GOStatusWnd StatusWnd() => m_statusWnd;
    }

    internal static class UIWrapperSharedData
    {
        /// <summary>Id of the thread that set up the managed UI.</summary>
        internal static uint g_uiNativeThreadID;

        /// <summary>
        /// Sets up the managed UI on the calling thread, which then owns its windows.
        /// </summary>
        internal static void InitManagedUI()
        {
            g_uiNativeThreadID = Module1.GetCurrentThreadId();
            UIs.Instance();
        }

        /// <summary>
        /// Replaces the managed UI's windows with new ones.
        /// </summary>
        internal static void RenewManagedUI()
        {
            UIs.Reset();
            InitManagedUI();
        }
    }
}
