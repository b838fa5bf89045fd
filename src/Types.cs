using System.Runtime.InteropServices;

// Native types of the module, in the decompiler's style: no fields, only the size, read and written
// through byte offsets. Game types are sized from the offsets that Module uses; Win32 structures
// that the host reads or writes take the 64-bit host's layout (pointers are 8 bytes).

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct D3DXVECTOR2
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct D3DXVECTOR3
{
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct D3DXMATRIX
{
}

[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct D3DXFLOAT16
{
}

[StructLayout(LayoutKind.Sequential, Size = 140)]
internal struct CHARA
{
}

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct WATER
{
}

[StructLayout(LayoutKind.Sequential, Size = 160)]
internal struct NET_DATA
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct CHARA_SIZE
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct TLVERTEX
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct OBJECT2D
{
}

/// <summary>
/// Node of the data list: previous link at 0, next link at 4, then four ints.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct Data
{
}

/// <summary>
/// Node of the X file list: previous link at 0, next link at 4, an int at 8, then the file's data.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 268)]
internal struct XData
{
}

/// <summary>
/// An int count at 0, then 64 four-byte entries.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 260)]
internal struct my_fd_set
{
}

[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct tagWNDCLASSA
{
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct tagMSG
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct tagRECT
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct tagPALETTEENTRY
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _SYSTEMTIME
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct _D3DXIMAGE_INFO
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct sockaddr
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct in_addr
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct hostent
{
}

[StructLayout(LayoutKind.Sequential, Size = 408)]
internal struct WSAData
{
}

[StructLayout(LayoutKind.Sequential, Size = 520)]
internal struct fd_set
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct timeval
{
}

internal struct _iobuf
{
}

internal struct HWND__
{
}

internal struct HINSTANCE__
{
}

internal struct HMENU__
{
}

internal struct HICON__
{
}

internal struct IUnknown
{
}

internal struct IDirect3D9
{
}

internal struct IDirect3DDevice9
{
}

internal struct IDirect3DTexture9
{
}

internal struct ID3DXBuffer
{
}

internal struct ID3DXBaseMesh
{
}

internal struct ID3DXMesh
{
}

internal struct ID3DXSprite
{
}

internal struct ID3DXFont
{
}
