using System;

/// <summary>
/// What a console session is; HistoryEntry keeps the one that created it.
/// </summary>
internal abstract class ConsoleContext
{
}

internal sealed class OutputReceivedEventArgs : EventArgs
{
    internal OutputReceivedEventArgs(string text)
    {
        Text = text;
    }

    internal string Text { get; private set; }
}

/// <summary>
/// Where a session's output goes. Each write returns the end of the output, where the user's input
/// starts. OutputReceived tells the session that the output has ended.
/// </summary>
internal abstract class ConsoleOutput : IDisposable
{
    private EventHandler<OutputReceivedEventArgs> outputReceived;

    internal void AddOutputReceived(EventHandler<OutputReceivedEventArgs> handler)
    {
        outputReceived += handler;
    }

    internal void OnOutputReceived(string text)
    {
        var handler = outputReceived;
        if (handler != null) handler(this, new OutputReceivedEventArgs(text));
    }

    /// <summary>
    /// Writes output as it comes from the process. A writer on another thread passes written, which
    /// gets the new end in the same step as the append, before the box handles another key.
    /// </summary>
    internal abstract int Write(string text, Action<int> written = null);

    internal int WriteLine(string text)
    {
        return Write(text + Environment.NewLine);
    }

    internal int WriteTextAndTrimTrailingWhitespace(string text)
    {
        return Write(text.TrimEnd() + Environment.NewLine);
    }

    public virtual void Dispose()
    {
        outputReceived = null;
    }
}

/// <summary>
/// Writes into a ConsoleTextBox on the box's own thread, through AppendContent so links show.
/// Once disposed it writes nothing, so output still on its way from a replaced process is dropped.
/// </summary>
internal sealed class TextBoxOutput : ConsoleOutput
{
    private readonly ConsoleTextBox textBox;
    private bool disposed;

    internal TextBoxOutput(ConsoleTextBox textBox)
    {
        this.textBox = textBox;
    }

    internal override int Write(string text, Action<int> written = null)
    {
        Func<int> append = () =>
        {
            if (!disposed)
            {
                textBox.AppendContent(text);
                if (written != null) written(textBox.TextLength);
            }
            return textBox.TextLength;
        };
        return textBox.InvokeRequired ? (int)textBox.Invoke(append) : append();
    }

    public override void Dispose()
    {
        disposed = true;
        base.Dispose();
    }
}
