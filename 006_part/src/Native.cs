// The native side of the UI module, as the module sees it: its native types (plain value types,
// 64-bit layout) and the native functions it calls. Their code is in the native input method,
// which is not part of this assembly.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace std
{
    /// <summary>std::string: 16-byte buffer, length at offset 16, capacity at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] [NativeCppClass] internal struct AnsiString { }
    /// <summary>std::wstring: same layout as AnsiString.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)] [NativeCppClass] internal struct WideString { }
    /// <summary>
    /// These empty structs exist only so native signatures can name the types; they have no managed
    /// fields.
    /// </summary>
    [NativeCppClass] internal struct _Ignore { }
    [NativeCppClass] internal struct _Container_base0 { }
    [NativeCppClass] internal struct exception { }
    [NativeCppClass] internal struct IteratorContainer { }
    [NativeCppClass] internal struct Iterator { }
    [NativeCppClass] internal struct IteratorBase { }
    [NativeCppClass] internal struct av { }
    [NativeCppClass] internal struct Node { }
    [NativeCppClass] internal struct NodeValue { }
    [NativeCppClass] internal struct Container { }
}

[NativeCppClass] internal struct TiXmlNode
{
    /// <summary>
    /// An empty enum, present only for its name.
    /// </summary>
    internal enum NodeType { }
}
[NativeCppClass] internal struct TiXmlUnknown { }
[NativeCppClass] internal struct TiXmlText { }
[NativeCppClass] internal struct AVDictionary { }
[NativeCppClass] internal struct AVFolder { }
[NativeCppClass] internal struct AVPath { }
[NativeCppClass] internal struct CompositionWindow { }
[NativeCppClass] internal struct NotificationWindow { }
[NativeCppClass] internal struct StatusWindow { }
[NativeCppClass] internal struct CandidateWindow { }
[NativeCppClass] internal struct IGoingUIServices { }
[NativeCppClass] internal struct IGoingServerServices { }
[NativeCppClass] internal struct GoingUIServices
{
    [NativeCppClass] internal struct GoingKernelRootStorage
    {
        /// <summary>
        /// An extern with MethodImplOptions.Unmanaged has no managed body, and the call goes
        /// straight to native code. SuppressUnmanagedCodeSecurity skips the security stack walk on
        /// each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
        [SuppressUnmanagedCodeSecurity]
        internal extern unsafe static void SetConfigs(std.WideString* p0);
    }
}
[NativeCppClass] internal struct HWND__ { }
[NativeCppClass] internal struct _EXCEPTION_POINTERS { }
[NativeCppClass] internal struct _s__ThrowInfo { }
/// <summary>
/// The enum has no named members; values are cast from integers, as the tests do with 1, 2 and 4.
/// </summary>
internal enum G9OutputFilterId { }

internal partial class Module1 {
	/// <summary>
	/// p1 is marshalled as a one-byte boolean.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void TidyAnsiString(std.AnsiString* p0, [MarshalAs(UnmanagedType.U1)] bool p1, ulong p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void TidyWideString(std.WideString* p0, [MarshalAs(UnmanagedType.U1)] bool p1, ulong p2);

	/// <summary>
	/// Returns a raw native pointer, with no managed lifetime tracking.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static GoingUIServices* GetGoingUIServices();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyContainer(std.Container* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static void DestroyIteratorContainer(std.IteratorContainer* p0);

	/// <summary>
	/// Its signature, static with no arguments and no result, matches the function pointer
	/// _atexit_m takes.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void ExitHandler();

	/// <summary>
	/// p0 is a managed-convention pointer to a static void method with no parameters.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern unsafe static int _atexit_m(delegate*<void> p0);
}
