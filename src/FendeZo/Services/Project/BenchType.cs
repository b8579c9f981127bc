/*
 * String names for kinds of bench, the same type as the optional benchType argument of
 * IBenchLocator.GetProperty.
 */
namespace FendeZo.Services.Project
{
	public static class BenchType
	{
	    public const string LuaConsole = "LuaConsole";
	    public const string CmdConsole = "CmdConsole";
	    public const string Bench = "Bench";
	    public const string BenchAddon = "BenchAddon";
	    public const string Launch = "Launch";
	}
}
