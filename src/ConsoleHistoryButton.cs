/*
 * Keeps recent console commands as a drop-down menu on a tool-strip button. A CommandHistory
 * attached through AttachHistory reports each change, and each change appends one menu item
 * holding the entry, first dropping the earliest item once the count reaches the cap. Clicking an
 * item passes its stored entry to the handlers registered through AddItemSelected. Dispose drops
 * those handlers and detaches from the history.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using global::FendeZo.Lua.RuntimeService;


[DesignerCategory("Code")]
internal sealed class ConsoleHistoryButton : ToolStripDropDownButton
{
    private int maxItems;

    private CommandHistory history;

    private EventHandler<HistorySelectedEventArgs> itemSelected;

    public void AddItemSelected(EventHandler<HistorySelectedEventArgs> value)
    {
        // Lock-free combine: if another thread replaced the field after it was read,
        // CompareExchange returns that newer value, which differs from previous, so the loop
        // retries against it.
        EventHandler<HistorySelectedEventArgs> current = this.itemSelected;
        EventHandler<HistorySelectedEventArgs> previous;
        do
        {
            previous = current;
            EventHandler<HistorySelectedEventArgs> combined = (EventHandler<HistorySelectedEventArgs>)Delegate.Combine(previous, value);
            current = System.Threading.Interlocked.CompareExchange<EventHandler<HistorySelectedEventArgs>>(ref this.itemSelected, combined, previous);
        }
        while ((object)current != previous);
    }

    public void RemoveItemSelected(EventHandler<HistorySelectedEventArgs> value)
    {
        EventHandler<HistorySelectedEventArgs> current = this.itemSelected;
        EventHandler<HistorySelectedEventArgs> previous;
        do
        {
            previous = current;
            // Same retry loop as AddItemSelected, removing instead of combining.
            EventHandler<HistorySelectedEventArgs> remaining = (EventHandler<HistorySelectedEventArgs>)Delegate.Remove(previous, value);
            current = System.Threading.Interlocked.CompareExchange<EventHandler<HistorySelectedEventArgs>>(ref this.itemSelected, remaining, previous);
        }
        while ((object)current != previous);
    }

    public ConsoleHistoryButton()
        : this(string.Empty)
    {
    }

    public ConsoleHistoryButton(string text)
        : this(text, 10) // DefaultMaximumSize = 10
    {
    }

    public ConsoleHistoryButton(string text, int maximumSize)
        : base(text)
    {
        maxItems = maximumSize;
        ToolTipText = string.Format(Resources.ConsoleHistoryButtonToolTip, maximumSize);
        // Subscribing here routes every item click to OnDropDownItemClicked for the control's
        // lifetime.
        DropDownItemClicked += new ToolStripItemClickedEventHandler(OnDropDownItemClicked);
    }

    public int GetMaxItems()
    {
        return maxItems;
    }

    public void SetMaxItems(int value)
    {
        // Zero or negative values become 1, so at least one item is kept. Items already in the
        // list are not trimmed here; the cap is checked on the next history change.
        if (value <= 0)
        {
            value = 1; // MinMaximumSize = 1
        }
        maxItems = value;
    }

    public void AttachHistory(CommandHistory service)
    {
        // Unsubscribing from the previous history first means only one history feeds the list;
        // passing null just detaches.
        if (history != null)
        {
            history.RemoveHistoryChanged(OnHistoryChanged);
        }
        history = service;
        if (service != null)
        {
            service.AddHistoryChanged(OnHistoryChanged);
        }
    }

    public void Clear()
    {
        DropDownItems.Clear();
    }

    private void OnHistoryChanged(object sender, HistoryChangedEventArgs e)
    {
        ToolStripItemCollection dropDownItems = DropDownItems;
        // With a cap of 10 and 10 items, index 0 (the first appended) is removed and the count
        // returns to 10 after the add. Only one item is removed per change.
        if (dropDownItems.Count >= GetMaxItems()) // Maximum
        {
            // Remove oldest item.
            dropDownItems.RemoveAt(0);
        }

        ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(e.GetEntry().GetCaption(60)); // HistoryMenuItemCaptionLength = 60
        toolStripMenuItem.ToolTipText = e.GetEntry().GetToolTip(800); // HistoryMenuItemTooltipLength = 800
        // The click handler reads the entry back from Tag.
        toolStripMenuItem.Tag = e.GetEntry();
        dropDownItems.Add(toolStripMenuItem);
    }

    private void OnDropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if (this.itemSelected != null)
        {
            // The entry is null if the clicked item's Tag is not a HistoryEntry.
            this.itemSelected(this, new HistorySelectedEventArgs(e.ClickedItem.Tag as HistoryEntry));
        }
    }

    public IEnumerable GetItems()
    {
        return DropDownItems;
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            // Detaching removes the history's reference to this button; the finally block runs
            // base disposal even if this throws.
            itemSelected = null;
            if (history != null)
            {
                history.RemoveHistoryChanged(OnHistoryChanged);
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
