/*
 * Stand-in for the few User32.dll and kernel32.dll calls the editor makes, for Mono on Linux
 * (mapped by <dllmap> in Editor.exe.config).
 * - GetWindow/PostMessage: EnginePanel forwards key presses to the engine's child window. On X11 the
 *   engine opens no child window inside the panel, so there is none to find or post to.
 * - GetShortPathName/GetLongPathName: FileHelpers asks for a file's name as the file system has it;
 *   here paths have no short form and the name passes through as given.
 */
#include <stdint.h>
#include <string.h>

void *GetWindow(void *hwnd, int32_t flag)
{
    (void)hwnd;
    (void)flag;
    return 0;
}

int32_t PostMessage(void *hwnd, int32_t msg, void *wparam, void *lparam)
{
    (void)hwnd;
    (void)msg;
    (void)wparam;
    (void)lparam;
    return 0;
}

/* Copies path into buffer (size in characters): the length copied, or the size needed when it doesn't fit. */
static uint32_t copy_path(const char *path, char *buffer, int32_t size)
{
    size_t length = path ? strlen(path) : 0;
    if (length + 1 > (size_t)size)
        return (uint32_t)(length + 1);
    memcpy(buffer, path, length + 1);
    return (uint32_t)length;
}

uint32_t GetShortPathName(const char *path, char *buffer, int32_t size)
{
    return copy_path(path, buffer, size);
}

uint32_t GetLongPathName(const char *path, char *buffer, int32_t size)
{
    return copy_path(path, buffer, size);
}
