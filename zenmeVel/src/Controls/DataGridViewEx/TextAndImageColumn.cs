/*
 * A text column whose cells are TextAndImageCell, keeping one image and its size for them. Setting
 * the image widens the default left padding to the image width so the text starts after the image.
 */
using System.Windows.Forms;
using System.Drawing;

namespace zenmeVel.Controls.DataGridViewEx
{
    public class TextAndImageColumn : DataGridViewTextBoxColumn 
    {
        private Image imageValue;
        private Size imageSize;

        public TextAndImageColumn() 
        {
            this.CellTemplate = new TextAndImageCell();
        }

        public override object Clone()
        {
            // The base clone does not know these fields, so the image and its size are copied by
            // hand.
            TextAndImageColumn c = base.Clone() as TextAndImageColumn;
            c.imageValue = this.imageValue;
            c.imageSize = this.imageSize;
            return c;
        }
         public Image Image 
         {
 	        get
 	        {
 		         return this.imageValue;
 	        }
 	        set
 	        {
                if (this.Image != value)
                {
 		            this.imageValue = value;
                    this.imageSize = value.Size;
                    if (this.InheritedStyle != null) 
                    {
                        Padding inheritedPadding = this.InheritedStyle.Padding;
                        // A 16-pixel-wide image gives a left padding of 16, while top, right and
                        // bottom keep their inherited values.
                        this.DefaultCellStyle.Padding = new Padding(imageSize.Width,
                            inheritedPadding.Top, inheritedPadding.Right, inheritedPadding.Bottom);
                    }
                }
 	        }
         }

         private TextAndImageCell TextAndImageCellTemplate 
         {
             get 
             {
                 return this.CellTemplate as TextAndImageCell;
             }
         }

         internal Size ImageSize 
         {
             get 
             {
                 return this.imageSize;
             }
         }
    }
}
