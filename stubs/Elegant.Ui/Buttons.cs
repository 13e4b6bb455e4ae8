// Stand-in for the commercial Elegant.Ui ribbon control library (no registry serves it): the button
// controls (Button, ToggleButton, SplitButton, DropDown), plain Windows Forms buttons with the called members.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    /// <summary>How a container shows a button: as it was set up, large or small in a ribbon group, or as a menu row.</summary>
    internal enum ItemMode { Normal, RibbonLarge, RibbonSmall, Menu }

    /// <summary>What the buttons share: images, screen tip, context menu and the look their container gives them.</summary>
    public class RibbonButtonBase : System.Windows.Forms.Button
    {
        private ItemMode mode = ItemMode.Normal;
        private string informativenessFixedLevel;
        private Point lastMouseDown = new Point(-1, -1);

        public RibbonButtonBase()
        {
            SmallImages = new ControlImages();
            LargeImages = new ControlImages();
            SmallImages.Images.Changed += ImagesChanged;
            LargeImages.Images.Changed += ImagesChanged;
            ScreenTip = new ScreenTip(this);
        }

        public string Id { get; set; }

        public ScreenTip ScreenTip { get; private set; }

        public ControlImages SmallImages { get; private set; }

        public ControlImages LargeImages { get; private set; }

        /// <summary>Replaces the "Normal" small image.</summary>
        public Image DefaultSmallImage
        {
            get { return SmallImages.Normal; }
            set { SmallImages.SetNormal(value); }
        }

        /// <summary>For example "Elegant.Ui.RibbonGroupButtonInformativenessLevel:SmallImage": such a button stays small in a ribbon group.</summary>
        public string InformativenessFixedLevel
        {
            get { return informativenessFixedLevel; }
            set { informativenessFixedLevel = value; RibbonTabPage.Relayout(this); }
        }

        /// <summary>Shown on a right click.</summary>
        public PopupMenu ContextPopupMenu { get; set; }

        internal ItemMode Mode
        {
            get { return mode; }
            set
            {
                if (mode == value)
                    return;
                mode = value;
                FlatStyle = FlatStyle.Flat;
                FlatAppearance.BorderSize = 0;
                FlatAppearance.MouseOverBackColor = Theme.Hover;
                FlatAppearance.MouseDownBackColor = Theme.Down;
                bool large = mode == ItemMode.RibbonLarge;
                TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                ImageAlign = large ? ContentAlignment.TopCenter : ContentAlignment.MiddleLeft;
                TextAlign = large ? ContentAlignment.BottomCenter : ContentAlignment.MiddleLeft;
                UpdateImage();
            }
        }

        /// <summary>A ribbon group shows the button large when it has a large image and no small fixed level.</summary>
        internal bool PrefersLarge
        {
            get
            {
                return LargeImages.Normal != null && (informativenessFixedLevel == null
                    || informativenessFixedLevel.IndexOf("Small", StringComparison.Ordinal) < 0);
            }
        }

        internal Image SmallImage
        {
            get { return Theme.Fit(SmallImages.Normal ?? LargeImages.Normal, 16); }
        }

        /// <summary>Room for a drop-down arrow.</summary>
        internal virtual bool HasArrow
        {
            get { return false; }
        }

        /// <summary>The size the button wants in a ribbon group.</summary>
        internal Size RibbonSize(bool large, int height)
        {
            int text = Theme.TextWidth(Text, Font);
            if (large)
                return new Size(Math.Max(42, text + 12) + (HasArrow ? 12 : 0), height);
            int width = text + (SmallImage != null ? 20 : 0) + 10 + (HasArrow ? 12 : 0);
            return new Size(Math.Max(24, width), 22);
        }

        /// <summary>The point of the last mouse press, or (-1,-1) when the click came from the keyboard or code.</summary>
        internal Point LastMouseDown
        {
            get { return lastMouseDown; }
        }

        /// <summary>Clicks the button from a menu that mirrors it.</summary>
        internal void RaiseClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            lastMouseDown = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            lastMouseDown = new Point(-1, -1);
            if (e.Button == MouseButtons.Right && ContextPopupMenu != null)
                ContextPopupMenu.Show(this, e.Location);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RibbonTabPage.Relayout(this);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (mode == ItemMode.Menu)
                UpdateImage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!HasArrow)
                return;
            Color color = Enabled ? ForeColor : SystemColors.GrayText;
            if (mode == ItemMode.Menu)
                Theme.DrawArrow(e.Graphics, color, Width - 12, Height / 2, true);
            else if (mode == ItemMode.RibbonLarge)
                Theme.DrawArrow(e.Graphics, color, Width - 8, Height - 9, false);
            else
                Theme.DrawArrow(e.Graphics, color, Width - 8, Height / 2, false);
        }

        private void ImagesChanged(object sender, EventArgs e)
        {
            UpdateImage();
            RibbonTabPage.Relayout(this);
        }

        private void UpdateImage()
        {
            if (mode == ItemMode.RibbonLarge || (mode == ItemMode.Menu && Height >= 38))
                Image = Theme.Fit(LargeImages.Normal ?? SmallImages.Normal, 32);
            else if (mode == ItemMode.Normal)
                Image = SmallImages.Normal ?? LargeImages.Normal;
            else
                Image = SmallImage;
        }
    }

    /// <summary>A button that also runs the command named by CommandName and follows its Enabled.</summary>
    public class Button : RibbonButtonBase
    {
        private string commandName;
        private bool following;

        public string CommandName
        {
            get { return commandName; }
            set
            {
                commandName = value;
                if (!following && !string.IsNullOrEmpty(value))
                {
                    Command.StateChanged += CommandStateChanged;
                    following = true;
                }
                Command command = Command.Find(value);
                if (command != null)
                    Enabled = command.Enabled;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            ApplicationMenu.CloseFor(this);
            base.OnClick(e);
            // Looked up now: the program creates its commands after setting the names.
            Command command = Command.Find(commandName);
            if (command != null && command.Enabled)
                command.Execute();
        }

        protected override void Dispose(bool disposing)
        {
            if (following)
            {
                Command.StateChanged -= CommandStateChanged;
                following = false;
            }
            base.Dispose(disposing);
        }

        private void CommandStateChanged(object sender, EventArgs e)
        {
            Command command = (Command)sender;
            if (IsDisposed || Command.Find(commandName) != command)
                return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(new MethodInvoker(delegate { Enabled = command.Enabled; }));
            else
                Enabled = command.Enabled;
        }
    }

    /// <summary>A button that stays pressed until clicked again.</summary>
    public class ToggleButton : Button
    {
        private bool pressed;

        public event EventHandler PressedChanged;

        public bool Pressed
        {
            get { return pressed; }
            set
            {
                if (pressed == value)
                    return;
                pressed = value;
                if (pressed)
                    BackColor = Theme.Pressed;
                else
                    ResetBackColor();
                EventHandler handler = PressedChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Pressed = !pressed;
            base.OnClick(e);
        }
    }

    /// <summary>
    /// A button with an arrow part (the right end, or the text row of a large one): the arrow part opens Popup,
    /// the rest raises Click and ButtonClick.
    /// </summary>
    public class SplitButton : Button
    {
        public PopupMenu Popup { get; set; }

        public event EventHandler ButtonClick;

        internal override bool HasArrow
        {
            get { return true; }
        }

        protected override void OnClick(EventArgs e)
        {
            Point p = LastMouseDown;
            bool onArrow = p.X >= 0 && (Mode == ItemMode.RibbonLarge ? p.Y >= Height - 18 : p.X >= Width - 14);
            if (onArrow && Popup != null)
            {
                Popup.Show(this);
                return;
            }
            base.OnClick(e);
            EventHandler handler = ButtonClick;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>A button that opens its Popup; inside the application menu the popup fills the right pane.</summary>
    public class DropDown : RibbonButtonBase
    {
        public PopupMenu Popup { get; set; }

        public bool TogglePopupByClickWhenOpen { get; set; }

        internal override bool HasArrow
        {
            get { return true; }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (Popup == null)
                return;
            if (Popup is ApplicationMenuRightPanePopupMenu && ApplicationMenu.ShowInRightPane(this, Popup))
                return;
            if (Popup.IsOpen && TogglePopupByClickWhenOpen)
                Popup.Close();
            else
                Popup.Show(this);
        }
    }
}
