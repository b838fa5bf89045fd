/*
 * Stand-in for the Windows host, so that the game's managed code runs under Mono on Linux; it is not
 * Windows. Called members only: msvcrt's malloc and free, Winsock's start-up, clean-up and
 * closesocket, and what the game calls of kernel32, user32, d3d9 and d3dx9. The window lives in the
 * terminal: one byte of standard input is one key press, end of input closes the window. Direct3D
 * is a renderer and is not rebuilt: its objects draw nothing. App.config maps the DLL names here.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <unistd.h>

/* msvcrt.dll: malloc and free. The game keeps pointers in 32-bit ints, as the 32-bit process it
 * was, so memory comes from below 2 GB: MAP_32BIT on x86-64, else a low address hint, checked. */

#define LOW_LIMIT 0x80000000UL
#define HEADER 16

void *host_malloc(unsigned size)
{
    size_t length = (size_t)size + HEADER;
    char *block;
#if defined(__x86_64__)
    block = mmap(NULL, length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (block == MAP_FAILED)
        return NULL;
#else
    static uintptr_t hint = 0x10000000UL;
    size_t page = (size_t)sysconf(_SC_PAGESIZE);
    for (;;) {
        if (hint + length > LOW_LIMIT)
            return NULL;
        block = mmap((void *)hint, length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
        if (block == MAP_FAILED)
            return NULL;
        if ((uintptr_t)block + length <= LOW_LIMIT) {
            hint = (uintptr_t)block + (length + page - 1) / page * page;
            break;
        }
        munmap(block, length);
        hint += 0x1000000UL;
    }
#endif
    *(size_t *)block = length;
    return block + HEADER;
}

void host_free(void *memory)
{
    if (memory != NULL)
        munmap((char *)memory - HEADER, *(size_t *)((char *)memory - HEADER));
}

/* WS2_32.dll: the calls that Linux lacks; the others go to libc. */

typedef struct {
    unsigned short wVersion, wHighVersion, iMaxSockets, iMaxUdpDg;
    char *lpVendorInfo;
    char szDescription[257], szSystemStatus[129];
} WSADATA;

int WSAStartup(unsigned short version, WSADATA *data)
{
    memset(data, 0, sizeof *data);
    data->wVersion = version;
    data->wHighVersion = 0x0202;
    return 0;
}

int WSACleanup(void)
{
    return 0;
}

int closesocket(unsigned socket)
{
    return close((int)socket);
}

/* kernel32.dll */

unsigned GetLastError(void)
{
    return (unsigned)errno;
}

#define FORMAT_MESSAGE_FROM_SYSTEM 0x1000

unsigned FormatMessageA(unsigned flags, const void *source, unsigned id, unsigned language, char *buffer, unsigned size, void *arguments)
{
    if (!(flags & FORMAT_MESSAGE_FROM_SYSTEM) || buffer == NULL || size == 0)
        return 0;
    snprintf(buffer, size, "%s", strerror((int)id));
    return (unsigned)strlen(buffer);
}

void *GetModuleHandleA(const char *name)
{
    static char module;
    return &module;
}

/* user32.dll: one window class and one window, in the terminal. */

#define WM_DESTROY 2
#define WM_CLOSE 16
#define WM_QUIT 18
#define WM_KEYDOWN 256
#define VK_RETURN 13

typedef int (*WNDPROC)(void *hwnd, unsigned message, unsigned wParam, int lParam);

typedef struct {
    unsigned style;
    WNDPROC lpfnWndProc;
    int cbClsExtra, cbWndExtra;
    void *hInstance, *hIcon, *hCursor, *hbrBackground;
    const char *lpszMenuName, *lpszClassName;
} WNDCLASSA;

typedef struct {
    void *hwnd;
    unsigned message;
    uintptr_t wParam;
    intptr_t lParam;
    unsigned time;
    struct { int x, y; } pt;
    unsigned lPrivate;
} MSG;

static WNDCLASSA window_class;
static struct { WNDPROC procedure; } window;
static int quit_posted, quit_code;

int MessageBoxA(void *hwnd, const char *text, const char *caption, unsigned type)
{
    fprintf(stderr, "%s: %s\n", caption ? caption : "Error", text ? text : "");
    return 1;
}

unsigned short RegisterClassA(const WNDCLASSA *wndClass)
{
    window_class = *wndClass;
    return 1;
}

void *CreateWindowExA(unsigned exStyle, const char *className, const char *title, unsigned style, int x, int y, int width, int height, void *parent, void *menu, void *instance, void *param)
{
    if (window_class.lpszClassName == NULL || strcmp(className, window_class.lpszClassName) != 0)
        return NULL;
    window.procedure = window_class.lpfnWndProc;
    return &window;
}

int ShowWindow(void *hwnd, int show)
{
    return 0;
}

int UpdateWindow(void *hwnd)
{
    return 1;
}

/* A byte of standard input is a WM_KEYDOWN with its virtual-key code; end of input is WM_CLOSE.
 * After PostQuitMessage it gives WM_QUIT and returns 0. */
int GetMessageA(MSG *msg, void *hwnd, unsigned first, unsigned last)
{
    unsigned char key;
    ssize_t count;
    memset(msg, 0, sizeof *msg);
    if (quit_posted) {
        msg->message = WM_QUIT;
        msg->wParam = (uintptr_t)(intptr_t)quit_code;
        return 0;
    }
    msg->hwnd = &window;
    while ((count = read(0, &key, 1)) < 0 && errno == EINTR)
        ;
    if (count == 1) {
        msg->message = WM_KEYDOWN;
        msg->wParam = key == '\n' ? VK_RETURN : (unsigned)toupper(key);
    } else {
        msg->message = WM_CLOSE;
    }
    return 1;
}

int TranslateMessage(const MSG *msg)
{
    return 0;
}

int DispatchMessageA(const MSG *msg)
{
    if (msg->hwnd != &window || window.procedure == NULL)
        return 0;
    return window.procedure(msg->hwnd, msg->message, (unsigned)msg->wParam, (int)msg->lParam);
}

/* WM_CLOSE destroys the window: its procedure gets WM_DESTROY. */
int DefWindowProcA(void *hwnd, unsigned message, unsigned wParam, int lParam)
{
    if (message == WM_CLOSE && hwnd == &window && window.procedure != NULL) {
        WNDPROC procedure = window.procedure;
        window.procedure = NULL;
        procedure(hwnd, WM_DESTROY, 0, 0);
    }
    return 0;
}

void PostQuitMessage(int code)
{
    quit_posted = 1;
    quit_code = code;
}

/* d3d9.dll and d3dx9_37.dll: objects that draw nothing. */

#define D3D_SDK_VERSION 32
#define D3DERR_INVALIDCALL ((int)0x8876086C)
#define D3DXERR_INVALIDDATA ((int)0x88760B59)

typedef struct {
    void *const *vtable;
} COM_OBJECT;

static COM_OBJECT device;

static int CreateDevice(COM_OBJECT *self, unsigned adapter, int type, void *focus, unsigned flags, void *parameters, COM_OBJECT **deviceOut)
{
    if (parameters == NULL || deviceOut == NULL)
        return D3DERR_INVALIDCALL;
    *deviceOut = &device;
    return 0;
}

static void *const direct3d_vtable[17] = { [16] = (void *)CreateDevice };
static COM_OBJECT direct3d = { direct3d_vtable };

COM_OBJECT *Direct3DCreate9(unsigned sdkVersion)
{
    return sdkVersion == D3D_SDK_VERSION ? &direct3d : NULL;
}

int D3DXCreateTextureFromFileExA(COM_OBJECT *device, const char *file, unsigned width, unsigned height, unsigned mipLevels, unsigned usage, int format, int pool, unsigned filter, unsigned mipFilter, unsigned colorKey, void *info, void *palette, COM_OBJECT **textureOut)
{
    FILE *stream;
    if (device == NULL || file == NULL || textureOut == NULL)
        return D3DERR_INVALIDCALL;
    if ((stream = fopen(file, "rb")) == NULL)
        return D3DXERR_INVALIDDATA;
    fclose(stream);
    *textureOut = calloc(1, sizeof(COM_OBJECT));
    return 0;
}
