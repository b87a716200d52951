/*
 * Connects native callers to a managed UI layer and also carries the load and unload support for a
 * mixed native and managed module. Native callbacks take a services pointer they never read and
 * pass each change on to an event or property of the UiLayer singleton, while small wrappers drive
 * the composition, status and notification windows through the UIs singleton. Module load goes
 * through InitializeLanguageSupport, which counts the domain in s_domainCount and keeps its
 * current failure message in a GCHandle stored inside the LanguageSupport block. DomainUnload or
 * Cleanup later takes that count back down, and the domain that brings it to zero also runs
 * process cleanup. A reference-counted lock object, created by AddLockRef and dropped by
 * ReleaseLockRef, is taken before the exit-handler lists are allocated in unmanaged memory.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtSupport;
using GOForms;
using GOForms.GOWidgets;

internal partial class Module1 {
	/// <summary>
	/// FixedAddressValueType keeps each of these static fields at one address for its whole
	/// lifetime. In the code shown, the Progress.State fields are written only by the Reset
	/// methods. The initialized and uninitialized flags are read and swapped by DomainUnload.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State vtableState;
	[FixedAddressValueType]
	internal static bool isDefaultDomain;
	[FixedAddressValueType]
	internal static Progress.State nativeState;
	[FixedAddressValueType]
	internal static Progress.State perProcessState;
	[FixedAddressValueType]
	internal static int uninitialized;
	[FixedAddressValueType]
	internal static int initialized;
	[FixedAddressValueType]
	internal static Progress.State perAppDomainState;

	/// <summary>
	/// These three fields describe the per-domain exit list that _initatexit_app_domain fills: an
	/// encoded start pointer, an end pointer that starts equal to it, and a capacity counted in
	/// entries, not bytes.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;
	/// <summary>
	/// This is the reference count for the lock object. AddLockRef resets it to 0 whenever a new
	/// lock object is created, and ReleaseLockRef destroys the object when the count falls back to
	/// 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockCount;
	/// <summary>
	/// lockHandle is the raw value of the GCHandle that refers to the lock object. GetLockHandle
	/// treats null as "no lock", and SetLockObject clears it before it stores a new object.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* lockHandle;
	/// <summary>
	/// EncodePointer is applied to each exit-list buffer before the pointer is stored. A stored
	/// list start therefore has to be decoded before it can be dereferenced.
	/// </summary>
	[DllImport("KERNEL32.dll")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public extern unsafe static void* DecodePointer(void* Ptr);

	[DllImport("KERNEL32.dll")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public extern unsafe static void* EncodePointer(void* Ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std._Ignore* GetIgnoreValue(std._Ignore* p0);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void* @new(ulong p0);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int __CxxDetectRethrow(void* p0);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void delete(void *p0);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// The EntryPoint string binds this managed name to a native export by its decorated name, so
	/// the managed name can be changed freely but the string must match the export exactly.
	/// </summary>
	[DllImport("GoingKernel.dll", EntryPoint = "??1?$vector@UG9FilterItem@@U?$allocator@UG9FilterItem@@@std@@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyFilterItemVector(void* p0);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int __CxxRegisterExceptionObject(void* p0, void *p1);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void* memmove(void *p0, void *p1, ulong p2);

	[DllImport("LMEGoingIME_v4.dll", EntryPoint = "??1UTF16_toUTF81_?$_String_alloc@V?$_Muldeclvec_base@D@std@@@std@@QAE@XZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyStringAllocator(sbyte* p0);

	[DllImport("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void rc(sbyte* p0);

	[DllImport("GoingUI.dll", EntryPoint = "??4exception@std@@QEAAAEAV01@$$QEAV01@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.exception* AssignException(std.exception* p0, std.exception* p1);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void re(std.exception* p0);

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void rf();

	[DllImport("msvcp120.dll", EntryPoint = "?_Orphan_all@_Container_base0@std@@QAEXXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void OrphanAllIterators(std._Container_base0* p0);

	[DllImport("msvcp120.dll", EntryPoint = "?swap@_Container_base0@std@@QAEXAAU12@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SwapContainers(std._Container_base0* p0, std._Container_base0* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static AVPath* GetFolderPath(AVFolder* p0, AVPath* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyPath(AVPath* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyIteratorBase(std.IteratorBase* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.av* ResolveIterator(std.IteratorBase* p0, std.av* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.av* ResolveIteratorEnd(std.IteratorBase* p0, std.av* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.NodeValue* GetNodeValue(std.Node* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.Node* NextNode(std.Node* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal extern unsafe static bool NodesEqual(std.Node* p0, std.Node* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.AnsiString* U16ToU8(std.AnsiString* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyXmlNode(TiXmlNode* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static TiXmlNode* FirstChildOfType(TiXmlNode* p0, TiXmlNode.NodeType p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static AVFolder* GetRootFolder();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static AVPath* GetFolderSubPath(AVFolder* p0, AVPath* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.WideString* U8ToU16(std.WideString* p0, std.AnsiString* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void CopyXmlUnknown(TiXmlUnknown* p0, TiXmlUnknown* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.WideString* PathToWideString(AVPath* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void CopyXmlText(TiXmlText* p0, TiXmlText* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static AVDictionary* CreateDictionary(AVDictionary* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyDictionary(AVDictionary* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static std.Iterator* AppendString(std.Iterator* p0, std.AnsiString* p1);

	/// <summary>
	/// IsOnOtherThread compares this value with the UI thread id recorded in UIWrapperSharedData.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetCurrentThreadId();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void* _getFiberPtrId();

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void __security_init_cookie();

	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("LMEGoingIME_v4.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void terminate();

	internal static unsafe void delete(void* A_0, void* A_1) {
	}

	internal static unsafe void DestroyString(std.AnsiString* target) {
		TidyAnsiString(target, true, 0uL);
	}

	internal static unsafe void DestroyWideString(std.WideString* target) {
		TidyWideString(target, true, 0uL);
	}

	/// <summary>
	/// Returns the first argument unchanged; the second argument is ignored.
	/// </summary>
	internal static unsafe CompositionWindow* AsCompositionWindow(CompositionWindow* window, CompositionWindow* other) {
		return window;
	}

	/// <summary>
	/// Like AsCompositionWindow, this helper and the next three return their first pointer
	/// unchanged and never read the second.
	/// </summary>
	internal static unsafe NotificationWindow* AsNotificationWindow(NotificationWindow* window, NotificationWindow* other) {
		return window;
	}

	internal static unsafe StatusWindow* AsStatusWindow(StatusWindow* window, StatusWindow* other) {
		return window;
	}

	internal static unsafe CandidateWindow* AsCandidateWindow(CandidateWindow* window, CandidateWindow* other) {
		return window;
	}

	internal static unsafe IGoingUIServices* AsUIServices(IGoingUIServices* services, IGoingUIServices* other) {
		return services;
	}

	/// <summary>
	/// The services pointer is unused here, as in the other callbacks below. The event receives the
	/// negation of isChinese, so passing false raises it with true.
	/// </summary>
	internal static unsafe void ZhEnStateChanged(GoingUIServices* services, [MarshalAs(UnmanagedType.U1)] bool isChinese) {
		UiLayer.Instance.FireZhEnStateChangedEvent(!isChinese);
	}

	internal static unsafe void HalfOrFullwidthStateChanged(GoingUIServices* services, [MarshalAs(UnmanagedType.U1)] bool isFullwidthMode) {
		UiLayer.Instance.FireHalfOrFullwidthStateChangedEvent(isFullwidthMode);
	}

	internal static unsafe void ActiveModuleChanged(GoingUIServices* services, int activeModuleId) {
		UiLayer.Instance.FireActiveModuleChangedEvent(activeModuleId);
	}

	/// <summary>
	/// The configuration string goes to static storage on GoingUIServices, not to the instance
	/// passed in.
	/// </summary>
	internal static unsafe void SetConfigs(GoingUIServices* services, std.WideString* configs) {
		GoingUIServices.GoingKernelRootStorage.SetConfigs(configs);
	}

	/// <summary>
	/// The native window handle is wrapped in an IntPtr so the managed layer keeps only the numeric
	/// handle value.
	/// </summary>
	internal static unsafe void SetImeWnd(GoingUIServices* services, HWND__* imeWnd) {
		UiLayer.Instance.ImeWnd = new IntPtr(imeWnd);
	}

	internal static unsafe void KernelInitialized(GoingUIServices* services) {
		UiLayer.Instance.FireKernelInitializedEvent();
	}

	/// <summary>
	/// The value comes straight from the UI layer, so native code sees whatever index the managed
	/// candidate list currently reports.
	/// </summary>
	internal static unsafe int SelectedIndexOf1DCandidate(GoingUIServices* services) {
		return UiLayer.Instance.SelectedIndexOf1DCandidate;
	}

	internal static unsafe void OutputFilterChanged(GoingUIServices* services, G9OutputFilterId activeOutputFilterId) {
		UiLayer.Instance.FireOutputFilterChangedEvent(activeOutputFilterId);
	}

	internal static unsafe void ContextActivated(GoingUIServices* services) {
		UiLayer.Instance.FireContextActivatedEvent();
	}

	internal static unsafe G9OutputFilterId ActiveOutputFilterId(GoingUIServices* services) {
		return (G9OutputFilterId)UiLayer.Instance.SelectedIndexOf1DCandidate;
	}

	internal static unsafe void ReplaceReturnToF9Changed(GoingUIServices* services, [MarshalAs(UnmanagedType.U1)] bool isReplaceReturnToF9) {
		UiLayer.Instance.FireReplaceReturnToF9ChangedEvent(isReplaceReturnToF9);
	}

	internal static unsafe void TTSOnOffChanged(GoingUIServices* services, [MarshalAs(UnmanagedType.U1)] bool isTTSOn) {
		UiLayer.Instance.FireTTSOnOffChangedEvent(isTTSOn);
	}

	/// <summary>
	/// Each native pointer is copied into a managed string, reading up to its first null character,
	/// before anything reaches UiLayer. After this call returns, the managed side keeps no
	/// reference to the native buffers.
	/// </summary>
	internal static unsafe void SetRegistration(GoingUIServices* services, char* userName, char* buildDate, char* productSN, char* diskSerialNumber, char* expiredDate, char* isModifyDate) {
		string userName2 = new string(userName);
		string buildDate2 = new string(buildDate);
		string productSN2 = new string(productSN);
		string diskSerialNumber2 = new string(diskSerialNumber);
		string expiredDate2 = new string(expiredDate);
		string isModifyDate2 = new string(isModifyDate);
		UiLayer.Instance.SetRegistration(userName2, buildDate2, productSN2, diskSerialNumber2, expiredDate2, isModifyDate2);
	}

	internal static unsafe void ActivateUIManager(GoingUIServices* services) {
		UiLayer.Instance.UIManager.Activate();
	}

	/// <summary>
	/// The iterator is cast to its base type, and that type's destructor does the actual teardown.
	/// </summary>
	internal static unsafe void DestroyIterator(std.Iterator* iterator) {
		DestroyIteratorBase((std.IteratorBase*)iterator);
	}

	/// <summary>
	/// Registers ExitHandler through _atexit_m.
	/// </summary>
	internal static unsafe void RegisterExitHandler() {
		_atexit_m(&ExitHandler);
	}

	/// <summary>
	/// The native services object is returned as its interface pointer type, with no adjustment
	/// beyond the cast.
	/// </summary>
	internal static unsafe IGoingUIServices* goingUIServices() {
		return (IGoingUIServices*)GetGoingUIServices();
	}

	internal static unsafe void ReleaseContainer(std.Container* container) {
		DestroyContainer(container);
	}

	internal static unsafe void ReleaseIteratorContainer(std.IteratorContainer* container) {
		DestroyIteratorContainer(container);
	}

	/// <summary>
	/// This returns the pointer it receives, so the address of the node value is the argument
	/// itself.
	/// </summary>
	internal static unsafe std.NodeValue* AddressOfValue(std.NodeValue* _Val) {
		return _Val;
	}

	internal static void IgnoreInt(int A_0) {
	}

	internal static void IgnoreIntPair(int A_0, int A_1) {
	}

	internal static void ShowCompWnd() {
		// Each wrapper from here on calls UIs.Instance() again instead of caching the result, so
		// it always acts on whatever instance the singleton holds at the time of the call.
		UIs.Instance().CompWnd().Show();
	}

	internal static void SetCompWndLocation(int x, int y) {
		UIs.Instance().CompWnd().RequestSetLocation(x, y);
	}

	internal static unsafe void SetCompWndFont(int fontHeight, char* fontName) {
		// The font name is copied into a managed string before SetFont, so the native buffer needs
		// to stay valid only for the length of this call.
		UIs.Instance().CompWnd().SetFont(fontHeight, new string(fontName));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsCompWndVisible() {
		return UIs.Instance().CompWnd().Visible;
	}

	internal static void HideCompWnd() {
		UIs.Instance().CompWnd().Hide();
	}

	internal static void ClearComp() {
		UIs.Instance().CompWnd().ClearComp();
	}

	internal static int CompWndHeight() {
		return UIs.Instance().CompWnd().Height;
	}

	internal static int CompWndCaretPosX() {
		return UIs.Instance().CompWnd().GetCaretPosX();
	}

	/// <summary>
	/// The result of Instance() is thrown away; the call is made only for its effect on the
	/// singleton. TouchUIs below does the same.
	/// </summary>
	internal static void EnsureUIs() {
		UIs.Instance();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CompWndVisible() {
		return UIs.Instance().CompWnd().Visible;
	}

	internal static void InitManagedUI() {
		UIWrapperSharedData.InitManagedUI();
	}

	internal static void RenewManagedUI() {
		UIWrapperSharedData.RenewManagedUI();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsOnOtherThread() {
		// g_uiNativeThreadID must already hold the UI thread's id. A value of 0 is never a valid
		// thread id, so until it is set this reports true on every thread.
		return GetCurrentThreadId() != UIWrapperSharedData.g_uiNativeThreadID;
	}

	internal static void TouchUIs() {
		UIs.Instance();
	}

	internal static unsafe void SetNotifyStr(char* notifyStr) {
		UIs.Instance().NotifyWnd().SetNotifyStr(new string(notifyStr));
	}

	internal static void SetStatusWndLocation(int x, int y) {
		UIs.Instance().StatusWnd().RequestSetLocation(x, y);
	}

	internal static void ShowStatusWnd() {
		// Visible is checked first, so Show runs only when the status window is hidden; a window
		// that is already visible gets no second Show.
		if (!UIs.Instance().StatusWnd().Visible) {
			UIs.Instance().StatusWnd().Show();
		}
	}

	internal static void HideStatusWnd() {
		UIs.Instance().StatusWnd().Hide();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStatusMenuVisible() {
		return UIs.Instance().StatusWnd().IsStatusMenuVisible();
	}

	internal static void HideStatusMenus() {
		UIs.Instance().StatusWnd().HideStatusMenus();
	}

	internal static unsafe void InitStatusWnd(IGoingServerServices* services) {
		// Initialize runs before the client wrapper is attached, so the status window is set up
		// before it receives the services wrapper built from the native pointer.
		UIs.Instance().StatusWnd().Initialize();
		UIs.Instance().StatusWnd().SetGOImeClientClrWrapper(new GOImeClientClrWrapperImpl(services));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool DllMainReasonAllowsInit() {
		// This returns true for uint.MaxValue and for any value other than 0 and 1, and false for
		// 0 or 1. For example, 2 gives true and 1 gives false.
		uint dllMainReason = __native_dllmain_reason;
		if (dllMainReason == uint.MaxValue) {
			return true;
		}
		return dllMainReason != 1 && dllMainReason != 0;
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException) {
		// Both exceptions are kept: innerException is the failure that stopped the load, and
		// nestedException is the one thrown while cleaning up after it, which may be null.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage) {
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException) {
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Handlers added here run when the module uninitializer fires. RegisterUnloadEvents uses it to
	/// hook up DomainUnload.
	/// </summary>
	internal static void RegisterModuleUninitializer(EventHandler handler) {
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie) {
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	internal static bool NeedsInitialization() {
		// Initialization is needed when per-domain init is in use and has not run yet. It is also
		// needed when per-process init is in use, has not run, and the native startup state is
		// still Uninitialized. If native startup has already moved past Uninitialized, the process
		// branch gives false.
		return (UsesAppDomainInit() && !s_appDomainInitialized) || (UsesProcessInit() && !s_processInitialized && __native_startup_state == __enative_startup_state.Uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializationFlag() {
		return s_isInitialized;
	}

	/// <summary>
	/// These Reset methods put their flag or progress state back to its starting value. None of
	/// them touches s_domainCount or the lock.
	/// </summary>
	internal static void ResetInitialized() {
		initialized = 0;
	}

	internal static void ResetUninitialized() {
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain() {
		isDefaultDomain = false;
	}

	internal static void ResetVtableState() {
		vtableState = Progress.State.NotStarted;
	}

	internal static void ResetPerProcessState() {
		perProcessState = Progress.State.NotStarted;
	}

	internal static void ResetPerAppDomainState() {
		perAppDomainState = Progress.State.NotStarted;
	}

	internal static void ResetNativeState() {
		nativeState = Progress.State.NotStarted;
	}

	/// <summary>
	/// The message is set before RunDefaultDomainInit runs, so a failure in RunDefaultDomainInit is
	/// reported as a default-domain failure.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void InitializeDefaultDomain(LanguageSupport* support) {
		SetHandleTarget((HandleHolder*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		RunDefaultDomainInit();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void RegisterUnloadEvents(LanguageSupport* support) {
		// The message is stored before registering, so a failure inside
		// RegisterModuleUninitializer is reported with this text by InitializeLanguageSupport's
		// catch blocks.
		SetHandleTarget((HandleHolder*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(DomainUnload);
	}

	[SecurityCritical]
	internal static void AppExitCallback() {
		_app_exit_callback();
	}

	/// <summary>
	/// Clears s_appDomainInitialized and s_processInitialized so NeedsInitialization can report true
	/// again. _cexit runs only when s_nativeInitialized is set, and native startup state goes back to
	/// uninitialized so native init can run again later. Always returns 0.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int ExitCallback(void* cookie) {
		_exit_callback();
		s_appDomainInitialized = false;
		if (s_nativeInitialized) {
			_cexit();
			__native_startup_state = __enative_startup_state.Uninitialized;
			s_nativeInitialized = false;
		}
		s_processInitialized = false;
		return 0;
	}

	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void DomainUnload(object source, EventArgs arguments) {
		// Two conditions must hold: initialized must be nonzero, and the exchange must be the
		// first to set uninitialized to 1. Together they let only one call per domain reach the
		// cleanup, even if the unload event fires more than once or on several threads.
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0) {
			// Decrement returns the new count, so only the domain that takes it from 1 to 0 runs
			// FinishProcessCleanup. That always happens after its own AppExitCallback has run.
			bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
			AppExitCallback();
			if (lastDomain) {
				FinishProcessCleanup();
			}
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void Cleanup(LanguageSupport* support, Exception innerException) {
		try {
			bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
			AppExitCallback();
			if (lastDomain) {
				FinishProcessCleanup();
			}
		}
		catch (Exception nestedException) {
			// Any exception from cleanup is wrapped together with the original load failure. The
			// caller therefore sees both, and the cleanup error does not replace the load error.
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch {
			// This untyped catch handles thrown objects that are not Exception instances, which
			// have no managed object to pass, so null stands in as the nested exception.
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[SecurityCritical]
	internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* support) {
		// The LanguageSupport block is used directly as a HandleHolder, so its first 8 bytes hold
		// the GCHandle that carries the current failure message.
		AllocHandle((HandleHolder*)support);
		return support;
	}

	[SecurityCritical]
	internal static unsafe void DestructLanguageSupport(LanguageSupport* support) {
		// This must pair with ConstructLanguageSupport, because FreeHandle frees the handle that
		// AllocHandle stored.
		FreeHandle((HandleHolder*)support);
	}

	/// <summary>
	/// Increments s_domainCount inside the finally of an empty try within a constrained region, so the
	/// increment cannot be cut off halfway. flag records that it ran, so the catch blocks undo only
	/// an increment that really happened. On any failure the message currently held in the handle
	/// becomes the ModuleLoadException text, so each stage stores its own message before it does
	/// its work.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static unsafe void InitializeLanguageSupport(LanguageSupport* support) {
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try {
			SetHandleTarget((HandleHolder*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try {
			}
			finally {
				Interlocked.Increment(ref s_domainCount);
				flag = true;
			}
			// Any exception thrown from here is reported with whichever message the handle holds
			// at that moment.
			InitializeModuleCore(support);
		}
		catch (Exception exception) {
			// Cleanup decrements s_domainCount, so it must run only after the finally above has incremented
			// it.
			if (flag) {
				Cleanup(support, exception);
			}
			// GetHandleTarget returns the last message a stage stored, so the text of the
			// ModuleLoadException tells which stage failed.
			ThrowModuleLoadException(GetHandleTarget((HandleHolder*)support), exception);
		}
		catch {
			if (flag) {
				Cleanup(support, null);
			}
			ThrowModuleLoadException(GetHandleTarget((HandleHolder*)support), null);
		}
	}

	/// <summary>
	/// Stores a new GCHandle with a null target in the first 8 bytes of holder. It stays allocated
	/// until FreeHandle, and SetHandleTarget and GetHandleTarget need it to be live.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe HandleHolder* AllocHandle(HandleHolder* holder) {
		*(long*)holder = (long)(IntPtr)GCHandle.Alloc(null);
		return holder;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(HandleHolder* holder) {
		// The handle is read back from the first 8 bytes, freed, and the slot set to 0. A second
		// FreeHandle on the same holder reads 0, and converting a zero IntPtr to a GCHandle throws
		// InvalidOperationException.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
		handle.Free();
		*(long*)holder = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe HandleHolder* SetHandleTarget(HandleHolder* holder, string value) {
		// Setting Target replaces the message held by the handle; the holder keeps pointing to the
		// same handle.
		GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
		handle.Target = value;
		return holder;
	}

	[SecuritySafeCritical]
	internal static unsafe string GetHandleTarget(HandleHolder* holder) {
		GCHandle handle = (GCHandle)new IntPtr(*(long*)holder);
		// The cast holds because every SetHandleTarget call in this code stores a string. Before
		// any message is set, the null target gives back null.
		return (string)handle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ValueType GetLockHandle() {
		// The GCHandle is rebuilt from the raw pointer and returned boxed as a ValueType. A null
		// lockHandle gives null instead of a handle.
		if (lockHandle != null) {
			return GCHandle.FromIntPtr(new IntPtr(lockHandle));
		}
		return null;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void SetLockObject(object value) {
		lockHandle = null;
		StoreLockObject(value);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static bool IsLockInitialized() {
		// The lock counts as initialized whenever GetLockObject returns an object. EnterLock and
		// ExitLock need that, because Monitor.Enter and Monitor.Exit throw ArgumentNullException
		// when given null.
		return GetLockObject() != null;
	}

	/// <summary>
	/// Creates the lock object on the first reference and restarts the count from 0. Each
	/// AddLockRef needs a matching ReleaseLockRef, and the count returning to 0 calls DestroyLockObject.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void AddLockRef() {
		if (!IsLockInitialized()) {
			SetLockObject(new object());
			lockCount = 0;
		}
		// For example, two AddLockRef calls on a fresh module create the object, reset the count
		// to 0 and leave it at 2. Two ReleaseLockRef calls then bring it back to 0 and destroy the
		// object.
		lockCount++;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void ReleaseLockRef() {
		// This must follow a matching AddLockRef. Starting from 0, the count drops to -1,
		// DestroyLockObject is not called, and the next AddLockRef brings it back to 0 without
		// destroying anything.
		lockCount--;
		if (lockCount == 0) {
			DestroyLockObject();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterLock() {
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock() {
		Monitor.Exit(GetLockObject());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock() {
		// The lock is entered only if it exists, so on a module with no lock object this returns
		// false instead of throwing.
		bool result = false;
		if (IsLockInitialized()) {
			EnterLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock() {
		bool result = false;
		if (IsLockInitialized()) {
			ExitLock();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AcquireLock() {
		// This adds a reference first, so the check that follows reports whether a lock object is
		// now in place. Each true result leaves one reference that ReleaseLock has to drop.
		AddLockRef();
		return IsLockInitialized();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLock() {
		ReleaseLockRef();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m() {
		int result = 0;
		// This returns 1 only when the lock is in place after AcquireLock, and 0 otherwise, in
		// which case no list is allocated. The reference taken here is not released inside this
		// method.
		if (AcquireLock()) {
			// The 256 bytes hold 32 function-pointer slots of 8 bytes each on x64, which is where
			// the capacity of 32 comes from. The start and end pointers begin equal, so the list
			// starts out empty.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			s_exitListBegin = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			s_exitListEnd = s_exitListBegin;
			s_exitListSize = 32uL;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_app_domain() {
		// This builds the per-domain list the same way, with 256 bytes giving 32 slots. It returns
		// 1 whether or not the lock could be taken, so a caller cannot use the return value to
		// tell whether a list was allocated.
		if (AcquireLock()) {
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetModuleHandle() {
		// The handle belongs to the module that defines ThisModule, so method tokens are resolved
		// against that module's metadata.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
		ModuleHandle moduleHandle = GetModuleHandle();
		// The value passed in is used as a metadata token, not called as a function. Its low 32
		// bits are resolved to a method in this module, and the method's native entry point is
		// returned. For example, a value holding the method token 0x06000012 yields the entry
		// point of method row 0x12.
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
