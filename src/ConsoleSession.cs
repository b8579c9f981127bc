using System;

/// <summary>
/// Represents a command interpreter.
/// </summary>
internal sealed class ConsoleSession : ConsoleContext, IDisposable
{
    private ProcessHost host;
    private ConsoleOutput output;
    private readonly CommandHistory history = new CommandHistory();
    private readonly HistoryEntry input;
    private int consoleInputStartIndex;
    private string benchName;
    private string benchLink;
    private string prevStartToolName;
    private ShellProfile profile;

    #region Properties

    internal ProcessHost Host
    {
        get { return this.host; }
    }

    internal ConsoleOutput Output
    {
        get { return this.output; }
    }
    internal CommandHistory History
    {
        get { return this.history; }
    }
    internal HistoryEntry Input
    {
        get { return this.input; }
    }

    internal int InputStart
    {
        get { return this.consoleInputStartIndex; }
        private set { this.consoleInputStartIndex = value; }
    }

    #endregion // Properties

    #region Constructors

    internal ConsoleSession(ProcessHost host)
    {
        this.host = host;
        // One input entry is kept for the whole session and only reset, never replaced.
        this.input = HistoryEntry.Create(string.Empty, this);
        // The process's output reaches the session's output as it comes, the input starting after
        // it (set on the box's thread in the step that appends it), and the process's end ends the
        // session. The output is taken before the host is asked whether the process still runs, and
        // StartSession stops the old process before it attaches a new output, so what a replaced
        // process wrote never reaches the new output.
        host.OutputData += (s, e) =>
        {
            ConsoleOutput to = this.output;
            if (host.IsCurrent(s)) to.Write(e.Text, end => this.InputStart = end);
        };
        host.Exited += (s, e) => this.output.OnOutputReceived(e.GetMessage());
    }

    #endregion //Constructors

    internal void ResetSession()
    {
        this.history.CommandReset();
        // Clears the input entry's range so it binds again to the new input area.
        this.input.SelectionReset();  // binding to command range
    }

    internal void AttachTextBox(ConsoleTextBox textBox)
    {
        if (textBox == null)
        {
            throw new ArgumentNullException("textBox");
        }

        // Clears the text and sets InputStart to 0 before the old output is disposed and a new one
        // attached.
        textBox.Clear();
        this.InputStart = 0;
        this.DisposeOutput();

        output = new TextBoxOutput(textBox);
        // Output from this writer ends the session through OnOutputReceived.
        output.AddOutputReceived(new EventHandler<OutputReceivedEventArgs>(OnOutputReceived));
        this.History.CommandReset();
    }

    internal void WriteOutput(string data, bool rangeTrim)
    {
        if (string.IsNullOrEmpty(data))
        {
            return;
        }

        if (rangeTrim)
        {
            this.InputStart = this.output.WriteTextAndTrimTrailingWhitespace(data);
        }
        else
        {
            this.InputStart = this.output.WriteLine(data);
        }
    }

    internal bool StartSession(ConsoleTextBox textBox, string toolName)
    {
        SettingsStore settings = this.host.Settings;

        benchName = settings.GetValue<string>("name", null) ?? "Unknown";
        // Both values fill the placeholders of the profile's start and end messages.
        benchLink = settings.GetValue<string>("nameLink", null) ?? "http://google.com/search?q=Lua";
        prevStartToolName = toolName;

        // An unknown tool name gives null, and the GetStartMessage call below then throws.
        profile = ShellProfile.FindProfile(toolName);

        this.host.Stop();
        this.AttachTextBox(textBox);
        this.ResetSession();

        string startMessage = string.Format(this.profile.GetStartMessage(), benchName, benchLink);
        this.WriteOutput(startMessage, false);

        // Returns whether the process started; the control uses this to enable or disable itself.
        return this.host.StartProcess(settings, toolName);
    }

    internal void EndSession(string message)
    {
        this.ResetSession();

        // Uses the profile stored at start, so it must run before the fields below are set to
        // null.
        string endMessage = string.Format(this.profile.GetEndMessage(), benchName, benchLink);
        this.WriteOutput(endMessage, true);

        // clear vars
        benchName = null;
        benchLink = null;
        profile = null;
    }

    private void OnOutputReceived(object sender, OutputReceivedEventArgs args)
    {
        this.EndSession(args.Text);
    }

    public string ExecuteEntry(HistoryEntry data)
    {
        if (data == null) return null;

        return ExecuteCommand(data.CommandText);
    }

    /// <summary>
    /// Sends the command to the running process and records it in the history.
    /// Returns the user's original command text.
    /// </summary>
    public string ExecuteCommand(string text)
    {
        // Only commands the process accepted are added to the history and clear the input.
        if (this.host.WriteInput(text))
        {
            this.history.Add(text);
            this.input.SelectionReset();
        }
        return text;
    }

    public void Dispose()
    {
        if (this.history != null)
        {
            try
            {
                this.history.Close();
            }
            catch (Exception)
            {
            }
        }
        this.DisposeOutput();
    }

    private void DisposeOutput()
    {
        if (this.output != null)
        {
            try
            {
                this.output.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
