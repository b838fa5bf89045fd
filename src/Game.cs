using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("Game.Tests")]

/// <summary>
/// The window procedure's native form, as RegisterClassA takes it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.StdCall)]
internal unsafe delegate int WNDPROC(HWND__* hwnd, uint msg, uint wParam, int lParam);

internal partial class Module
{
    /// <summary>
    /// The port that the game's socket is bound to, UDP or TCP, on all addresses.
    /// </summary>
    public const ushort PORT = 20000;

    public static unsafe IDirect3DDevice9* lpD3DDevice;

    public static unsafe Data* HeadData;

    public static unsafe Data* TailData;

    public static unsafe Data* NextData;

    public static unsafe XData* XHeadData;

    public static unsafe XData* XTailData;

    public static unsafe XData* XNextData;

    /// <summary>
    /// The game's socket, opened by Ws_Udp or Ws_Tcp.
    /// </summary>
    public static uint Sock;

    /// <summary>
    /// Keeps the window procedure's delegate alive for as long as the window class holds its
    /// function pointer.
    /// </summary>
    private static WNDPROC WndProc;

    public static unsafe int Main(string[] args)
    {
        var cmdLine = (sbyte*)Marshal.StringToHGlobalAnsi(args.Length > 0 ? args[0] : "");
        return WinMain(GetModuleHandleA(null), null, cmdLine, 10);
    }

    /// <summary>
    /// Registers the window class with WndFunc, opens the window and the Direct3D device, sets up the
    /// data lists and the network (the command line's number: none or 0 UDP, 1 TCP), then runs the
    /// message loop until the quit message, whose wParam is the exit code.
    /// </summary>
    public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        var className = (sbyte*)Marshal.StringToHGlobalAnsi("Game");
        WndProc = WndFunc;
        tagWNDCLASSA wndClass = default;
        *(nint*)((nint)(&wndClass) + 8) = Marshal.GetFunctionPointerForDelegate(WndProc);
        *(nint*)((nint)(&wndClass) + 24) = (nint)hInstance;
        *(nint*)((nint)(&wndClass) + 64) = (nint)className;
        RegisterClassA(&wndClass);

        // 0xCF0000 is WS_OVERLAPPEDWINDOW; 0x80000000 is CW_USEDEFAULT for the position.
        HWND__* hWnd = CreateWindowExA(0, className, className, 0xCF0000, int.MinValue, int.MinValue, 640, 480, null, null, hInstance, null);
        ShowWindow(hWnd, nCmdShow);
        UpdateWindow(hWnd);
        if (InitD3D(hWnd) < 0)
        {
            return 1;
        }

        ListInit();
        ListUpInit();
        Ws_Init((void*)atoi(lpCmdLine));
        tagMSG msg;
        while (GetMessageA(&msg, null, 0, 0) != 0)
        {
            TranslateMessage(&msg);
            DispatchMessageA(&msg);
        }

        DataAllFree();
        return (int)*(nint*)((nint)(&msg) + 16);
    }

    /// <summary>
    /// Creates the Direct3D device for a window into lpD3DDevice, through IDirect3D9::CreateDevice
    /// (vtable slot 16). A failure is shown in a message box and a negative value returned.
    /// </summary>
    public static unsafe int InitD3D(HWND__* hWnd)
    {
        // 32 is D3D_SDK_VERSION.
        IDirect3D9* d3d = Direct3DCreate9(32);
        if (d3d == null)
        {
            MessageBoxA(hWnd, (sbyte*)Marshal.StringToHGlobalAnsi("Direct3DCreate9 failed"), (sbyte*)Marshal.StringToHGlobalAnsi("InitD3D"), 0);
            return -1;
        }

        // D3DPRESENT_PARAMETERS: SwapEffect at 24 is 1 (discard), the device window at 32, Windowed
        // at 40 is TRUE, and the back buffer format stays 0 (the desktop's).
        byte* presentParameters = stackalloc byte[64];
        memset(presentParameters, 0, 64);
        *(int*)(presentParameters + 24) = 1;
        *(nint*)(presentParameters + 32) = (nint)hWnd;
        *(int*)(presentParameters + 40) = 1;
        var createDevice = (delegate* unmanaged[Stdcall]<IDirect3D9*, uint, int, HWND__*, uint, void*, IDirect3DDevice9**, int>)*(nint*)(*(nint*)d3d + 16 * sizeof(nint));
        IDirect3DDevice9* device;

        // Adapter 0, device type 1 (HAL), behaviour 0x20 (software vertex processing).
        int result = createDevice(d3d, 0, 1, hWnd, 32, presentParameters, &device);
        if (result < 0)
        {
            MessageBoxA(hWnd, (sbyte*)Marshal.StringToHGlobalAnsi("CreateDevice failed"), (sbyte*)Marshal.StringToHGlobalAnsi("InitD3D"), 0);
            return result;
        }

        lpD3DDevice = device;
        return 0;
    }

    /// <summary>
    /// Starts Winsock and binds a UDP socket to the game's port on all addresses.
    /// </summary>
    public static void Ws_Udp()
    {
        // 2 is SOCK_DGRAM.
        OpenSocket(2);
    }

    /// <summary>
    /// Starts Winsock and binds a TCP socket to the game's port on all addresses, listening there.
    /// </summary>
    public static unsafe void Ws_Tcp()
    {
        // 1 is SOCK_STREAM.
        if (OpenSocket(1) && listen(Sock, 5) != 0)
        {
            ErrorProc(Sock, (sbyte*)Marshal.StringToHGlobalAnsi("listen"));
        }
    }

    /// <summary>
    /// Starts Winsock, opens the game's socket of the given type and binds it to the game's port on
    /// all addresses (sockaddr_in: family at 0, port at 2, address at 4). A failure is reported by
    /// ErrorProc and gives false.
    /// </summary>
    private static unsafe bool OpenSocket(int type)
    {
        WSAData wsaData;
        WSAStartup(514, &wsaData);

        // 2 is AF_INET.
        Sock = socket(2, type, 0);
        if (Sock == uint.MaxValue)
        {
            ErrorProc(Sock, (sbyte*)Marshal.StringToHGlobalAnsi("socket"));
            return false;
        }

        sockaddr address = default;
        *(short*)&address = 2;
        *(ushort*)((nint)(&address) + 2) = htons(PORT);
        *(uint*)((nint)(&address) + 4) = htonl(0);
        if (bind(Sock, &address, sizeof(sockaddr)) != 0)
        {
            ErrorProc(Sock, (sbyte*)Marshal.StringToHGlobalAnsi("bind"));
            return false;
        }

        return true;
    }
}
