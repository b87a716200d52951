/*
 * UiLayer is one process-wide object. Its Fire methods raise the matching event, which does
 * nothing when no one has subscribed. The handlers run on the calling thread, since nothing here
 * switches threads. It also keeps the registration strings, the IME window handle, the selected
 * candidate index and a UIManager whose only state is an activation flag.
 * GOImeClientClrWrapperImpl gives the managed UI the native server-services pointer it was built
 * with.
 */
using System;

namespace GOForms
{
    /// <summary>
    /// Receives the engine's state from the native input method and hands it to the managed UI's
    /// subscribers.
    /// </summary>
    internal class UiLayer
    {
        /// <summary>
        /// The instance is created at type initialization and shared by every caller. Subscribers
        /// therefore stay attached until they remove themselves.
        /// </summary>
        internal static UiLayer Instance { get; } = new UiLayer();

        internal event Action<bool> ZhEnStateChanged;
        internal event Action<bool> HalfOrFullwidthStateChanged;
        internal event Action<int> ActiveModuleChanged;
        internal event Action<G9OutputFilterId> OutputFilterChanged;
        internal event Action<bool> TTSOnOffChanged;
        internal event Action<bool> ReplaceReturnToF9Changed;
        internal event Action ContextActivated;
        internal event Action KernelInitialized;

        /// <summary>The input method's own window.</summary>
        internal IntPtr ImeWnd { get; set; }

        /// <summary>
        /// The managed side sets this index, and Module1.SelectedIndexOf1DCandidate reads it back.
        /// </summary>
        internal int SelectedIndexOf1DCandidate { get; set; }

        internal UIManager UIManager { get; } = new UIManager();

        internal string UserName { get; private set; }
        internal string BuildDate { get; private set; }
        internal string ProductSN { get; private set; }
        internal string DiskSerialNumber { get; private set; }
        internal string ExpiredDate { get; private set; }
        internal string IsModifyDate { get; private set; }

        /// <summary>
        /// Replaces all six values together; none is checked, so nulls are stored as given.
        /// </summary>
        internal void SetRegistration(string userName, string buildDate, string productSN, string diskSerialNumber, string expiredDate, string isModifyDate)
        {
            UserName = userName;
            BuildDate = buildDate;
            ProductSN = productSN;
            DiskSerialNumber = diskSerialNumber;
            ExpiredDate = expiredDate;
            IsModifyDate = isModifyDate;
        }

        /// <summary>
        /// The null-conditional Invoke makes each Fire method a no-op when the event has no
        /// handlers.
        /// </summary>
        internal void FireZhEnStateChangedEvent(bool isEnglish) => ZhEnStateChanged?.Invoke(isEnglish);

        internal void FireHalfOrFullwidthStateChangedEvent(bool isFullwidthMode) => HalfOrFullwidthStateChanged?.Invoke(isFullwidthMode);

        internal void FireActiveModuleChangedEvent(int activeModuleId) => ActiveModuleChanged?.Invoke(activeModuleId);

        internal void FireOutputFilterChangedEvent(G9OutputFilterId activeOutputFilterId) => OutputFilterChanged?.Invoke(activeOutputFilterId);

        internal void FireTTSOnOffChangedEvent(bool isTTSOn) => TTSOnOffChanged?.Invoke(isTTSOn);

        internal void FireReplaceReturnToF9ChangedEvent(bool isReplaceReturnToF9) => ReplaceReturnToF9Changed?.Invoke(isReplaceReturnToF9);

        internal void FireContextActivatedEvent() => ContextActivated?.Invoke();

        internal void FireKernelInitializedEvent() => KernelInitialized?.Invoke();
    }

    internal class UIManager
    {
        /// <summary>
        /// Once set, this stays true; nothing shown clears it.
        /// </summary>
        internal bool IsActive { get; private set; }

        internal void Activate()
        {
            IsActive = true;
        }
    }

    /// <summary>
    /// The managed UI's handle on the input method's server services.
    /// </summary>
    internal abstract class GOImeClientClrWrapper
    {
    }
}

/// <summary>
/// Wraps the native server-services pointer of the input method.
/// </summary>
internal unsafe class GOImeClientClrWrapperImpl : GOForms.GOImeClientClrWrapper
{
    /// <summary>
    /// The pointer is kept as given and never freed here; the test that creates it frees it itself.
    /// </summary>
    internal IGoingServerServices* Services { get; }

    internal GOImeClientClrWrapperImpl(IGoingServerServices* services)
    {
        Services = services;
    }
}
