/*
 * Read-only multiline text box that shows a vertical scroll bar only when its word-wrapped text is
 * taller than the client area. The check runs on every text change and every resize. It measures
 * the text with GDI+ against the control's width minus a border margin.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Telerik.Reporting.UpgradeWizard.Controls
{
    public class TextBoxAutoScroll : TextBox
    {
		private bool showScrollBar;
		
        public TextBoxAutoScroll()
        {
            Multiline = true;
            ReadOnly = true;
        }
		
        protected override void OnTextChanged(EventArgs e)
        {
            CheckForScrollbars();
            base.OnTextChanged(e);
        }
		
        protected override void OnClientSizeChanged(EventArgs e)
        {
            CheckForScrollbars();
            base.OnClientSizeChanged(e);
        }
		
        private void CheckForScrollbars()
        {
            bool show = false;
            // Get size needed to word-wrap text and compare with client area.
            int margin = (BorderStyle == BorderStyle.Fixed3D) ? 14 : 10;
            using (Graphics g = CreateGraphics())
            {
                SizeF size = g.MeasureString(Text, Font, Bounds.Width - margin);
                if (Text.EndsWith(Environment.NewLine))
                // When last line is terminated by CrLf, add another line.
                {
                    size.Height += g.MeasureString("A", Font).Height;
                }
                // A height equal to the available space also counts as overflow. ScrollBars is
                // assigned only when the result differs from the last one, which avoids redundant
                // updates of the control.
                show = (Math.Ceiling(size.Height) >= Bounds.Height - margin);
                if (show != showScrollBar)
                {
                    showScrollBar = show;
                    ScrollBars = (show ? ScrollBars.Vertical : ScrollBars.None);
                }
            }
        }
    }
}
