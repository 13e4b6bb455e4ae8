// Stand-in for the commercial Elegant.Ui ribbon control library (no registry serves it): commands, images,
// screen tips, enums and the licenser, with only the members that zenmeVel and the Viewer call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>Holds the licence key the program sets; the stand-in checks nothing with it.</summary>
    public static class RibbonLicenser
    {
        public static string LicenseKey { get; set; }
    }

    public enum PopupPlacementMode { Bottom, Right, TopRightRight }

    public enum QuickAccessToolbarPlacementMode { AboveRibbon, BelowRibbon }

    public enum SeparatorOrientation { Vertical, Horizontal }

    public delegate void CommandExecutedEventHandler(object sender, CommandExecutedEventArgs e);

    public class CommandExecutedEventArgs : EventArgs
    {
        public CommandExecutedEventArgs(Command command)
        {
            Command = command;
        }

        public Command Command { get; private set; }
    }

    /// <summary>
    /// A named command. A Button whose CommandName equals the name runs the command when clicked (looked up
    /// at click time) and follows its Enabled. A later command of the same name replaces the earlier one.
    /// </summary>
    public class Command
    {
        private static readonly Dictionary<string, Command> commands = new Dictionary<string, Command>();
        private bool enabled = true;

        /// <summary>Raised with the command as sender when a command is created or its Enabled changes.</summary>
        internal static event EventHandler StateChanged;

        public Command(string name)
        {
            Name = name;
            lock (commands)
                commands[name] = this;
            OnStateChanged();
        }

        public string Name { get; private set; }

        public event CommandExecutedEventHandler Executed;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                OnStateChanged();
            }
        }

        public void Execute()
        {
            CommandExecutedEventHandler handler = Executed;
            if (handler != null)
                handler(this, new CommandExecutedEventArgs(this));
        }

        internal static Command Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (commands)
            {
                Command command;
                return commands.TryGetValue(name, out command) ? command : null;
            }
        }

        private void OnStateChanged()
        {
            EventHandler handler = StateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>An image for one state of a control ("Normal" is the one shown).</summary>
    public class ControlImage
    {
        public ControlImage(string stateName, Image image)
        {
            StateName = stateName;
            Image = image;
        }

        public string StateName { get; private set; }

        public Image Image { get; private set; }
    }

    public class ControlImageCollection : Collection<ControlImage>
    {
        internal event EventHandler Changed;

        public void AddRange(ControlImage[] images)
        {
            foreach (ControlImage image in images)
                Add(image);
        }

        protected override void InsertItem(int index, ControlImage item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void SetItem(int index, ControlImage item)
        {
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>The image set of a control (SmallImages, LargeImages, ...).</summary>
    public class ControlImages
    {
        public ControlImages()
        {
            Images = new ControlImageCollection();
        }

        public ControlImageCollection Images { get; private set; }

        /// <summary>The "Normal" image, or the first one.</summary>
        internal Image Normal
        {
            get
            {
                foreach (ControlImage image in Images)
                    if (image.StateName == "Normal")
                        return image.Image;
                return Images.Count > 0 ? Images[0].Image : null;
            }
        }

        internal void SetNormal(Image image)
        {
            for (int i = Images.Count - 1; i >= 0; i--)
                if (Images[i].StateName == "Normal")
                    Images.RemoveAt(i);
            if (image != null)
                Images.Add(new ControlImage("Normal", image));
        }
    }

    /// <summary>Caption and text shown as the tool tip of its control.</summary>
    public class ScreenTip
    {
        private static ToolTip toolTip;
        private readonly Control owner;
        private string caption;
        private string text;

        internal ScreenTip(Control owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Apply(); }
        }

        public string Text
        {
            get { return text; }
            set { text = value; Apply(); }
        }

        private void Apply()
        {
            if (toolTip == null)
                toolTip = new ToolTip();
            string tip = string.IsNullOrEmpty(text) ? caption
                : string.IsNullOrEmpty(caption) ? text : caption + "\n" + text;
            toolTip.SetToolTip(owner, tip);
        }
    }

    /// <summary>Colours and small drawing helpers of the stand-in.</summary>
    internal static class Theme
    {
        internal static readonly Color Header = Color.FromArgb(214, 226, 242);
        internal static readonly Color Body = Color.FromArgb(244, 247, 252);
        internal static readonly Color Border = Color.FromArgb(150, 172, 205);
        internal static readonly Color Hover = Color.FromArgb(255, 228, 150);
        internal static readonly Color Down = Color.FromArgb(250, 190, 100);
        internal static readonly Color Pressed = Color.FromArgb(250, 205, 130);
        internal static readonly Color AppButton = Color.FromArgb(30, 90, 175);
        internal static readonly Color MenuBack = Color.FromArgb(250, 251, 253);
        internal static readonly Color MenuHeader = Color.FromArgb(226, 232, 241);

        /// <summary>The image at size x size pixels (the image itself when it already has that size).</summary>
        internal static Image Fit(Image image, int size)
        {
            if (image == null || (image.Width == size && image.Height == size))
                return image;
            return new Bitmap(image, size, size);
        }

        /// <summary>The position of c in the client area of ancestor.</summary>
        internal static Point OffsetIn(Control c, Control ancestor)
        {
            Point p = Point.Empty;
            for (; c != null && c != ancestor; c = c.Parent)
                p.Offset(c.Left, c.Top);
            return p;
        }

        internal static int TextWidth(string text, Font font)
        {
            return string.IsNullOrEmpty(text) ? 0 : TextRenderer.MeasureText(text, font).Width;
        }

        internal static void DrawArrow(Graphics g, Color color, int x, int y, bool right)
        {
            Point[] points = right
                ? new[] { new Point(x, y - 4), new Point(x + 4, y), new Point(x, y + 4) }
                : new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) };
            using (SolidBrush brush = new SolidBrush(color))
                g.FillPolygon(brush, points);
        }
    }
}
