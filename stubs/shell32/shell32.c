/*
 * Stand-in for Windows' shell32.dll, which Linux lacks: SHGetSpecialFolderPath as Going9Cleanup
 * calls it. CSIDL_PROFILE is the user's profile folder, which here is the home folder.
 * Mono maps shell32.dll to this library through Going9Cleanup.exe.config.
 */
#include <stdlib.h>
#include <string.h>

#define CSIDL_PROFILE 40
#define MAX_PATH 260

int SHGetSpecialFolderPath(void *hwndOwner, char *path, int folder, int create)
{
    const char *home = getenv("HOME");
    if (folder != CSIDL_PROFILE || home == NULL || strlen(home) >= MAX_PATH)
        return 0;
    strcpy(path, home);
    return 1;
}
