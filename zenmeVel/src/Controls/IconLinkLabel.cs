/*
 * A LinkLabel that draws an optional image to the left of its link text. Setting Icon or
 * IconPadding sets the left Padding to the icon width plus the horizontal icon padding, so the
 * base label draws its text past the image. OnPaint then draws the image into that gap.
 */
using System;
using System.Windows.Forms;

namespace zenmeVel.Controls
{
    public class IconLinkLabel : LinkLabel
    {
        private System.Drawing.Image icon;
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            System.Drawing.Size size = base.GetPreferredSize(proposedSize);
            // Widens the base size by the horizontal icon padding. It raises the height to the
            // icon height plus the vertical icon padding when that is larger, so a 16-pixel icon
            // with default padding over text 13 high gives a height of 16.
            if (icon != null)
            {
                size.Width += iconPadding.Left + iconPadding.Right;
                if (icon.Height + iconPadding.Top + iconPadding.Bottom > size.Height)
                    size.Height = icon.Height + iconPadding.Top + iconPadding.Bottom;
            }
            return size;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(null)]
        public System.Drawing.Image Icon 
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                CalcPadding();
                Invalidate();
            }
        }

        private void CalcPadding()
        {
            if (icon == null)
            {
                this.Padding = this.DefaultPadding;
                return;
            }
            // With a 16-pixel icon and the default padding of 3 on the right, the left padding
            // becomes 19.
            this.Padding = new Padding(icon.Width + iconPadding.Left + iconPadding.Right, 0, 0, 0);
        }

        private Padding iconPadding = new Padding(0, 0, 3, 0);
        [System.ComponentModel.Browsable(true)]
        public Padding IconPadding 
        {
            get
            {
                return iconPadding;
            }
            set
            {
                iconPadding = value;
                CalcPadding();
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (icon != null)
            {
                base.OnPaint(e);
                // Centres the icon vertically after the base text is painted: a height of 23 and a
                // 16-pixel icon give y 3.
                int y = (int)Math.Floor((this.Height - icon.Height) / 2.0);
                e.Graphics.DrawImage(icon, iconPadding.Left, y, icon.Width, icon.Height);
            }
            else
                base.OnPaint(e);
        }
    }
}
