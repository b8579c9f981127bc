using System;

namespace Lua.LanguageService;

/// <summary>
/// Diagnostic from checking a script. Ordering and matching use only line and column, so message,
/// length and warning flag never affect sort order or equality.
/// </summary>
internal sealed class ParseError4 : IComparable<ParseError4>
{
    internal const int LowThreshold = 50;

    internal const int HighThreshold = 100;

    private readonly int column;

    private readonly bool isWarning;

    private readonly int length;

    private readonly int line;

    private readonly string message;

    public ParseError4(string message, int line, int column, int length, bool isWarning)
    {
        this.message = message;
        this.line = line;
        this.column = column;
        this.length = length;
        this.isWarning = isWarning;
    }

    public string GetLabel()
    {
        return message;
    }

    public int GetMajor()
    {
        return line;
    }

    public int GetMinor()
    {
        return column;
    }

    public int GetBuild()
    {
        return length;
    }

    public bool IsPreview()
    {
        return isWarning;
    }

    /// <summary>
    /// Sorts by line, then column; equal positions return 0 even when messages differ. A null
    /// argument throws.
    /// </summary>
    public int CompareTo(ParseError4 error)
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
    /// Agrees with CompareTo returning 0: same line and column counts as a match.
    /// </summary>
    public bool IsSameVersion(ParseError4 other)
    {
        return line == other.line && column == other.column;
    }
}
