/*
 * Stand-in for the Windows system libraries (setupapi.dll, newdev.dll, and later user32.dll,
 * kernel32.dll, winmm.dll, wininet.dll) that the C# code imports with [DllImport]. Mono maps
 * those names to this library (libwin32stub.so) with <dllmap> entries (see dllmap.config).
 *
 * Adding a function:
 *   1. Write it below as `EXPORT <ret> Name(args)` under the heading of its DLL, with the
 *      entry point name the DllImport binds (e.g. "SetupCopyOEMInf"; for CharSet.Auto/Ansi
 *      Mono also tries Name + "A"). bool in C# is a 4-byte BOOL here (int); strings come as
 *      UTF-8 char*; `out`/`ref` int come as int*. Set errno for SetLastError=true calls.
 *   2. If the DLL name is new, add a <dllmap dll="name.dll" target="libwin32stub.so"/> line to
 *      dllmap.config (one line per spelling the code uses: Mono matches the name as written).
 *   gcc builds this file during `dotnet build` (win32.targets); nothing else to register.
 *
 * Device tree for the CM_* functions: the file named by WIN32_STUB_DEVICES, one device
 * instance ID a line; two leading spaces per level make a line the child of the line above, e.g.
 *     USB\VID_18D1&PID_4EE7\0123456789
 *       USB\VID_18D1&PID_4EE7&MI_00\6&2&0&0000
 * WIN32_STUB_REBOOT=1 makes a successful driver install ask for a reboot; WIN32_STUB_LOG names a
 * file that gets one line per driver install: "<hardware id> <inf path> <result>".
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define CR_SUCCESS 0
#define CR_NO_SUCH_DEVNODE 0x0D

/* Windows paths ("C:\dir\a.inf" or "/dir\a.inf") as this machine's path. */
static void unix_path(const char *in, char *out, size_t n)
{
    size_t i = 0;
    if (in[0] && in[1] == ':') in += 2;
    for (; in[i] && i + 1 < n; i++) out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static int file_exists(const char *winpath)
{
    char p[4096];
    if (!winpath) return 0;
    unix_path(winpath, p, sizeof p);
    return access(p, R_OK) == 0;
}

/* ---- device tree (CM_*): node n is line n (1-based), depth = leading spaces / 2 ---- */
#define MAX_NODES 256
static char node_id[MAX_NODES + 1][201];
static int node_depth[MAX_NODES + 1], node_count = -1;

static void load_tree(void)
{
    char line[512];
    const char *path = getenv("WIN32_STUB_DEVICES");
    FILE *f = path ? fopen(path, "r") : NULL;
    node_count = 0;
    while (f && node_count < MAX_NODES && fgets(line, sizeof line, f)) {
        int sp = 0;
        line[strcspn(line, "\r\n")] = 0;
        while (line[sp] == ' ') sp++;
        if (!line[sp]) continue;
        node_count++;
        node_depth[node_count] = sp / 2;
        snprintf(node_id[node_count], sizeof node_id[0], "%s", line + sp);
    }
    if (f) fclose(f);
}

static int valid(int n) { if (node_count < 0) load_tree(); return n >= 1 && n <= node_count; }

/* ---- setupapi.dll ---- */
EXPORT int CM_Locate_DevNode(intptr_t *devInst, const char *deviceId, int flags)
{
    int n;
    *devInst = 0;
    for (n = 1; deviceId && valid(n); n++)
        if (strcasecmp(node_id[n], deviceId) == 0) { *devInst = n; return CR_SUCCESS; }
    return CR_NO_SUCH_DEVNODE;
}

EXPORT int CM_Get_Child(int *child, int devInst, int flags)
{
    if (valid(devInst) && valid(devInst + 1) && node_depth[devInst + 1] == node_depth[devInst] + 1) {
        *child = devInst + 1;
        return CR_SUCCESS;
    }
    return CR_NO_SUCH_DEVNODE;
}

EXPORT int CM_Get_Sibling(int *sibling, int devInst, int flags)
{
    int n;
    for (n = devInst + 1; valid(devInst) && valid(n) && node_depth[n] >= node_depth[devInst]; n++)
        if (node_depth[n] == node_depth[devInst]) { *sibling = n; return CR_SUCCESS; }
    return CR_NO_SUCH_DEVNODE;
}

EXPORT int CM_Get_Device_ID(int devInst, char *buffer, int bufferLen, int flags)
{
    if (!valid(devInst)) return CR_NO_SUCH_DEVNODE;
    snprintf(buffer, bufferLen, "%s", node_id[devInst]);
    return CR_SUCCESS;
}

/* Copies the driver package into the store: succeeds when the INF can be read. */
EXPORT int SetupCopyOEMInf(const char *sourceInf, const char *mediaLocation, int mediaType, int copyStyle,
                           char *destName, int destSize, int *requiredSize, char **destComponent)
{
    if (!file_exists(sourceInf)) { errno = ENOENT; return 0; }
    if (requiredSize) *requiredSize = (int)strlen("oem0.inf") + 1;
    if (destName && destSize > 0) snprintf(destName, destSize, "oem0.inf");
    return 1;
}

/* ---- newdev.dll ---- */
EXPORT int UpdateDriverForPlugAndPlayDevicesA(void *hwnd, const char *hardwareId, const char *infPath,
                                              int flags, int *rebootRequired)
{
    int ok = file_exists(infPath);
    const char *log = getenv("WIN32_STUB_LOG");
    FILE *f = log ? fopen(log, "a") : NULL;
    if (f) { fprintf(f, "%s %s %d\n", hardwareId ? hardwareId : "(null)", infPath ? infPath : "(null)", ok); fclose(f); }
    if (rebootRequired) *rebootRequired = ok && getenv("WIN32_STUB_REBOOT") != NULL;
    if (!ok) errno = ENOENT;
    return ok;
}
