/*
 * Holds one item's identity and display data for listing.
 */
using System;
using System.Drawing;

internal class ItemDescriptor
{
	internal Guid Id;

	internal string Name;

	internal string Description;

	internal string Path;

	internal string Kind;

	internal string DisplayText;

	internal Image Icon;

	public override string ToString()
	{
		// The text is built once and cached, so later edits to Name or Description do not show;
		// Name "Foo" with Description "bar" gives "Foo (bar)", and a blank Description gives
		// "Foo".
		if (DisplayText == null)
		{
			DisplayText = (string.IsNullOrWhiteSpace(Description) ? Name : (Name + " (" + Description + ")"));
		}
		return DisplayText;
	}
}
