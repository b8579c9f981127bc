/*
 * Flags for a search scope: the item itself, its children, or both.
 */
namespace FendeZo.Utility.Modules
{
	using System;
	
	[Flags]
	internal enum SearchMode
	{
		NullOp = 0,
		This = 1,
		Children = 2,
		All = This | Children
	}
}
