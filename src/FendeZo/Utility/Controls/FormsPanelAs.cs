using System;
using System.Drawing;
using System.Windows.Forms;

namespace FendeZo.Utility.Controls
{
    /// <summary>
    /// Panel that draws a one-pixel border in BorderColor when BorderStyle2 is set.
    /// </summary>
    public class FormsPanelAs : Panel
    {
        public Color BorderColor { get; set; }

        public bool BorderStyle2 { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!BorderStyle2) return;
            using (var pen = new Pen(BorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>
    /// Form of the add-in's dialogs; GetServiceProvider() gives the host's service provider, which
    /// the start hands over.
    /// </summary>
    public class BaseDialog : Form
    {
        internal static IServiceProvider HostServices;

        internal IServiceProvider GetServiceProvider()
        {
            return HostServices;
        }
    }
}
