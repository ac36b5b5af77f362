/*
 * A GroupBox that paints its own frame: OnPaint draws a rectangle in BorderColor and BorderWidth,
 * blanks a strip behind the caption and then draws the caption over that strip.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace GalsaRix.Controls
{
    public class SSGroupBox : GroupBox
    {
        private Color _BorderColor = Color.DimGray;
        [Category("GalsaRix"), Description("Colore del bordo della GroupBox.")]
        public Color BorderColor
        {
            get { return _BorderColor; }
            // Invalidate queues a repaint through OnPaint, so a new value shows at once.
            set { _BorderColor = value; Invalidate(); }
        }

        private int _BorderWidth = 1;
        [Category("GalsaRix"), Description("Spessore del bordo della GroupBox.")]
        public int BorderWidth
        {
            get { return _BorderWidth; }
            set { _BorderWidth = value; Invalidate(); }
        }

        public SSGroupBox()
        {
            BorderColor = Color.DimGray;
            BorderWidth = 1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size tSize = TextRenderer.MeasureText(this.Text, this.Font);
            // The top edge sits at half the caption height, so the line runs through the caption's
            // middle; subtracting 1 keeps the right and bottom lines inside the control.
            Rectangle borderRect = new Rectangle(0, tSize.Height / 2, this.Width - 1, this.Height - tSize.Height / 2 - 1);

            using (Pen borderPen = new Pen(BorderColor, BorderWidth))
            {
                e.Graphics.DrawRectangle(borderPen, borderRect);
            }

            using (SolidBrush backBrush = new SolidBrush(this.BackColor))
            {
                // Filled after the border so this strip, from x 6 and 4 pixels wider than the
                // text, erases the line where the caption goes.
                e.Graphics.FillRectangle(backBrush, 6, 0, tSize.Width + 4, tSize.Height);
            }

            TextRenderer.DrawText(e.Graphics, this.Text, this.Font,
                new Point(8, 0), this.ForeColor);
        }
    }
}
