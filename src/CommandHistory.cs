using System;
using System.Collections.Generic;
using FendeZo.Lua.RuntimeService.Console;

namespace FendeZo.Lua.RuntimeService.Console
{
    internal enum CommandMove
    {
        None,
        Forward,
        Back,
        Stop,
        Backspace,
        Delete
    }
}

namespace FendeZo.Lua.RuntimeService.ToolWindows
{
    internal interface IToolWindowControl
    {
        bool ReadOnly { get; set; }
    }
}

/// <summary>
/// One command line: the session's input, or a command sent before.
/// </summary>
internal sealed class HistoryEntry
{
    private string text;
    private readonly ConsoleContext context;

    private HistoryEntry(string text, ConsoleContext context)
    {
        this.text = text;
        this.context = context;
    }

    internal static HistoryEntry Create(string text, ConsoleContext context)
    {
        return new HistoryEntry(text, context);
    }

    internal string CommandText
    {
        get { return text; }
    }

    /// <summary>
    /// The line as the user has it in the input area.
    /// </summary>
    internal string RequestedCommand
    {
        get { return text; }
        set { text = value; }
    }

    /// <summary>
    /// Empties the line for the next input.
    /// </summary>
    internal void SelectionReset()
    {
        text = string.Empty;
    }

    internal string GetCaption(int maxLength)
    {
        return Shorten(text, maxLength);
    }

    internal string GetToolTip(int maxLength)
    {
        return Shorten(text, maxLength);
    }

    private static string Shorten(string value, int maxLength)
    {
        return value.Length <= maxLength ? value : value.Substring(0, maxLength - 3) + "...";
    }
}

internal sealed class HistoryChangedEventArgs : EventArgs
{
    private readonly HistoryEntry entry;

    internal HistoryChangedEventArgs(HistoryEntry entry)
    {
        this.entry = entry;
    }

    internal HistoryEntry GetEntry()
    {
        return entry;
    }
}

/// <summary>
/// The commands sent, oldest first, and a cursor that Up and Down move over them. Past the newest
/// entry the cursor stands on an empty line.
/// </summary>
internal sealed class CommandHistory
{
    private readonly List<HistoryEntry> entries = new List<HistoryEntry>();
    private readonly HistoryEntry empty = HistoryEntry.Create(string.Empty, null);
    private EventHandler<HistoryChangedEventArgs> historyChanged;
    private int cursor;
    private HistoryEntry current;

    internal CommandHistory()
    {
        ResetCursor();
    }

    internal HistoryEntry CurrentCommand
    {
        get { return current; }
    }

    internal void AddHistoryChanged(EventHandler<HistoryChangedEventArgs> handler)
    {
        historyChanged += handler;
    }

    internal void RemoveHistoryChanged(EventHandler<HistoryChangedEventArgs> handler)
    {
        historyChanged -= handler;
    }

    /// <summary>
    /// Records a sent command; an empty line is not kept.
    /// </summary>
    internal void Add(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        var entry = HistoryEntry.Create(text, null);
        entries.Add(entry);
        ResetCursor();
        var handler = historyChanged;
        if (handler != null) handler(this, new HistoryChangedEventArgs(entry));
    }

    /// <summary>
    /// A new or restarted shell walks the history from the newest entry again.
    /// </summary>
    internal void CommandReset()
    {
        ResetCursor();
    }

    internal void ResetCursor()
    {
        cursor = entries.Count;
        current = empty;
    }

    /// <summary>
    /// Back goes to an older entry and Forward to a newer one, stopping at either end; Stop leaves
    /// a fresh empty line, so the input is cleared even when it already stood there.
    /// </summary>
    internal void MoveHistory(CommandMove move)
    {
        if (move == CommandMove.Back && cursor > 0)
            current = entries[--cursor];
        else if (move == CommandMove.Forward && cursor < entries.Count)
            current = ++cursor == entries.Count ? empty : entries[cursor];
        else if (move == CommandMove.Stop)
        {
            cursor = entries.Count;
            current = HistoryEntry.Create(string.Empty, null);
        }
    }

    internal void Close()
    {
        historyChanged = null;
        entries.Clear();
        ResetCursor();
    }
}
