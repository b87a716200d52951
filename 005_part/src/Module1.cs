/*
 * Declares the native entry points and helpers through which managed code drives a native
 * input-method host: controller, loader, message, string and context objects, plus the C runtime
 * and Win32 calls beneath them. The small unsafe helpers reach into these native objects at fixed
 * byte offsets and assume 4-byte pointers, so they match one layout only. A registration section
 * reads an install directory from the registry, a product number and config path from an INI file
 * under it, and asks a native DLL for an expiry value and volume serial numbers. The rest is
 * module start and unload bookkeeping: a GCHandle holding the current load-failure message, a
 * reference-counted lock object, and growable encoded at-exit lists, all kept in static fields.
 * TRACE is defined so the Trace.Write calls in the catch blocks are compiled in rather than
 * dropped.
 */
#define TRACE

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using CrtSupport;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these static value-type fields at one address for its
	/// lifetime, so native code can hold a pointer to it. OnDomainUnload sets this to 1 with
	/// Interlocked.Exchange, so only the first unload call does the cleanup work;
	/// ResetUnloadEntered clears it again.
	/// </summary>
	[FixedAddressValueType]
	internal static int s_unloadEntered;

	/// <summary>
	/// OnDomainUnload does nothing while this is zero; ResetInitializationEntered sets it back to
	/// zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int s_initializationEntered;

	/// <summary>
	/// Cleared to false by ResetInitFlag.
	/// </summary>
	[FixedAddressValueType]
	internal static bool s_initFlag;

	/// <summary>
	/// Each of these four progress fields is put back to NotStarted by its own Reset method.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State s_progressA;

	[FixedAddressValueType]
	internal static Progress.State s_progressB;

	[FixedAddressValueType]
	internal static Progress.State s_progressC;

	[FixedAddressValueType]
	internal static Progress.State s_progressD;

	/// <summary>
	/// Raw GCHandle value for the shared lock object, stored as a pointer; null means no lock
	/// object exists, and GetLockHandle turns a non-null value back into a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* s_lockHandle;

	/// <summary>
	/// Number of outstanding lock references. AddLockReference resets it to zero when it creates a
	/// new lock object, and ReleaseLockReference destroys the object once it drops back to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int s_lockCount;

	/// <summary>
	/// Capacity of the per-domain exit list, counted in 4-byte slots; _initatexit_app_domain starts
	/// it at 32 slots (128 bytes).
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Start of the per-domain exit list, stored encoded with EncodePointer; it must go through
	/// DecodePointer before any read or write.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// One past the last registered entry, also encoded; while no entry is registered it equals the
	/// begin pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// isModifyProductDate treats a return of -3 as "True" and every other value as "False".
	/// </summary>
	[DllImport("DLLJRegister.dll", EntryPoint = "HaveProductNo", CallingConvention = CallingConvention.StdCall)]
	public static extern int HaveProductNo(byte[] PATH, byte[] PDNO);

	[DllImport("License.dll", EntryPoint = "getLicenseKernel_BuildDate", CallingConvention = CallingConvention.StdCall)]
	public static extern int getLicenseKernel_BuildDate();

	/// <summary>
	/// GetDiskSerialNumber calls this one second and formats its result to at least eight digits
	/// before hex conversion.
	/// </summary>
	[DllImport("DLLJRegister.dll", EntryPoint = "VolumeSerialNumber2", CallingConvention = CallingConvention.StdCall)]
	public static extern int VolumeSerialNumber2();

	/// <summary>
	/// Receives byte arrays built with Encoding.Default; GetOrgExpireDateFormation passes the
	/// returned integer on, and GetExpireDate() formats it as digit groups before parsing it as a
	/// date.
	/// </summary>
	[DllImport("DLLJRegister.dll", EntryPoint = "GetExpireDate", CallingConvention = CallingConvention.StdCall)]
	public static extern int GetExpireDate(byte[] TYPE, byte[] NET, byte[] COM, byte[] FILEPATH, byte[] PDNO);

	/// <summary>
	/// Called first by GetDiskSerialNumber, so its digits lead the combined serial string.
	/// </summary>
	[DllImport("DLLJRegister.dll", EntryPoint = "VolumeSerialNumber1", CallingConvention = CallingConvention.StdCall)]
	public static extern int VolumeSerialNumber1();

	[DllImport("License.dll", EntryPoint = "getLicenseKernel_OutPut", CallingConvention = CallingConvention.StdCall)]
	public static extern int getLicenseKernel_OutPut();

	/// <summary>
	/// Reverses EncodePointer within the same process; _atexit_helper decodes both list ends before
	/// it does any pointer arithmetic.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	public static extern unsafe void* DecodePointer(void* Ptr);

	/// <summary>
	/// The exit-list pointers are kept only in encoded form, so every update in _atexit_helper and
	/// the init methods goes back through this call.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* EncodePointer(void* Ptr);

	/// <summary>
	/// TLS imports used for the per-thread current-context slot; its index lives at offset 552 of
	/// the controller object.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "TlsFree", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int TlsFree(uint p0);

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "TlsAlloc", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint TlsAlloc();

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "GetCurrentThreadId", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern uint GetCurrentThreadId();

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPAXI@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* @new(uint p0);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??_U@YAPAXI@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseText(char* p0);

	/// <summary>
	/// Array delete for wide-character buffers; FreeText routes through it.
	/// </summary>
	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??_V@YAXPAX@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteTextArray(char* p0);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??1type_info@@UAE@XZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void TypeInfoCleanup();

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?operator_delete@@YAXPAXI@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?_onexit_m@@YAP6AHP6AX_N@ZPAP6AXXZ@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool OnExitRegistered();

	/// <summary>
	/// SetCurrentContext writes the context into the controller's slot through this call; the value
	/// is visible only to the calling thread.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "TlsSetValue", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int TlsSetValue(uint p0, void* p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "atoi", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int atoi(sbyte* p0);

	/// <summary>
	/// GetCurrentContext falls back to this whenever the caller is not the thread recorded in the
	/// controller.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "TlsGetValue", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* TlsGetValue(uint p0);

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetProcessShutdownParameters", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int SetProcessShutdownParameters(uint p0, uint p1);

	/// <summary>
	/// Critical-section imports; LeaveGuard reaches the section through the first word of its guard
	/// object.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "DeleteCriticalSection", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "EnterCriticalSection", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// C++ exception-handling runtime helpers imported by mangled name.
	/// </summary>
	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__CxxQueryExceptionSize@@YAHXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__CxxDetectRethrow@@YAHPAX@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "_CxxThrowException", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__CxxUnregisterExceptionObject@@YAXPAXH@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__CxxExceptionFilter@@YAHPAU_EXCEPTION_POINTERS@@PAXHPAU_CATCHABLETYPE@@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__CxxRegisterExceptionObject@@YAHPAU_EXCEPTION_POINTERS@@PAU_s__RTtlMapStaticMemoryAllocator@@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memmove", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?__FrameUnwindFilter@@YAHPAU_EXCEPTION_POINTERS@@@Z", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?terminate@@YAXXZ", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();

	/// <summary>
	/// Declarations marked Unmanaged and PreserveSig without a DllImport are bound to native code
	/// inside this module, not to an exported function of another DLL. Most take the native object
	/// they act on as their first pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[STAThread]
	internal static extern uint _WinMainCRTStartup();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InitializeInputBase(OVBase* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyInputCommandBase(OVInputCommand* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyObjectList(std.ObjectList* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyControllerBase(GOControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetContextValueA(ApContext* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetContextValueB(ApContext* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe char* GetContextText(ApContext* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetContextFlag(ApContext* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	/// <summary>
	/// Fills an existing GoMessage in place from a type, a wide string and a sender kind, and
	/// returns that same pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GoMessage* ConstructMessage(GoMessage* p0, GoMessage.GoMessageType p1, std.WideString* p2, GoMessage.GoSenderType p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyController(ControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe KeyCodeSourceType GetKeyCodeSource(ControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* GetAnsiChars(std.AnsiString* p0);

	/// <summary>
	/// Copy overload: builds the first string from the second; the one-argument overload below
	/// builds an empty string.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* ConstructWideString(std.WideString* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* ConstructWideString(std.WideString* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* MergeWideString(std.WideString* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ObjectList* CopyObjectList(std.ObjectList* p0, std.ObjectList* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.MessageQueue* ConstructMessageQueue(std.MessageQueue* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void EnqueueMessage(std.MessageQueue* p0, GoMessage* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyMessageQueue(std.MessageQueue* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.TextBuffer* ConstructTextBuffer(std.TextBuffer* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyTextBuffer(std.TextBuffer* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ItemVector* ConstructItemVector(std.ItemVector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AddItem(std.ItemVector* p0, std.Item* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyItemVector(std.ItemVector* p0);

	/// <summary>
	/// The begin and end calls write an iterator into the caller's buffer and return it, so the
	/// caller owns the storage.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ItemIterator* GetItemsBegin(std.ItemVector* p0, std.ItemIterator* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ItemIterator* GetItemsEnd(std.ItemVector* p0, std.ItemIterator* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.Item* GetCursorItem(std.ItemCursor* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.ItemCursor* AdvanceCursor(std.ItemCursor* p0);

	/// <summary>
	/// Returns true while two cursors still point at different items, the usual loop test for
	/// walking a vector from begin to end.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool CursorsDiffer(std.ItemCursor* p0, std.ItemCursor* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyHolderA(std.HolderA* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyHolderB(std.HolderB* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* ConcatWideString(std.WideString* p0, std.WideString* p1, char* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* ConcatWideString(std.WideString* p0, std.WideString* p1, std.WideString* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* JoinWideString(std.WideString* p0, std.WideString* p1, char* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyHolderC(std.HolderC* p0);

	/// <summary>
	/// Imports with no EntryPoint are looked up in the DLL by the method's own name, so renaming
	/// any of these managed declarations breaks the binding.
	/// </summary>
	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookA();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookB(int p0, int p1);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeHookC(int p0, char* p1);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookD();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVInputCommand* ConstructInputCommand(AVInputCommand* p0, uint p1, AVKeyModifiers p2, AVInputCommand.CommandType p3);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeMemory(void* p0);

	/// <summary>
	/// Returns a pointer to the UI services interface published by the UI DLL.
	/// </summary>
	[DllImportAttribute("GoingUI.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe IGoingUIServices* goingUIServices();

	/// <summary>
	/// Binding a server receives a name and writes a handle through the second pointer;
	/// GORHFreeServer takes the same pair back.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* GORHBindServer(char* p0, void** p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVLoader* ConstructLoader(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepA(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepB(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepC(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepD(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe OVInputMethod* GetInputMethod(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* GetLoaderText(AVLoader* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.SharedBlock* GetLoaderBlock(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderCheckA(AVLoader* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderCheckB(AVLoader* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryA(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryB(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe G9OutputFilterId GetOutputFilter(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool HandleInputCommand(AVLoader* p0, AVInputCommand* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AttachController(AVLoader* p0, GOControllerServerSide* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepE(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void GORCServerUIToApCommand(uint p0);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookE();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookE(int p0, int p1, int p2);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookF();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookG();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeHookH(char* p0);

	/// <summary>
	/// ThisCall: the first pointer is the object the C++ member function runs on, here the
	/// exception being constructed.
	/// </summary>
	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.exception* CopyException(std.exception* p0, std.exception* p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyException(std.exception* p0);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookI(int p0, int p1);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookJ();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookK();

	/// <summary>
	/// Two ReleaseBlock overloads share one export name; which native signature is taken depends on
	/// the argument count.
	/// </summary>
	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseBlock(std.SharedBlock* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool GORHFreeServer(void* p0, void** p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVKeyModifiers* ConstructKeyModifiers(AVKeyModifiers* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVService* GetService(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ApContextManager* ConstructContextManager(ApContextManager* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.MessageQueue* DispatchMessages(ControllerServerSide* p0, std.MessageQueue* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void InitializeController(ControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetCurrentContext(ControllerServerSide* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVLoader* GetLoader(ControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GoingServerServicesForUI* GetUIServices(ControllerServerSide* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyHolderD(std.HolderD* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetMessageCount(std.MessageQueue* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe GoMessage* GetMessageAt(std.MessageQueue* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetItemCount(std.ItemVector* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.Item* GetItemAt(std.ItemVector* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.AnsiString* ConcatAnsiString(std.AnsiString* p0, sbyte* p1, std.AnsiString* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.AnsiString* U16ToU8(std.AnsiString* p0, std.WideString* p1);

	/// <summary>
	/// The uint is the destination buffer size in characters, counting the terminating zero.
	/// </summary>
	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wcscpy_s(char* p0, uint p1, char* p2);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookL();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookM();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void CollectServiceItems(AVService* p0, std.ItemVector* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void _writeToInitLogFile(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVSignal* ConstructSignal(AVSignal* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SignalStepA(AVSignal* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SignalStepB(AVSignal* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* MIDL_user_allocate(uint p0);

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LeaveCriticalSection", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// The second argument is the spin count tried before the thread waits on the section.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "InitializeCriticalSectionAndSpinCount", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int InitializeCriticalSectionAndSpinCount(_RTL_CRITICAL_SECTION* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* ConvertWideString(std.WideString* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.AnsiString* B5ToU8(std.AnsiString* p0, std.AnsiString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool GORHSummonServer(char* p0, void* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepF(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepG(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepH(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int GetLoaderNumber(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryC(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryD(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetLoaderCount(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* GetLoaderName(AVLoader* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryE(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryF(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryG(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryH(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderCheckText(AVLoader* p0, std.AnsiString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool ClearOutputFilter(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool LoaderQueryI(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe G9OutputFilterId SetOutputFilter(AVLoader* p0, G9OutputFilterId p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepI(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepJ(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void LoaderStepK(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetLoaderFlag(AVLoader* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool IsLearningEnabled(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool ExecuteServerCommand(AVLoader* p0, RPCServerCommand p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe OVInputMethodContext* GetInputMethodContext(AVLoader* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FillItems(AVLoader* p0, std.ItemVector* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void cleanupInitLogFile();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool GORHDismissServer();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ApContext* AcquireContext(ApContextManager* p0, uint p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseContext(ApContextManager* p0, ApContext* p1);

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int wcsncpy_s(char* p0, uint p1, char* p2, uint p3);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseBlock(std.SharedBlock* p0, int p1);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyServerServices(IGoingServerServices* p0);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookN();

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeHookO(sbyte* p0);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void NativeHookP(sbyte* p0);

	[DllImportAttribute("GoingKernel.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void NativeHookQ();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool ContextQuery(ApContext* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVInputCommand* ConstructInputCommand(AVInputCommand* p0, uint p1, AVInputCommand.CommandType p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVInputCommand* ConstructInputCommand(AVInputCommand* p0, uint p1, AVInputCommand.CommandType p2, [MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVFolder* CreateFolder();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* GetFolderPath(AVFolder* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void SetFolderPaths(AVFolder* p0, std.WideString* p1, std.WideString* p2, std.WideString* p3);

	/// <summary>
	/// Raw Unicode INI-file calls; GetPrivateProfileString further down is a direct pass-through to
	/// the read.
	/// </summary>
	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "WritePrivateProfileStringW", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WritePrivateProfileStringW(char* p0, char* p1, char* p2, char* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVPath* ConstructPath(AVPath* p0, AVPath* p1, std.AnsiString* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.WideString* GetPathText(AVPath* p0, std.WideString* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe AVPath* ConstructPathFromWide(AVPath* p0, std.WideString* p1);

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "GetPrivateProfileStringW", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe uint GetPrivateProfileStringW(char* p0, char* p1, char* p2, char* p3, uint p4, char* p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImportAttribute("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "Sleep", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// Runs C runtime termination without ending the process; ProcessExitCallback calls it only
	/// when native initialization had completed.
	/// </summary>
	[DllImportAttribute("msvcr120.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// Records the context two ways: in the thread-local slot whose index is at offset 552, and in
	/// the shared word at offset 560. The pointer is cut to 32 bits, so the layout only holds in a
	/// 32-bit process. The owner thread id at offset 556 is not touched here.
	/// </summary>
	internal static unsafe void SetCurrentContext(ControllerServerSide* controller, ApContext* context)
	{
		TlsSetValue((uint)(*(int*)((nint)controller + 552)), context);
		*(int*)((nint)controller + 560) = (int)context;
	}

	/// <summary>
	/// Returns the current context for the calling thread, preferring the cached shared copy when
	/// the caller is the owner thread.
	/// </summary>
	internal static unsafe ApContext* GetCurrentContext(ControllerServerSide* controller)
	{
		// Offset 556 holds an owner thread id; for that thread the word at 560 is read directly,
		// skipping the TLS lookup.
		if ((int)GetCurrentThreadId() == *(int*)((nint)controller + 556))
		{
			return (ApContext*)(*(int*)((nint)controller + 560));
		}
		// Any other thread gets what was last stored in its own TLS slot, which is null if that
		// thread never called SetCurrentContext.
		return (ApContext*)TlsGetValue((uint)(*(int*)((nint)controller + 552)));
	}

	/// <summary>
	/// The command is passed on as its base type; only the base destructor runs.
	/// </summary>
	internal static unsafe void DestroyInputCommand(AVInputCommand* command)
	{
		DestroyInputCommandBase((OVInputCommand*)command);
	}

	/// <summary>
	/// The wide string at offset 8 is the only part of a message that owns memory; the two 4-byte
	/// values before it need no cleanup.
	/// </summary>
	internal static unsafe void DestroyMessage(GoMessage* message)
	{
		DestroyWideString((std.WideString*)((nint)message + 8));
	}

	/// <summary>
	/// The controller argument is ignored; the text must have come from an array allocation,
	/// because array delete is used to free it.
	/// </summary>
	internal static unsafe void FreeText(ControllerServerSide* controller, char* text)
	{
		DeleteTextArray(text);
	}

	/// <summary>
	/// Thin forwarder; the flag reaches the controller unchanged.
	/// </summary>
	internal static unsafe void SetControllerFlag(ControllerServerSide* controller, [MarshalAs(UnmanagedType.U1)] bool value)
	{
		ApplyControllerFlag(controller, value);
	}

	/// <summary>
	/// Copy-constructs a message: the two 4-byte values at offsets 0 and 4 are copied as they are,
	/// and the string at offset 8 gets its own copy, so both messages can be destroyed
	/// independently.
	/// </summary>
	[SpecialName]
	internal static unsafe GoMessage* ConstructMessage(GoMessage* message, GoMessage* source)
	{
		*(int*)message = *(int*)source;
		*(int*)((nint)message + 4) = *(int*)((nint)source + 4);
		ConstructWideString((std.WideString*)((nint)message + 8), (std.WideString*)((nint)source + 8));
		return message;
	}

	/// <summary>
	/// Destroys the embedded string, then frees the message block only if bit 0 of flags is set.
	/// Flags 1 destroys and frees; flags 0 only destroys, leaving the memory to its owner. The
	/// pointer is returned in both cases.
	/// </summary>
	internal static unsafe void* DeleteMessage(GoMessage* message, uint flags)
	{
		DestroyWideString((std.WideString*)((nint)message + 8));
		if ((flags & 1u) != 0u)
		{
			delete(message);
		}
		return message;
	}

	/// <summary>
	/// The first word of the guard holds the address of the critical section to leave.
	/// </summary>
	internal static unsafe void LeaveGuard(ThisFunctionIsACriticalSection* guard)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(*(int*)guard));
	}

	/// <summary>
	/// All four Windows arguments are ignored; startup always goes to main with a null argument.
	/// </summary>
	internal static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nShowCmd)
	{
		return main(null);
	}

	/// <summary>
	/// The context has to be made current on the controller first, because the learning query reads
	/// it through the loader. The bool is returned as a byte, 1 or 0, for native callers.
	/// </summary>
	internal static unsafe byte GORSIsLearningEnabled(void* context)
	{
		SetCurrentContext(g_ruler, context);
		bool b = IsLearningEnabled(GetLoader(g_ruler));
		return (byte)(b ? 1 : 0);
	}

	/// <summary>
	/// This two-argument overload does nothing with either pointer.
	/// </summary>
	internal static unsafe void delete(void* A_0, void* A_1)
	{
	}

	/// <summary>
	/// Copy-constructs a narrow string. The words at +16 and +20 are zeroed first, so the Tidy call
	/// starts from a known empty state instead of whatever the raw memory held.
	/// </summary>
	[SpecialName]
	internal static unsafe std.AnsiString* ConstructAnsiString(std.AnsiString* target, std.AnsiString* source)
	{
		*(int*)((nint)target + 16) = 0;
		*(int*)((nint)target + 20) = 0;
		TidyAnsiString(target, false, 0u);
		// Start 0 and count uint.MaxValue take the whole of the source string.
		AssignAnsiString(target, source, 0u, uint.MaxValue);
		return target;
	}

	/// <summary>
	/// Builds a narrow string from a zero-terminated C string, measuring its length by hand.
	/// </summary>
	internal static unsafe std.AnsiString* ConstructAnsiString(std.AnsiString* target, sbyte* text)
	{
		*(int*)((nint)target + 16) = 0;
		*(int*)((nint)target + 20) = 0;
		TidyAnsiString(target, false, 0u);
		uint length;
		// The empty case is handled apart, because the do-while below would step past the
		// terminator before testing it.
		if (*text == 0)
		{
			length = 0u;
		}
		else
		{
			sbyte* end = text;
			do
			{
				end++;
			}
			while (*end != 0);
			// For "abc", end stops on the zero after 'c', so length is 3; the terminator is not
			// copied into the count.
			length = (uint)(end - text);
		}
		AssignAnsiString(target, text, length);
		return target;
	}

	internal static unsafe void DestroyAnsiString(std.AnsiString* target)
	{
		// True tells Tidy to release the buffer, not just to reset the object.
		TidyAnsiString(target, true, 0u);
	}

	/// <summary>
	/// Wide-character twin of the C-string constructor: zero the two words, measure up to the first
	/// zero char, then assign that many characters.
	/// </summary>
	internal static unsafe std.WideString* ConstructWideString(std.WideString* target, char* text)
	{
		*(int*)((nint)target + 16) = 0;
		*(int*)((nint)target + 20) = 0;
		TidyWideString(target, false, 0u);
		uint length;
		if (*text == '\0')
		{
			length = 0u;
		}
		else
		{
			char* end = text;
			do
			{
				end++;
			}
			while (*end != '\0');
			// Counts chars, not bytes: pointer subtraction on char* divides the byte distance by
			// two.
			length = (uint)(end - text);
		}
		AssignWideString(target, text, length);
		return target;
	}

	internal static unsafe void DestroyWideString(std.WideString* target)
	{
		TidyWideString(target, true, 0u);
	}

	/// <summary>
	/// Reads the length word at offset 16, the same word the constructors zero.
	/// </summary>
	internal static unsafe uint GetWideLength(std.WideString* target)
	{
		return (uint)(*(int*)((nint)target + 16));
	}

	/// <summary>
	/// The services object keeps its controller pointer at offset 4; both filter methods below read
	/// it back from there, so this must be called before them.
	/// </summary>
	internal static unsafe void SetServicesController(GoingServerServicesForUI* services, ControllerServerSide* ruler)
	{
		*(int*)((nint)services + 4) = (int)ruler;
	}

	/// <summary>
	/// The new filter is set on the controller's loader before the change notice goes out, so
	/// anything reacting to the message sees the new value.
	/// </summary>
	internal static unsafe void SetOutputFilterAndNotify(GoingServerServicesForUI* services, G9OutputFilterId id)
	{
		SetOutputFilter(GetLoader((ControllerServerSide*)(*(int*)((nint)services + 4))), id);
		NotifyController((ControllerServerSide*)(*(int*)((nint)services + 4)), G9Message.OutputFilterChanged);
	}

	/// <summary>
	/// Same order as above: clear first, then notify with the same message as a set.
	/// </summary>
	internal static unsafe void ClearOutputFilterAndNotify(GoingServerServicesForUI* services)
	{
		ClearOutputFilter(GetLoader((ControllerServerSide*)(*(int*)((nint)services + 4))));
		NotifyController((ControllerServerSide*)(*(int*)((nint)services + 4)), G9Message.OutputFilterChanged);
	}

	internal static unsafe uint GetPrivateProfileString(char* lpAppName, char* lpKeyName, char* lpDefault, char* lpReturnedString, uint nSize, char* lpFileName)
	{
		return GetPrivateProfileStringW(lpAppName, lpKeyName, lpDefault, lpReturnedString, nSize, lpFileName);
	}

	/// <summary>
	/// Compares count UTF-16 code units by value and stops at the first difference. "ab" against
	/// "ac" with count 2 returns -1 at the second unit because 'b' is below 'c'; a count of 0
	/// returns 0 without reading either pointer.
	/// </summary>
	internal static unsafe int CompareWideChars(char* first1, char* first2, uint count)
	{
		for (; count != 0u; count--)
		{
			if (*first1 != *first2)
			{
				return *first1 < *first2 ? -1 : 1;
			}
			first1++;
			first2++;
		}
		return 0;
	}

	/// <summary>
	/// The object has no state to set up, so the pointer is returned as given.
	/// </summary>
	internal static unsafe std._Ignore* ConstructIgnore(std._Ignore* target)
	{
		return target;
	}

	/// <summary>
	/// The path object begins with a wide string, and releasing that string is all its destruction
	/// does.
	/// </summary>
	internal static unsafe void DestroyPath(AVPath* path)
	{
		TidyWideString((std.WideString*)path, true, 0u);
	}

	/// <summary>
	/// Reads the install directory from HKLM, first under the plain SOFTWARE path and then under
	/// the same path in Wow6432Node. Every failure comes back as "": a missing key, a missing
	/// InstallDir value (through the GetValue default), or an exception, which is also traced.
	/// </summary>
	internal static string GetGoing9InstallDir()
	{
		RegistryKey registryKey = null;
		RegistryKey registryKey2 = null;
		RegistryKey registryKey3 = null;
		try
		{
			registryKey = Microsoft.Win32.Registry.LocalMachine;
			registryKey2 = registryKey.OpenSubKey("SOFTWARE\\VELRATO Technology\\Brinerio4");
			if (registryKey2 == null)
			{
				registryKey3 = registryKey.OpenSubKey("Wow6432Node\\SOFTWARE\\VELRATO Technology\\Brinerio4");
				if (registryKey3 == null)
				{
					return "";
				}
				return registryKey3.GetValue("InstallDir", "").ToString();
			}
			return registryKey2.GetValue("InstallDir", "").ToString();
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetGoing9InstallDir Fail , Exception : " + ex2.Message);
		}
		return "";
	}

	/// <summary>
	/// Reads ProductNO from the Info subkey of the same registry path. A missing key or an
	/// exception gives "", while a key that exists without the value gives the fixed default passed
	/// to GetValue.
	/// </summary>
	internal static string GetProductNO_FromRegistry()
	{
		string result = "";
		RegistryKey registryKey = null;
		RegistryKey registryKey2 = null;
		try
		{
			registryKey = Microsoft.Win32.Registry.LocalMachine;
			registryKey2 = registryKey.OpenSubKey("SOFTWARE\\VELRATO Technology\\Brinerio4\\Info");
			if (registryKey2 == null)
			{
				return result;
			}
			result = registryKey2.GetValue("ProductNO", "NC91").ToString();
			return result;
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetProductNO_FromRegistry Fail , Exception : " + ex2.Message);
		}
		return "";
	}

	/// <summary>
	/// Reads [Product] ProductNO from the registration INI file under the install directory. Only
	/// an empty result with the flag set falls back to the registry; with the flag off, "" is
	/// returned. If the install directory is "", Path.Combine leaves the relative "Reg\..." path,
	/// which is resolved against the working directory.
	/// </summary>
	internal static string GetProductNO([MarshalAs(UnmanagedType.U1)] bool ifFailTryGetFormRegistry)
	{
		string productNO = "";
		IniFileController iniFileController = new IniFileController(System.IO.Path.Combine(GetGoing9InstallDir(), "Reg\\IQ_RegsterAP_Data.ini"));
		// Only the read sits inside the try; an exception from building the INI controller goes to
		// the caller.
		try
		{
			productNO = iniFileController.IniReadValue("Product", "ProductNO");
			if (string.IsNullOrEmpty(productNO) && ifFailTryGetFormRegistry)
			{
				Trace.Write("GORegistration: GetProductNO Fail , Use Registry Value");
				return GetProductNO_FromRegistry();
			}
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetProductNO Fail , Exception : " + ex2.Message);
		}
		return productNO;
	}

	/// <summary>
	/// Same INI file as GetProductNO, key Path in section [Config]; returns "" if the read throws.
	/// </summary>
	internal static string GetConfigPath()
	{
		string iniReadValue = "";
		IniFileController iniFileController = new IniFileController(System.IO.Path.Combine(GetGoing9InstallDir(), "Reg\\IQ_RegsterAP_Data.ini"));
		try
		{
			iniReadValue = iniFileController.IniReadValue("Config", "Path");
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetConfigPath Fail , Exception : " + ex2.Message);
		}
		return iniReadValue;
	}

	/// <summary>
	/// Gathers the product number and config path, encodes them with the system ANSI code page
	/// through Encoding.Default, and asks the native DLL for the expiry value.
	/// </summary>
	internal static int GetOrgExpireDateFormation()
	{
		int result;
		try
		{
			string productNO = GetProductNO(true);
			result = GetExpireDate(Encoding.Default.GetBytes("COM"), Encoding.Default.GetBytes("winregswfinfo.dat"), Encoding.Default.GetBytes("swfinstaller.dat"), Encoding.Default.GetBytes(GetConfigPath()), Encoding.Default.GetBytes(productNO));
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetExpireDate Fail , Exception : " + ex2.Message);
			// On an exception this fixed integer is returned in place of a native result, and
			// GetExpireDate formats it like any other.
			return 19110101;
		}
		return result;
	}

	/// <summary>
	/// Returns a boxed DateTime. The integer is written with the custom pattern "0000/00/00", so
	/// 12345678 becomes "1234/56/78", and Convert.ToDateTime parses that with the current culture.
	/// A string that does not parse, as in that example with month 56, lands in the catch, which
	/// traces the raw integer and returns DateTime.Now.
	/// </summary>
	internal static ValueType GetExpireDate()
	{
		int orgExpireDateFormation = 0;
		try
		{
			orgExpireDateFormation = GetOrgExpireDateFormation();
			int num;
			num = orgExpireDateFormation;
			return Convert.ToDateTime(num.ToString("0000/00/00"));
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			int num2;
			num2 = orgExpireDateFormation;
			Trace.Write("GORegistration: GetExpireDate Fail , Exception : " + ex2.Message + " iDate Source : " + num2.ToString());
			return DateTime.Now;
		}
	}

	/// <summary>
	/// Writes "True" or "False" (bool.TrueString or bool.FalseString) into the caller's native wide
	/// string and returns the same pointer, so native code can call this like a function returning
	/// a string by value.
	/// </summary>
	internal static unsafe std.WideString* isModifyProductDate(std.WideString* returnValue)
	{
		string productNO = GetProductNO(true);
		if (HaveProductNo(Encoding.Default.GetBytes(GetConfigPath()), Encoding.Default.GetBytes(productNO)) == -3)
		{
			MarshalStringToHGlobalUni(returnValue, bool.TrueString);
			return returnValue;
		}
		MarshalStringToHGlobalUni(returnValue, bool.FalseString);
		return returnValue;
	}

	/// <summary>
	/// Reads the source as two-digit decimal pairs and appends each pair's value in uppercase hex
	/// with no padding. "00001234" gives the pairs 00, 00, 12, 34, which append "0", "0", "C",
	/// "22", forming "00C22". The builder is created here if the caller passed null, which is why
	/// it is a ref parameter.
	/// </summary>
	internal static void GetHexCode(string source, ref StringBuilder result)
	{
		try
		{
			if (result == null)
			{
				result = new StringBuilder();
			}
			int num;
			num = 0;
			while (num < source.Length)
			{
				// An odd-length source makes source[num + 1] throw on its last pair; the catch
				// only traces it, so whatever was already appended stays in the result.
				result.Append(Convert.ToString(Convert.ToInt32(source[num].ToString() + source[num + 1].ToString()), 16).ToUpper());
				num += 2;
			}
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetHexCode Fail , Exception : " + ex2.Message);
		}
	}

	/// <summary>
	/// Joins the hex forms of both volume numbers, each first padded to at least eight decimal
	/// digits. Failures inside GetHexCode are caught there, so a partial string can come back
	/// without reaching this catch.
	/// </summary>
	internal static string GetDiskSerialNumber()
	{
		StringBuilder builder = null;
		builder = new StringBuilder();
		try
		{
			int num;
			num = VolumeSerialNumber1();
			GetHexCode(num.ToString("00000000"), ref builder);
			num = VolumeSerialNumber2();
			GetHexCode(num.ToString("00000000"), ref builder);
			return builder.ToString();
		}
		catch (Exception ex)
		{
			Exception ex2;
			ex2 = ex;
			Trace.Write("GORegistration: GetDiskSerialNumber Fail , Exception : " + ex2.Message);
		}
		return "";
	}

	/// <summary>
	/// Hands the serial string to native code through the caller-supplied wide string.
	/// </summary>
	internal static unsafe std.WideString* getDiskSerialNumberUnManagedString(std.WideString* returnValue)
	{
		MarshalStringToHGlobalUni(returnValue, GetDiskSerialNumber());
		return returnValue;
	}

	/// <summary>
	/// Measures the C string as far as its first zero, then compares the whole target, its length
	/// read from offset 16, against that many characters.
	/// </summary>
	internal static unsafe int CompareWideString(std.WideString* target, char* text)
	{
		uint length;
		if (*text == '\0')
		{
			length = 0u;
		}
		else
		{
			char* end = text;
			do
			{
				end++;
			}
			while (*end != '\0');
			length = (uint)(end - text);
		}
		return CompareWideString(target, 0u, (uint)(*(int*)((nint)target + 16)), text, length);
	}

	/// <summary>
	/// Returns true when the stored reason is uint.MaxValue or any value other than 0 and 1. A
	/// reason of 2 gives true; 0 or 1 gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CheckDllMainReason()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		// Carries both the exception that stopped loading and the one raised while cleaning up
		// after it.
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to the uninitializer's list; InitializeUnloadEvents uses this for
	/// OnDomainUnload.
	/// </summary>
	internal static void RegisterUnloadHandler(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Rebuilds a managed Guid from the native layout: 4 bytes, two 2-byte fields at offsets 4 and
	/// 6, then 8 single bytes from offset 8 to 15, read in the host's byte order.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Guid ToManagedGuid(_GUID* guid)
	{
		return new Guid(*(uint*)guid, *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
	}

	/// <summary>
	/// Ignores the cookie and returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe int EmptyCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Initialization is needed if the domain-level part uses init and has not run, or if the
	/// process-level part uses init, has not run, and native startup is still Uninitialized.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		return (UsesAppDomainInit() && !s_appDomainInitialized) || (UsesProcessInit() && !s_processInitialized && __native_startup_state == __enative_startup_state.Uninitialized);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsInitialized()
	{
		return s_isInitialized;
	}

	internal static void ResetInitializationEntered()
	{
		s_initializationEntered = 0;
	}

	internal static void ResetUnloadEntered()
	{
		s_unloadEntered = 0;
	}

	internal static void ResetInitFlag()
	{
		s_initFlag = false;
	}

	internal static void ResetProgressA()
	{
		s_progressA = Progress.State.NotStarted;
	}

	internal static void ResetProgressB()
	{
		s_progressB = Progress.State.NotStarted;
	}

	internal static void ResetProgressC()
	{
		s_progressC = Progress.State.NotStarted;
	}

	internal static void ResetProgressD()
	{
		s_progressD = Progress.State.NotStarted;
	}

	/// <summary>
	/// The failure message is stored before the init runs, so a throw inside it reports this
	/// stage's message through GetHandleTarget.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void InitializeDefaultDomain(LanguageSupport* support)
	{
		SetHandleTarget((HandleHolder*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		RunDefaultDomainInit();
	}

	/// <summary>
	/// Same pattern: the message is set first, then OnDomainUnload is registered.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void InitializeUnloadEvents(LanguageSupport* support)
	{
		SetHandleTarget((HandleHolder*)support, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUnloadHandler(new EventHandler(OnDomainUnload));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callbacks before clearing any flag. The C runtime exit and the reset to
	/// Uninitialized happen only if native startup had completed, so a later initialization sees a
	/// clean state.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int ProcessExitCallback(void* cookie)
	{
		_exit_callback();
		s_appDomainInitialized = false;
		if (s_nativeInitialized)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.Uninitialized;
			s_nativeInitialized = false;
		}
		s_processInitialized = false;
		return 0;
	}

	/// <summary>
	/// Does work only after initialization was entered, and only for the first caller, because
	/// Interlocked.Exchange hands 0 back just once. The domain count is dropped before the app exit
	/// callbacks, and the process-wide cleanup runs only when that drop reaches zero.
	/// </summary>
	[PrePrepareMethod]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		if (s_initializationEntered != 0 && Interlocked.Exchange(ref s_unloadEntered, 1) == 0)
		{
			bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				FinishProcessCleanup();
			}
		}
	}

	/// <summary>
	/// Undoes the domain-count increment made in InitializeModule after a failed load. Any
	/// exception during this cleanup is rethrown wrapped together with the original one, so neither
	/// is lost.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void CleanupModule(LanguageSupport* support, Exception innerException)
	{
		try
		{
			bool lastDomain = Interlocked.Decrement(ref s_domainCount) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				FinishProcessCleanup();
			}
		}
		catch (Exception nestedException)
		{
			ThrowNestedModuleLoadException(innerException, nestedException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the GCHandle that will hold the current failure message; DestroyLanguageSupport
	/// frees it.
	/// </summary>
	[SecurityCritical]
	internal static unsafe LanguageSupport* ConstructLanguageSupport(LanguageSupport* support)
	{
		AllocateHandle((HandleHolder*)support);
		return support;
	}

	[SecurityCritical]
	internal static unsafe void DestroyLanguageSupport(LanguageSupport* support)
	{
		FreeHandle((HandleHolder*)support);
	}

	/// <summary>
	/// Loads the module with a reliability contract. The failure message is set before any work,
	/// and later stages can overwrite it, so the message thrown is whichever was current when the
	/// failure happened.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static unsafe void InitializeModule(LanguageSupport* support)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetHandleTarget((HandleHolder*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The empty try with work in finally keeps the increment and the flag from being split
			// by a thread abort, so the catch blocks can rely on the flag to decide whether
			// cleanup is owed.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref s_domainCount);
				flag = true;
			}
			InitializeModuleCore(support);
		}
		catch (Exception innerException)
		{
			// Cleanup runs only if the count was actually raised; otherwise decrementing it would
			// unbalance it.
			if (flag)
			{
				CleanupModule(support, innerException);
			}
			ThrowModuleLoadException(GetHandleTarget((HandleHolder*)support), innerException);
		}
		catch
		{
			if (flag)
			{
				CleanupModule(support, null);
			}
			ThrowModuleLoadException(GetHandleTarget((HandleHolder*)support), null);
		}
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its value as a 4-byte int at the
	/// holder's start.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe HandleHolder* AllocateHandle(HandleHolder* holder)
	{
		*(int*)holder = (int)(IntPtr)GCHandle.Alloc(null);
		return holder;
	}

	/// <summary>
	/// Frees the handle and zeroes the stored value, so a zero word means no live handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(HandleHolder* holder)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)holder);
		handle.Free();
		*(int*)holder = 0;
	}

	/// <summary>
	/// Replaces the handle's target string and returns the holder for chaining.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe HandleHolder* SetHandleTarget(HandleHolder* holder, string value)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)holder);
		handle.Target = value;
		return holder;
	}

	[SecuritySafeCritical]
	internal static unsafe string GetHandleTarget(HandleHolder* holder)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(int*)holder);
		return (string)handle.Target;
	}

	/// <summary>
	/// Returns the lock's GCHandle boxed, or null when no lock handle has been stored.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ValueType GetLockHandle()
	{
		if (s_lockHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(s_lockHandle));
		}
		return null;
	}

	/// <summary>
	/// Clears the stored handle before storing the new object.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void InitializeLockObject(object value)
	{
		s_lockHandle = null;
		StoreLockObject(value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockInitialized()
	{
		return GetLockObject() != null;
	}

	/// <summary>
	/// The first reference creates the lock object and resets the count, so after one call the
	/// count is 1.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void AddLockReference()
	{
		if (!IsLockInitialized())
		{
			InitializeLockObject(new object());
			s_lockCount = 0;
		}
		s_lockCount++;
	}

	/// <summary>
	/// Dropping the last reference destroys the lock object; later Try calls then report false.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLockReference()
	{
		s_lockCount--;
		if (s_lockCount == 0)
		{
			DestroyLockObject();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitLock()
	{
		Monitor.Exit(GetLockObject());
	}

	/// <summary>
	/// Enters only if a lock object exists; the result tells the caller whether a matching exit is
	/// owed.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		bool flag = false;
		if (IsLockInitialized())
		{
			EnterLock();
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Exits only if a lock object exists, mirroring TryEnterLock.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		bool flag = false;
		if (IsLockInitialized())
		{
			ExitLock();
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Adds a reference and reports whether a lock object now exists.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		AddLockReference();
		return IsLockInitialized();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void TerminateLock()
	{
		ReleaseLockReference();
	}

	/// <summary>
	/// Appends func to an encoded, growable exit list of 4-byte slots under the shared lock. It
	/// returns 0 on success and -1 when func is null, no lock object exists, or memory runs out.
	/// </summary>
	[SecurityCritical]
	internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		delegate*<void> registered = null;
		if (func == null)
		{
			return -1;
		}
		if (TryEnterLock())
		{
			try
			{
				try
				{
					delegate*<void>* begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
					delegate*<void>* end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
					int usedBytes = (int)((nint)end - (nint)begin);
					// The list counts as full when the used slots reach capacity: with 32 slots
					// and 128 bytes used, 31 < 32, so it grows.
					if (*__pexit_list_size - 1 < (uint)usedBytes >> 2)
					{
						try
						{
							uint oldBytes = *__pexit_list_size * 4;
							// Growth doubles the block but adds at most 2048 bytes. 32 slots (128
							// bytes) grow to 256 bytes, and the slot count becomes 32 plus the
							// smaller of 512 and 32, which is 64, so bytes and slots move
							// together.
							uint growBytes = oldBytes < 2048u ? oldBytes : 2048u;
							IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(oldBytes + growBytes)));
							end = (delegate*<void>*)((nint)newBlock + usedBytes);
							begin = (delegate*<void>*)newBlock.ToPointer();
							uint oldSize = *__pexit_list_size;
							*__pexit_list_size = oldSize + (512u < oldSize ? 512u : oldSize);
						}
						catch (OutOfMemoryException)
						{
							// If the doubling allocation fails, a much smaller reallocation of four
							// more slots is tried. If this one throws as well, the outer catch
							// swallows it and the function reports -1 because registered stays null.
							IntPtr newBlock = Marshal.ReAllocHGlobal(new IntPtr(begin), new IntPtr((int)(*__pexit_list_size * 4 + 16)));
							// Rebuilds the end pointer as the new block plus the old distance from
							// begin to end, since the old block may have moved.
							end = (delegate*<void>*)((nint)newBlock - (nint)begin + (nint)end);
							begin = (delegate*<void>*)newBlock.ToPointer();
							*__pexit_list_size += 4;
						}
					}
					*end = func;
					end++;
					// Set only after the slot is written, so a null value at the end means nothing
					// was registered.
					registered = func;
					*__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
					*__ponexitend_e = (delegate*<void>*)EncodePointer(end);
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
				// The lock is released on every path, including after a swallowed out-of-memory
				// error.
				TryExitLock();
			}
			if (registered != null)
			{
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Starts the module exit list with 128 bytes, 32 four-byte slots, and begin equal to end for
	/// an empty list. Returns 1 only if the lock could be set up; otherwise 0 and the list is left
	/// unset.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe int _initatexit_m()
	{
		int result = 0;
		if (InitializeLock())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			s_exitListBegin = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			s_exitListEnd = s_exitListBegin;
			s_exitListSize = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the per-domain list, but it returns 1 even when the lock could not be set up.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe int _initatexit_app_domain()
	{
		if (InitializeLock())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// The module that contains the ThisModule type, used to resolve metadata tokens.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The argument carries a method metadata token, not a callable address; its low 32 bits are
	/// resolved in this module and the method's real function pointer is returned.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
