// The native side of the server module, as the module sees it: its native types (plain value
// types, 32-bit layout) and the native functions and data it calls. Their code is in the native
// server and engine, which are not part of this assembly.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace std
{
    /// <summary>std::string: 16-byte buffer, length at offset 16, capacity at 20.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct AnsiString { }
    /// <summary>std::wstring: same layout as AnsiString.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct WideString { }
    [NativeCppClass] internal struct ObjectList { }
    [NativeCppClass] internal struct MessageQueue { }
    [NativeCppClass] internal struct TextBuffer { }
    [NativeCppClass] internal struct ItemVector { }
    [NativeCppClass] internal struct Item { }
    [NativeCppClass] internal struct ItemIterator { }
    [NativeCppClass] internal struct ItemCursor { }
    [NativeCppClass] internal struct HolderA { }
    [NativeCppClass] internal struct HolderB { }
    [NativeCppClass] internal struct HolderC { }
    [NativeCppClass] internal struct HolderD { }
    [NativeCppClass] internal struct SharedBlock { }
    [NativeCppClass] internal struct exception { }
    [NativeCppClass] internal struct _Ignore { }
}

[NativeCppClass] internal struct AVLoader { }
/// <summary>Holds the TLS slot index at offset 552, the owner thread id at 556 and the shared context at 560.</summary>
[StructLayout(LayoutKind.Sequential, Size = 564)] [NativeCppClass] internal struct ControllerServerSide { }
[NativeCppClass] internal struct GOControllerServerSide { }
/// <summary>Two 4-byte fields, then a WideString at offset 8.</summary>
[StructLayout(LayoutKind.Sequential, Size = 32)] [NativeCppClass] internal struct GoMessage
{
    internal enum GoMessageType { }
    internal enum GoSenderType { }
}
[NativeCppClass] internal struct AVInputCommand
{
    internal enum CommandType { }
}
[NativeCppClass] internal struct AVKeyModifiers { }
[NativeCppClass] internal struct ApContext { }
[NativeCppClass] internal struct ApContextManager { }
/// <summary>Starts with a WideString.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct AVPath { }
[NativeCppClass] internal struct AVFolder { }
[NativeCppClass] internal struct AVSignal { }
[NativeCppClass] internal struct AVService { }
/// <summary>The controller pointer is at offset 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] [NativeCppClass] internal struct GoingServerServicesForUI { }
[NativeCppClass] internal struct IGoingUIServices { }
[NativeCppClass] internal struct IGoingServerServices { }
[NativeCppClass] internal struct OVBase { }
[NativeCppClass] internal struct OVInputCommand { }
[NativeCppClass] internal struct OVInputMethod { }
[NativeCppClass] internal struct OVInputMethodContext { }
[NativeCppClass] internal struct HINSTANCE__ { }
[StructLayout(LayoutKind.Sequential, Size = 24)] [NativeCppClass] internal struct _RTL_CRITICAL_SECTION { }
/// <summary>Its first field is the address of the critical section.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] [NativeCppClass] internal struct ThisFunctionIsACriticalSection { }
[StructLayout(LayoutKind.Sequential, Size = 16)] [NativeCppClass] internal struct _GUID { }
[NativeCppClass] internal struct _EXCEPTION_POINTERS { }
[NativeCppClass] internal struct _s__ThrowInfo { }
internal enum G9OutputFilterId { }
internal enum G9Message { OutputFilterChanged }
internal enum KeyCodeSourceType { }
internal enum RPCServerCommand { }

internal partial class Module1
{
    /// <summary>The server's one controller.</summary>
    internal static unsafe ControllerServerSide* g_ruler;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int main(sbyte** p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void TidyAnsiString(std.AnsiString* p0, [MarshalAs(UnmanagedType.U1)] bool p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.AnsiString* AssignAnsiString(std.AnsiString* p0, std.AnsiString* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.AnsiString* AssignAnsiString(std.AnsiString* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void TidyWideString(std.WideString* p0, [MarshalAs(UnmanagedType.U1)] bool p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.WideString* AssignWideString(std.WideString* p0, char* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CompareWideString(std.WideString* p0, uint p1, uint p2, char* p3, uint p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MarshalStringToHGlobalUni(std.WideString* p0, string p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void NotifyController(ControllerServerSide* p0, G9Message p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ApplyControllerFlag(ControllerServerSide* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
}
