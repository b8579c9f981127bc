/*
 * Holds an exit code and a message for a process-exit event; ToString shows only the message.
 */
using System;

internal sealed class ProcessExitedEventArgs : EventArgs
{
    private string message;
    private int exitCode;

    internal string GetMessage()
    {
        return message;
    }
    internal int GetExitCode()
    {
        return exitCode;
    }
    internal ProcessExitedEventArgs(int exitCode, string message)
    {
        this.exitCode = exitCode;
        this.message = message;
    }

    public override string ToString()
    {
        return "ProcessExitedEventArgs: " + GetMessage();
    }
}
