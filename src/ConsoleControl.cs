/*
 * Hosts a console pane: a toolbar whose split button picks and restarts a shell, a history
 * drop-down, and a text box whose input area is bound to the ConsoleSession passed in. The session
 * owns the process, output and history, and this control forwards choices to it. Choosing a shell
 * runs StartSession, which clears the box, and its result decides whether the pane accepts input.
 * Enter and history picks both end in SendCommandLine, which copies the visible input into the
 * session's entry, colors it and runs it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using FendeZo.Lua.RuntimeService;
using FendeZo.Services.Project;
using FendeZo.Lua.RuntimeService.ToolWindows;

internal sealed partial class ConsoleControl : UserControl, IToolWindowControl
{
    /// <summary>
    /// Shared by every instance and read with the indexer, so a bench type missing here would
    /// throw. Four entries are icons scaled to 16×16 bitmaps, while Launch uses its resource image
    /// as is.
    /// </summary>
    private readonly static Dictionary<string, Image> toolImages = new Dictionary<string, Image>(5)
    {
        { BenchType.LuaConsole, new Icon(Resources.lua, 16, 16).ToBitmap() },
        { BenchType.CmdConsole, new Icon(Resources.cmd, 16, 16).ToBitmap() },
        { BenchType.Bench, new Icon(Resources.FendeZo, 16, 16).ToBitmap() },
        { BenchType.BenchAddon, new Icon(Resources.Servicerunning, 16, 16).ToBitmap() },
        { BenchType.Launch, Resources.Launch }
    };

    /// <summary>
    /// Set once by the constructor; the handlers read its InputStart, Input and History.
    /// </summary>
    readonly ConsoleSession session;
    /// <summary>
    /// The name last shown on the split button; it stays BenchType.Launch until a shell is chosen,
    /// and the button's click skips that value.
    /// </summary>
    private string lastStartToolName;
    /// <summary>
    /// Backing field of ReadOnly; while true, the KeyDown handler suppresses every key.
    /// </summary>
    private bool isReadOnly;

    public ConsoleControl(ConsoleSession session)
    {
        this.session = session;
        // The images below are set only after InitializeComponent, because the designer creates
        // the items they go on.
        InitializeComponent();

        this.cutToolStripMenuItem.Image = Resources.Cut;
        this.copyToolStripMenuItem.Image = Resources.Copy;
        this.pasteToolStripMenuItem.Image = Resources.Paste;
        this.clearAllToolStripMenuItem.Image = Resources.DeleteTable;
        this.cmdHistoryDropDownToolStrip.Image = Resources.Legend;

        this.btnLuaToolStripItem.Image = toolImages[BenchType.LuaConsole];
        this.btnCmdToolStripItem.Image = toolImages[BenchType.CmdConsole];
        this.btnBenchToolStripItem.Image = toolImages[BenchType.Bench];
        this.btnBenchAddonToolStripItem.Image = toolImages[BenchType.BenchAddon];

        this.btnBenchAddOnMain.Image = toolImages[BenchType.BenchAddon];
        // The context menu reuses the toolbar items' Image objects, so both menus show the same
        // icons.
        this.StartAddOnMenuItem.Image = btnBenchAddOnMain.Image;
        this.StartLuaMenuItem.Image = btnLuaToolStripItem.Image;
        this.StartCmdPromptMenuItem.Image = btnCmdToolStripItem.Image;
        this.StartBenchMenuItem.Image = btnBenchToolStripItem.Image;

        // Setup the ConsoleTextBox
        // Wires the ConsoleTextBox so that commands entered in its 
        // input area are passed to the session.
        session.AttachTextBox(this.consoleTextBox);
        // The history button lists the same CommandHistory that SendCommandLine and WriteCommand
        // use.
        this.cmdHistoryDropDownToolStrip.AttachHistory(session.History);
        this.cmdHistoryDropDownToolStrip.AddItemSelected(
            new EventHandler<HistorySelectedEventArgs>(HistoryItemSelected));

        // Shows the shell chooser until a shell is started
        SwitchCommandShell(BenchType.Launch);
        // Turn the GUI on
        this.btnLuaToolStripItem.Visible = true;
        this.btnCmdToolStripItem.Visible = true;
        // Hide the bench entries
        this.btnBenchToolStripItem.Visible = false;
        // Only the Lua and Cmd entries start out visible; the bench entries and their separator
        // stay hidden.
        this.dropDownToolStripSeparator.Visible = false;
        this.btnBenchAddonToolStripItem.Visible = false;
    }

    /// <summary>
    /// Math.Min keeps Substring in range when InputStart is past the end of the text, so an empty
    /// line is sent rather than throwing. Returns the entry's CommandText, which may be null, and
    /// then nothing is colored.
    /// </summary>
    private string SendCommandLine()
    {
        // The line as it shows, so a correction with Backspace or Delete is sent as made.
        session.Input.RequestedCommand = consoleTextBox.Text.Substring(Math.Min(session.InputStart, consoleTextBox.TextLength));
        string commandLine = session.Input.CommandText;
        // The colored range is the last len characters of the box. With 30 characters and an
        // 8-character command, characters 22 to 29 turn blue on ghost white.
        if (commandLine != null)
        {
            // Colors the line the user last typed.
            int len = commandLine.Length;
            // ... Select from end to end + length and color it blue.
            ConsoleTextBoxColorMarker(consoleTextBox.TextLength - len, len, Color.Blue);
        }
        // Prepares the GUI area for output from the runtime.
        // All output from now will appear directly after this point.
        this.consoleTextBox.AppendText(Environment.NewLine);
        // The newline is appended before running the entry, so the output starts on a fresh line.
        session.ExecuteEntry(session.Input);
        session.History.ResetCursor();

        return commandLine;
    }

    /// <summary>
    /// Read by the key handlers through IToolWindowControl and set by SetControlState.
    /// </summary>
    public bool ReadOnly
    {
        get { return this.isReadOnly; }
        set { this.isReadOnly = value; }
    }

    /// <summary>
    /// Links the add-on buttons and input together: false disables the buttons and makes the pane
    /// read-only.
    /// </summary>
    public void SetControlState(bool enabled)
    {
        this.btnBenchAddOnMain.Enabled = enabled;
        this.btnBenchAddonToolStripItem.Enabled = enabled;
        ((IToolWindowControl)this).ReadOnly = !enabled;
    }

    /// <summary>
    /// Records the name and updates only the split button's text, tooltip and image from the
    /// matching item; it starts nothing. A name with no item, such as BenchType.Launch, shows the
    /// chooser label and the Launch image.
    /// </summary>
    private void SwitchCommandShell(string name)
    {
        lastStartToolName = name;
        ToolStripMenuItem menu;
        switch (name)
        {
            case BenchType.LuaConsole:
                menu = this.btnLuaToolStripItem;
                break;
            case BenchType.CmdConsole:
                menu = this.btnCmdToolStripItem;
                break;
            case BenchType.Bench:
                menu = this.btnBenchToolStripItem;
                break;
            case BenchType.BenchAddon:
                menu = this.btnBenchAddonToolStripItem;
                break;
            default:
                // no shell chosen yet
                this.btnCurrentToolStripItem.Text = "Choose shell...";
                this.btnCurrentToolStripItem.ToolTipText = "Choose shell...";
                this.btnCurrentToolStripItem.Image = toolImages[BenchType.Launch];
                return;
        }

        this.btnCurrentToolStripItem.Text = menu.Text;
        this.btnCurrentToolStripItem.ToolTipText = menu.Text;
        this.btnCurrentToolStripItem.Image = menu.Image;
    }

    /// <summary>
    /// The order matters. StartSession clears the box and starts the process, its result then sets
    /// the read-only state, the button is relabeled, and the history drop-down is emptied last.
    /// </summary>
    private void SetCommandShell(string name)
    {
        bool enabled = this.session.StartSession(this.consoleTextBox, name);

        // Turn the GUI on/off
        this.SetControlState(enabled);

        // set current tool strip button state
        this.SwitchCommandShell(name);

        // clear the history drop down
        this.cmdHistoryDropDownToolStrip.Clear();
    }


    #region Event Handlers

    private void btnCurrentToolStripButton_ButtonClick(object sender, EventArgs e)
    {
        // Clicking the main part restarts the last shell; it does nothing while only the chooser
        // is shown.
        if (this.lastStartToolName != BenchType.Launch)
            SetCommandShell(this.lastStartToolName);
    }

    private void StartLuaMenuItem_Click(object sender, EventArgs e)
    {
        SetCommandShell(BenchType.LuaConsole);
    }

    private void StartCmdPromptMenuItem_Click(object sender, EventArgs e)
    {
        SetCommandShell(BenchType.CmdConsole);
    }

    private void StartBenchMenuItem_Click(object sender, EventArgs e)
    {
        SetCommandShell(BenchType.Bench);
    }

    /// <summary>
    /// Shared by the toolbar button, the context menu item and the drop-down entry for the add-on
    /// bench.
    /// </summary>
    private void BenchAddOn_Click(object sender, EventArgs e)
    {
        SetCommandShell(BenchType.BenchAddon);
    }

    private void btnCurrentToolStripItem_DropDownOpening(object sender, EventArgs e)
    {
        // Availability is re-read on every opening, with one HasBenchType flag per bench type.
        SettingsStore settings = this.session.Host.Settings;

        this.btnLuaToolStripItem.Enabled = settings.GetValue<bool>("HasBenchType", BenchType.LuaConsole);
        this.btnCmdToolStripItem.Enabled = settings.GetValue<bool>("HasBenchType", BenchType.CmdConsole);
        this.btnBenchToolStripItem.Enabled = settings.GetValue<bool>("HasBenchType", BenchType.Bench);
        this.btnBenchAddonToolStripItem.Enabled = settings.GetValue<bool>("HasBenchType", BenchType.BenchAddon);
    }

    private void HistoryItemSelected(object sender, HistorySelectedEventArgs args)
    {
        // The picked command is inserted into the input area and run at once, like pressing Enter.
        this.PasteText(args.Target.CommandText);

        // executes command
        this.SendCommandLine();
    }

    void cutToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.consoleTextBox.Cut();
    }

    private void copyToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.consoleTextBox.Copy();
    }

    /// <summary>
    /// Pastes the clipboard text into the input area.
    /// </summary>
    private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
    {
        PasteText(string.Empty);
    }

    /// <summary>
    /// Clears the text from the output pane; the input then starts at the empty box's start.
    /// </summary>
    private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Reattaching also disposes the previous output, gives the session a new one on the same
        // box, and resets the history's current command.
        this.session.AttachTextBox(this.consoleTextBox);
    }

    #endregion
}
