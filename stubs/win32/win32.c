/*
 * Stand-in for the Windows system libraries (setupapi.dll, newdev.dll, kernel32.dll, user32.dll,
 * wininet.dll, winmm.dll) and the phone-as-modem dialer CommonModemInternetDLL.dll that the C# code
 * imports with [DllImport]. Mono maps those names to this library (libwin32stub.so) with <dllmap>
 * entries (see dllmap.config). Each DLL has its own section below.
 *
 * Adding a function:
 *   1. Write it below as `EXPORT <ret> Name(args)` under the heading of its DLL, with the
 *      entry point name the DllImport binds (e.g. "SetupCopyOEMInf"; for CharSet.Auto/Ansi
 *      Mono also tries Name + "A"). bool in C# is a 4-byte BOOL here (int); strings come as
 *      UTF-8 char*; `out`/`ref` int come as int*. Set errno for SetLastError=true calls.
 *   2. If the DLL name is new, add a <dllmap dll="i:name.dll" target="libwin32stub.so"/> line to
 *      dllmap.config ("i:" ignores case; a name written without ".dll" needs its own line).
 *   gcc builds this file during `dotnet build` (win32.targets); nothing else to register.
 *
 * Device tree for the CM_* and SetupDi* functions: the file named by WIN32_STUB_DEVICES, one device
 * instance ID a line, optionally followed by a space and its compatible ID; two leading spaces per
 * level make a line the child of the line above, e.g.
 *     USB\VID_18D1&PID_4EE7\0123456789 USB\COMPOSITE
 *       USB\VID_18D1&PID_4EE7&MI_01\6&2&0&0001 USB\Class_ff&SubClass_42&Prot_01
 * WIN32_STUB_REBOOT=1 makes a successful driver install ask for a reboot; WIN32_STUB_LOG names a
 * file that gets one line per driver install: "<hardware id> <inf path> <result>".
 */
#include <ctype.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <dlfcn.h>
#include <pthread.h>
#include <sys/statvfs.h>
#include <sys/sysinfo.h>
#include <sys/utsname.h>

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
static char node_id[MAX_NODES + 1][201], node_compat[MAX_NODES + 1][201];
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
        sp = strcspn(node_id[node_count], " \t");
        snprintf(node_compat[node_count], sizeof node_compat[0], "%s", node_id[node_count][sp] ? node_id[node_count] + sp + 1 : "");
        node_id[node_count][sp] = 0;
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

/* ---- setupapi.dll: device information sets over the device tree above ----
 * A set is the devices whose instance ID starts with "<enumerator>\" (SetupDiGetClassDevs with
 * an enumerator such as "USB" or "USBSTOR"); a set asked for by class GUID alone is empty here.
 * Of the device interfaces only the ADB ones are here (no volumes or CD-ROMs): the devices with
 * the adb compatible ID, whose interface path is "\\?\<instance ID, '\' as '#'>#{guid}".
 * The set handle is a small number naming its enumerator, so sets need no freeing. */
#define ERROR_INVALID_DATA 13
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define MAX_SETS 16
static char set_enum[MAX_SETS][32];
static int set_count;
static pthread_mutex_t set_lock = PTHREAD_MUTEX_INITIALIZER;

typedef struct { uint32_t cbSize; unsigned char classGuid[16]; uint32_t devInst; void *reserved; } SP_DEVINFO_DATA;

EXPORT intptr_t SetupDiGetClassDevs(void *classGuid, const char *enumerator, void *hwndParent, int flags)
{
    int k;
    char prefix[32];
    snprintf(prefix, sizeof prefix, "%s", enumerator && !(flags & 0x10) ? enumerator : "");
    pthread_mutex_lock(&set_lock);
    for (k = 0; k < set_count && strcasecmp(set_enum[k], prefix); k++) ;
    if (k == set_count && set_count < MAX_SETS) strcpy(set_enum[set_count++], prefix);
    pthread_mutex_unlock(&set_lock);
    return k < MAX_SETS ? k + 1 : -1;
}

/* The index-th device of the set (node number), or 0. */
static int set_member(intptr_t set, unsigned index)
{
    int n;
    const char *e;
    size_t len;
    if (set < 1 || set > set_count || !set_enum[set - 1][0]) return 0;
    e = set_enum[set - 1];
    len = strlen(e);
    for (n = 1; valid(n); n++)
        if (strncasecmp(node_id[n], e, len) == 0 && node_id[n][len] == '\\' && index-- == 0) return n;
    return 0;
}

EXPORT int SetupDiEnumDeviceInfo(intptr_t set, unsigned index, SP_DEVINFO_DATA *data)
{
    int n = set_member(set, index);
    if (!n) { errno = ERROR_NO_MORE_ITEMS; return 0; }
    data->devInst = n;
    return 1;
}

/* Copies len bytes of value to buffer when it fits; else reports the size needed. */
static int give(const void *value, unsigned len, void *buffer, unsigned size, unsigned *required)
{
    if (required) *required = len;
    if (!buffer || size < len) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    memcpy(buffer, value, len);
    return 1;
}

/* GUID_DEVINTERFACE_ADB {f72fe0d4-cbcb-407d-8814-9ed673d0dd6b} as it lies in memory. */
static const unsigned char adb_guid[16] = { 0xd4, 0xe0, 0x2f, 0xf7, 0xcb, 0xcb, 0x7d, 0x40, 0x88, 0x14, 0x9e, 0xd6, 0x73, 0xd0, 0xdd, 0x6b };

typedef struct { uint32_t cbSize; unsigned char guid[16]; uint32_t flags; intptr_t node; /* Reserved */ } SP_DEVICE_INTERFACE_DATA;

EXPORT int SetupDiEnumDeviceInterfaces(intptr_t set, void *devInfo, void *interfaceGuid, unsigned index, SP_DEVICE_INTERFACE_DATA *data)
{
    int n;
    for (n = 1; !memcmp(interfaceGuid, adb_guid, 16) && valid(n); n++)
        if (!strcasecmp(node_compat[n], "USB\\Class_ff&SubClass_42&Prot_01") && index-- == 0) {
            memcpy(data->guid, adb_guid, 16);
            data->node = n;
            return 1;
        }
    errno = ERROR_NO_MORE_ITEMS;
    return 0;
}

/* The interface's path after the detail's cbSize; its device in devInfo. */
EXPORT int SetupDiGetDeviceInterfaceDetail(intptr_t set, SP_DEVICE_INTERFACE_DATA *interfaceData, char *detail, unsigned size,
                                           unsigned *requiredSize, SP_DEVINFO_DATA *devInfo)
{
    char path[256], *c;
    int n = (int)interfaceData->node;
    if (!valid(n)) { errno = ERROR_INVALID_DATA; return 0; }
    snprintf(path, sizeof path, "\\\\?\\%s#{f72fe0d4-cbcb-407d-8814-9ed673d0dd6b}", node_id[n]);
    for (c = path + 4; *c; c++) *c = *c == '\\' ? '#' : tolower(*c);
    devInfo->devInst = n;
    return give(path, strlen(path) + 1, detail + 4, size - 4, requiredSize);
}

EXPORT int SetupDiGetDeviceInstanceId(intptr_t set, SP_DEVINFO_DATA *data, char *buffer, unsigned size, unsigned *required)
{
    if (!valid((int)data->devInst)) { errno = ERROR_INVALID_DATA; return 0; }
    return give(node_id[data->devInst], strlen(node_id[data->devInst]) + 1, buffer, size, required);
}

/* HARDWAREID: the instance ID without its last part; COMPATIBLEIDS: the one from the device
 * file (REG_MULTI_SZ); INSTALL_STATE and PROBLEM: 0 (driver installed, no problem). */
EXPORT int SetupDiGetDeviceRegistryProperty(intptr_t set, SP_DEVINFO_DATA *data, unsigned property, unsigned *regType,
                                            void *buffer, unsigned size, unsigned *required)
{
    char v[203] = {0};
    int n = data->devInst, zero = 0;
    char *cut;
    if (required) *required = 0;
    if (!valid(n)) { errno = ERROR_INVALID_DATA; return 0; }
    if (property == 0x1F || property == 0x22) {
        if (regType) *regType = 4;
        return give(&zero, 4, buffer, size, required);
    }
    if (property == 1) { strcpy(v, node_id[n]); if ((cut = strrchr(v, '\\'))) *cut = 0; }
    else if (property == 2) strcpy(v, node_compat[n]);
    if (!v[0]) { errno = ERROR_INVALID_DATA; return 0; }
    if (regType) *regType = 7;
    return give(v, strlen(v) + 2, buffer, size, required);
}

EXPORT int SetupDiDestroyDeviceInfoList(intptr_t set) { return 1; }

/* No driver installs are pending here: WAIT_OBJECT_0. */
EXPORT unsigned CMP_WaitNoPendingInstallEvents(unsigned timeOut) { return 0; }

/* ---- kernel32.dll ---- */
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_INVALID_HANDLE 6

/* Only device paths are opened through this (\\?\usb#..., \\.\PhysicalDriveN): none exist here. */
EXPORT intptr_t CreateFile(const char *fileName, unsigned access, unsigned share, void *security,
                           unsigned disposition, unsigned flags, void *templateFile)
{
    errno = ERROR_FILE_NOT_FOUND;
    return -1;
}

EXPORT int DeviceIoControl(intptr_t device, unsigned code, void *in, unsigned inSize, void *out, unsigned outSize,
                           unsigned *bytesReturned, void *overlapped)
{
    if (bytesReturned) *bytesReturned = 0;
    errno = ERROR_INVALID_HANDLE;
    return 0;
}

EXPORT int CloseHandle(intptr_t handle) { return 1; }

/* UTF-16 to this machine's multi-byte code page (UTF-8); with multiBytes 0, the size needed. */
EXPORT int WideCharToMultiByte(unsigned codePage, unsigned flags, const uint16_t *wide, int wideChars,
                               char *multi, int multiBytes, void *defaultChar, int *usedDefault)
{
    int i, n = 0;
    char tmp[4];
    if (usedDefault) *usedDefault = 0;
    if (wideChars < 0) for (wideChars = 0; wide[wideChars]; wideChars++) ;
    for (i = 0; i < wideChars; i++) {
        unsigned c = wide[i], k, len;
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < wideChars) c = 0x10000 + ((c - 0xD800) << 10) + (wide[++i] - 0xDC00);
        len = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
        if (len == 1) tmp[0] = c;
        else {
            for (k = len - 1; k > 0; k--) { tmp[k] = 0x80 | (c & 0x3F); c >>= 6; }
            tmp[0] = (0xF00 >> len) | c;
        }
        if (multiBytes) {
            if (n + (int)len > multiBytes) { errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
            memcpy(multi + n, tmp, len);
        }
        n += len;
    }
    return n;
}

/* MEMORY_INFO (MEMORYSTATUS): the machine's memory, each count capped at 4 GB - 1 as on Windows. */
typedef struct { uint32_t length, memoryLoad, totalPhys, availPhys, totalPageFile, availPageFile, totalVirtual, availVirtual; } MEMORYSTATUS;

static uint32_t cap32(unsigned long long v) { return v > 0xFFFFFFFFULL ? 0xFFFFFFFFU : (uint32_t)v; }

EXPORT void GlobalMemoryStatus(MEMORYSTATUS *m)
{
    struct sysinfo si;
    unsigned long long total, avail;
    if (sysinfo(&si) != 0) return;
    total = (unsigned long long)si.totalram * si.mem_unit;
    avail = (unsigned long long)(si.freeram + si.bufferram) * si.mem_unit;
    m->length = sizeof *m;
    m->memoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    m->totalPhys = cap32(total);
    m->availPhys = cap32(avail);
    m->totalPageFile = cap32(total + (unsigned long long)si.totalswap * si.mem_unit);
    m->availPageFile = cap32(avail + (unsigned long long)si.freeswap * si.mem_unit);
    m->totalVirtual = sizeof(void *) == 8 ? 0xFFFFFFFFU : 0x7FFE0000U;
    m->availVirtual = m->totalVirtual;
}

typedef struct {
    uint16_t processorArchitecture, reserved;
    uint32_t pageSize;
    void *minimumApplicationAddress, *maximumApplicationAddress;
    uintptr_t activeProcessorMask;
    uint32_t numberOfProcessors, processorType, allocationGranularity;
    uint16_t processorLevel, processorRevision;
} SYSTEM_INFO;

/* The machine's architecture: x86_64 is AMD64 (9), aarch64 ARM64 (12), otherwise x86 (0). */
EXPORT void GetNativeSystemInfo(SYSTEM_INFO *si)
{
    struct utsname u;
    long cpus = sysconf(_SC_NPROCESSORS_ONLN);
    memset(si, 0, sizeof *si);
    uname(&u);
    si->processorArchitecture = !strcmp(u.machine, "x86_64") ? 9 : !strcmp(u.machine, "aarch64") ? 12 : 0;
    si->processorType = si->processorArchitecture == 9 ? 8664 : si->processorArchitecture == 0 ? 586 : 0;
    si->pageSize = (uint32_t)sysconf(_SC_PAGESIZE);
    si->allocationGranularity = 65536;
    si->minimumApplicationAddress = (void *)0x10000;
    si->maximumApplicationAddress = (void *)(sizeof(void *) == 8 ? 0x7FFFFFFEFFFFULL : 0x7FFEFFFFUL);
    si->numberOfProcessors = cpus > 0 ? (uint32_t)cpus : 1;
    si->activeProcessorMask = si->numberOfProcessors >= sizeof(uintptr_t) * 8 ? ~(uintptr_t)0 : ((uintptr_t)1 << si->numberOfProcessors) - 1;
}

/* There is no 32-bit file system view to turn off here: both report success. */
EXPORT int Wow64DisableWow64FsRedirection(void **oldValue) { return 1; }
EXPORT int Wow64RevertWow64FsRedirection(void *oldValue) { return 1; }

static char *trim(char *s)
{
    char *e = s + strlen(s);
    while (*s == ' ' || *s == '\t') s++;
    while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r' || e[-1] == '\n')) *--e = 0;
    return s;
}

/* Reads key in [section] of the INI (or INF) file; names compare without case; a value in
 * matching quotes loses them. Not found: the default. Returns the characters copied. */
EXPORT int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *fileName)
{
    char path[4096], line[4096], *l, *eq;
    const char *value = def ? def : "";
    char found[4096];
    int in = 0, n;
    FILE *f;
    if (size <= 0) return 0;
    unix_path(fileName ? fileName : "", path, sizeof path);
    f = section && key ? fopen(path, "r") : NULL;
    while (f && fgets(line, sizeof line, f)) {
        l = trim(line);
        if (!strncmp(l, "\xEF\xBB\xBF", 3)) l += 3;
        if (*l == '[') {
            if ((eq = strchr(l, ']'))) *eq = 0;
            in = strcasecmp(trim(l + 1), section) == 0;
        } else if (in && *l != ';' && (eq = strchr(l, '='))) {
            *eq = 0;
            if (strcasecmp(trim(l), key) == 0) {
                l = trim(eq + 1);
                n = strlen(l);
                if (n >= 2 && (l[0] == '"' || l[0] == '\'') && l[n - 1] == l[0]) { l[n - 1] = 0; l++; }
                snprintf(found, sizeof found, "%s", l);
                value = found;
                break;
            }
        }
    }
    if (f) fclose(f);
    snprintf(ret, size, "%s", value);
    return (int)strlen(ret);
}

/* Free and total bytes of the file system holding the directory (statvfs). */
EXPORT int GetDiskFreeSpaceEx(const char *directory, long long *freeAvailable, long long *total, long long *totalFree)
{
    char path[4096];
    struct statvfs st;
    unix_path(directory && directory[0] ? directory : ".", path, sizeof path);
    if (!path[0]) strcpy(path, "/");
    if (statvfs(path, &st) != 0) { errno = ERROR_PATH_NOT_FOUND; return 0; }
    if (freeAvailable) *freeAvailable = (long long)st.f_bavail * st.f_frsize;
    if (total) *total = (long long)st.f_blocks * st.f_frsize;
    if (totalFree) *totalFree = (long long)st.f_bfree * st.f_frsize;
    return 1;
}

/* There are no 8.3 names here: the short path is the path itself. */
EXPORT int GetShortPathName(const char *longPath, char *shortPath, int size)
{
    int n = (int)strlen(longPath ? longPath : "");
    if (!shortPath || size <= n) return n + 1;
    memcpy(shortPath, longPath, n + 1);
    return n;
}

/* ---- user32.dll ----
 * Mono's WinForms windows are X11 windows, not Win32 ones: the calls on a window handle report
 * the neutral success the callers expect. FindWindow looks for a top-level X window with that
 * title on $DISPLAY (so a running copy of the program is found; the callers pass no class name,
 * and none is compared); 0 when there is none. */
#define ERROR_PRIVILEGE_NOT_HELD 1314

EXPORT int ExitWindowsEx(int flags, int reason)
{
    errno = ERROR_PRIVILEGE_NOT_HELD; /* this program may not restart the machine */
    return 0;
}

EXPORT int ShowWindowAsync(intptr_t hwnd, int cmdShow) { return 1; }
EXPORT int SetForegroundWindow(intptr_t hwnd) { return 1; }
EXPORT intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
EXPORT int GetClassLong(intptr_t hwnd, int index) { return 0; }
EXPORT int SetClassLong(intptr_t hwnd, int index, int value) { return 0; }
EXPORT int GetWindowLong(intptr_t hwnd, int index) { return 0; }
EXPORT intptr_t SetWindowLong(intptr_t hwnd, int index, int value) { return 0; }

typedef unsigned long XID;
static struct {
    void *(*open)(const char *);
    int (*close)(void *);
    XID (*root)(void *);
    int (*query)(void *, XID, XID *, XID *, XID **, unsigned *);
    XID (*atom)(void *, const char *, int);
    int (*prop)(void *, XID, XID, long, long, int, XID, XID *, int *, unsigned long *, unsigned long *, unsigned char **);
    int (*xfree)(void *);
} x11;

static int has_title(void *d, XID w, XID netWmName, const char *title)
{
    XID type;
    int format, same = 0, i;
    unsigned long count, after;
    unsigned char *text = NULL;
    XID props[2] = { netWmName, 39 /* WM_NAME */ };
    for (i = 0; i < 2 && !same; i++, text = NULL)
        if (x11.prop(d, w, props[i], 0, 1024, 0, 0, &type, &format, &count, &after, &text) == 0 && text) {
            same = format == 8 && strlen(title) == count && memcmp(text, title, count) == 0;
            x11.xfree(text);
        }
    return same;
}

/* Depth-first over the window tree (a window manager puts the titled window below a frame). */
static XID find_titled(void *d, XID w, XID netWmName, const char *title, int depth)
{
    XID root, parent, *kids = NULL, found = 0;
    unsigned n, i;
    if (depth > 0 && has_title(d, w, netWmName, title)) return w;
    if (depth > 3 || !x11.query(d, w, &root, &parent, &kids, &n)) return 0;
    for (i = 0; i < n && !found; i++) found = find_titled(d, kids[i], netWmName, title, depth + 1);
    if (kids) x11.xfree(kids);
    return found;
}

EXPORT intptr_t FindWindow(const char *className, const char *title)
{
    static void *lib;
    void *d;
    XID found;
    if (!title) return 0;
    if (!lib && (lib = dlopen("libX11.so.6", RTLD_NOW))) {
        x11.open = dlsym(lib, "XOpenDisplay"); x11.close = dlsym(lib, "XCloseDisplay");
        x11.root = dlsym(lib, "XDefaultRootWindow"); x11.query = dlsym(lib, "XQueryTree");
        x11.atom = dlsym(lib, "XInternAtom"); x11.prop = dlsym(lib, "XGetWindowProperty"); x11.xfree = dlsym(lib, "XFree");
    }
    if (!lib || !x11.open || !(d = x11.open(NULL))) return 0;
    found = find_titled(d, x11.root(d), x11.atom(d, "_NET_WM_NAME", 0), title, 0);
    x11.close(d);
    return (intptr_t)found;
}

/* ---- wininet.dll ---- */
/* Connected through the LAN, no system proxy (the program's own proxy setting is its business). */
EXPORT int InternetGetConnectedState(int *flags, int reserved)
{
    if (flags) *flags = 0x02; /* INTERNET_CONNECTION_LAN */
    return 1;
}

/* ---- winmm.dll ---- */
/* Commands are accepted and nothing is played; the volume is remembered. */
static unsigned wave_volume = 0xFFFFFFFFU;

EXPORT int mciSendString(const char *command, char *ret, int retLength, intptr_t callback)
{
    if (ret && retLength > 0) ret[0] = 0;
    return 0;
}

EXPORT int waveOutGetVolume(intptr_t hwo, unsigned *volume) { *volume = wave_volume; return 0; }
EXPORT int waveOutSetVolume(intptr_t hwo, unsigned volume) { wave_volume = volume; return 0; }

/* ---- CommonModemInternetDLL.dll (the phone-as-modem dialer) ---- */
/* No modem here: 1, "modem not found". */
EXPORT int PhoneAsModem(const char *apn, const char *phoneType) { return 1; }
