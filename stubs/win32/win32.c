/*
 * Stand-in for the Win32 DLLs that the viewer P/Invokes (user32.dll, kernel32.dll, shell32.dll,
 * mpr.dll). They do not exist on Linux; Mono looks for lib<name>.so beside the assembly, so the
 * build compiles this file once and places copies as libuser32.so, libkernel32.so,
 * libshell32.so and libmpr.so. Only the functions the code calls are here.
 */
#include <stdint.h>
#include <time.h>
#include <sys/statvfs.h>

/* No window messages here: nothing is delivered, the result is 0. */
int32_t SendMessageA(intptr_t hwnd, int32_t msg, int32_t wParam, int32_t lParam) { return 0; }
int32_t SendMessage(intptr_t hwnd, int32_t msg, int32_t wParam, int32_t lParam) { return 0; }
int32_t SendMessageW(intptr_t hwnd, int32_t msg, int32_t wParam, int32_t lParam) { return 0; }

/* Performance counter: the monotonic clock in nanoseconds. */
int32_t QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    *count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

int32_t QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}

/* Free space of the file system holding path, from statvfs: one "sector" per cluster. */
int32_t GetDiskFreeSpace(const char *path, uint32_t *sectorsPerCluster, uint32_t *bytesPerSector,
                         uint32_t *freeClusters, uint32_t *totalClusters)
{
    struct statvfs st;
    if (path == 0 || statvfs(path, &st) != 0)
        return 0;
    *sectorsPerCluster = 1;
    *bytesPerSector = (uint32_t)st.f_frsize;
    *freeClusters = st.f_bavail > 0xFFFFFFFFUL ? 0xFFFFFFFFU : (uint32_t)st.f_bavail;
    *totalClusters = st.f_blocks > 0xFFFFFFFFUL ? 0xFFFFFFFFU : (uint32_t)st.f_blocks;
    return 1;
}

int32_t GetDiskFreeSpaceA(const char *path, uint32_t *spc, uint32_t *bps, uint32_t *fc, uint32_t *tc)
{
    return GetDiskFreeSpace(path, spc, bps, fc, tc);
}

/* No shell change notifications on this machine: registration returns 0 (no id). */
uint32_t SHChangeNotifyRegister(intptr_t hwnd, int32_t sources, uint32_t events, uint32_t msg,
                                int32_t entries, void *entry) { return 0; }
int32_t SHChangeNotifyDeregister(uint32_t id) { return 0; }

/* No shell item ids here: nothing is converted. */
int32_t SHGetPathFromIDList(void *pidl, char *path) { return 0; }
int32_t SHGetPathFromIDListA(void *pidl, char *path) { return 0; }

/* No network drives: ERROR_NOT_CONNECTED (2250). */
int32_t WNetGetConnection(const char *localName, char *remoteName, int32_t *length) { return 2250; }
int32_t WNetGetConnectionA(const char *localName, char *remoteName, int32_t *length) { return 2250; }
