/*
 * Draws a strip of four chained arrow-shaped segments that show which step of a database copy is
 * current, and stores the copy mode and the source and destination connections chosen along the
 * way. The owner moves the display forward through CurrentStatus or the Set methods, and each
 * change refreshes or invalidates the control. OnPaint then colours segments before the current
 * status green, the current one orange and later ones with the pale default gradient.
 * OnSizeChanged recomputes the arrow height that both OnPaint and DrawArrow depend on, so the
 * geometry follows the control size.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using zenmeVel.dbEngine.CopyModes;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.Properties;

#endregion

namespace zenmeVel.Controls.Special
{
    /// <summary>
    /// CopyConnectionDisplay shows the progress of DatabaseCopy, with the different 
    /// steps of the copy process and the selected CopyMode.
    /// </summary>
    public class CopyConnectionDisplay : UserControl
    {
        #region enums
        /// <summary>
        /// Steps in order; their numeric values are compared with segment indices in OnPaint.
        /// Finish (4) has no segment of its own, so with Finish all four segments are drawn green.
        /// </summary>
        public enum Status {
            CopyModeSelection = 0,
            Connection = 1,
            TableMapping = 2,
            CopyProcess = 3,
            Finish = 4
        }
        #endregion       

        #region attributes
        // drawing parameters
        private const int itemCount = 4;      
        /// <summary>
        /// Height of the arrows, kept at Height - 4 by OnSizeChanged; the default 44-pixel control
        /// gives 40.
        /// </summary>
        private int drawHeight;

        /// <summary>
        /// Top colours of the gradients; each brush in OnPaint runs from one of these down to
        /// bottomColor at drawHeight.
        /// </summary>
        private readonly Color bottomColor  = Color.FromArgb(239, 247, 255);
        private readonly Color greenColor   = Color.FromArgb(206, 247, 206);
        private readonly Color orangeColor  = Color.FromArgb(247, 166, 0);
        private readonly Color redColor     = Color.FromArgb(206, 219, 247);

        // drawing field
        private Font defaultFont = new Font(SystemFonts.DefaultFont.Name, 11.0F, 
                                            FontStyle.Regular);

        // actual data
        private Status currentStatus = Status.CopyModeSelection;

        /// <summary>
        /// Values stored by the Set methods and exposed only through read-only properties; of
        /// these, only selectedMode appears on screen, in the first segment's label.
        /// </summary>
        private CopyMode selectedMode;        
        private IServer sourceServer;
        private IServer destinationServer;

        private ITableParent destinationTableParent;
        private ITableParent sourceTableParent;    

        private System.ComponentModel.IContainer components;
        #endregion

        #region constructors
        public CopyConnectionDisplay()
        {
            InitializeComponent();
        }
        #endregion

        #region painting
               
        protected override void OnPaint(PaintEventArgs e)
        {
            // foreground - data displaying
            e.Graphics.DrawImage(Resources.shadow, 0, 0, Width, Height);

            // colors
            using(Brush greenBrush = new LinearGradientBrush(new Point(0, 0),
                                                             new Point(0, drawHeight),
                                                             this.greenColor, this.bottomColor))
            using(Brush orangeBrush = new LinearGradientBrush(new Point(0, 0),
                                                              new Point(0, drawHeight),
                                                              this.orangeColor, this.bottomColor))
            using(Brush normalBrush = new LinearGradientBrush(new Point(0, 0),
                                                              new Point(0, drawHeight),
                                                              this.redColor, this.bottomColor))
            using(Brush blackBrush = new SolidBrush(Color.Black))
            using(Brush gradBrush = new SolidBrush(Color.DarkGray))
            using(Pen blackPen = new Pen(Color.Black, 1.0F))
            {                
                // Status as an integer so it can be compared with drawIndex: lower indices are
                // finished steps, higher ones are still to come.
                int valStatus = (int) this.currentStatus;           

                // Segments share the width equally, and the last one takes the remainder less one
                // pixel so its right border stays inside the client area. For a width of 487:
                // itemWidth = 121 and widthOffset = 487 - 3*121 - 1 = 123.
                int itemWidth = this.ClientRectangle.Width / CopyConnectionDisplay.itemCount;
                int widthOffset = this.ClientRectangle.Width - (CopyConnectionDisplay.itemCount - 1) 
                                  * itemWidth - 1;

                Brush activeBrush = normalBrush;

                // Labels are centred both ways, may extend past their rectangle (NoClip), and are
                // shortened with an ellipsis when too long.
                StringFormat format = new StringFormat(StringFormatFlags.NoClip);
                format.Trimming = StringTrimming.EllipsisCharacter;
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                // painting
                for (int drawIndex = 0; drawIndex < CopyConnectionDisplay.itemCount; drawIndex++) 
                {
                    // Reset for every segment: the current step gets orange, finished steps get
                    // green, and later steps keep the default brush.
                    activeBrush = normalBrush;

                    // select color
                    if (drawIndex == valStatus) 
                    {
                        activeBrush = orangeBrush;
                    }
                    else if (drawIndex < valStatus) 
                    {
                        activeBrush = greenBrush;
                    }

                    // paint the polygon
                    this.DrawArrow(
                        activeBrush, blackPen,
                        drawIndex * itemWidth,
                        (drawIndex == CopyConnectionDisplay.itemCount - 1) 
                            ? widthOffset : itemWidth,
                        drawIndex == 0, 
                        drawIndex == CopyConnectionDisplay.itemCount - 1,
                        e.Graphics);

                    // display text
                    RectangleF stringToPrint = new RectangleF(drawIndex * itemWidth + 
                                                             this.drawHeight / 2, 0, 
                                                             itemWidth - this.drawHeight, 
                                                             this.drawHeight);

                    // The label rectangle is inset by half the arrow height on each side so the
                    // text keeps clear of the notch and the point; later steps are written in dark
                    // gray, the current and earlier ones in black.
                    e.Graphics.DrawString(
                        this.GetStatusString((Status) drawIndex), this.defaultFont,
                        (drawIndex > valStatus) ? gradBrush : blackBrush, 
                        stringToPrint, format);
                }
            }
            // Called after the custom drawing, so handlers of the Paint event draw on top of the
            // arrows.
            base.OnPaint(e);
        }

        /// <summary>
        /// draws an arrow, used in this UserControl
        /// </summary>
        /// <param name="background">background brush</param>
        /// <param name="border">border pen</param>
        /// <param name="xPos">horizontal position</param>
        /// <param name="width">width of the arrow</param>
        /// <param name="startElement">first element?</param>
        /// <param name="endElement">last element?</param>
        /// <param name="e">drawing device</param>
        protected void DrawArrow(Brush background, Pen border, int xPos,
                                 int width, bool startElement, bool endElement,
                                 Graphics e)
        {
            // Half the height is both the depth of the left notch and the length of the right
            // point, so each point fits exactly into the next segment's notch. With drawHeight 40
            // and segments 121 wide at x = 0 and x = 121, the first point and the second notch
            // both sit at (141, 20).
            int middle = this.drawHeight / 2;

            // Six corners clockwise from the top-left; the first segment gets a straight left edge
            // and the last a straight right edge in place of the notch and the point.
            Point[] arrow = new Point[] {
                    new Point(xPos, 0),
                    new Point(xPos + width, 0),
                    new Point(endElement ? xPos + width : xPos + middle + width, middle),
                    new Point(xPos + width, this.drawHeight),
                    new Point(xPos, this.drawHeight),
                    new Point(startElement ? xPos : xPos + middle, middle)
                };

            // Fill before outline so the border stays visible on top of the fill.
            e.FillPolygon(background, arrow);
            e.DrawPolygon(border, arrow);
        }
        #endregion

        #region help methods

        /// <summary>
        /// checks if the server information is valid
        /// </summary>
        /// <param name="server">inspected server (can be null)</param>
        /// <param name="tableParent">alternative table parent (can be null)</param>
        /// <returns>true, if server is not null and either is an ITableParent
        /// itself or tableParent is not null, otherwise false</returns>
        protected bool IsValidServer(IServer server, ITableParent tableParent)
        {
            // True only for a non-null server that is itself an ITableParent or comes with a
            // separate table parent; a null server is rejected even when tableParent is set.
            return server != null && (server is ITableParent || tableParent != null);
        }
        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Recomputed on every resize and repainted at once, since all arrow and label geometry
            // derives from it.
            drawHeight = this.Height - 4;
            this.Refresh();
        }

        /// <summary>
        /// returns a stringrepresentation of the copy-process
        /// </summary>
        /// <param name="status">item to check for</param>
        /// <returns>a stringrepresentation of the current copy-process</returns>
        protected string GetStatusString(Status status)
        {
            // Only the first step's label varies: with a mode set, it reads the copy-mode label, a
            // colon and the mode's text. Finish and any other value yield an empty string, though
            // OnPaint never asks for Finish.
            switch(status) {
                case Status.CopyModeSelection:
                    return (this.selectedMode != null) ? String.Format("{0}: {1}",Resources.CopyModeSelection,this.selectedMode.ToString())
                                                      : Resources.CopyModeSelection;
                case Status.Connection:
                    return Resources.Connection;
                case Status.TableMapping:
                    return Resources.TableMapping;
                case Status.CopyProcess:
                    return Resources.CopyProcess;
                default:
                    return "";
            }
        }
        #endregion

        #region Getter/Setter

        public Status CurrentStatus
        {
            get
            {
                return this.currentStatus;
            }
            set
            {
                // Refresh repaints synchronously, and only when the status actually changes.
                if(this.currentStatus != value) {
                    this.currentStatus = value;
                    this.Refresh();
                }
            }
        }

        public CopyMode SelectedMode
        {
            get
            {
                return this.selectedMode;
            }
        }

        public IServer SourceServer
        {
            get
            {
                return this.sourceServer;
            }
        }

        public IServer DestinationServer
        {
            get
            {
                return this.destinationServer;
            }
        }

        public ITableParent DestinationTableParent
        {
            get
            {
                return this.destinationTableParent;
            }
        }

        public ITableParent SourceTableParent
        {
            get
            {
                return this.sourceTableParent;
            }
        }

        /// <summary>
        /// sets destination server and table parent
        /// </summary>
        /// <param name="server"></param>
        /// <param name="tableParent"></param>
        public void SetDestinationConnection(IServer server, 
                                             ITableParent tableParent)
        {
            // Setting either connection puts the status at Connection, which also moves it back
            // from a later step. Invalidate queues a repaint even when the status was already
            // Connection and the setter therefore did nothing.
            this.destinationTableParent = tableParent;
            this.destinationServer = server;
            this.CurrentStatus = Status.Connection;
            this.Invalidate();
        }

        public void SetSourceConnection(IServer server,
                                        ITableParent tableParent)
        {
            // Same rule as SetDestinationConnection: the status becomes Connection whatever it was
            // before.
            this.sourceTableParent = tableParent;
            this.sourceServer = server;
            this.CurrentStatus = Status.Connection;
            this.Invalidate();
        }

        public void SetSelectedMode(CopyMode mode)
        {
            // Does not change the status; the repaint only updates the first segment's label.
            this.selectedMode = mode;
            this.Invalidate();
        }

        #endregion

        #region IDispose

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not when called from a
            // finalizer.
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
            
        #region Windows Forms Designer generated code

        /// <summary>
        /// Sets the default size of 487 by 44 pixels, which gives a drawHeight of 40.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CopyConnectionDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CopyConnectionDisplay";
            this.Size = new System.Drawing.Size(487, 44);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
