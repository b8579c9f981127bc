/*
 * Holds an immutable line-and-column range and builds new ranges from existing ones: extending,
 * uniting, gap-finding and reordering them. When the result would have the same coordinates as an
 * input, the helpers return that existing instance instead of allocating. The combining helpers
 * treat a null argument as absent and return the other span. They compare spans by reference
 * first, then field by field. The position tests assume the start is not after the end, and
 * Normalize swaps the ends of a reversed span.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;

[DebuggerDisplay("{Line}:{Column} - {EndLine}:{EndColumn}")]
internal sealed class SourceSpan : IEquatable<SourceSpan>
{
	/// <summary>
	/// Fields are assigned only in the constructor, so one instance can be shared by many callers.
	/// </summary>
	private readonly int startLine;

	private readonly int endLine;

	private readonly int startColumn;

	private readonly int endColumn;

	[SpecialName]
	[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
	public int StartLine()
	{
		return this.startLine;
	}

	[SpecialName]
	[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
	public int EndLine()
	{
		return this.endLine;
	}

	[SpecialName]
	[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
	public int StartColumn()
	{
		return this.startColumn;
	}

	[SpecialName]
	[TargetedPatchingOptOut("Performance critical to inline across NGen image boundaries")]
	public int EndColumn()
	{
		return this.endColumn;
	}

	/// <summary>
	/// The argument order is start line, start column, end line, end column, which differs from the
	/// order in which the fields are declared.
	/// </summary>
	internal SourceSpan(int startLine, int startColumn, int endLine, int endColumn)
	{
		this.startLine = startLine;
		this.startColumn = startColumn;
		this.endLine = endLine;
		this.endColumn = endColumn;
	}

	/// <summary>
	/// Builds a zero-width span that starts and ends at the same position.
	/// </summary>
	internal SourceSpan(int line, int column) : this(line, column, line, column)
	{
	}

	/// <summary>
	/// Keeps this span's start and takes the other span's end. It returns this unchanged when the
	/// other span is null or has the same four coordinates.
	/// </summary>
	internal SourceSpan ExtendTo(SourceSpan other)
	{
		if (other == this || other == null)
		{
			return this;
		}
		if (other.startColumn == startColumn && other.startLine == startLine && other.endColumn == endColumn && other.endLine == endLine)
		{
			return this;
		}
		return ReplaceEnd(other);
	}

	internal SourceSpan ReplaceEnd(SourceSpan other)
	{
		return new SourceSpan(startLine, startColumn, other.endLine, other.endColumn);
	}

	/// <summary>
	/// Returns the non-null span when one is missing, and the first span when both have equal
	/// coordinates. Any two spans that differ give null.
	/// </summary>
	internal static SourceSpan Intersect(SourceSpan first, SourceSpan second)
	{
		if (first == second || second == null)
		{
			return first;
		}
		if (first == null)
		{
			return second;
		}
		if (first.startColumn == second.startColumn && first.startLine == second.startLine && first.endColumn == second.endColumn && first.endLine == second.endLine)
		{
			return first;
		}
		return null;
	}

	internal static SourceSpan SpanFromTo(SourceSpan from, SourceSpan to)
	{
		return new SourceSpan(from.startLine, from.startColumn, to.endLine, to.endColumn);
	}

	/// <summary>
	/// Runs from the end of before to the start of after, so 1:5-1:9 and 1:12-2:3 give 1:9-1:12.
	/// </summary>
	internal static SourceSpan Gap(SourceSpan before, SourceSpan after)
	{
		return new SourceSpan(before.endLine, before.endColumn, after.startLine, after.startColumn);
	}

	internal static SourceSpan CreateOrReuse(int startLine, int startColumn, int endLine, int endColumn, SourceSpan existing)
	{
		if (existing != null)
		{
			if (startColumn == existing.startColumn && startLine == existing.startLine && endColumn == existing.endColumn && endLine == existing.endLine)
			{
				return existing;
			}
		}
		return new SourceSpan(startLine, startColumn, endLine, endColumn);
	}

	/// <summary>
	/// A missing start or end borrows the other. When both are null, current is returned as it is.
	/// </summary>
	internal static SourceSpan UnionWithFallbacks(SourceSpan current, SourceSpan start, SourceSpan end)
	{
		if (current == null)
		{
			return Union(start, end);
		}
		if (start == null)
		{
			start = end;
		}
		else if (end == null)
		{
			end = start;
		}
		if (start == null || start.startColumn == current.startColumn && start.startLine == current.startLine && end.endColumn == current.endColumn && end.endLine == current.endLine)
		{
			return current;
		}
		return new SourceSpan(start.startLine, start.startColumn, end.endLine, end.endColumn);
	}

	/// <summary>
	/// Takes the first span's start and the second span's end without comparing positions, so
	/// argument order decides the result: 1:1-1:4 with 3:2-3:8 gives 1:1-3:8, but swapped gives
	/// 3:2-1:4.
	/// </summary>
	internal static SourceSpan Union(SourceSpan first, SourceSpan second)
	{
		if (first == second || second == null)
		{
			return first;
		}
		if (first == null)
		{
			return second;
		}
		if (first.startColumn == second.startColumn && first.startLine == second.startLine && first.endColumn == second.endColumn && first.endLine == second.endLine)
		{
			return first;
		}
		return new SourceSpan(first.startLine, first.startColumn, second.endLine, second.endColumn);
	}

	internal static SourceSpan Normalize(SourceSpan span)
	{
		SourceSpan result = span;
		if (result != null)
		{
			// A span is reversed when its end line comes before its start line, or when both are
			// on one line and the end column comes before the start column; for example, 4:9-4:2
			// becomes 4:2-4:9.
			if (result.EndLine() < result.StartLine() || result.EndLine() == result.StartLine() && result.EndColumn() < result.StartColumn())
			{
				result = new SourceSpan(result.EndLine(), result.EndColumn(), result.StartLine(), result.StartColumn());
			}
		}
		return result;
	}

	/// <summary>
	/// Strictly after, so a span that begins exactly at the given position does not count.
	/// </summary>
	internal bool StartsAfter(int line, int column)
	{
		return startLine > line || startLine == line && startColumn > column;
	}

	internal bool EndsBefore(int line, int column)
	{
		return endLine < line || endLine == line && endColumn < column;
	}

	internal bool Contains(int line, int column)
	{
		if (startLine <= line && endLine >= line)
		{
			if (startLine != line || startColumn <= column)
			{
				return endLine != line || !(endColumn < column);
			}
		}
		return false;
	}

	/// <summary>
	/// Excludes the start position but includes the end: for 2:3-2:7, column 3 is outside and
	/// columns 4 through 7 are inside.
	/// </summary>
	internal bool ContainsInterior(int line, int column)
	{
		if (line < startLine || line > endLine || line == startLine && column <= startColumn || line == endLine && column > endColumn)
		{
			return false;
		}
		return true;
	}

	public override bool Equals(object other)
	{
		return Equals(other as SourceSpan);
	}

	/// <summary>
	/// The reference check is only a shortcut; otherwise equality compares the four coordinates,
	/// which are the same fields GetHashCode mixes.
	/// </summary>
	public bool Equals(SourceSpan obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj == this)
		{
			return true;
		}
		return obj.startColumn == startColumn && obj.startLine == startLine && obj.endColumn == endColumn && obj.endLine == endLine;
	}

	public override int GetHashCode()
	{
		// Combines the four coordinates with the multiplier 397, in the same field order that the
		// equality check uses.
		return ((startColumn * 397 ^ startLine) * 397 ^ endColumn) * 397 ^ endLine;
	}

	public override string ToString()
	{
		return string.Format("{0}:{1} - {2}:{3}", startLine, startColumn, endLine, endColumn);
	}
}
