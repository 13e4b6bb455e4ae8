/*
 * Draws a column header with an image at its left edge and the text moved right by the image's
 * width. An image set on the cell takes precedence; otherwise Image and Paint use the image and
 * size of the owning TextAndImageColumn. Setting Image also sets the left padding of the cell
 * style, which keeps the text drawn by the base class clear of the image.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace zenmeVel.Controls.DataGridViewEx
{
    /// <summary>
    /// A column header cell that draws an image left of its text (ViewerControl marks the primary key
    /// columns with it). Without an image of its own it shows the image of its TextAndImageColumn.
    /// </summary>
    public class TextAndImageCell : DataGridViewColumnHeaderCell
    {
        private Image imageValue;
        private Size imageSize;

        /// <summary>
        /// base.Clone gives a new TextAndImageCell with only the base properties copied, so the
        /// image reference and its size are copied here.
        /// </summary>
        public override object Clone()
        {
            TextAndImageCell c = base.Clone() as TextAndImageCell;
            c.imageValue = this.imageValue;
            c.imageSize = this.imageSize;
            return c;
        }

        public Image Image
        {
            get
            {
                if (this.imageValue == null && this.OwningColumn is TextAndImageColumn)
                    return ((TextAndImageColumn)this.OwningColumn).Image;
                return this.imageValue;
            }
            set
            {
                if (this.imageValue != value)
                {
                    this.imageValue = value;
                    // A null image gives width 0, so the left padding goes back to 0 and the text
                    // starts at the edge.
                    this.imageSize = value == null ? Size.Empty : value.Size;
                    // The text starts after the image.
                    Padding padding = this.Style.Padding;
                    // Only the left padding is replaced: a 16 pixel wide image gives left padding
                    // 16, and top, right and bottom stay as they were.
                    this.Style.Padding = new Padding(imageSize.Width, padding.Top, padding.Right, padding.Bottom);
                }
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
            Image image = this.Image;
            if (image != null)
            {
                // A non-null image with a null imageValue can only come from a TextAndImageColumn,
                // so this cast holds; a column image is drawn at the column's ImageSize.
                Size size = this.imageValue != null ? this.imageSize : ((TextAndImageColumn)this.OwningColumn).ImageSize;
                // The clip keeps the image inside the cell, and the container restores the
                // graphics state afterwards.
                GraphicsContainer container = graphics.BeginContainer();
                graphics.SetClip(cellBounds);
                // The image is centred vertically: a 24 pixel high cell with a 16 pixel image
                // draws it at Y + 4.
                graphics.DrawImage(image, cellBounds.X, cellBounds.Y + (cellBounds.Height - size.Height) / 2, size.Width, size.Height);
                graphics.EndContainer(container);
            }
        }
    }
}
