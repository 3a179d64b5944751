/*
 * Starts a named server assembly with dotnet as a child process, passing the port as its argument
 * and giving it a fresh temporary working folder and extra environment variables. The constructor
 * blocks until the port accepts a TCP connection. Dispose kills the process if it is still running
 * and waits for it to exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>One of the server stand-ins, started as its own process on a port of this machine.</summary>
public sealed class Server : IDisposable
{
    readonly Process process;
    public readonly int Port;
    /// <summary>
    /// Each instance gets a new temporary folder as the child's working directory, so tests can
    /// place data files there.
    /// </summary>
    public readonly string Folder = Directory.CreateTempSubdirectory().FullName;

    public Server(string name, int port, IDictionary<string, string> settings)
    {
        Port = port;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, name + ".dll") + " " + port)
        {
            WorkingDirectory = Folder,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        foreach (KeyValuePair<string, string> setting in settings) start.Environment[setting.Key] = setting.Value;
        process = Process.Start(start);
        // Redirected output is drained with an empty handler so the child cannot stall writing to
        // a full pipe.
        process.OutputDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        // Polls for 100 tries at 100 ms each, roughly ten seconds, before giving up.
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", port)) return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        throw new InvalidOperationException(name + " did not start");
    }

    public void Dispose()
    {
        if (!process.HasExited) process.Kill();
        process.WaitForExit();
    }
}
