/*
 * Copies a ConverterProfile's settings into the controls when constructed and writes them back in
 * the OK handler once all four culture names resolve. Enum settings use select-only lists that
 * hold the enum values themselves, so the handler casts SelectedItem straight back. Culture
 * settings use editable combo boxes filled with culture names. GetCulture turns a box's text into
 * a culture or shows an error, and Place and NewList serve InitializeComponent for layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits a converter profile: how values are written when the destination field has another
    /// type than the source (bool, char, number and date/time), and what a value becomes that
    /// cannot be converted. The profile changes only on OK.
    /// </summary>
    public class ConvertOptionsWindow : BaseWindow
    {
        /// <summary>
        /// The object the OK handler writes into; the window creates no profile of its own.
        /// </summary>
        private ConverterProfile profile;

        private Label defaultLabel;
        private ComboBox defaultBox;
        private GroupBox boolGroup;
        private Label trueLabel;
        private TextBox trueBox;
        private Label falseLabel;
        private TextBox falseBox;
        private CheckBox boolDefaultBox;
        private GroupBox charGroup;
        private CheckBox convertNumberBox;
        private GroupBox numberGroup;
        private Label numberInputLabel;
        private ComboBox numberInputBox;
        private Label numberOutputLabel;
        private ComboBox numberOutputBox;
        private Label unsignedLabel;
        private NumericUpDown unsignedBox;
        private GroupBox dateGroup;
        private Label formatLabel;
        private TextBox formatBox;
        private Label dateInputLabel;
        private ComboBox dateInputBox;
        private Label dateOutputLabel;
        private ComboBox dateOutputBox;
        private Label numberRepresentationLabel;
        private ComboBox numberRepresentationBox;
        private Label timespanLabel;
        private ComboBox timespanBox;
        private Button okButton;
        private Button cancelButton;

        public ConvertOptionsWindow(ConverterProfile profile)
        {
            InitializeComponent();
            this.profile = profile;

            // The boxed enum values are the items, so setting SelectedItem to profile.Default
            // finds the matching entry by value.
            foreach (ConverterProfile.DefaultValue value in Enum.GetValues(typeof(ConverterProfile.DefaultValue)))
            {
                defaultBox.Items.Add(value);
            }
            defaultBox.SelectedItem = profile.Default;

            trueBox.Text = profile.BoolConverterProfile.DefaultBoolStringPair.True;
            falseBox.Text = profile.BoolConverterProfile.DefaultBoolStringPair.False;
            boolDefaultBox.Checked = profile.BoolConverterProfile.Default;

            convertNumberBox.Checked = profile.CharConverterProfile.ConvertNumber;

            // The names of every specific culture, sorted ordinally, are offered in all four
            // culture boxes; these boxes stay editable, so a name missing from the list can still
            // be typed.
            List<string> cultures = new List<string>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                cultures.Add(culture.Name);
            }
            cultures.Sort(StringComparer.Ordinal);
            foreach (ComboBox box in new ComboBox[] { numberInputBox, numberOutputBox, dateInputBox, dateOutputBox })
            {
                box.Items.AddRange(cultures.ToArray());
            }
            // Text is set rather than SelectedItem, so a culture outside the list, such as the
            // invariant culture with its empty name, still shows.
            numberInputBox.Text = profile.NumberConverterProfile.InputCulture.Name;
            numberOutputBox.Text = profile.NumberConverterProfile.OutputCulture.Name;
            unsignedBox.Value = profile.NumberConverterProfile.DefaultUnsigned;

            formatBox.Text = profile.DateTimeConverterProfile.Format;
            dateInputBox.Text = profile.DateTimeConverterProfile.InputCulture.Name;
            dateOutputBox.Text = profile.DateTimeConverterProfile.OutputCulture.Name;
            foreach (DateTimeConverterProfile.DTNumberRepresentation value in Enum.GetValues(typeof(DateTimeConverterProfile.DTNumberRepresentation)))
            {
                numberRepresentationBox.Items.Add(value);
            }
            numberRepresentationBox.SelectedItem = profile.DateTimeConverterProfile.NumberRepresentation;
            foreach (DateTimeConverterProfile.TSNumberRepresentation value in Enum.GetValues(typeof(DateTimeConverterProfile.TSNumberRepresentation)))
            {
                timespanBox.Items.Add(value);
            }
            timespanBox.SelectedItem = profile.DateTimeConverterProfile.TimespanNumberRepresentation;
        }

        /// <summary>
        /// The culture named in the box (empty names the invariant culture); null, with the error
        /// shown, for a name no culture has.
        /// </summary>
        private CultureInfo GetCulture(ComboBox box)
        {
            try
            {
                // GetCultureInfo returns a shared read-only culture, and Clone gives the profile a
                // writable copy of its own. An unknown name throws CultureNotFoundException, which
                // is an ArgumentException and is caught below.
                return (CultureInfo)CultureInfo.GetCultureInfo(box.Text.Trim()).Clone();
            }
            catch (ArgumentException)
            {
                SetErrorText(box, "Unknown culture: " + box.Text);
                return null;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // All four boxes are read before the check, so each bad one gets its error at once;
            // the profile stays unchanged unless all four resolve.
            CultureInfo numberInput = GetCulture(numberInputBox);
            CultureInfo numberOutput = GetCulture(numberOutputBox);
            CultureInfo dateInput = GetCulture(dateInputBox);
            CultureInfo dateOutput = GetCulture(dateOutputBox);
            if (numberInput == null || numberOutput == null || dateInput == null || dateOutput == null)
            {
                return;
            }

            profile.Default = (ConverterProfile.DefaultValue)defaultBox.SelectedItem;

            // The written pair becomes the default pair; the other known pairs stay for reading.
            BoolConverterProfile boolProfile = profile.BoolConverterProfile;
            BoolConverterProfile.BoolStringPair oldDefault = boolProfile.DefaultBoolStringPair;
            // Unchanged texts leave the pair list as it is. Otherwise the typed pair goes first,
            // followed by every known pair except one equal to the old default or to the typed
            // pair. For example, with known pairs A (the default), B and C, typing B's texts gives
            // the new list B, C.
            if (oldDefault.True != trueBox.Text || oldDefault.False != falseBox.Text)
            {
                List<BoolConverterProfile.BoolStringPair> pairs = new List<BoolConverterProfile.BoolStringPair>();
                pairs.Add(new BoolConverterProfile.BoolStringPair(trueBox.Text, falseBox.Text));
                foreach (BoolConverterProfile.BoolStringPair pair in boolProfile.GetBoolStringEnumerator())
                {
                    if (!pair.Equals(oldDefault) && !pair.Equals(pairs[0]))
                    {
                        pairs.Add(pair);
                    }
                }
                boolProfile.ReplaceAllBoolStringPairs(pairs);
            }
            boolProfile.Default = boolDefaultBox.Checked;

            profile.CharConverterProfile.ConvertNumber = convertNumberBox.Checked;

            profile.NumberConverterProfile.InputCulture = numberInput;
            profile.NumberConverterProfile.OutputCulture = numberOutput;
            // unsignedBox is limited to 0..127 in InitializeComponent, so this cast to byte keeps
            // the value.
            profile.NumberConverterProfile.DefaultUnsigned = (byte)unsignedBox.Value;

            profile.DateTimeConverterProfile.Format = formatBox.Text;
            profile.DateTimeConverterProfile.InputCulture = dateInput;
            profile.DateTimeConverterProfile.OutputCulture = dateOutput;
            profile.DateTimeConverterProfile.NumberRepresentation = (DateTimeConverterProfile.DTNumberRepresentation)numberRepresentationBox.SelectedItem;
            profile.DateTimeConverterProfile.TimespanNumberRepresentation = (DateTimeConverterProfile.TSNumberRepresentation)timespanBox.SelectedItem;

            DialogResult = DialogResult.OK;
            Close();
        }

        private static void Place(Control control, int x, int y, int width)
        {
            control.Location = new Point(x, y);
            // A positive width sets the width and keeps the control's height; zero or less
            // switches on AutoSize, so labels and check boxes fit their text.
            if (width > 0)
            {
                control.Size = new Size(width, control.Height);
            }
            else
            {
                control.AutoSize = true;
            }
        }

        /// <summary>
        /// DropDownList makes the box select-only, so the user can pick only among the added items;
        /// it is used for the three enum settings.
        /// </summary>
        private static ComboBox NewList()
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            return box;
        }

        /// <summary>
        /// Positions are in pixels relative to the parent. Each group box gets its width from Place
        /// and its height is set right after, since Place keeps the current height.
        /// </summary>
        private void InitializeComponent()
        {
            this.defaultLabel = new Label();
            this.defaultBox = NewList();
            this.boolGroup = new GroupBox();
            this.trueLabel = new Label();
            this.trueBox = new TextBox();
            this.falseLabel = new Label();
            this.falseBox = new TextBox();
            this.boolDefaultBox = new CheckBox();
            this.charGroup = new GroupBox();
            this.convertNumberBox = new CheckBox();
            this.numberGroup = new GroupBox();
            this.numberInputLabel = new Label();
            this.numberInputBox = new ComboBox();
            this.numberOutputLabel = new Label();
            this.numberOutputBox = new ComboBox();
            this.unsignedLabel = new Label();
            this.unsignedBox = new NumericUpDown();
            this.dateGroup = new GroupBox();
            this.formatLabel = new Label();
            this.formatBox = new TextBox();
            this.dateInputLabel = new Label();
            this.dateInputBox = new ComboBox();
            this.dateOutputLabel = new Label();
            this.dateOutputBox = new ComboBox();
            this.numberRepresentationLabel = new Label();
            this.numberRepresentationBox = NewList();
            this.timespanLabel = new Label();
            this.timespanBox = NewList();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();

            this.defaultLabel.Text = "A value that cannot be converted becomes:";
            Place(this.defaultLabel, 12, 15, 0);
            Place(this.defaultBox, 260, 12, 170);

            this.boolGroup.Text = "Yes/no values written as text";
            Place(this.boolGroup, 12, 42, 418);
            this.boolGroup.Height = 76;
            this.trueLabel.Text = "True as:";
            Place(this.trueLabel, 10, 23, 0);
            Place(this.trueBox, 70, 20, 120);
            this.falseLabel.Text = "False as:";
            Place(this.falseLabel, 210, 23, 0);
            Place(this.falseBox, 280, 20, 120);
            this.boolDefaultBox.Text = "Text that is no yes/no value counts as true";
            Place(this.boolDefaultBox, 10, 48, 0);
            this.boolGroup.Controls.AddRange(new Control[] { this.trueLabel, this.trueBox, this.falseLabel, this.falseBox, this.boolDefaultBox });

            this.charGroup.Text = "Characters";
            Place(this.charGroup, 12, 124, 418);
            this.charGroup.Height = 48;
            this.convertNumberBox.Text = "Write the numbers 0 to 9 as the digit character";
            Place(this.convertNumberBox, 10, 20, 0);
            this.charGroup.Controls.Add(this.convertNumberBox);

            this.numberGroup.Text = "Numbers";
            Place(this.numberGroup, 12, 178, 418);
            this.numberGroup.Height = 104;
            this.numberInputLabel.Text = "Culture of numbers read from text:";
            Place(this.numberInputLabel, 10, 23, 0);
            Place(this.numberInputBox, 250, 20, 150);
            this.numberOutputLabel.Text = "Culture of numbers written as text:";
            Place(this.numberOutputLabel, 10, 50, 0);
            Place(this.numberOutputBox, 250, 47, 150);
            this.unsignedLabel.Text = "Value of an unsigned number that cannot be read:";
            Place(this.unsignedLabel, 10, 77, 0);
            Place(this.unsignedBox, 330, 74, 70);
            this.unsignedBox.Maximum = 127;
            this.numberGroup.Controls.AddRange(new Control[] { this.numberInputLabel, this.numberInputBox, this.numberOutputLabel, this.numberOutputBox, this.unsignedLabel, this.unsignedBox });

            this.dateGroup.Text = "Date and time";
            Place(this.dateGroup, 12, 288, 418);
            this.dateGroup.Height = 158;
            this.formatLabel.Text = "Format (empty for the culture's):";
            Place(this.formatLabel, 10, 23, 0);
            Place(this.formatBox, 250, 20, 150);
            this.dateInputLabel.Text = "Culture of dates read from text:";
            Place(this.dateInputLabel, 10, 50, 0);
            Place(this.dateInputBox, 250, 47, 150);
            this.dateOutputLabel.Text = "Culture of dates written as text:";
            Place(this.dateOutputLabel, 10, 77, 0);
            Place(this.dateOutputBox, 250, 74, 150);
            this.numberRepresentationLabel.Text = "Dates as numbers are:";
            Place(this.numberRepresentationLabel, 10, 104, 0);
            Place(this.numberRepresentationBox, 250, 101, 150);
            this.timespanLabel.Text = "Time spans as numbers are in:";
            Place(this.timespanLabel, 10, 131, 0);
            Place(this.timespanBox, 250, 128, 150);
            this.dateGroup.Controls.AddRange(new Control[] { this.formatLabel, this.formatBox, this.dateInputLabel, this.dateInputBox, this.dateOutputLabel, this.dateOutputBox, this.numberRepresentationLabel, this.numberRepresentationBox, this.timespanLabel, this.timespanBox });

            this.okButton.Text = "OK";
            Place(this.okButton, 274, 456, 75);
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            Place(this.cancelButton, 355, 456, 75);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(442, 512);
            this.Controls.AddRange(new Control[] { this.defaultLabel, this.defaultBox, this.boolGroup, this.charGroup, this.numberGroup, this.dateGroup, this.okButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Text = "Conversion options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
