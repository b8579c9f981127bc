/*
 * Drives the console control inside a shown form without real input: private menu items and fields
 * are reached by reflection, key presses go straight to the private key handler, and checks poll
 * the text box while pumping window messages until shell output arrives. Each instance gets its
 * own temporary folder holding addon.lua and a settings file written by Create, and puts the stubs
 * directory first on PATH. Dispose switches to the command shell and sends exit before closing the
 * window and deleting the folder. Parallel runs are turned off because the tests share
 * process-wide state such as PATH and the clipboard.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FendeZo.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The console tool window in a real window, with the stand-in tools from stubs/.
/// </summary>
public class ConsoleTests : IDisposable
{
    /// <summary>
    /// Four levels up from the test assembly's directory; the trailing slash lets file names be
    /// appended directly, as Create does with bench.lua, and StartTests reuses this path.
    /// </summary>
    internal static readonly string Stubs = Path.GetFullPath(Path.Combine(UtilityAs.AssemblyDirectory, "../../../../stubs")) + "/";

    /// <summary>
    /// Greet, defined here, is what the bench test calls once BenchAddonParams has loaded this
    /// file.
    /// </summary>
    readonly TestFolder folder = new TestFolder("addon.lua", "function Greet(n) return 'Hello, ' .. n end");
    readonly Form window = new Form();
    readonly ConsoleControl console;
    readonly ConsoleTextBox text;

    public ConsoleTests()
    {
        // Prepending with ':' puts the stubs ahead of every other PATH entry; the variable is
        // process-wide and gains one entry per test instance.
        Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
        console = Create(Stubs);
        text = Field<ConsoleTextBox>("consoleTextBox");
    }

    ConsoleControl Create(string tools)
    {
        // Lua, command and add-on bench types are enabled and plain Bench is disabled, which the
        // first test flips on disk; ToolsPath is the argument, so a missing directory makes shell
        // start fail.
        var settings = Path.Combine(folder.Path, "settings.xml");
        File.WriteAllText(settings, "<Settings>" +
            string.Concat(new[] { "LuaConsole", "CmdConsole", "BenchAddon" }.Select(b => "<Setting name='HasBenchType' benchType='" + b + "' value='true'/>")) +
            "<Setting name='HasBenchType' benchType='Bench' value='false'/><Setting name='name' value='Demo'/><Setting name='nameLink' value='http://localhost/demo'/>" +
            "<Setting name='ToolsPath' value='" + tools + "'/><Setting name='BenchParams' value='" + tools + "bench.lua'/>" +
            "<Setting name='BenchAddonParams' value='" + Path.Combine(folder.Path, "addon.lua") + "'/></Settings>");
        var control = new ConsoleControl(new ConsoleSession(new ProcessHost(new SettingsStore(settings)))) { Dock = DockStyle.Fill };
        // Clearing first lets a second Create, as in the read-only test, replace the first
        // control; the console and text fields still point at the first one.
        window.Controls.Clear();
        window.Controls.Add(control);
        window.Show();
        return control;
    }

    public void Dispose()
    {
        // Runs after each test, even one that never opened the command shell, and goes through the
        // same menu and Enter path a user would.
        Choose("btnCmdToolStripItem");
        Enter("exit");
        window.Dispose();
        folder.Dispose();
    }

    T Field<T>(string name)
    {
        // Reads only from the control made in the constructor; a control from a later Create has
        // to be read with UtilityAs directly.
        return UtilityAs.GetPrivateValue<T>(typeof(ConsoleControl), name, console);
    }

    void Call(string handler, params object[] args)
    {
        // The method is found by name and the arguments' runtime types, so a null argument would
        // throw in GetType before any lookup.
        ReflectAs.CallMethod(ReflectAs.GetMethod(typeof(ConsoleControl), handler, args.Select(a => a.GetType()).ToArray()), console, args);
    }

    void Choose(string item)
    {
        Field<ToolStripMenuItem>(item).PerformClick();
    }

    /// <summary>
    /// Keeps the window's messages going until the text shows what is expected.
    /// </summary>
    void WaitFor(Func<string, bool> shown)
    {
        // Ten seconds is the limit; each pass pumps pending messages so output can reach the text
        // box, then sleeps 20 ms.
        var until = DateTime.Now.AddSeconds(10);
        while (!shown(text.Text) && DateTime.Now < until)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        // Checked once more after the loop with the whole text as the message, so a timeout shows
        // what the console held.
        Assert.True(shown(text.Text), text.Text);
    }

    void Key(Keys key)
    {
        var args = new KeyEventArgs(key);
        Call("ConsoleTextBox_KeyDown", args);
        // Calling the handler directly skips the text box's own key processing, so when Back or
        // Delete is let through the edit is made here: Back removes the character before the
        // caret, Delete the one at it. With text ending abcX and the caret at the end, Back
        // removes X.
        if (!args.SuppressKeyPress && (key == Keys.Back || key == Keys.Delete))
            text.Text = text.Text.Remove(text.SelectionStart - (key == Keys.Back ? 1 : 0), 1);
    }

    /// <summary>
    /// Types at the end of the text, as a user does, then presses Enter.
    /// </summary>
    void Enter(string line)
    {
        // The caret is moved to the end before and after appending, so the handler sees it after
        // the typed text, as after real typing.
        text.SelectionStart = text.TextLength;
        text.AppendText(line);
        text.SelectionStart = text.TextLength;
        Key(Keys.Return);
    }

    int Count(string part)
    {
        // Counts non-overlapping occurrences by how much the text shrinks: "> a\n> " has 6
        // characters and 2 without "> ", so (6 - 2) / 2 gives 2.
        return (text.Text.Length - text.Text.Replace(part, "").Length) / part.Length;
    }

    [Fact]
    public void ChoosingAShellStartsItAndTheButtonRestartsIt()
    {
        // The drop-down handler sets which bench items are enabled; calling it again after the
        // file is rewritten shows the settings are read on each opening.
        Call("btnCurrentToolStripItem_DropDownOpening", this, EventArgs.Empty);
        Assert.False(Field<ToolStripMenuItem>("btnBenchToolStripItem").Enabled);
        Assert.True(Field<ToolStripMenuItem>("btnBenchAddonToolStripItem").Enabled);
        var settings = Path.Combine(folder.Path, "settings.xml");
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("benchType='Bench' value='false'", "benchType='Bench' value='true'"));
        Call("btnCurrentToolStripItem_DropDownOpening", this, EventArgs.Empty);
        Assert.True(Field<ToolStripMenuItem>("btnBenchToolStripItem").Enabled);

        Choose("btnLuaToolStripItem");
        Assert.Equal("Lua prompt", Field<ToolStripSplitButton>("btnCurrentToolStripItem").Text);
        WaitFor(t => t.StartsWith("Starting Lua prompt...") && t.EndsWith("> "));
        Enter("x = 41");
        // Clicking the split button's own part, not an item in its menu, restarts the current
        // shell.
        Field<ToolStripSplitButton>("btnCurrentToolStripItem").PerformButtonClick();
        // Only the new process's banner follows the start message; the old one's output is dropped.
        WaitFor(t => t.StartsWith("Starting Lua prompt...\nLua 5.1") && t.EndsWith("> ") && !t.Contains("x = 41"));
        Enter("print(x)");
        // nil shows that x, set before the restart, is gone in the new process.
        WaitFor(t => t.Contains("nil\n"));
    }

    [Fact]
    public void CommandsAreSentAsTheyShowAndTheirOutputFollows()
    {
        Choose("btnLuaToolStripItem");
        WaitFor(t => t.EndsWith("> "));
        Enter("print(6*7)");
        WaitFor(t => t.Contains("print(6*7)\n42\n> "));
        // X is typed and then removed with Back, so the command sent is print('abc').
        text.AppendText("print('abcX");
        text.SelectionStart = text.TextLength;
        Key(Keys.Back);
        Enter("')");
        WaitFor(t => t.EndsWith("\nabc\n> "));
        text.AppendText("xprint(5)");
        // TextLength - 9 is just before the x of xprint(5), so Delete leaves print(5), which Enter
        // sends as it stands.
        text.Select(text.TextLength - 9, 0);
        Key(Keys.Delete);
        Enter("");
        WaitFor(t => t.Contains("\n5\n"));

        Choose("btnCmdToolStripItem");
        // The prompt's last character depends on the shell, so either # or $ is accepted.
        WaitFor(t => t.StartsWith("Starting Command prompt...") && (t.TrimEnd().EndsWith("#") || t.TrimEnd().EndsWith("$")));
        Enter("echo hi");
        WaitFor(t => t.Contains("echo hi\nhi\n"));
    }

    [Fact]
    public void HistoryWalksAndRunsTheSentCommands()
    {
        Choose("btnLuaToolStripItem");
        WaitFor(t => t.EndsWith("> "));
        // Each command adds one prompt to the starting one, so after command i there are i + 1.
        for (int i = 1; i <= 11; i++)
        {
            Enter("n = " + i);
            WaitFor(t => Count("> ") == i + 1);
        }
        // An empty line still yields a prompt; had it entered the history, the oldest kept entry
        // would be n = 3, not n = 2.
        Enter("");
        WaitFor(t => Count("> ") == 13);
        var history = Field<ConsoleHistoryButton>("cmdHistoryDropDownToolStrip");
        // Eleven commands with ten kept drop n = 1, and the list runs oldest first.
        Assert.Equal(10, history.DropDownItems.Count);
        Assert.Equal("n = 2", history.DropDownItems[0].Text);

        // The first Up recalls n = 11 and the second n = 10; Down steps forward again and Escape
        // leaves only the prompt.
        Key(Keys.Up);
        Key(Keys.Up);
        Assert.EndsWith("> n = 10", text.Text);
        Key(Keys.Down);
        Assert.EndsWith("> n = 11", text.Text);
        Key(Keys.Escape);
        Assert.EndsWith("> ", text.Text);

        // Clicking an entry runs it at once, so n is 2 again, as print confirms.
        history.DropDownItems[0].PerformClick();
        WaitFor(t => Count("> ") == 14);
        Enter("print(n)");
        WaitFor(t => t.EndsWith("2\n> "));
    }

    [Fact]
    public void TheTextMenuCutsCopiesPastesAndClears()
    {
        Choose("btnLuaToolStripItem");
        WaitFor(t => t.EndsWith("> "));
        text.AppendText("print(1234)");
        // The text ends in 1234), so TextLength - 5 starts at the 1 and four characters select
        // 1234; TextLength - 6 then selects the opening parenthesis, which cut removes and places
        // on the clipboard.
        text.Select(text.TextLength - 5, 4);
        Field<ToolStripMenuItem>("copyToolStripMenuItem").PerformClick();
        Assert.Equal("1234", Clipboard.GetText());
        text.Select(text.TextLength - 6, 1);
        Field<ToolStripMenuItem>("cutToolStripMenuItem").PerformClick();
        Assert.EndsWith("> print1234)", text.Text);
        text.SelectionStart = text.TextLength;
        Field<ToolStripMenuItem>("pasteToolStripMenuItem").PerformClick();
        Assert.EndsWith("> print1234)(", text.Text);
        // Key emulates only Back and Delete, so this second paste comes from the handler itself.
        Key(Keys.V | Keys.Control);
        Assert.EndsWith("> print1234)((", text.Text);
        Field<ToolStripMenuItem>("clearAllToolStripMenuItem").PerformClick();
        Assert.Equal("", text.Text);
        Enter("print(5)");
        WaitFor(t => t.Contains("\n5\n"));
    }

    [Fact]
    public void BreakInterruptsAndTheEndOfTheProcessEndsTheSession()
    {
        Choose("btnLuaToolStripItem");
        WaitFor(t => t.EndsWith("> "));
        Enter("while true do end");
        // The pause gives the loop time to start before Ctrl+Pause breaks it.
        Thread.Sleep(300);
        Key(Keys.Pause | Keys.Control);
        WaitFor(t => t.Contains("interrupted!\n> "));
        Enter("os.exit()");
        WaitFor(t => t.EndsWith("Lua terminated.\n"));
        // Entries so far are the loop and os.exit().
        var sent = Field<ConsoleHistoryButton>("cmdHistoryDropDownToolStrip").DropDownItems.Count;
        Enter("print(1)");
        // A line entered after the process ended adds no entry.
        Assert.Equal(sent, Field<ConsoleHistoryButton>("cmdHistoryDropDownToolStrip").DropDownItems.Count);
        Assert.Equal(2, sent);
    }

    [Fact]
    public void AShellThatCannotStartLeavesTheConsoleReadOnly()
    {
        // Field cannot be used here because it reads the constructor's control.
        var broken = Create("/nonexistent/");
        UtilityAs.GetPrivateValue<ToolStripMenuItem>(typeof(ConsoleControl), "btnLuaToolStripItem", broken).PerformClick();
        var box = UtilityAs.GetPrivateValue<ConsoleTextBox>(typeof(ConsoleControl), "consoleTextBox", broken);
        Assert.Contains("lua.exe could not be started.", box.Text);
        Assert.True(broken.ReadOnly);
        var key = new KeyEventArgs(Keys.A);
        ReflectAs.CallMethod(ReflectAs.GetMethod(typeof(ConsoleControl), "ConsoleTextBox_KeyDown", typeof(KeyEventArgs)), broken, key);
        // Even a plain letter is suppressed, so nothing can be typed.
        Assert.True(key.SuppressKeyPress);
    }

    [Fact]
    public void TheBenchLoadsTheAddOnAndShowsItsLink()
    {
        Field<ToolStripMenuItem>("StartAddOnMenuItem").PerformClick();
        WaitFor(t => t.StartsWith("Starting bench for Demo (http://localhost/demo)...") && t.EndsWith("> "));
        Enter("print(Greet('bench'))");
        WaitFor(t => t.EndsWith("\nHello, bench\n> "));
        // Without URL detection the link is written as RTF; here it starts the line.
        text.DetectUrls = false;
        // Only the part between the first # and the ; shows, followed by the text after the
        // closing #.
        text.AppendContent(@"#Demo;C:\AddOns\{Demo}.lua# loaded" + "\n");
        Assert.EndsWith("> Demo loaded\n", text.Text);
    }
}
