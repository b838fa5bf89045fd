/*
 * Declares P/Invoke bindings to the Win32 window and message API, Direct3D 9 and D3DX, DirectInput
 * 8, COM, the winmm timer, the C runtime and Winsock, plus small helpers that read and write
 * native structs by byte offset. The vector and matrix helpers treat a 3D vector as floats at
 * offsets 0, 4 and 8 and a matrix as sixteen row-major floats. The Init overloads without values
 * only return their pointer and write nothing. Two doubly linked lists with sentinel nodes live in
 * the shared HeadData, TailData, NextData and X-prefixed fields; ListInit must run before
 * ListUpInit, and DataAllFree releases the nodes. The remaining helpers handle window messages,
 * keep a fixed-capacity socket set, report Winsock errors, and pick a UDP or TCP setup in Ws_Init.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module
{
    /// <summary>
    /// Each DllImport binds to the export name exactly as written, so the A suffix selects the ANSI
    /// variants and every sbyte* string must be null-terminated single-byte text. Results come back
    /// as raw integers rather than exceptions, so callers must test them, for example a negative
    /// HRESULT from D3DX.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

    /// <summary>
    /// ErrorProc uses this with the system-message flag to turn an error code into text in a
    /// caller-supplied buffer.
    /// </summary>
    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint FormatMessageA(uint p0, void* p1, uint p2, uint p3, sbyte* p4, uint p5, sbyte** p6);

    /// <summary>
    /// The value is per thread and later failing calls overwrite it, so it must be read right after
    /// the failure; ErrorProc reads it as an argument, before FormatMessageA runs.
    /// </summary>
    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetModuleHandleA(sbyte* p0);

    /// <summary>
    /// The created interface pointer comes back through the void** argument. The result is an
    /// HRESULT.
    /// </summary>
    [DllImport("DINPUT8.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DirectInput8Create(HINSTANCE__* p0, uint p1, _GUID* p2, void** p3, IUnknown* p4);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* memset(void* p0, int p1, uint p2);

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, ushort* p4, int p5);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcat(sbyte* p0, sbyte* p1);

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetCurrentDirectoryA(uint p0, sbyte* p1);

    /// <summary>
    /// COM must already be initialized on the calling thread with CoInitialize, and each successful
    /// CoInitialize should be balanced by CoUninitialize.
    /// </summary>
    [DllImport("ole32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);

    [DllImport("ole32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void CoUninitialize();

    /// <summary>
    /// Loads a texture at the file's own size with library defaults; LoadText uses the Ex form
    /// below when size or color key matter.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXCreateTextureFromFileA(IDirect3DDevice9* p0, sbyte* p1, IDirect3DTexture9** p2);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// The three buffer outputs receive adjacency, materials and effect instances. The uint* output
    /// receives the material count, which bounds how many entries the materials buffer holds.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXLoadMeshFromXA(sbyte* p0, uint p1, IDirect3DDevice9* p2, ID3DXBuffer** p3, ID3DXBuffer** p4, ID3DXBuffer** p5, uint* p6, ID3DXMesh** p7);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXCreateTextureFromFileExA(IDirect3DDevice9* p0, sbyte* p1, uint p2, uint p3, uint p4, uint p5, int p6, int p7, uint p8, uint p9, uint p10, _D3DXIMAGE_INFO* p11, tagPALETTEENTRY* p12, IDirect3DTexture9** p13);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Casts a ray given by an origin and a direction against the mesh in the mesh's own space. It
    /// reports a hit flag, the face index, barycentric coordinates, the distance, and optionally a
    /// buffer of all hits with their count.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXIntersect(ID3DXBaseMesh* p0, D3DXVECTOR3* p1, D3DXVECTOR3* p2, int* p3, uint* p4, float* p5, float* p6, float* p7, ID3DXBuffer** p8, uint* p9);

    /// <summary>
    /// Applies the full matrix including translation and divides by the resulting w, so it suits
    /// positions; the normal form below ignores translation and suits directions.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXVECTOR3* D3DXVec3TransformCoord(D3DXVECTOR3* p0, D3DXVECTOR3* p1, D3DXMATRIX* p2);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXVECTOR3* D3DXVec3TransformNormal(D3DXVECTOR3* p0, D3DXVECTOR3* p1, D3DXMATRIX* p2);

    /// <summary>
    /// The determinant output may be null. When the matrix cannot be inverted the call returns
    /// null, so the returned pointer must be checked before the output is used.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixInverse(D3DXMATRIX* p0, float* p1, D3DXMATRIX* p2);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXVECTOR3* D3DXVec3Normalize(D3DXVECTOR3* p0, D3DXVECTOR3* p1);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern double sqrt(double p0);

    /// <summary>
    /// The list helpers below allocate nodes with this and release them with free; memory from here
    /// must not be released through delete.
    /// </summary>
    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint p0);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixTranslation(D3DXMATRIX* p0, float p1, float p2, float p3);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXCreateSprite(IDirect3DDevice9* p0, ID3DXSprite** p1);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int D3DXCreateFontA(IDirect3DDevice9* p0, int p1, uint p2, uint p3, uint p4, int p5, uint p6, uint p7, uint p8, uint p9, sbyte* p10, ID3DXFont** p11);

    /// <summary>
    /// Must be called with the same period value that was passed to timeBeginPeriod, once for each
    /// successful begin call.
    /// </summary>
    [DllImport("winmm.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint timeEndPeriod(uint p0);

    /// <summary>
    /// Takes the vertical field of view in radians, the width-to-height aspect ratio, and the near
    /// and far plane distances; the near plane must be greater than zero.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixPerspectiveFovLH(D3DXMATRIX* p0, float p1, float p2, float p3, float p4);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int rand();

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixScaling(D3DXMATRIX* p0, float p1, float p2, float p3);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* p0, D3DXMATRIX* p1, D3DXMATRIX* p2);

    /// <summary>
    /// The high bit of the result, which makes the short negative, means the key is held at the
    /// moment of the call.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern short GetAsyncKeyState(int p0);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixRotationX(D3DXMATRIX* p0, float p1);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixRotationY(D3DXMATRIX* p0, float p1);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixRotationZ(D3DXMATRIX* p0, float p1);

    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixRotationAxis(D3DXMATRIX* p0, D3DXVECTOR3* p1, float p2);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern double acos(double p0);

    /// <summary>
    /// Returns milliseconds in a uint that wraps around; differences taken by unsigned subtraction
    /// stay correct across the wrap.
    /// </summary>
    [DllImport("winmm.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint timeGetTime();

    /// <summary>
    /// WndFunc sends every message it does not handle itself here, so Windows applies its default
    /// behavior.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DefWindowProcA(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void PostQuitMessage(int p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DispatchMessageA(tagMSG* p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int TranslateMessage(tagMSG* p0);

    /// <summary>
    /// Blocks until a message arrives and returns 0 on WM_QUIT. PeekMessageA below returns at once,
    /// and its last flag decides whether the message is removed from the queue.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int GetMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PeekMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);

    /// <summary>
    /// Raises the resolution of the system timer used by timeGetTime and Sleep until the matching
    /// timeEndPeriod call.
    /// </summary>
    [DllImport("winmm.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint timeBeginPeriod(uint p0);

    [DllImport("d3d9.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IDirect3D9* Direct3DCreate9(uint p0);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CoInitialize(void* p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetWindowPos(HWND__* p0, HWND__* p1, int p2, int p3, int p4, int p5, uint p6);

    /// <summary>
    /// Grows the client rectangle in place to the outer window size for the given style and menu
    /// flag, so a window created with that size gets the requested drawing area.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AdjustWindowRect(tagRECT* p0, uint p1, int p2);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int ShowCursor(int p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* SetFocus(HWND__* p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UpdateWindow(HWND__* p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ShowWindow(HWND__* p0, int p1);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HWND__* CreateWindowExA(uint p0, sbyte* p1, sbyte* p2, uint p3, int p4, int p5, int p6, int p7, HWND__* p8, HMENU__* p9, HINSTANCE__* p10, void* p11);

    /// <summary>
    /// Returns a class atom, or 0 when registration fails.
    /// </summary>
    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort RegisterClassA(tagWNDCLASSA* p0);

    [DllImport("gdi32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* GetStockObject(int p0);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HICON__* LoadCursorA(HINSTANCE__* p0, sbyte* p1);

    [DllImport("user32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe HICON__* LoadIconA(HINSTANCE__* p0, sbyte* p1);

    /// <summary>
    /// Builds a left-handed view matrix from the eye position, the look-at point and the up vector;
    /// up must not be parallel to the viewing direction.
    /// </summary>
    [DllImport("d3dx9_37.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* p0, D3DXVECTOR3* p1, D3DXVECTOR3* p2, D3DXVECTOR3* p3);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern double sin(double p0);

    /// <summary>
    /// Returns 0 for text that does not start with a number, so 0 cannot tell failure apart from a
    /// real zero.
    /// </summary>
    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int atoi(sbyte* p0);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcpy(sbyte* p0, sbyte* p1);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int fclose(_iobuf* p0);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strncmp(sbyte* p0, sbyte* p1, uint p2);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

    /// <summary>
    /// Sockets are passed as uint handles, the same type that socket() and accept() return.
    /// </summary>
    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int recvfrom(uint p0, sbyte* p1, int p2, int p3, sockaddr* p4, int* p5);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int sendto(uint p0, sbyte* p1, int p2, int p3, sockaddr* p4, int p5);

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetSystemTime(_SYSTEMTIME* p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint inet_addr(sbyte* p0);

    /// <summary>
    /// The returned text lives in a buffer owned by Winsock that the next call on the same thread
    /// overwrites, so it must be copied if it is kept.
    /// </summary>
    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* inet_ntoa(in_addr p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe hostent* gethostbyname(sbyte* p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int gethostname(sbyte* p0, int p1);

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void GetLocalTime(_SYSTEMTIME* p0);

    [DllImport("kernel32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void exit(int p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int WSACleanup();

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int closesocket(uint p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int shutdown(uint p0, int p1);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int send(uint p0, sbyte* p1, int p2, int p3);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int connect(uint p0, sockaddr* p1, int p2);

    /// <summary>
    /// Converts a 16-bit value from host byte order to network byte order, as port fields in socket
    /// addresses require; htonl does the same for 32-bit values.
    /// </summary>
    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort htons(ushort p0);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint socket(int p0, int p1, int p2);

    /// <summary>
    /// Every successful WSAStartup needs a matching WSACleanup; ErrorProc makes that call after a
    /// failure.
    /// </summary>
    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WSAStartup(ushort p0, WSAData* p1);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int recv(uint p0, sbyte* p1, int p2, int p3);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint accept(uint p0, sockaddr* p1, int* p2);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __WSAFDIsSet(uint p0, fd_set* p1);

    /// <summary>
    /// On Windows the first argument is ignored, and each set is rewritten in place to hold only
    /// the ready sockets.
    /// </summary>
    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int select(int p0, fd_set* p1, fd_set* p2, fd_set* p3, timeval* p4);

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int getch();

    [DllImport("msvcrt.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int kbhit();

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int listen(uint p0, int p1);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int bind(uint p0, sockaddr* p1, int p2);

    [DllImport("WS2_32.dll", ExactSpelling = true)]
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint htonl(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint _WinMainCRTStartup();

    /// <summary>
    /// Copies the 16-bit half-float bit pattern as a ushort, with no conversion to float, and
    /// returns target so calls can be chained.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXFLOAT16* AssignFloat16(D3DXFLOAT16* target, D3DXFLOAT16* source)
    {
        *(ushort*)target = *(ushort*)source;
        return target;
    }

    /// <summary>
    /// Widens the argument to double for the C runtime sqrt and narrows the result; a negative
    /// input yields NaN.
    /// </summary>
    public static float sqrtf(float _X)
    {
        return (float)sqrt(_X);
    }

    /// <summary>
    /// Writes nothing, so the vector keeps whatever bytes its memory already held; set it with the
    /// x, y, z overload before reading it.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXVECTOR3* InitVector3(D3DXVECTOR3* vector)
    {
        return vector;
    }

    /// <summary>
    /// Leaves the matrix contents as they are; use D3DXMatrixIdentity or another builder to fill
    /// it.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXMATRIX* InitMatrix(D3DXMATRIX* matrix)
    {
        return matrix;
    }

    /// <summary>
    /// Stores the three components as consecutive floats at byte offsets 0, 4 and 8.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXVECTOR3* InitVector3(D3DXVECTOR3* vector, float x, float y, float z)
    {
        *(float*)vector = x;
        *(float*)((nint)vector + 4) = y;
        *(float*)((nint)vector + 8) = z;
        return vector;
    }

    /// <summary>
    /// The sum goes into the middle argument. Every operand is read while the call arguments are
    /// evaluated, before InitVector3 writes, so result may be the same pointer as left or right.
    /// Example: (1,2,3) + (4,5,6) gives (5,7,9).
    /// </summary>
    public static unsafe D3DXVECTOR3* AddVector3(D3DXVECTOR3* left, D3DXVECTOR3* result, D3DXVECTOR3* right)
    {
        InitVector3(result, *(float*)left + *(float*)right, *(float*)((nint)left + 4) + *(float*)((nint)right + 4), *(float*)((nint)left + 8) + *(float*)((nint)right + 8));
        return result;
    }

    /// <summary>
    /// Computes left minus right into result, and result may alias either operand. Example: (4,5,6)
    /// - (1,2,3) gives (3,3,3).
    /// </summary>
    public static unsafe D3DXVECTOR3* SubtractVector3(D3DXVECTOR3* left, D3DXVECTOR3* result, D3DXVECTOR3* right)
    {
        InitVector3(result, *(float*)left - *(float*)right, *(float*)((nint)left + 4) - *(float*)((nint)right + 4), *(float*)((nint)left + 8) - *(float*)((nint)right + 8));
        return result;
    }

    /// <summary>
    /// Multiplies by the reciprocal instead of dividing three times. Example: divisor 4 gives 0.25,
    /// so (2,4,8) becomes (0.5,1,2). A divisor of 0 makes the reciprocal infinite, so nonzero
    /// components become infinite and zero components become NaN.
    /// </summary>
    public static unsafe D3DXVECTOR3* DivideVector3(D3DXVECTOR3* vector, D3DXVECTOR3* result, float divisor)
    {
        float inverse = 1.0f / divisor;
        InitVector3(result, *(float*)vector * inverse, *(float*)((nint)vector + 4) * inverse, *(float*)((nint)vector + 8) * inverse);
        return result;
    }

    /// <summary>
    /// The square root of the sum of squared components; (3,4,0) gives sqrt(9+16+0) = 5.
    /// </summary>
    public static unsafe float D3DXVec3Length(D3DXVECTOR3* pV)
    {
        return sqrtf(*(float*)pV * *(float*)pV + *(float*)((nint)pV + 4) * *(float*)((nint)pV + 4) + *(float*)((nint)pV + 8) * *(float*)((nint)pV + 8));
    }

    /// <summary>
    /// Loads a texture with optional fixed size. A width or height of 0 becomes -1, which as a uint
    /// is 0xFFFFFFFF, the D3DX default, so the size is taken from the file. Returns the D3DX result:
    /// 0 on success, negative when the file is missing or can't be loaded.
    /// </summary>
    public static unsafe int LoadText(IDirect3DTexture9** lpTex, sbyte* fname, int W, int H, uint Color)
    {
        // Only an exact 0 is replaced; any other value, including a negative one, is passed
        // through as the requested size.
        if (W == 0)
        {
            W = -1;
        }

        if (H == 0)
        {
            H = -1;
        }

        // Renders through the shared lpD3DDevice, which must exist before this call. The 1 after
        // the size requests a single mip level. Color fills the color-key slot, whose matching
        // pixels D3DX replaces with transparent black. The two nulls ask for no image information
        // and no palette.
        return D3DXCreateTextureFromFileExA(lpD3DDevice, fname, (uint)W, (uint)H, 1, 0, 0, 1, 1, uint.MaxValue, Color, null, null, lpTex);
    }

    /// <summary>
    /// An input outside -1 to 1 yields NaN. Clamp a dot product of unit vectors first, since
    /// rounding can push it just past 1.
    /// </summary>
    public static float acosf(float _X)
    {
        return (float)acos(_X);
    }

    public static float sinf(float _X)
    {
        // The explicit cast to double is what selects the extern sin(double). Without it the float
        // overload below would be chosen, which calls sinf again and recurses without end.
        return (float)sin((double)_X);
    }

    /// <summary>
    /// A float argument picks this overload over the extern sin(double), so float callers get a
    /// float result through sinf.
    /// </summary>
    public static float sin(float _X)
    {
        return sinf(_X);
    }

    /// <summary>
    /// Writes nothing, so the two floats keep their previous contents.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXVECTOR2* InitVector2(D3DXVECTOR2* vector)
    {
        return vector;
    }

    /// <summary>
    /// Stores x at byte offset 0 and y at byte offset 4.
    /// </summary>
    [SpecialName]
    public static unsafe D3DXVECTOR2* InitVector2(D3DXVECTOR2* vector, float x, float y)
    {
        *(float*)vector = x;
        *(float*)((nint)vector + 4) = y;
        return vector;
    }

    /// <summary>
    /// The sum of the products of matching components; (1,2,3)·(4,5,6) gives 4 + 10 + 18 = 32.
    /// </summary>
    public static unsafe float D3DXVec3Dot(D3DXVECTOR3* pV1, D3DXVECTOR3* pV2)
    {
        return *(float*)pV1 * *(float*)pV2 + *(float*)((nint)pV1 + 4) * *(float*)((nint)pV2 + 4) + *(float*)((nint)pV1 + 8) * *(float*)((nint)pV2 + 8);
    }

    /// <summary>
    /// Writes all sixteen floats, so earlier contents do not matter. The diagonal elements 0, 5, 10
    /// and 15 sit at byte offsets 0, 20, 40 and 60 and are set to 1; the other twelve are set to 0.
    /// </summary>
    public static unsafe D3DXMATRIX* D3DXMatrixIdentity(D3DXMATRIX* pOut)
    {
        *(float*)((nint)pOut + 56) = 0;
        *(float*)((nint)pOut + 52) = 0;
        *(float*)((nint)pOut + 48) = 0;
        *(float*)((nint)pOut + 44) = 0;
        *(float*)((nint)pOut + 36) = 0;
        *(float*)((nint)pOut + 32) = 0;
        *(float*)((nint)pOut + 28) = 0;
        *(float*)((nint)pOut + 24) = 0;
        *(float*)((nint)pOut + 16) = 0;
        *(float*)((nint)pOut + 12) = 0;
        *(float*)((nint)pOut + 8) = 0;
        *(float*)((nint)pOut + 4) = 0;
        *(float*)((nint)pOut + 60) = 1;
        *(float*)((nint)pOut + 40) = 1;
        *(float*)((nint)pOut + 20) = 1;
        *(float*)pOut = 1;
        return pOut;
    }

    /// <summary>
    /// The offsets follow the layout: a 12-byte vector at 0, a 64-byte matrix at 12, and a second
    /// matrix at 76 (12 + 64). Each Init call here writes nothing, so the CHARA keeps its prior
    /// bytes.
    /// </summary>
    [SpecialName]
    public static unsafe CHARA* InitChara(CHARA* chara)
    {
        InitVector3((D3DXVECTOR3*)chara);
        InitMatrix((D3DXMATRIX*)((nint)chara + 12));
        InitMatrix((D3DXMATRIX*)((nint)chara + 76));
        return chara;
    }

    /// <summary>
    /// The matrix sits at offset 0 of WATER and is left unchanged.
    /// </summary>
    [SpecialName]
    public static unsafe WATER* InitWater(WATER* water)
    {
        InitMatrix((D3DXMATRIX*)water);
        return water;
    }

    /// <summary>
    /// The CHARA part starts 20 bytes into NET_DATA; the first 20 bytes are not touched.
    /// </summary>
    [SpecialName]
    public static unsafe NET_DATA* InitNetData(NET_DATA* netData)
    {
        InitChara((CHARA*)((nint)netData + 20));
        return netData;
    }

    /// <summary>
    /// Four 8-byte 2D vectors sit back to back at offsets 0, 8, 16 and 24, and none of them is
    /// written.
    /// </summary>
    [SpecialName]
    public static unsafe CHARA_SIZE* InitCharaSize(CHARA_SIZE* charaSize)
    {
        InitVector2((D3DXVECTOR2*)charaSize);
        InitVector2((D3DXVECTOR2*)((nint)charaSize + 8));
        InitVector2((D3DXVECTOR2*)((nint)charaSize + 16));
        InitVector2((D3DXVECTOR2*)((nint)charaSize + 24));
        return charaSize;
    }

    /// <summary>
    /// The 2D vector starts at offset 16, not 12, so bytes 12 to 15 hold another field that this
    /// leaves alone.
    /// </summary>
    [SpecialName]
    public static unsafe TLVERTEX* InitTlVertex(TLVERTEX* vertex)
    {
        InitVector3((D3DXVECTOR3*)vertex);
        InitVector2((D3DXVECTOR2*)((nint)vertex + 16));
        return vertex;
    }

    /// <summary>
    /// Window procedure. Message 2 is WM_DESTROY and 256 is WM_KEYDOWN; both post a quit request
    /// with exit code 0, the key case only for virtual key 27 (Escape).
    /// </summary>
    public static unsafe int WndFunc(HWND__* hwnd, uint msg, uint wParam, int lParam)
    {
        int result;
        switch (msg)
        {
            case 2:
                PostQuitMessage(0);
                result = 0;
                break;
            case 256:
                if (wParam == 27)
                {
                    PostQuitMessage(0);
                }

                // Every key-down is reported as handled, including keys other than Escape, so none
                // of them reaches DefWindowProcA.
                result = 0;
                break;
            default:
                result = DefWindowProcA(hwnd, msg, wParam, lParam);
                break;
        }

        return result;
    }

    /// <summary>
    /// The 2D vector at offset 0 is left unchanged; the rest of OBJECT2D is not touched either.
    /// </summary>
    [SpecialName]
    public static unsafe OBJECT2D* InitObject2D(OBJECT2D* object2D)
    {
        InitVector2((D3DXVECTOR2*)object2D);
        return object2D;
    }

    /// <summary>
    /// Allocates the head and tail sentinels and a cursor node for each list, 24 bytes per Data
    /// node and 268 per XData node. The memory is not initialized, so ListUpInit must run before
    /// any traversal.
    /// </summary>
    public static unsafe void ListInit()
    {
        HeadData = (Data*)malloc(24U);
        TailData = (Data*)malloc(24U);
        NextData = (Data*)malloc(24U);
        XHeadData = (XData*)malloc(268U);
        XTailData = (XData*)malloc(268U);
        XNextData = (XData*)malloc(268U);
    }

    /// <summary>
    /// Each node keeps its previous link as an int at offset 0 and its next link at offset 4. This
    /// joins head to tail in both lists, with a 0 previous link on the head and a 0 next link on
    /// the tail, which ends DataAllFree's walk. The tail payload gets the fixed values -999, -999,
    /// -999 and 0, and the X tail's first payload int gets 101.
    /// </summary>
    public static unsafe void ListUpInit()
    {
        *(int*)((nint)HeadData + 4) = (int)TailData;
        *(int*)HeadData = 0;
        *(int*)((nint)TailData + 4) = 0;
        *(int*)TailData = (int)HeadData;
        *(int*)((nint)TailData + 8) = -999;
        *(int*)((nint)TailData + 12) = -999;
        *(int*)((nint)TailData + 16) = -999;
        *(int*)((nint)TailData + 20) = 0;
        *(int*)((nint)XHeadData + 4) = (int)XTailData;
        *(int*)XHeadData = 0;
        *(int*)((nint)XTailData + 4) = 0;
        *(int*)XTailData = (int)XHeadData;
        *(int*)((nint)XTailData + 8) = 101;
    }

    /// <summary>
    /// Frees every node of both lists, starting at the head. The loop stops on the node whose next
    /// link is zero and does not free that node itself; the free after each loop releases the node
    /// held in the loop variable. After ListUpInit that is the tail, since the head's next is the
    /// tail. If a loop never runs, the free after it releases the head, which the loop variable
    /// starts on.
    /// </summary>
    public static unsafe void DataAllFree()
    {
        // After this runs, HeadData, TailData and the cursors all refer to released memory, so
        // ListInit must allocate fresh nodes before ListUpInit is called again.
        Data* nextNode = HeadData;
        XData* nextXNode = XHeadData;
        // NextData serves as the walking cursor, so its earlier value is replaced here.
        NextData = HeadData;
        while (*(int*)((nint)NextData + 4) != 0)
        {
            nextNode = (Data*)*(int*)((nint)NextData + 4);
            free(NextData);
            NextData = null;
            NextData = nextNode;
        }

        free(nextNode);
        nextNode = null;
        XNextData = XHeadData;
        while (*(int*)((nint)XNextData + 4) != 0)
        {
            nextXNode = (XData*)*(int*)((nint)XNextData + 4);
            free(XNextData);
            XNextData = null;
            XNextData = nextXNode;
        }

        free(nextXNode);
        nextNode = null;
    }

    /// <summary>
    /// Shows the system's text for the last error in a message box captioned with the failed call's
    /// name, then closes the socket and shuts Winsock down.
    /// </summary>
    public static unsafe void ErrorProc(uint sock, sbyte* api_name)
    {
        // A 256-byte stack buffer that FormatMessageA fills with at most 256 characters including
        // the terminator.
        sbyte* message = stackalloc sbyte[256];

        // 0x1000 is FORMAT_MESSAGE_FROM_SYSTEM.
        FormatMessageA(4096U, null, GetLastError(), 0, message, 256U, null);
        // No owner window and style 0 give a plain box with an OK button that blocks until the
        // user closes it.
        MessageBoxA(null, message, api_name, 0);
        // The socket handle is invalid once this returns, and Winsock must be started again with
        // WSAStartup before any further socket call.
        closesocket(sock);
        WSACleanup();
    }

    /// <summary>
    /// Removes the first entry equal to fd from a set laid out as an int count at offset 0 followed
    /// by 4-byte entries from offset 4. If fd is absent, nothing changes. Example: entries [5,7,9]
    /// with fd 7 match at index 1, 9 moves down, and the count drops to 2, leaving [5,9].
    /// </summary>
    public static unsafe void MY_FD_CLR(uint fd, my_fd_set* set)
    {
        for (uint index = 0; index < (uint)*(int*)set; index++)
        {
            if (*(int*)((nint)set + 4 + (int)(index * 4)) != (int)fd)
            {
                continue;
            }

            // Moves each later entry down by one slot, reusing the same index, so the order of the
            // remaining entries is kept.
            while (index < (uint)(*(int*)set - 1))
            {
                *(int*)((nint)set + 4 + (int)(index * 4)) = *(int*)((nint)set + 4 + (int)((index + 1) * 4));
                index++;
            }

            *(int*)set -= 1;
            // Stops after the first match, so a socket stored twice keeps its other copy.
            break;
        }
    }

    /// <summary>
    /// Appends fd at slot count. Example: with count 2 it writes at byte 4 + 2*4 = 12 and the count
    /// becomes 3. There is no duplicate check, and when 64 entries are already held the socket is
    /// not added.
    /// </summary>
    public static unsafe void MY_FD_SET(uint fd, my_fd_set* set)
    {
        if ((uint)*(int*)set < 64U)
        {
            *(uint*)((nint)set + 4 + *(int*)set * 4) = fd;
            *(int*)set += 1;
        }
    }

    /// <summary>
    /// Only the count is reset; old entries stay in memory past the count and are ignored.
    /// </summary>
    public static unsafe void MY_FD_ZERO(my_fd_set* set)
    {
        *(int*)set = 0;
    }

    /// <summary>
    /// The pointer argument is used as a number and never dereferenced. Null selects Ws_Udp, the
    /// value 1 selects Ws_Tcp, and any other value does nothing.
    /// </summary>
    public static unsafe void Ws_Init(void* pro)
    {
        if (pro == null)
        {
            Ws_Udp();
            return;
        }

        if ((nint)pro == 1)
        {
            Ws_Tcp();
        }
    }
}
