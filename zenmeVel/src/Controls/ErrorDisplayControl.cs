/*
 * A message strip that paints an error, warning, information or status box with a matching system
 * icon, or collapses to zero height when there is nothing to show. A current message set through
 * SetError, SetWarning or SetInformation overrides a default message set through
 * SetDefaultMessage; when the current state is None, the default state and text are used.
 * RefreshError picks the height from the effective state and repaints, OnSizeChanged restores that
 * height when layout changes it, and the Paint handler draws through PaintBox.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace zenmeVel.Controls
{
    public class ErrorDisplayControl : UserControl
    {
        private IContainer components;
        public enum State
        {
            Error = 0,
            Warning = 1,
            Information = 2,
            Status = 3,
            None = 4
        }
        /// <summary>
        /// The current message. None means there is no current message, so the default below
        /// applies.
        /// </summary>
        protected State state = State.None;
        protected string text = "";
        protected State defaultState = State.None;
        protected string defaultText = "";

        public ErrorDisplayControl()
        {
            InitializeComponent();
            // Starts with no current message, and the default is None too, so the control
            // collapses to zero height.
            HideError();
        }

        protected void SetMessage(string text, State state)
        {
            // Unchanged text and state skip the resize and repaint.
            if (text == this.text && this.state == state)
                return;
            this.state = state;
            this.text = text;
            RefreshError();
        }

        /// <summary>
        /// Sets an error message
        /// </summary>
        public void SetError(string text)
        {
            SetMessage(text, State.Error);
        }

        /// <summary>
        /// Sets an information message
        /// </summary>
        public void SetInformation(string text)
        {
            SetMessage(text, State.Information);
        }

        /// <summary>
        /// Sets a warning message
        /// </summary>
        public void SetWarning(string text)
        {
            SetMessage(text, State.Warning);
        }

        /// <summary>
        /// Hides the error indicator
        /// </summary>
        public void HideError()
        {
            // Clears only the current message, so a default message set earlier is shown again.
            this.state = State.None;
            this.text = "";
            RefreshError();
        }

        public void SetDefaultMessage(string text, State state)
        {
            this.defaultText = text;
            this.defaultState = state;
            RefreshError();
        }

        protected void RefreshError()
        {
            State usedState = state;
            if (usedState == State.None)
                usedState = defaultState;
            // Every visible state gets the same height of 50; only an effective None collapses the
            // control to 0.
            switch (usedState)
            {
                case State.Error:
                    Height = 50;
                    break;
                case State.Warning:
                    Height = 50;
                    break;
                case State.Information:
                    Height = 50;
                    break;
                case State.Status:
                    Height = 50;
                    break;
                case State.None:
                    Height = 0;
                    break;
            }
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A height that matches the current state needs only a repaint. Any other height, such
            // as one set by docking or the designer, is forced back through RefreshError. The
            // Height change made there brings the control back here only if the height actually
            // changed, and on that pass the height is already correct.
            if ((Height == 0 && state == State.None) || (Height == 50 && state != State.None))
                Invalidate();
            else
                RefreshError();
            base.OnSizeChanged(e);
        }

        private void ErrorDisplayControl_Paint(object sender, PaintEventArgs e)
        {
            State usedState = state;
            string usedText = text;
            // The default text is used only together with the default state, never mixed with a
            // current state.
            if (usedState == State.None)
            {
                usedState = defaultState;
                usedText = defaultText;
            }
            switch (usedState)
            {
                case State.Error:
                    PaintBox(e, usedText, Color.Salmon, Color.Red, SystemIcons.Error.ToBitmap());
                    break;
                case State.Warning:
                    PaintBox(e, usedText, Color.Gold, Color.Orange, SystemIcons.Warning.ToBitmap());
                    break;
                case State.Information:
                    PaintBox(e, usedText, Color.White, Color.Black, SystemIcons.Information.ToBitmap());
                    break;
                case State.Status:
                    PaintBox(e, usedText, Color.White, Color.Black, SystemIcons.WinLogo.ToBitmap());
                    break;
                case State.None:
                    break;
            }
        }

        private void PaintBox(PaintEventArgs e, string text, Color backColor, Color frontColor, Bitmap icon)
        {
            Rectangle rect = this.ClientRectangle;
            // DrawRectangle covers one pixel more than the given width and height, so the border
            // rectangle is shrunk by one to stay inside the client area.
            rect.Width -= 1;
            rect.Height -= 1;
            Rectangle textRect = this.ClientRectangle;
            textRect.X = 50;
            textRect.Width -= 50;
            textRect.Y = 10;
            textRect.Height -= 20;
            Rectangle imgRect;
            imgRect = new Rectangle();
            // The icon is centred in a 50 by 50 square at the left, so a 32-pixel icon lands at
            // offset 9 on both axes. The text box starts at x 50, with 10 pixels trimmed at top
            // and bottom.
            imgRect.X = (int)((50.0 - icon.Width) / 2.0);
            imgRect.Y = (int)((50.0 - icon.Height) / 2.0);
            imgRect.Width = icon.Width;
            imgRect.Height = icon.Height;
            // Text uses the control's ForeColor; frontColor colours only the border.
            using (SolidBrush backgroundBrush = new SolidBrush(backColor), textBrush = new SolidBrush(this.ForeColor))
            using (Pen borderPen = new Pen(frontColor, 1f))
            {
                e.Graphics.FillRectangle(backgroundBrush, this.ClientRectangle);
                e.Graphics.DrawRectangle(borderPen, rect);
                using (StringFormat f = new StringFormat(StringFormatFlags.NoClip))
                {
                    f.Trimming = StringTrimming.EllipsisCharacter;
                    f.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(text, this.Font, textBrush, textRect, f);
                }
                e.Graphics.DrawImage(icon, imgRect);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ErrorDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ErrorDisplayControl";
            this.Size = new System.Drawing.Size(361, 50);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ErrorDisplayControl_Paint);
            this.ResumeLayout(false);

        }
    }
}
