// Stand-in for the commercial Elegant.Ui ribbon control library (no registry serves it): CheckBox, ComboBox,
// TextBox, NumericUpDown and Separator, plain Windows Forms controls with the called members.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elegant.Ui
{
    public class CheckBox : System.Windows.Forms.CheckBox
    {
        public CheckBox()
        {
            ScreenTip = new ScreenTip(this);
        }

        public string Id { get; set; }

        public ScreenTip ScreenTip { get; private set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RibbonTabPage.Relayout(this);
        }
    }

    public class ComboBox : System.Windows.Forms.ComboBox
    {
        public ComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public string Id { get; set; }

        public int TextEditorWidth { get; set; }
    }

    /// <summary>A label (LabelText) on the left and an editor control on the right.</summary>
    public abstract class EditorControlBase : Control
    {
        private readonly Control editor;
        private string labelText;
        private string labelAreaWidthTemplate;
        private int textEditorWidth;

        protected EditorControlBase(Control editor)
        {
            this.editor = editor;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            editor.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            Controls.Add(editor);
            Size = new Size(120, 22);
        }

        public string Id { get; set; }

        public string InformativenessFixedLevel { get; set; }

        public string InformativenessMinimumLevel { get; set; }

        public string LabelText
        {
            get { return labelText; }
            set { labelText = value; Changed(); }
        }

        /// <summary>A text as wide as the label area should be, so that labels of several boxes line up.</summary>
        public string LabelAreaWidthTemplate
        {
            get { return labelAreaWidthTemplate; }
            set { labelAreaWidthTemplate = value; Changed(); }
        }

        /// <summary>The width of the editor in a ribbon group.</summary>
        public int TextEditorWidth
        {
            get { return textEditorWidth; }
            set { textEditorWidth = value; Changed(); }
        }

        public override Color BackColor
        {
            get { return editor == null ? base.BackColor : editor.BackColor; }
            set
            {
                if (editor == null)
                    base.BackColor = value;
                else
                    editor.BackColor = value;
            }
        }

        internal int PreferredEditorWidth
        {
            get { return LabelWidth + (textEditorWidth > 0 ? textEditorWidth : 80); }
        }

        private int LabelWidth
        {
            get
            {
                if (string.IsNullOrEmpty(labelText))
                    return 0;
                return Math.Max(Theme.TextWidth(labelText, Font), Theme.TextWidth(labelAreaWidthTemplate, Font)) + 4;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int left = LabelWidth;
            editor.SetBounds(left, Math.Max(0, (Height - editor.Height) / 2), Math.Max(10, Width - left), editor.Height);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(Parent != null ? Parent.BackColor : SystemColors.Control))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!string.IsNullOrEmpty(labelText))
                TextRenderer.DrawText(e.Graphics, labelText, Font, new Rectangle(0, 0, LabelWidth, Height),
                    Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }

        private void Changed()
        {
            PerformLayout();
            Invalidate();
            RibbonTabPage.Relayout(this);
        }
    }

    public class TextBox : EditorControlBase
    {
        private readonly System.Windows.Forms.TextBox box;

        public TextBox()
            : this(new System.Windows.Forms.TextBox())
        {
        }

        private TextBox(System.Windows.Forms.TextBox box)
            : base(box)
        {
            this.box = box;
            box.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
        }

        public override string Text
        {
            get { return box == null ? base.Text : box.Text; }
            set
            {
                if (box == null)
                    base.Text = value;
                else
                    box.Text = value;
            }
        }

        public bool ReadOnly
        {
            get { return box.ReadOnly; }
            set { box.ReadOnly = value; }
        }
    }

    public class NumericUpDown : EditorControlBase, ISupportInitialize
    {
        private readonly Editor box;

        public NumericUpDown()
            : this(new Editor())
        {
        }

        private NumericUpDown(Editor box)
            : base(box)
        {
            this.box = box;
        }

        /// <summary>The value, with the text the user typed taken in first.</summary>
        public decimal Value
        {
            get { box.Commit(); return box.Value; }
            set { box.Value = value; }
        }

        public decimal Minimum
        {
            get { return box.Minimum; }
            set { box.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return box.Maximum; }
            set { box.Maximum = value; }
        }

        public Image EditorImage { get; set; }

        public Size EditorImageSize { get; set; }

        public void BeginInit()
        {
            box.BeginInit();
        }

        public void EndInit()
        {
            box.EndInit();
        }

        private class Editor : System.Windows.Forms.NumericUpDown
        {
            internal void Commit()
            {
                ValidateEditText();
            }
        }
    }

    /// <summary>A line; a horizontal one with text (a menu heading) shows the text on a band.</summary>
    public class Separator : Control
    {
        private SeparatorOrientation orientation;

        public Separator()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.SupportsTransparentBackColor, true);
            Size = new Size(6, 22);
        }

        public string Id { get; set; }

        public string InformativenessFixedLevel { get; set; }

        public SeparatorOrientation Orientation
        {
            get { return orientation; }
            set { orientation = value; Invalidate(); RibbonTabPage.Relayout(this); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(Theme.Border))
            {
                if (orientation == SeparatorOrientation.Vertical)
                {
                    g.DrawLine(pen, Width / 2, 3, Width / 2, Height - 4);
                }
                else if (!string.IsNullOrEmpty(Text))
                {
                    using (SolidBrush brush = new SolidBrush(Theme.MenuHeader))
                        g.FillRectangle(brush, ClientRectangle);
                    using (Font bold = new Font(Font, FontStyle.Bold))
                        TextRenderer.DrawText(g, Text, bold, new Rectangle(6, 0, Width - 6, Height), ForeColor,
                            TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                    g.DrawLine(pen, 0, Height - 1, Width, Height - 1);
                }
                else
                {
                    g.DrawLine(pen, 2, Height / 2, Width - 3, Height / 2);
                }
            }
        }
    }
}
