using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// Runs the console's shell process: starts it from a ShellProfile, sends it input lines and hands
/// its output on as it comes.
/// </summary>
internal sealed class ProcessHost
{
    private readonly SettingsStore settings;
    private Process process;
    private string runtimeName;

    /// <summary>
    /// Raised on a reader thread for each piece of output, with the process that wrote it as sender,
    /// and with the host as sender and the reason when a start fails.
    /// </summary>
    internal event EventHandler<OutputReceivedEventArgs> OutputData;

    /// <summary>
    /// Raised once the running process has ended and all its output was handed on.
    /// </summary>
    internal event EventHandler<ProcessExitedEventArgs> Exited;

    internal ProcessHost(SettingsStore settings)
    {
        this.settings = settings;
    }

    internal SettingsStore Settings
    {
        get { return this.settings; }
    }

    /// <summary>
    /// The name of the runtime last started.
    /// </summary>
    internal string GetRuntimeName()
    {
        return runtimeName;
    }

    /// <summary>
    /// Whether output from this sender is still to be shown: the host's own, or the running
    /// process's; output of a process that was replaced is not.
    /// </summary>
    internal bool IsCurrent(object sender)
    {
        return sender == this || sender == process;
    }

    /// <summary>
    /// Stops any running process, then starts the tool's profile with each $(Name) replaced by the
    /// setting of that name for the tool. False, with the reason written out, when it can't start.
    /// </summary>
    internal bool StartProcess(SettingsStore config, string toolName)
    {
        Stop();
        ShellProfile profile = ShellProfile.FindProfile(toolName);
        if (profile == null) return false;
        MatchEvaluator expand = m => config.GetValue<string>(m.Groups[1].Value, toolName) ?? string.Empty;
        string file = Regex.Replace(profile.GetExecutable(), @"\$\((\w+)\)", expand);
        runtimeName = Path.GetFileName(file);
        var info = new ProcessStartInfo(file, Regex.Replace(profile.GetArguments(), @"\$\((\w+)\)", expand))
        {
            UseShellExecute = false,
            CreateNoWindow = true,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        Process started;
        try
        {
            started = Process.Start(info);
        }
        catch (Exception e)
        {
            Raise(this, new OutputReceivedEventArgs(new RuntimeNameException(this, runtimeName + " could not be started.", e).Message + Environment.NewLine));
            return false;
        }
        process = started;
        var readers = new[] { Read(started, started.StandardOutput), Read(started, started.StandardError) };
        new Thread(() =>
        {
            foreach (var reader in readers) reader.Join();
            started.WaitForExit();
            if (Interlocked.CompareExchange(ref process, null, started) == started && Exited != null)
                Exited(this, new ProcessExitedEventArgs(started.ExitCode, runtimeName));
        }) { IsBackground = true }.Start();
        return true;
    }

    /// <summary>
    /// Sends a line to the running process; false when none runs. "%BREAK%" interrupts the
    /// process instead and gives false too, as no line was sent.
    /// </summary>
    internal bool WriteInput(string line)
    {
        Process running = process;
        if (running == null || line == null) return false;
        try
        {
            if (line == "%BREAK%")
            {
                Process.Start("kill", "-INT " + running.Id).WaitForExit();
                return false;
            }
            running.StandardInput.WriteLine(line);
            running.StandardInput.Flush();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    internal void Stop()
    {
        Process running = Interlocked.Exchange(ref process, null);
        try
        {
            if (running != null && !running.HasExited) running.Kill();
        }
        catch (Exception)
        {
        }
    }

    private Thread Read(Process owner, StreamReader reader)
    {
        var thread = new Thread(() =>
        {
            var buffer = new char[4096];
            int count;
            while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
            {
                Raise(owner, new OutputReceivedEventArgs(new string(buffer, 0, count)));
            }
        }) { IsBackground = true };
        thread.Start();
        return thread;
    }

    private void Raise(object sender, OutputReceivedEventArgs args)
    {
        if (OutputData != null) OutputData(sender, args);
    }
}
