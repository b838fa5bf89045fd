/*
 * Runs the built program as a separate mono process and drives it by keys on standard input, and
 * also calls the module's network and Direct3D setup directly in this process. Each network test
 * closes or releases the game's port before it ends, so the next test can bind it.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The program as a whole: its start, window procedure, error report, network and textures. These
/// bind the game's port, so they stay in one class and do not run in parallel.
/// </summary>
public unsafe class ProgramTests
{
    /// <summary>
    /// The argument becomes args[0], which Main passes to WinMain as the command line that picks
    /// UDP or TCP. Standard error is redirected so ErrorProc's report can be read.
    /// </summary>
    private static Process Start(string argument = "")
    {
        var start = new ProcessStartInfo("mono", $"\"{typeof(Module).Assembly.Location}\" {argument}")
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardError = true,
        };
        return Process.Start(start);
    }

    private static int Finish(Process game)
    {
        // The 20-second limit turns a hung message loop into a failure instead of a blocked test
        // run.
        Assert.True(game.WaitForExit(20000), "the program did not end");
        return game.ExitCode;
    }

    [Fact]
    public void OtherKeysKeepTheLoopGoingAndEscapeEndsIt()
    {
        using (var game = Start())
        {
            game.StandardInput.Write('a');
            game.StandardInput.Flush();
            // Staying alive for 1.5 s after 'a' is taken as proof that other keys keep the loop
            // running; Esc must then end it with exit code 0.
            Assert.False(game.WaitForExit(1500), "a key other than Esc ended the program");
            game.StandardInput.Write('\x1b');
            game.StandardInput.Flush();
            Assert.Equal(0, Finish(game));
        }
    }

    [Fact]
    public void EndOfInputClosesTheWindowAndEndsTheProgram()
    {
        using (var game = Start())
        {
            game.StandardInput.Close();
            Assert.Equal(0, Finish(game));
        }
    }

    [Fact]
    public void AFailedBindIsReportedByItsNameAndTheGameGoesOn()
    {
        // Holding the UDP port first makes the game's bind fail, since no argument means UDP.
        using (var holder = new UdpClient(new IPEndPoint(IPAddress.Any, Module.PORT)))
        using (var game = Start())
        {
            game.StandardInput.Write('\x1b');
            game.StandardInput.Flush();
            // ReadToEnd returns only once the process closes standard error, so it comes after Esc
            // and holds the whole report.
            var error = game.StandardError.ReadToEnd();
            Assert.Equal(0, Finish(game));
            Assert.Contains("bind", error);
        }
    }

    [Fact]
    public void UdpReceivesOnTheGamePort()
    {
        // A null value is 0, so this opens the UDP socket; recvfrom should return the 3 bytes
        // sent.
        Module.Ws_Init(null);
        try
        {
            using (var client = new UdpClient())
            {
                client.Send(new byte[] { 1, 2, 3 }, 3, new IPEndPoint(IPAddress.Loopback, Module.PORT));
            }

            var buffer = stackalloc sbyte[16];
            Assert.Equal(3, Module.recvfrom(Module.Sock, buffer, 16, 0, null, null));
            Assert.Equal(3, buffer[2]);
        }
        finally
        {
            Module.closesocket(Module.Sock);
        }
    }

    [Fact]
    public void TcpListensOnTheGamePortAndOtherValuesOpenNothing()
    {
        // The value 1 opens a listening TCP socket that a client can connect to.
        Module.Ws_Init((void*)1);
        try
        {
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, Module.PORT);
                Assert.True(client.Connected);
            }
        }
        finally
        {
            Module.closesocket(Module.Sock);
        }

        // A marker value in Sock shows that 2 opens no socket, and binding both TCP and UDP
        // afterwards shows the port stayed free.
        Module.Sock = 12345;
        Module.Ws_Init((void*)2);
        Assert.Equal(12345U, Module.Sock);
        var listener = new TcpListener(IPAddress.Any, Module.PORT);
        listener.Start();
        listener.Stop();
        new UdpClient(new IPEndPoint(IPAddress.Any, Module.PORT)).Close();
    }

    [Fact]
    public void LoadTextGivesATextureForAnExistingFileOnly()
    {
        // The device is created first, without a window; the assembly file itself then stands in
        // for an existing file, while the missing file gives a negative result and leaves the
        // texture null.
        Assert.Equal(0, Module.InitD3D(null));
        IDirect3DTexture9* texture = null;
        Assert.Equal(0, Module.LoadText(&texture, (sbyte*)Marshal.StringToHGlobalAnsi(typeof(Module).Assembly.Location), 0, 0, 0));
        Assert.True(texture != null);

        texture = null;
        Assert.True(Module.LoadText(&texture, (sbyte*)Marshal.StringToHGlobalAnsi(Path.Combine(Path.GetTempPath(), "no such texture.bmp")), 0, 0, 0) < 0);
        Assert.True(texture == null);
    }
}
