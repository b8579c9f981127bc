/*
 * Holds one parse diagnostic (message, line, column, length and a warning flag) that is set once
 * in the constructor and read back through getters. Errors order by line and then by column, so a
 * sorted list reads from the top of the source down.
 */
using System;

namespace Lua.LanguageService;

internal sealed class ParseError : IComparable<ParseError>
{
    internal const int LowThreshold = 50;

    internal const int HighThreshold = 100;

    private readonly int column;

    private readonly bool isWarning;

    private readonly int length;

    private readonly int line;

    private readonly string message;

    public ParseError(string message, int line, int column, int length, bool isWarning)
    {
        this.message = message;
        this.line = line;
        this.column = column;
        this.length = length;
        this.isWarning = isWarning;
    }

    public string GetMessage()
    {
        return message;
    }

    public int GetLine()
    {
        return line;
    }

    public int GetColumn()
    {
        return column;
    }

    public int GetLength()
    {
        return length;
    }

    public bool IsWarning()
    {
        return isWarning;
    }

    public int CompareTo(ParseError error)
    {
        if (line < error.line)
        {
            return -1;
        }

        if (line > error.line)
        {
            return 1;
        }

        if (column < error.column)
        {
            return -1;
        }

        if (column > error.column)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// True exactly when CompareTo would return 0.
    /// </summary>
    public bool IsSamePosition(ParseError other)
    {
        return line == other.line && column == other.column;
    }
}
