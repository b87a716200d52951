// Stand-in for the C++/CLI runtime support that the compiler links into a mixed module (the
// module start-up, unload and atexit machinery). It is the compiler's runtime, not this product's:
// only the members that 005_part and 006_part call, compiled into each of the two modules.
// 006_part builds with X64 defined, for its 64-bit layout.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CrtSupport
{
    internal class ModuleLoadException : Exception
    {
        internal ModuleLoadException(string message) : base(message) { }

        internal ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal Exception NestedException { get; }

        internal ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }

    /// <summary>
    /// Runs the registered handlers, last registered first, when the domain unloads or the
    /// process exits.
    /// </summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        private readonly Stack<EventHandler> handlers = new Stack<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Uninitialize;
            AppDomain.CurrentDomain.ProcessExit += Uninitialize;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers)
                handlers.Push(handler);
        }

        private void Uninitialize(object source, EventArgs arguments)
        {
            lock (handlers)
                while (handlers.Count > 0)
                    handlers.Pop()(source, arguments);
        }
    }

    /// <summary>Holds a GCHandle, in a 32-bit or 64-bit slot.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct HandleHolder { }

    /// <summary>Starts with the HandleHolder that carries the load-failure message.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport { }

    internal class Progress
    {
        internal enum State { NotStarted, Started, Finished }
    }

    internal class ThisModule { }

    internal enum __enative_startup_state { Uninitialized, Initializing, Initialized }
}

internal partial class Module1
{
    internal static bool s_appDomainInitialized;
    internal static bool s_processInitialized;
    internal static bool s_isInitialized;
    internal static bool s_nativeInitialized;
    internal static int s_domainCount;
    internal static CrtSupport.__enative_startup_state __native_startup_state;
    /// <summary>uint.MaxValue: no DllMain reason recorded.</summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static unsafe delegate*<void>* s_exitListBegin;
    internal static unsafe delegate*<void>* s_exitListEnd;
#if X64
    internal static ulong s_exitListSize;
#else
    internal static uint s_exitListSize;
#endif
    private static object s_lockObject;

    internal static bool UsesAppDomainInit() => true;

    internal static bool UsesProcessInit() => true;

    internal static void RunDefaultDomainInit()
    {
        s_processInitialized = true;
    }

    internal static unsafe void InitializeModuleCore(CrtSupport.LanguageSupport* support)
    {
        if (UsesProcessInit() && !s_processInitialized)
            RunDefaultDomainInit();
        s_appDomainInitialized = true;
        s_isInitialized = true;
    }

    internal static void FinishProcessCleanup()
    {
        _exit_callback();
        s_processInitialized = false;
        s_isInitialized = false;
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref s_exitListBegin, ref s_exitListEnd);
    }

    /// <summary>
    /// Calls the functions of an encoded exit list, last registered first, then frees it.
    /// </summary>
    private static unsafe void RunExitList(ref delegate*<void>* begin, ref delegate*<void>* end)
    {
        if (begin == null)
            return;
        var first = (delegate*<void>*)DecodePointer(begin);
        var last = (delegate*<void>*)DecodePointer(end);
        while (last > first)
            (*--last)();
        Marshal.FreeHGlobal((IntPtr)first);
        begin = end = null;
    }

    internal static void StoreLockObject(object value)
    {
        s_lockObject = value;
    }

    internal static object GetLockObject() => s_lockObject;

    internal static void DestroyLockObject()
    {
        s_lockObject = null;
    }
}
