using System.Drawing;
using System.Windows.Forms;

using FendeZo.Lua.RuntimeService.Console;
using FendeZo.Lua.RuntimeService.ToolWindows;

partial class ConsoleControl
{
    private void ConsoleTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        ConsoleTextBox_KeyDown(e);
    }

    private void ConsoleTextBox_KeyUp(object sender, KeyEventArgs e)
    {
        ConsoleTextBox_KeyUp(e);
    }

    private void ConsoleTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        ConsoleTextBox_KeyPress(e);
    }

    private void ConsoleTextBox_KeyDown(KeyEventArgs e)
    {
        // The assignment both suppresses the key and tests it, so a read-only console drops every
        // keystroke.
        if (e.SuppressKeyPress = ((IToolWindowControl)this).ReadOnly)
            return;

        // Determines whether the cursor is before the input area
        bool inInput = this.CaretInInputArea(CommandMove.Forward);

        // Enter executes the command in the input area.
        if (e.KeyCode == Keys.Return)
        {
            this.SendCommandLine();
            e.SuppressKeyPress = true;
            e.Handled = true;
        }
        else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
        {
            CommandMove move = (e.KeyCode == Keys.Back) ? CommandMove.Backspace : CommandMove.Delete;
            // Backspace at the first input character would erase output, so CaretInInputArea uses
            // a one-character margin for it.
            e.SuppressKeyPress = this.CaretInInputArea(move);
        }
        else if (e.KeyCode == Keys.Pause && e.Control == true)
        {
            // break signal
            session.ExecuteCommand("%BREAK%");
        }
        else if ((e.KeyCode == Keys.V) && (e.Control == true))
        {
            this.PasteText(string.Empty);
            e.SuppressKeyPress = true;
        }
        else
        {
            bool passThrough = false;
            // Before the input area only navigation and Ctrl+C get through, so output text cannot
            // be edited.
            if (inInput)
            {
                // Navigation keys pass through
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                        passThrough = true;
                        break;
                }
                // CTRL + C pass thru copy command
                if (!passThrough && e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            {
                                passThrough = true;
                                break;
                            }
                    }
                }
                // anything else before the input area is ignored
                if (!passThrough)
                {
                    e.SuppressKeyPress = true;
                    return;
                }
            }
            else
            {
                // Inside the input, Up, Down and Escape walk the history instead of moving the
                // caret.
                CommandMove move = CommandMove.None;
                // navigate the command history
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        move = CommandMove.Back;
                        break;

                    case Keys.Down:
                        move = CommandMove.Forward;
                        break;

                    case Keys.Escape:
                        move = CommandMove.Stop;
                        break;
                }
                if (move != CommandMove.None)
                {
                    WriteCommand(move);
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
            }
        }
    }

    private void ConsoleTextBox_KeyUp(KeyEventArgs e)
    {
        // nothing!
    }

    private void ConsoleTextBox_KeyPress(KeyPressEventArgs e)
    {
        // Mirrors each typed character into the session input while the text box still inserts it
        // itself, because Handled stays false.
        AddCharacter(e.KeyChar);
        e.Handled = false;
    }

    #region Methods
    private void WriteCommand(CommandMove move)
    {
        // None leaves the history untouched.
        if (move == CommandMove.None) return;   // no move for bad method call

        try
        {
            CommandHistory activeCmd = this.session.History;
            HistoryEntry prevCmd = activeCmd.CurrentCommand;

            activeCmd.MoveHistory(move);

            HistoryEntry curCmd = activeCmd.CurrentCommand;
            // The input is rewritten only when the move reached a different entry, so a move at
            // either end changes nothing.
            if (!object.ReferenceEquals(curCmd, prevCmd))
            {
                this.CommandChanged(curCmd);
            }

        }
        catch
        {
        }
    }

    private void PasteText(string textToPaste)
    {
        // Leaves early only when there is neither given text nor clipboard text.
        if (string.IsNullOrEmpty(textToPaste) && !Clipboard.ContainsText()) return;

        // Inserts the text into the input area.
        try
        {
            int start = session.InputStart;
            HistoryEntry activeCmd = session.Input;

            // Moves the caret to the end when it sits at or before the input start, so a paste
            // never lands in the output.
            ActivateCommandInput();

            this.consoleTextBox.SelectedText = string.IsNullOrEmpty(textToPaste) ? Clipboard.GetText() : textToPaste;

            // syncronize the active commands current command line
            activeCmd.RequestedCommand = this.consoleTextBox.Text.Substring(start);
        }
        catch
        {
        }
    }

    private void AddCharacter(char c)
    {
        try
        {
            // Replaces the currently highlighted text in the input area/
            // adds the lastest character typed to the input area.
            int start = session.InputStart;
            HistoryEntry activeCmd = session.Input;

            string inputText = this.consoleTextBox.Text.Substring(start);
            int selLen = this.consoleTextBox.SelectionLength;
            // Made relative to the input start. For example, with input starting at 10, caret at
            // 13 and 2 characters selected, the character replaces input positions 3 to 4.
            int selStart = this.consoleTextBox.SelectionStart - start;

            // Any exception, such as a selection that begins before the input, is swallowed and
            // leaves the command as it was.
            activeCmd.RequestedCommand =
                inputText.Substring(0, selStart) +
                c.ToString() +
                inputText.Substring(selStart + selLen);
        }
        catch
        {
        }

    }

    private void CommandChanged(HistoryEntry data)
    {
        string text = data.CommandText;
        int start = session.InputStart;
        HistoryEntry activeCmd = session.Input;

        // Selects the whole input area so the history entry replaces it.
        this.consoleTextBox.SelectionStart = start;
        this.consoleTextBox.SelectionLength = this.consoleTextBox.TextLength - start;
        
        // Replaces the highlighted area of the input area with the command
        this.consoleTextBox.SelectedText = text ?? string.Empty;

        // syncronize the active commands current command line
        activeCmd.RequestedCommand = this.consoleTextBox.Text.Substring(start);
    }

    /// <summary>
    /// Any move but Backspace, or any active selection, tests caret &lt; InputStart; Backspace
    /// tests caret &lt;= InputStart, so Backspace at the first input character counts as outside.
    /// </summary>
    private bool CaretInInputArea(CommandMove move = CommandMove.Forward)
    {
        // Is the cursor before the input area?
        bool passThru =
            move != CommandMove.Backspace ||
            this.consoleTextBox.SelectionLength > 0;
        return this.consoleTextBox.SelectionStart < session.InputStart + (passThru ? 0 : 1);
    }

    private void ActivateCommandInput()
    {
        if (this.consoleTextBox.SelectionStart <= session.InputStart)
            this.consoleTextBox.SelectionStart = this.consoleTextBox.TextLength;
    }

    /// <summary>
    /// Colors a range of the console text on a ghost white background.
    /// </summary>
    private void ConsoleTextBoxColorMarker(int start, int len, Color c)
    {
        this.ConsoleTextBoxColorMarker(start, len, c, Color.GhostWhite);
    }

    private void ConsoleTextBoxColorMarker(int start, int len, Color fc, Color bc)
    {
        // A negative start, from a line longer than the text, leaves the colouring undone.
        if ((start > -1))
        {
            //First we select the proper section of text by specifying
            //the beginning and the length.
            //Then we specify the new background and foreground.
            this.consoleTextBox.SelectionStart = start;
            this.consoleTextBox.SelectionLength = len;
            this.consoleTextBox.SelectionBackColor = bc;
            this.consoleTextBox.SelectionColor = fc;
        }
    }
    #endregion
}
