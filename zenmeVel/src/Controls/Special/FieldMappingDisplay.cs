/*
 * Paints a banner for one table pair of a copy: a table icon and the table's text on each side,
 * over a vertical gradient whose colour reflects how many fields are mapped. The owner passes both
 * tables and the field status through SetData, or changes only the status through FieldStatus;
 * both invalidate the control. OnPaint then picks the colour and draws the icons, the labels and
 * the top and bottom border lines. All positions are computed from the current Width and Height at
 * paint time, which is why a resize forces a repaint.
 */
#region using

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.Properties;
using dbStructure = zenmeVel.dbEngine.Profiles.TableMapping;

#endregion

namespace zenmeVel.Controls.Special
{
    ///<summary>
    /// shows the mapping of two tables
    /// </summary>
    public class FieldMappingDisplay : UserControl
    {
        private System.ComponentModel.IContainer components;

        // data
        private dbStructure.FieldStatus fieldStatus;
        /// <summary>
        /// Set only through SetData and exposed read-only.
        /// </summary>
        private IDataTable sourceTable;
        private IDataTable destinationTable;

        // Colors
        private readonly Color bottomColor = Color.FromArgb(239, 247, 255);
        /// <summary>
        /// Top colours of the background gradient, chosen by field status; each fades to
        /// bottomColor at the bottom edge.
        /// </summary>
        private readonly Color greenColor = Color.FromArgb(206, 247, 206);
        private readonly Color orangeColor = Color.FromArgb(244, 240, 0);
        private readonly Color redColor = Color.FromArgb(244, 112, 112);

        /// <summary>
        /// Side length in pixels of the square table icons.
        /// </summary>
        private readonly int dbLength = 32;
        private readonly int moduleLength = 16;

        /// <summary>
        /// imageDistance is the icon's inset from the left or right edge, textDistance is the
        /// label's inset, and textGap is the space kept between the two labels when their maximum
        /// width is computed.
        /// </summary>
        private readonly int imageDistance = 50;
        private readonly int textDistance = 85;
        private readonly int textGap = 30;
        private readonly int maxModeSize = 200;
        private readonly Point moduleImageDistance = new Point(18, 20);

        private readonly Font serverFont = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
        private readonly Font modeFont = new Font(
            SystemFonts.DefaultFont.Name, 16.0F, FontStyle.Regular);
        private readonly Font databaseFont = SystemFonts.DefaultFont;

        public FieldMappingDisplay()
        {
            InitializeComponent();
        }

        #region Getter/Setter

        /// <summary>
        /// Current field status
        /// </summary>
        public dbStructure.FieldStatus FieldStatus
        {
            get
            {
                return this.fieldStatus;
            }
            set
            {
                this.fieldStatus = value;
                // Setting only the status repaints with the new background colour while the tables
                // stay as they are.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Current source table
        /// </summary>
        public IDataTable SourceTable
        {
            get
            {
                return this.sourceTable;
            }
        }

        /// <summary>
        /// Current destination table
        /// </summary>
        public IDataTable DestinationTable
        {
            get
            {
                return this.destinationTable;
            }
        }

        #endregion

        /// <summary>
        /// sets the table information
        /// </summary>
        /// <param name="source">source table</param>
        /// <param name="destination">destination table</param>
        /// <param name="status">current field status</param>
        public void SetData(IDataTable source, IDataTable destination,
                            dbStructure.FieldStatus status)
        {
            this.sourceTable = source;
            this.destinationTable = destination;
            // All three values are replaced together and painted with a single invalidate.
            this.fieldStatus = status;
            this.Invalidate();
        }

        /// <summary>
        /// OnPaint-Handling for painting this control with all its 
        /// information
        /// </summary>
        /// <param name="e">graphical details</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Set backgroundcolor
            Color statusColor = this.greenColor;
            // None selects red, Some selects orange, and any other status keeps green.
            if (this.fieldStatus == dbStructure.FieldStatus.None)
            {
                statusColor = this.redColor;
            }
            else if (this.fieldStatus == dbStructure.FieldStatus.Some)
            {
                statusColor = this.orangeColor;
            }

            // Draw gradient
            using (LinearGradientBrush linear = new LinearGradientBrush(new Point(0, 0),
                                      new Point(0, this.Height),
                                      statusColor, this.bottomColor))
            {
                e.Graphics.FillRectangle(linear, this.ClientRectangle);

                // Icons are drawn on both sides even when a table is null; only the labels are
                // skipped.
                this.DrawTableIcon(e, this.sourceTable, true);
                this.DrawTableIcon(e, this.destinationTable, false);

                this.DrawTableString(this.sourceTable, e, true);
                this.DrawTableString(this.destinationTable, e, false);
                using (Pen blackPen = new Pen(SystemColors.WindowText, 1F))
                {
                    // Lines at y = Height - 1 and y = 0 frame the banner at the bottom and top,
                    // inside the client area.
                    e.Graphics.DrawLine(blackPen,
                                        new Point(0, this.Height - 1),
                                        new Point(this.Width, this.Height - 1));
                    e.Graphics.DrawLine(blackPen, new Point(0, 0), new Point(this.Width, 0));
                }

                // Paint event handlers run after this, so they draw over the banner.
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// draws the table icon
        /// </summary>
        /// <param name="e">event arguments with graphical informations</param>
        /// <param name="table">table for reading information</param>
        /// <param name="left">value for deciding the position of the icon (true for left)</param>
        private void DrawTableIcon(PaintEventArgs e, IDataTable table, bool left)
        {
            // The icon is centred vertically; at the default size of 487 by 55 it sits at y = 11,
            // with x = 50 on the left and x = 487 - 50 - 32 = 405 on the right.
            int dbStart = (this.Height - this.dbLength) / 2;
            int dbX = left ? this.imageDistance : this.Width - this.imageDistance - this.dbLength;

            e.Graphics.DrawImage(Resources.ID_INSERT_TABLE_LARGE, dbX, dbStart, this.dbLength, this.dbLength);
        }

        /// <summary>
        /// draws the strings next to the icon
        /// </summary>
        /// <param name="e">event arguments with graphical informations</param>
        /// <param name="table">table with text information</param>
        /// <param name="left">value for deciding position of the text</param>
        private void DrawTableString(IDataTable table, PaintEventArgs e, bool left)
        {
            if (table != null)
            {
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    // Maximum label width is half of what remains after both text insets and the
                    // gap, for example (487 - 170 - 30) / 2 = 143 at the default width.
                    int textSize = (this.Width - 2 * this.textDistance - this.textGap) / 2;

                    string tableString = this.GetTableString(table);
                    StringFormat stringFormat = new StringFormat(
                        StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
                    stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                    // Measured with the same font, width limit and format used for drawing, so the
                    // size matches what DrawString shows. NoWrap keeps the label on one line, and
                    // long text ends in an ellipsis.
                    SizeF stringSize = e.Graphics.MeasureString(tableString,
                                                               this.databaseFont, textSize, stringFormat);
                    int start = (this.Height - (int)stringSize.Height) / 2;
                    // Left labels start at textDistance; right labels end textDistance from the
                    // right edge, three pixels left of the icon, using the measured width rather
                    // than the maximum.
                    int pos = left ? this.textDistance : this.Width - this.textDistance - (int)stringSize.Width;

                    RectangleF rect = new RectangleF(pos, start, textSize, stringSize.Height);
                    e.Graphics.DrawString(tableString, this.databaseFont, brush, rect, stringFormat);
                }
            }
        }

        /// <summary>
        /// creates the string, which is drawn by the DrawModes
        /// </summary>
        protected string GetTableString(IDataTable table)
        {
            // A null table gives an empty string instead of calling ToString.
            if (table == null)
            {
                return "";
            }

            return table.ToString();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Refresh repaints at once because every position depends on the control size.
            this.Refresh();
        }

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Sets the default size of 487 by 55 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FieldMappingDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FieldMappingDisplay";
            this.Size = new Size(487, 55);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
