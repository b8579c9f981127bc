/*
 * A console-style RichTextBox that scrolls by whole lines on the mouse wheel and turns
 * "#label;target#" markers in appended text into clickable links. AppendContent sends matching
 * text to AppendLink. Depending on DetectUrls, AppendLink writes either plain "label (target)" or
 * the label followed by the hidden "#target" and formats both as a link. A click runs the target
 * through Process.Start and keeps that process in a field, which KillProcess and Dispose end.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using FendeZo.Utility.Controls;

internal sealed class ConsoleTextBox : RichTextBox
{
    /// <summary>
    /// Declared locally because EM_SETCHARFORMAT needs an IntPtr lParam that points to unmanaged
    /// CHARFORMAT2 memory.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == FendeZo.Utility._NativeAs.WM_MOUSEWHEEL)
        {
            // The high word of wParam is the signed wheel delta. For a delta of 120, 120 / 40 * -1
            // gives -3, so the view scrolls up three lines, and -120 scrolls down three.
            int lines = (short)(m.WParam.ToInt64() >> 16) / 40 * -1;
            FendeZo.Utility._NativeAs.SendMessage(base.Handle, EM_LINESCROLL, new IntPtr(0), (IntPtr)lines);
        }
        else
        {
            // Wheel messages never reach the base class, so its own wheel scrolling does not run
            // on top of the line scroll.
            base.WndProc(ref m);
        }
    }

    private void SetSelectionStyle(uint mask, uint effects)
    {
        CharFormat2 format = default(CharFormat2);
        // The control reads Size to learn which CHARFORMAT layout it was given, so it must be set
        // before marshalling.
        format.Size = (uint)Marshal.SizeOf(format);
        format.Mask = mask;
        format.Effects = effects;
        IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(format));
        Marshal.StructureToPtr(format, lParam, false);
        ConsoleTextBox.SendMessage(base.Handle, EM_SETCHARFORMAT, new IntPtr(SCF_SELECTION), lParam);
        // SendMessage returns only after the control has handled the message, so the buffer can be
        // freed here.
        Marshal.FreeCoTaskMem(lParam);
    }

    internal bool UrlDetection
    {
        get
        {
            return this.urlDetection;
        }
        set
        {
            this.urlDetection = value;
        }
    }

    internal void AppendContent(string text)
    {
        // Matching anywhere in the string is enough to take the link path, even if the marker sits
        // in the middle of the line.
        if (this.linkPattern.Match(text).Success)
        {
            this.AppendLink(text);
            return;
        }
        this.AppendText(text);
    }

    protected override void OnLinkClicked(LinkClickedEventArgs e)
    {
        if (this.UrlDetection)
        {
            try
            {
                // The link text is "label#target" with the part after '#' hidden, so only the
                // target is kept. Any failure to start it is swallowed.
                string text = e.LinkText;
                int hash = text.LastIndexOf('#');
                if (hash != -1)
                {
                    text = text.Substring(hash + 1);
                }
                if (this.linkProcess != null)
                {
                    // Disposing the previous Process releases its handle but does not end that
                    // process; only the newest one stays tracked for KillProcess.
                    this.linkProcess.Dispose();
                }
                this.linkProcess = Process.Start(text);
            }
            catch
            {
            }
        }
        base.OnLinkClicked(e);
    }

    private void AppendLink(string text)
    {
        if (text == null || text.Length == 0)
        {
            return;
        }
        try
        {
            // With the marker "#Docs;file.txt#", end is 14, start is 0 and separator is 5. That
            // gives target "file.txt" (offset 6, length 8) and label "Docs" (offset 1, length 4).
            string value = this.linkPattern.Match(text).Groups[0].Captures[0].Value;
            int end = value.LastIndexOf('#');
            int start = value.IndexOf('#');
            int separator = value.LastIndexOf(';');
            string target = value.Substring(separator + 1, end - separator - 1).Trim();
            string label = value.Substring(start + 1, separator - 1).Trim();
            // The positions are recomputed over the whole line so the text before the first '#'
            // and after the last '#' can be appended around the link.
            end = text.LastIndexOf('#');
            start = text.IndexOf('#');
            if (this.DetectUrls)
            {
                // With "see #Docs;file.txt# now", this appends "see Docs (file.txt) now".
                this.AppendText(string.Format("{0} ({1}){2}", text.Substring(0, start) + label, target, text.Substring(end + 1)));
            }
            else
            {
                this.AppendText(text.Substring(0, start));
                int selectionStart = this.SelectionStart;
                // Backslashes and braces are RTF's own, so they are escaped to show as text.
                Func<string, string> rtf = s => s.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
                this.SelectedRtf = "{\\rtf1\\ansi " + rtf(label) + "\\v #" + rtf(target) + "\\v0}";
                // The length counts the label, the hidden '#' and the target, 4 + 1 + 8 = 13 for
                // the example, so the link span covers the hidden part that OnLinkClicked later
                // reads.
                int length = label.Length + target.Length + 1;
                this.Select(selectionStart, length);
                this.SetSelectionStyle(CFM_LINK, CFE_LINK);
                // Collapsing the selection to the end keeps the next AppendText from inheriting or
                // replacing the link run.
                this.Select(selectionStart + length, 0);
                this.AppendText(text.Substring(end + 1));
            }
        }
        catch
        {
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The process started by the last link click is ended before the control goes away.
        this.KillProcess();
        base.Dispose(disposing);
    }

    internal void KillProcess()
    {
        try
        {
            if (this.linkProcess != null)
            {
                // If Kill throws, the catch skips the reset, so the field still refers to that
                // process.
                this.linkProcess.Kill();
            }
            this.linkProcess = null;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Name the '#' and ';' characters that the pattern and AppendLink use as literals.
    /// </summary>
    private const char LinkDelimiter = '#';

    private const char LinkSeparator = ';';

    /// <summary>
    /// Win32 rich edit message IDs, SCF_ scope flags, and CFM_ mask and CFE_ effect bits for
    /// CHARFORMAT2.
    /// </summary>
    private const int WM_USER = 1024;

    private const int EM_LINESCROLL = 182;

    private const int EM_GETCHARFORMAT = 1082;

    private const int EM_SETCHARFORMAT = 1092;

    private const int SCF_SELECTION = 1;

    private const int SCF_WORD = 2;

    private const int SCF_ALL = 4;

    private const uint CFE_BOLD = 1u;

    private const uint CFE_ITALIC = 2u;

    private const uint CFE_UNDERLINE = 4u;

    private const uint CFE_STRIKEOUT = 8u;

    private const uint CFE_PROTECTED = 16u;

    private const uint CFE_LINK = 32u;

    private const uint CFE_AUTOCOLOR = 1073741824u;

    private const uint CFE_SUBSCRIPT = 65536u;

    private const uint CFE_SUPERSCRIPT = 131072u;

    private const int CFM_SMALLCAPS = 64;

    private const int CFM_ALLCAPS = 128;

    private const int CFM_HIDDEN = 256;

    private const int CFM_OUTLINE = 512;

    private const int CFM_SHADOW = 1024;

    private const int CFM_EMBOSS = 2048;

    private const int CFM_IMPRINT = 4096;

    private const int CFM_DISABLED = 8192;

    private const int CFM_REVISED = 16384;

    private const int CFM_BACKCOLOR = 67108864;

    private const int CFM_LCID = 33554432;

    private const int CFM_UNDERLINETYPE = 8388608;

    private const int CFM_WEIGHT = 4194304;

    private const int CFM_SPACING = 2097152;

    private const int CFM_KERNING = 1048576;

    private const int CFM_STYLE = 524288;

    private const int CFM_ANIMATION = 262144;

    private const int CFM_REVAUTHOR = 32768;

    private const uint CFM_BOLD = 1u;

    private const uint CFM_ITALIC = 2u;

    private const uint CFM_UNDERLINE = 4u;

    private const uint CFM_STRIKEOUT = 8u;

    private const uint CFM_PROTECTED = 16u;

    private const uint CFM_LINK = 32u;

    private const uint CFM_SIZE = 2147483648u;

    private const uint CFM_COLOR = 1073741824u;

    private const uint CFM_FACE = 536870912u;

    private const uint CFM_OFFSET = 268435456u;

    private const uint CFM_CHARSET = 134217728u;

    private const uint CFM_SUBSCRIPT = 196608u;

    private const uint CFM_SUPERSCRIPT = 196608u;

    private const byte CFU_UNDERLINENONE = 0;

    private const byte CFU_UNDERLINE = 1;

    private const byte CFU_UNDERLINEWORD = 2;

    private const byte CFU_UNDERLINEDOUBLE = 3;

    private const byte CFU_UNDERLINEDOTTED = 4;

    private const byte CFU_UNDERLINEDASH = 5;

    private const byte CFU_UNDERLINEDASHDOT = 6;

    private const byte CFU_UNDERLINEDASHDOTDOT = 7;

    private const byte CFU_UNDERLINEWAVE = 8;

    private const byte CFU_UNDERLINETHICK = 9;

    private const byte CFU_UNDERLINEHAIRLINE = 10;

    /// <summary>
    /// Matches '#', then word or space characters, exactly one ';', then any characters up to the
    /// last '#' that lets the match succeed.
    /// </summary>
    private readonly Regex linkPattern = new Regex("#([\\w\\s]+[;]{1}[\\s\\S]+)#");

    private Process linkProcess;

    /// <summary>
    /// Backs UrlDetection and gates whether OnLinkClicked starts anything.
    /// </summary>
    private bool urlDetection;

    /// <summary>
    /// The rich edit control's CHARFORMAT2, which EM_SETCHARFORMAT takes.
    /// </summary>
    private struct CharFormat2
    {
        internal uint Size;
        internal uint Mask;
        internal uint Effects;

        internal int Height;

        internal int Offset;

        internal int TextColor;

        internal byte CharSet;

        internal byte PitchAndFamily;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        internal char[] FaceName;

        internal ushort Weight;

        internal ushort Spacing;

        internal int BackColor;

        internal int Lcid;

        internal int Reserved;

        internal short Style;

        internal short Kerning;

        internal byte UnderlineType;

        internal byte Animation;

        internal byte RevAuthor;

        internal byte UnderlineColor;
    }
}

/// <summary>
/// Event data that carries the HistoryEntry chosen in a history selection. The setter lets a
/// handler replace it.
/// </summary>
internal class HistorySelectedEventArgs : EventArgs
{
    public HistorySelectedEventArgs(HistoryEntry target)
    {
        this.Target = target;
    }

    public HistoryEntry Target
    {
        get
        {
            return this.target;
        }
        set
        {
            this.target = value;
        }
    }

    private HistoryEntry target;
}
