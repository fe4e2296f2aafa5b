using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A list box that draws each item as a radio button with its text; the selected item's button is checked,
    /// and one item is selected at a time.
    /// </summary>
    public class RadioListBox : ListBox
    {
        /// <summary>
        /// Creates an empty list that draws its own items.
        /// </summary>
        public RadioListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.SelectionMode = SelectionMode.One;
        }

        /// <summary>
        /// Draws an item as a radio button and its text, on the list's own background.
        /// </summary>
        /// <param name="e">The item and where to draw it</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            using (Brush brBack = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brBack, e.Bounds);
            if (e.Index >= 0 && e.Index < this.Items.Count)
            {
                int iSize = e.Bounds.Height - 2;
                Rectangle rectButton = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, iSize, iSize);
                ButtonState state = (e.Index == this.SelectedIndex) ? ButtonState.Checked : ButtonState.Normal;
                if (!this.Enabled)
                    state |= ButtonState.Inactive;
                ControlPaint.DrawRadioButton(e.Graphics, rectButton, state);

                Rectangle rectText = new Rectangle(rectButton.Right + 2, e.Bounds.Y, e.Bounds.Width - rectButton.Right - 2, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, this.GetItemText(this.Items[e.Index]), this.Font, rectText,
                    this.Enabled ? this.ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
