/*
 * Stand-in for Windows' KERNEL32.dll, which Linux lacks: GetCurrentThreadId as the UI module
 * calls it. The id is the operating system's id of the calling thread.
 * Mono maps KERNEL32.dll to this library through OVIMEUIManagedBrinerio4.dll.config.
 */
#include <sys/syscall.h>
#include <unistd.h>

unsigned int GetCurrentThreadId(void)
{
    return (unsigned int)syscall(SYS_gettid);
}
