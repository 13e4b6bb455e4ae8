/*
 * A Button that the native control draws as a command link, with an optional note line sent to it
 * through a Win32 message.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace zenmeVel.Controls
{
    public class CommandLink : Button
    {
        const Int32 BS_COMMANDLINK = 0xE;
        const UInt32 BCM_SETNOTE = 0x1609;
        const UInt32 BCM_SETSHIELD = 0x160C;
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(HandleRef hWnd, uint Msg, IntPtr wParam, String lParam);

        private string note = "";

        public CommandLink()
        {
            // The system paints the command-link style only when FlatStyle is System.
            FlatStyle = FlatStyle.System;
        }

        [System.ComponentModel.Browsable(true)]
        public string Note
        {
            get 
            {
                return note;
            }
            set
            {
                note = value;
                SetNote(note);
            }
        }

        private void SetNote(string NoteText)
        {
            // Reading Handle creates the native window if it does not exist yet, so a note set
            // before the control is shown is still sent.
            SendMessage(new HandleRef(this, this.Handle), BCM_SETNOTE, IntPtr.Zero, NoteText);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams Params = base.CreateParams;
                // Adds the command-link style bit to whatever style the base Button asks for when
                // its window is created.
                Params.Style |= BS_COMMANDLINK;
                return Params;
            }
        }
    }
}
