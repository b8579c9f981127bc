partial class ConsoleControl
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsoleControl));
        this.mainToolStrip = new System.Windows.Forms.ToolStrip();
        this.shellContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.StartLuaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.StartBenchMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.StartCmdPromptMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.StartAddOnMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.btnCurrentToolStripItem = new System.Windows.Forms.ToolStripSplitButton();
        this.btnLuaToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
        this.btnCmdToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
        this.btnBenchToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
        this.dropDownToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.btnBenchAddonToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
        this.btnBenchAddOnMain = new System.Windows.Forms.ToolStripButton();
        this.FirstSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.cmdHistoryDropDownToolStrip = new ConsoleHistoryButton();
        this.outBoxContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.consoleTextBox = new ConsoleTextBox();
        this.mainToolStrip.SuspendLayout();
        this.shellContextMenuStrip.SuspendLayout();
        this.outBoxContextMenuStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // mainToolStrip
        // 
        this.mainToolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(199)))), ((int)(((byte)(216)))));
        this.mainToolStrip.ContextMenuStrip = this.shellContextMenuStrip;
        this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.btnCurrentToolStripItem,
        this.btnBenchAddOnMain,
        this.FirstSeparator,
        this.cmdHistoryDropDownToolStrip});
        this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
        this.mainToolStrip.Name = "mainToolStrip";
        this.mainToolStrip.Size = new System.Drawing.Size(618, 25);
        this.mainToolStrip.TabIndex = 1;
        // 
        // shellContextMenuStrip
        // 
        this.shellContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.StartLuaMenuItem,
        this.StartBenchMenuItem,
        this.StartCmdPromptMenuItem,
        this.toolStripSeparator1,
        this.StartAddOnMenuItem});
        this.shellContextMenuStrip.Name = "shellContextMenuStrip";
        this.shellContextMenuStrip.Size = new System.Drawing.Size(202, 120);
        // 
        // StartLuaMenuItem
        // 
        this.StartLuaMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.StartLuaMenuItem.Name = "StartLuaMenuItem";
        this.StartLuaMenuItem.Size = new System.Drawing.Size(201, 22);
        this.StartLuaMenuItem.Text = "Start Lua Interpreter";
        this.StartLuaMenuItem.Click += new System.EventHandler(this.StartLuaMenuItem_Click);
        // 
        // StartBenchMenuItem
        // 
        this.StartBenchMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.StartBenchMenuItem.Name = "StartBenchMenuItem";
        this.StartBenchMenuItem.Size = new System.Drawing.Size(201, 22);
        this.StartBenchMenuItem.Text = "Start Bench";
        this.StartBenchMenuItem.Click += new System.EventHandler(this.StartBenchMenuItem_Click);
        // 
        // StartCmdPromptMenuItem
        // 
        this.StartCmdPromptMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.StartCmdPromptMenuItem.Name = "StartCmdPromptMenuItem";
        this.StartCmdPromptMenuItem.Size = new System.Drawing.Size(201, 22);
        this.StartCmdPromptMenuItem.Text = "Start Cmd Prompt";
        this.StartCmdPromptMenuItem.ToolTipText = "Starts an operating system command shell.";
        this.StartCmdPromptMenuItem.Click += new System.EventHandler(this.StartCmdPromptMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(198, 6);
        // 
        // StartAddOnMenuItem
        // 
        this.StartAddOnMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.StartAddOnMenuItem.Name = "StartAddOnMenuItem";
        this.StartAddOnMenuItem.Size = new System.Drawing.Size(201, 22);
        this.StartAddOnMenuItem.Text = "Load AddOn into Bench";
        this.StartAddOnMenuItem.Click += new System.EventHandler(this.BenchAddOn_Click);
        // 
        // btnCurrentToolStripItem
        // 
        this.btnCurrentToolStripItem.AutoToolTip = false;
        this.btnCurrentToolStripItem.DropDownButtonWidth = 18;
        this.btnCurrentToolStripItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.btnLuaToolStripItem,
        this.btnCmdToolStripItem,
        this.btnBenchToolStripItem,
        this.dropDownToolStripSeparator,
        this.btnBenchAddonToolStripItem});
        this.btnCurrentToolStripItem.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
        this.btnCurrentToolStripItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnCurrentToolStripItem.Margin = new System.Windows.Forms.Padding(1, 1, 4, 2);
        this.btnCurrentToolStripItem.Name = "btnCurrentToolStripItem";
        this.btnCurrentToolStripItem.Size = new System.Drawing.Size(79, 22);
        this.btnCurrentToolStripItem.Text = "Run Shell";
        this.btnCurrentToolStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.btnCurrentToolStripItem.ButtonClick += new System.EventHandler(this.btnCurrentToolStripButton_ButtonClick);
        this.btnCurrentToolStripItem.DropDownOpening += new System.EventHandler(this.btnCurrentToolStripItem_DropDownOpening);
        // 
        // btnLuaToolStripItem
        // 
        this.btnLuaToolStripItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnLuaToolStripItem.Name = "btnLuaToolStripItem";
        this.btnLuaToolStripItem.Size = new System.Drawing.Size(172, 22);
        this.btnLuaToolStripItem.Text = "Lua prompt";
        this.btnLuaToolStripItem.Click += new System.EventHandler(this.StartLuaMenuItem_Click);
        // 
        // btnCmdToolStripItem
        // 
        this.btnCmdToolStripItem.Name = "btnCmdToolStripItem";
        this.btnCmdToolStripItem.Size = new System.Drawing.Size(172, 22);
        this.btnCmdToolStripItem.Text = "Cmd prompt";
        this.btnCmdToolStripItem.Click += new System.EventHandler(this.StartCmdPromptMenuItem_Click);
        // 
        // btnBenchToolStripItem
        // 
        this.btnBenchToolStripItem.Name = "btnBenchToolStripItem";
        this.btnBenchToolStripItem.Size = new System.Drawing.Size(172, 22);
        this.btnBenchToolStripItem.Text = "Bench";
        this.btnBenchToolStripItem.Click += new System.EventHandler(this.StartBenchMenuItem_Click);
        // 
        // dropDownToolStripSeparator
        // 
        this.dropDownToolStripSeparator.Name = "dropDownToolStripSeparator";
        this.dropDownToolStripSeparator.Size = new System.Drawing.Size(169, 6);
        // 
        // btnBenchAddonToolStripItem
        // 
        this.btnBenchAddonToolStripItem.Name = "btnBenchAddonToolStripItem";
        this.btnBenchAddonToolStripItem.Size = new System.Drawing.Size(172, 22);
        this.btnBenchAddonToolStripItem.Text = "Bench with Addon";
        this.btnBenchAddonToolStripItem.Click += new System.EventHandler(this.BenchAddOn_Click);
        // 
        // btnBenchAddOnMain
        // 
        this.btnBenchAddOnMain.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnBenchAddOnMain.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnBenchAddOnMain.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
        this.btnBenchAddOnMain.Name = "btnBenchAddOnMain";
        this.btnBenchAddOnMain.Size = new System.Drawing.Size(23, 22);
        this.btnBenchAddOnMain.Text = "Run Addon in Bench...";
        this.btnBenchAddOnMain.Visible = false;
        this.btnBenchAddOnMain.Click += new System.EventHandler(this.BenchAddOn_Click);
        // 
        // FirstSeparator
        // 
        this.FirstSeparator.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FirstSeparator.Name = "FirstSeparator";
        this.FirstSeparator.Size = new System.Drawing.Size(6, 25);
        // 
        // cmdHistoryDropDownToolStrip
        // 
        this.cmdHistoryDropDownToolStrip.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        this.cmdHistoryDropDownToolStrip.AutoToolTip = false;
        this.cmdHistoryDropDownToolStrip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.cmdHistoryDropDownToolStrip.Image = ((System.Drawing.Image)(resources.GetObject("cmdHistoryDropDownToolStrip.Image")));
        this.cmdHistoryDropDownToolStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.cmdHistoryDropDownToolStrip.Margin = new System.Windows.Forms.Padding(4, 1, 4, 2);
        this.cmdHistoryDropDownToolStrip.SetMaxItems(10);
        this.cmdHistoryDropDownToolStrip.Name = "cmdHistoryDropDownToolStrip";
        this.cmdHistoryDropDownToolStrip.Size = new System.Drawing.Size(29, 22);
        this.cmdHistoryDropDownToolStrip.Text = "Command History...";
        this.cmdHistoryDropDownToolStrip.ToolTipText = "Command History... (last 10 commands)";
        // 
        // outBoxContextMenuStrip
        // 
        this.outBoxContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.cutToolStripMenuItem,
        this.copyToolStripMenuItem,
        this.pasteToolStripMenuItem,
        this.toolStripMenuItem1,
        this.clearAllToolStripMenuItem});
        this.outBoxContextMenuStrip.Name = "outBoxContextMenuStrip";
        this.outBoxContextMenuStrip.Size = new System.Drawing.Size(119, 98);
        // 
        // cutToolStripMenuItem
        // 
        this.cutToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
        this.cutToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
        this.cutToolStripMenuItem.Text = "Cut";
        this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
        // 
        // copyToolStripMenuItem
        // 
        this.copyToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
        this.copyToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
        this.copyToolStripMenuItem.Text = "Copy";
        this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
        // 
        // pasteToolStripMenuItem
        // 
        this.pasteToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
        this.pasteToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
        this.pasteToolStripMenuItem.Text = "Paste";
        this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
        // 
        // toolStripMenuItem1
        // 
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(115, 6);
        // 
        // clearAllToolStripMenuItem
        // 
        this.clearAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
        this.clearAllToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
        this.clearAllToolStripMenuItem.Text = "Clear All";
        this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
        // 
        // consoleTextBox
        // 
        this.consoleTextBox.AcceptsTab = true;
        this.consoleTextBox.AutoWordSelection = true;
        this.consoleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.consoleTextBox.ContextMenuStrip = this.outBoxContextMenuStrip;
        this.consoleTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.consoleTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.consoleTextBox.Location = new System.Drawing.Point(0, 25);
        this.consoleTextBox.Name = "consoleTextBox";
        this.consoleTextBox.Size = new System.Drawing.Size(618, 247);
        this.consoleTextBox.TabIndex = 2;
        this.consoleTextBox.Text = "";
        this.consoleTextBox.WordWrap = false;
        this.consoleTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConsoleTextBox_KeyDown);
        this.consoleTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConsoleTextBox_KeyPress);
        this.consoleTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ConsoleTextBox_KeyUp);
        // 
        // ConsoleControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(199)))), ((int)(((byte)(216)))));
        this.Controls.Add(this.consoleTextBox);
        this.Controls.Add(this.mainToolStrip);
        this.DoubleBuffered = true;
        this.Name = "ConsoleControl";
        this.Size = new System.Drawing.Size(618, 272);
        this.mainToolStrip.ResumeLayout(false);
        this.mainToolStrip.PerformLayout();
        this.shellContextMenuStrip.ResumeLayout(false);
        this.outBoxContextMenuStrip.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private System.Windows.Forms.ToolStrip mainToolStrip;
    private System.Windows.Forms.ToolStripSplitButton btnCurrentToolStripItem;
    private System.Windows.Forms.ToolStripMenuItem btnLuaToolStripItem;
    private System.Windows.Forms.ToolStripMenuItem btnCmdToolStripItem;
    private System.Windows.Forms.ToolStripMenuItem btnBenchToolStripItem;
    private System.Windows.Forms.ContextMenuStrip shellContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem StartLuaMenuItem;
    private System.Windows.Forms.ToolStripMenuItem StartBenchMenuItem;
    private System.Windows.Forms.ToolStripMenuItem StartCmdPromptMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem StartAddOnMenuItem;
    private System.Windows.Forms.ToolStripButton btnBenchAddOnMain;
    private System.Windows.Forms.ToolStripSeparator FirstSeparator;
    private ConsoleHistoryButton cmdHistoryDropDownToolStrip;
    private ConsoleTextBox consoleTextBox;
    private System.Windows.Forms.ContextMenuStrip outBoxContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator dropDownToolStripSeparator;
    private System.Windows.Forms.ToolStripMenuItem btnBenchAddonToolStripItem;
    #endregion
}
