/*
 * Holds fixed launch recipes for the console shells: an executable, an argument string, and the
 * start and end messages, looked up by bench type name. The bench profiles run lua.exe through
 * cmd.exe with /S /C, so cmd handles the quoted Lua command line and its redirection. The plain
 * Lua prompt runs lua.exe directly. The $(...) tokens in the argument strings are left unexpanded
 * here, and the constructor is private, so Profiles holds every instance.
 */
using System.Collections.Generic;
using FendeZo.Lua.RuntimeService;
using FendeZo.Services.Project;

/// <summary>
/// Describes a console shell and how it is started.
/// </summary>
internal sealed class ShellProfile
{
    #region Fields

    /// <summary>
    /// In cmd syntax, this sends standard error to the same stream as standard output. Each
    /// argument constant begins with a space.
    /// </summary>
    internal const string RedirectArgs = " 2>&1";
    /// <summary>
    /// Lua's -i enters interactive mode and -v prints the version.
    /// </summary>
    internal const string LuaInteractiveArgs = " -i -v";

    internal const string CmdExe = "cmd.exe";
    internal const string LuaExe = "lua.exe";
    internal const string LuacExe = "luac.exe";

    internal const string LuaExePath = "$(ToolsPath)lua.exe";
    internal const string LuacExePath = "$(ToolsPath)luac.exe";

    /// <summary>
    /// Joined, this reads /S /C ""$(ToolsPath)lua.exe" -i -v" 2&gt;&amp;1. With /S, cmd strips only
    /// the outer pair of quotes and keeps the quoted path intact, and 2&gt;&amp;1 stays outside
    /// them so cmd applies it.
    /// </summary>
    internal const string CmdLuaArgs = "/S /C " + "\"\"$(ToolsPath)lua.exe\"" + LuaInteractiveArgs + "\"" + RedirectArgs;
    internal const string BenchArgs = "/S /C " + "\"\"$(ToolsPath)lua.exe\"" + LuaInteractiveArgs + " $(BenchParams)" + "\"" + RedirectArgs;
    internal const string BenchAddonArgs = "/S /C " + "\"\"$(ToolsPath)lua.exe\"" + LuaInteractiveArgs + " $(BenchParams) $(BenchAddonParams)" + "\"" + RedirectArgs;

    /// <summary>
    /// ToolsPath, BenchParams and BenchAddonParams match the names inside the $(...) tokens above.
    /// </summary>
    internal const string ToolsPath = "ToolsPath";
    internal const string BenchParams = "BenchParams";
    internal const string BenchAddonParams = "BenchAddonParams";

    internal const string AddOnName = "AddOnName";
    internal const string AddOnPath = "AddOnPath";
    internal const string SolutionName = "SolutionName";
    internal const string ActiveConfig = "ActiveConfig";

    internal const string RuntimePathParam = "RuntimePathParam";
    internal const string ToolkitPathParam = "ToolkitPathParam";
    internal const string UserParam = "UserParam";

    /// <summary>
    /// ConsoleSession passes each start and end message to string.Format with the bench name and
    /// link, so braces in them count as placeholders. None of these profiles passes extra lines, so
    /// GetExtraLines returns null for each.
    /// </summary>
    private static readonly ShellProfile commandLine = new ShellProfile(CmdExe, RedirectArgs, "Starting Command prompt...", "Command prompt terminated.");
    private static readonly ShellProfile luaInteractive = new ShellProfile(LuaExePath, LuaInteractiveArgs, "Starting Lua prompt...", "Lua terminated.");
    private static readonly ShellProfile bench = new ShellProfile(CmdExe, BenchArgs, Resources.StartBenchMessage, Resources.BenchTerminatedMessage);
    private static readonly ShellProfile benchAddon = new ShellProfile(CmdExe, BenchAddonArgs, Resources.StartBenchMessage, Resources.BenchTerminatedMessage);

    /// <summary>
    /// BenchType.Launch has no entry here, so it has no profile.
    /// </summary>
    internal static readonly Dictionary<string, ShellProfile> Profiles
        = new Dictionary<string, ShellProfile>(4)
    {
        { BenchType.Bench, bench } ,
        { BenchType.LuaConsole, luaInteractive } ,
        { BenchType.CmdConsole, commandLine },
        { BenchType.BenchAddon, benchAddon }
    };

    private string shell;
    private string switches;
    private string startMessage;
    private string terminatedMessage;
    private List<string> shellVariables;
    #endregion

    #region Properties
    internal string GetExecutable() { return this.shell; }

    internal string GetArguments() { return this.switches; }

    internal string GetStartMessage() { return this.startMessage; }

    internal string GetEndMessage() { return this.terminatedMessage; }

    internal List<string> GetExtraLines() { return this.shellVariables; }
    #endregion

    #region Constructors
    private ShellProfile(string shell, string switches, string startMsg, string stopMsg, List<string> shellVars = null)
    {
        this.shell = shell;
        this.switches = switches;
        this.startMessage = startMsg;
        this.terminatedMessage = stopMsg;
        this.shellVariables = shellVars;
    }
    #endregion

    /// <summary>
    /// Returns null for any name not in Profiles; a null name makes TryGetValue throw
    /// ArgumentNullException.
    /// </summary>
    internal static ShellProfile FindProfile(string toolName)
    {
        // Looks up the profile by tool name
        ShellProfile config;
        if (!Profiles.TryGetValue(toolName, out config))
        {
            config = null;
        }
        return config;
    }

    /// <summary>
    /// For the command prompt profile this gives "cmd.exe  2&gt;&amp;1" and a line break, with two
    /// spaces because the arguments begin with one. Any extra lines follow, one per line.
    /// </summary>
    public override string ToString()
    {
        // The command line followed by any extra lines
        System.Text.StringBuilder text = new System.Text.StringBuilder();

        text.Append(this.GetExecutable());
        text.Append(" ");
        text.AppendLine(this.GetArguments());

        List<string> shellVars = this.GetExtraLines();
        if (shellVars != null)
        {
            for (int i = 0, n = shellVars.Count; i < n; i++)
            {
                text.AppendLine(shellVars[i]);
            }
        }
        return text.ToString();
    }
}
