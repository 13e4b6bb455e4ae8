/*
 * Edits a ReplacementSource in a dialog: a list of rules that compare the chosen source field with
 * a value by an operator and name what to write when the rule matches. The constructor builds one
 * flat operator list for all source types. Load fills the field box and calls Refresh, which adds
 * one grid row per stored replacement, with a copy of the replacement kept in the row's Tag.
 * Choosing an operator rebuilds that row's comparison cell to suit its source type. On OK the grid
 * is validated, then SaveSettings rebuilds the replacement list in grid order and hands it back to
 * the source object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.CommonUtils.Utilities;
using zenmeVel.Controls.DataGridViewEx;
using ReplacementSource = zenmeVel.dbEngine.Profiles.FieldMapping.ReplacementSource;
using zenmeVel.Properties;

namespace zenmeVel.Windows
{
    public class ReplacementTableWindow : BaseWindow
    {
        private DataColumnCollection sourceFields;
        private ReplacementSource replacementSource;
        /// <summary>
        /// Index into sourceFields of the column used when the stored source field is not among the
        /// offered columns; the constructor only accepts values below sourceFields.Count.
        /// </summary>
        private int inititalSourceFieldPosition;
        /// <summary>
        /// Flat dropdown list: for each source type, a header entry (type only, no operator)
        /// followed by that type's operators. Both the combo cells and the string lookup in
        /// GetSpecialOperatorFromString read it.
        /// </summary>
        protected List<SpecialOperator> possibleOps = new List<SpecialOperator>();

        public ReplacementTableWindow(ReplacementSource replacementSource, DataColumnCollection sourceFields, int inititalSourceFieldPosition)
        {
            // A null source, an empty column set or a fallback position at or past the column
            // count is rejected before any field is set.
            if (replacementSource == null || sourceFields == null || sourceFields.Count == 0 || inititalSourceFieldPosition >= sourceFields.Count)
            {
                throw new ArgumentException();
            }
            this.replacementSource = replacementSource;
            this.sourceFields = sourceFields;
            this.inititalSourceFieldPosition = inititalSourceFieldPosition;

            // The order of these calls fixes the order of the groups in every operator dropdown.
            possibleOps.AddRange(GetSubOpList(ReplacementSource.SourceTypes.Text));
            possibleOps.AddRange(GetSubOpList(ReplacementSource.SourceTypes.Number));
            possibleOps.AddRange(GetSubOpList(ReplacementSource.SourceTypes.DateTime));
            possibleOps.AddRange(GetSubOpList(ReplacementSource.SourceTypes.Intervall));
            possibleOps.AddRange(GetSubOpList(ReplacementSource.SourceTypes.Null));

            // Controls only exist after InitializeComponent, so it runs before RestorePositions.
            InitializeComponent();
            RestorePositions();
        }

        /// <summary>
        /// Fills the field box first because Refresh checks the stored field against these items.
        /// For example, columns A, B, C give items A, B, C in that order.
        /// </summary>
        private void ReplacementTableWindow_Load(object sender, EventArgs e)
        {
            foreach (DataColumn dc in sourceFields)
            {
                sourceFieldBox.Items.Add(dc.ColumnName);
            }
            Refresh(replacementSource);
        }

        /// <summary>
        /// Loads the source object into the controls. When the stored field is missing from the
        /// columns, the fallback column's name is written into the source object itself, so that
        /// change is made even if the dialog is later cancelled.
        /// </summary>
        private void Refresh(ReplacementSource repSource)
        {
            if (repSource == null) return;
            if (!sourceFieldBox.Items.Contains(repSource.SourceField)) // if the old saved source field is not in this column:
            {
                repSource.SourceField = sourceFields[inititalSourceFieldPosition].ColumnName;
            }
            sourceFieldBox.Text = repSource.SourceField;
            caseSensitiveBtn.Checked = repSource.CaseSensitive;
            defaultBox.Checked = repSource.SourceFieldAsDefault;
            // Clears the grid so a repeated Refresh does not duplicate rows.
            replacementTable.Rows.Clear();
            foreach (ReplacementSource.SingleReplacement single in repSource)
            {
                // Each row gets a Clone of the stored replacement as its Tag. CellValueChanged
                // reads that Tag to seed the comparison cell.
                SetRowContent(replacementTable.AddSingleRow(), (ReplacementSource.SingleReplacement)single.Clone());
            }
        }

        /// <summary>
        /// Returns the header for the type followed by one entry per operator that
        /// ReplacementSource allows for that type. For example, a type with three operators yields
        /// four entries.
        /// </summary>
        private List<SpecialOperator> GetSubOpList(ReplacementSource.SourceTypes sourceType)
        {
            List<SpecialOperator> retVal = new List<SpecialOperator>();
            retVal.Add(new SpecialOperator(sourceType));
            foreach (ReplacementSource.Operators sub in ReplacementSource.ReturnOperatorsForSourceType(sourceType))
            {
                retVal.Add(new SpecialOperator(sourceType, sub));
            }
            return retVal;
        }

        /// <summary>
        /// Tag must be set before the Op value, because assigning the Op value raises
        /// CellValueChanged, which reads the Tag and builds the CompareWith cell. Every row gets
        /// the full possibleOps list as its own combo items.
        /// </summary>
        private void SetRowContent(DataGridViewRow row, ReplacementSource.SingleReplacement single)
        {
            row.Tag = single;
            row.Cells[(int)Columns.Source].Value = Resources.If + " '" + sourceFieldBox.Text + "'";
            ((DataGridViewComboBoxCell)row.Cells[(int)Columns.Op]).Items.Clear();

            foreach (SpecialOperator op in possibleOps)
            {
                ((DataGridViewComboBoxCell)row.Cells[(int)Columns.Op]).Items.Add(op);
            }
             ((DataGridViewComboBoxCell)row.Cells[(int)Columns.Op]).Value = new SpecialOperator(single.SourceType, single.Operator);
            row.Cells[(int)Columns.ThenWrite].Value = Resources.thenwrite;
            row.Cells[(int)Columns.Write].Value = single.Destination;
            row.Cells[(int)Columns.Delete].Value = Resources.DeleteS;
        }

        /// <summary>
        /// Enters edit mode and drops the list open on the first click on an Op cell. The combo is
        /// owner-drawn so headers can be rendered differently. The handler is detached before it is
        /// attached, so repeated clicks on the same editing control attach it only once.
        /// </summary>
        private void replacementTable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)Columns.Op && e.RowIndex >= 0 && replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell)
            {
                replacementTable.BeginEdit(true);

                ComboBox comboBox = this.replacementTable.EditingControl as ComboBox;
                if (comboBox != null)
                {
                    comboBox.DrawMode = DrawMode.OwnerDrawFixed;
                    comboBox.DrawItem -= comboBox_DrawItem;
                    comboBox.DrawItem += comboBox_DrawItem;
                    comboBox.DroppedDown = true;
                }
            }
        }

        /// <summary>
        /// Headers are drawn white on black at the left edge, and operators in the normal colors
        /// indented by 10 pixels. Text is centred vertically: an item 17 pixels high with a
        /// 13-pixel font starts at y = 2. Each item is painted into a bitmap first and then copied
        /// to the item bounds.
        /// </summary>
        private void comboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1) { return; }
            if (!(sender is ComboBox)) { return; }
            SpecialOperator op = (SpecialOperator) ((ComboBox) sender).Items[e.Index];

            Bitmap bitmap;
            Graphics bitmapGraphics;
            SolidBrush backgroundBrush;
            SolidBrush foregroundBrush;
            Rectangle rc = e.Bounds;

            bitmap = new Bitmap(rc.Width, e.Bounds.Height, e.Graphics);
            bitmapGraphics = Graphics.FromImage(bitmap);
            backgroundBrush = !op.IsHeader ? new SolidBrush(e.BackColor) : new SolidBrush(Color.Black);
            foregroundBrush = op.IsHeader ? new SolidBrush(Color.White) : new SolidBrush(e.ForeColor);
            bitmapGraphics.FillRectangle(backgroundBrush, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            bitmapGraphics.DrawString(op.ToString(), e.Font, foregroundBrush, new Point(op.IsHeader ? 0 : 10, (bitmap.Height - e.Font.Height) / 2));
            e.Graphics.DrawImage(bitmap, e.Bounds.X, e.Bounds.Y);
        }

        /// <summary>
        /// The Op value is matched back to an entry by its string form. Only Op-column changes on
        /// real rows are handled.
        /// </summary>
        private void replacementTable_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == (int)Columns.Op)
            {
                ReplacementSource.SingleReplacement single = replacementTable.Rows[e.RowIndex].Tag as ReplacementSource.SingleReplacement;
                string s = replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                SpecialOperator op = GetSpecialOperatorFromString(s);
                if (op != null)
                {
                    if (op.IsHeader)
                    {
                        // Choosing a header is replaced by the first operator of that type. That
                        // assignment raises this event again and builds the cell, so this pass
                        // returns. This assumes each type has at least one operator.
                        replacementTable.Rows[e.RowIndex].Cells[(int)Columns.Op].Value = new SpecialOperator(op.SourceType, ReplacementSource.ReturnOperatorsForSourceType(op.SourceType)[0]);
                        return;
                    }
                    replacementTable.Rows[e.RowIndex].Cells[(int)Columns.CompareWith].ReadOnly = false;
                    switch (op.SourceType)
                    {
                        case ReplacementSource.SourceTypes.Text:
                            // Each type gets a cell of a matching kind, seeded from the row's
                            // stored replacement rather than from what the cell held before.
                            replacementTable.Rows[e.RowIndex].SetCell((int)Columns.CompareWith, new DataGridViewTextBoxCell());
                            replacementTable.Rows[e.RowIndex].Cells[(int)Columns.CompareWith].Value = single.Text;
                            break;
                        case ReplacementSource.SourceTypes.Number:
                            replacementTable.Rows[e.RowIndex].SetCell((int)Columns.CompareWith, new DataGridViewTextBoxCell());
                            replacementTable.Rows[e.RowIndex].Cells[(int)Columns.CompareWith].Value = single.Number;
                            break;
                        case ReplacementSource.SourceTypes.DateTime:
                            replacementTable.Rows[e.RowIndex].SetCell((int)Columns.CompareWith, new CalendarCell());
                            replacementTable.Rows[e.RowIndex].Cells[(int)Columns.CompareWith].Value = single.DateTime;
                            break;
                        // Intervals are shown as a link whose Tag holds the Pair. Clicking the
                        // link opens the interval dialog in CellContentClick.
                        case ReplacementSource.SourceTypes.Intervall:
                            DataGridViewLinkCell l = new DataGridViewLinkCell();
                            l.Tag = single.Interval;
                            l.Value = GetIntervallString(single.Interval.First, single.Interval.Second);
                            replacementTable.Rows[e.RowIndex].SetCell((int)Columns.CompareWith, l);
                            break;
                        // Null needs no comparison value, so the cell is empty, greyed and
                        // read-only.
                        case ReplacementSource.SourceTypes.Null:
                            DataGridViewTextBoxCell tb = new DataGridViewTextBoxCell();
                            tb.Value = "";
                            tb.Style.BackColor = SystemColors.Control;
                            tb.Style.SelectionBackColor = SystemColors.Control;
                            replacementTable.Rows[e.RowIndex].SetCell((int)Columns.CompareWith, tb);
                            replacementTable.Rows[e.RowIndex].Cells[(int)Columns.CompareWith].ReadOnly = true;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan by ToString. If nothing matches, it returns null. If several entries match,
        /// the last one wins, which is why ToString must give distinct strings.
        /// </summary>
        private SpecialOperator GetSpecialOperatorFromString(string strValue)
        {
            SpecialOperator op = null;
            foreach (SpecialOperator specialOperator in possibleOps)
            {
                if (specialOperator.ToString() == strValue)
                {
                    op = specialOperator;
                }
            }
            return op;
        }

        /// <summary>
        /// Appends a row at the end with placeholder compare and destination texts and the Equal
        /// operator.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            ReplacementSource.SingleReplacement single = new ReplacementSource.SingleReplacement();

            single.Text = Resources.Actualsourcevalue;
            single.Operator = ReplacementSource.Operators.Equal;
            single.Destination = Resources.Newvalue;

            SetRowContent(replacementTable.AddSingleRow(), single);
        }

        /// <summary>
        /// An interval link opens IntervallWindow, prefilled from the Pair in the cell's Tag when
        /// there is one. Only OK writes a new Pair and text back; Cancel leaves the cell unchanged.
        /// The Delete link removes the row at once.
        /// </summary>
        private void replacementTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == (int)Columns.CompareWith && e.RowIndex >= 0)
            {
                if (replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewLinkCell)
                {
                    IntervallWindow intervalWindow = new IntervallWindow();
                    Pair<decimal> p = replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as Pair<decimal>;
                    if (p != null)
                    {
                        intervalWindow.Number1 = p.First;
                        intervalWindow.Number2 = p.Second;
                    }
                    if (intervalWindow.ShowDialog() == DialogResult.OK)
                    {
                        replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag = new Pair<decimal>(intervalWindow.Number1, intervalWindow.Number2);
                        replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = GetIntervallString(intervalWindow.Number1, intervalWindow.Number2);
                    }
                }
            }
            else if (e.ColumnIndex == (int)Columns.Delete && e.RowIndex >= 0 && replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewLinkCell)
            {
                replacementTable.Rows.Remove(replacementTable.Rows[e.RowIndex]);
            }
        }

        /// <summary>
        /// Formats with the current culture. For example, 1.5 and 3 give "[1.5 ... 3]", and "[1,5
        /// ... 3]" under a comma-decimal culture.
        /// </summary>
        private static string GetIntervallString(decimal number1, decimal number2)
        {
            return "[" + number1 + " ... " + number2 + "]";
        }

        /// <summary>
        /// Rewrites the Source label of every row to the If resource text followed by the newly
        /// chosen field name in quotes.
        /// </summary>
        private void sourceFieldBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in replacementTable.Rows)
            {
                row.Cells[(int)Columns.Source].Value = Resources.If + " '" + ((Control)sender).Text + "'";
            }
        }

        /// <summary>
        /// Moves the single selected row up one place by removing it and reinserting it. The index
        /// is read before removal. The row is reselected because removal drops the selection. The
        /// first row cannot move up.
        /// </summary>
        private void upBtn_Click(object sender, EventArgs e)
        {
            if (replacementTable.SelectedRows.Count > 0 && replacementTable.SelectedRows[0].Index > 0)
            {
                int index = replacementTable.SelectedRows[0].Index;
                DataGridViewRow removed = replacementTable.SelectedRows[0];
                replacementTable.Rows.Remove(removed);
                replacementTable.Rows.Insert(index - 1, removed);
                removed.Selected = true;
            }
        }

        /// <summary>
        /// The mirror of upBtn_Click: the last row cannot move down.
        /// </summary>
        private void downBtn_Click(object sender, EventArgs e)
        {
            if (replacementTable.SelectedRows.Count > 0 && replacementTable.SelectedRows[0].Index < replacementTable.Rows.Count - 1)
            {
                int index = replacementTable.SelectedRows[0].Index;
                DataGridViewRow removed = replacementTable.SelectedRows[0];
                replacementTable.Rows.Remove(removed);
                replacementTable.Rows.Insert(index + 1, removed);
                removed.Selected = true;
            }
        }

        /// <summary>
        /// Builds fresh replacements in grid order and replaces the whole stored list. Rows whose
        /// Op text matches no entry, or matches a header, are skipped. Cells[1] is the Op column.
        /// </summary>
        private void SaveSettings()
        {
            replacementSource.CaseSensitive = caseSensitiveBtn.Checked;
            replacementSource.SourceFieldAsDefault = defaultBox.Checked;
            replacementSource.SourceField = sourceFieldBox.Text;
            List<ReplacementSource.SingleReplacement> list = new List<ReplacementSource.SingleReplacement>();
            foreach (DataGridViewRow row in replacementTable.Rows)
            {
                ReplacementSource.SingleReplacement single = new ReplacementSource.SingleReplacement();
                SpecialOperator op = GetSpecialOperatorFromString(row.Cells[1].Value.ToString());
                if (op != null && !op.IsHeader)
                {
                    DataGridViewCell cell = row.Cells[(int)Columns.CompareWith];
                    // A null comparison value becomes an empty string so that ToString and parsing
                    // below have something to read.
                    if (cell.Value == null)
                    {
                        cell.Value = "";
                    }
                    switch (op.SourceType)
                    {
                        case ReplacementSource.SourceTypes.Text:
                            single.Text = cell.Value.ToString();
                            break;
                        case ReplacementSource.SourceTypes.Number:
                            // Parses with the current culture. Number rows have already been
                            // checked in replacementTable_Validating when this is reached from OK.
                            single.Number = Convert.ToDecimal(cell.Value.ToString());
                            break;
                        case ReplacementSource.SourceTypes.DateTime:
                            single.DateTime = (DateTime)cell.Value;
                            break;
                        case ReplacementSource.SourceTypes.Intervall:
                            // The interval comes from the link cell's Tag, not from its displayed
                            // text.
                            single.Interval = (Pair<decimal>)cell.Tag;
                            break;
                        case ReplacementSource.SourceTypes.Null:
                            single.SetNull();
                            break;
                    }
                    single.Operator = op.Operator.Value;
                    // An empty destination cell is saved as an empty string.
                    if (row.Cells[(int) Columns.Write].Value != null)
                    {
                        single.Destination = row.Cells[(int)Columns.Write].Value.ToString();
                    }
                    else
                    {
                        single.Destination = "";
                    }
                    list.Add(single);
                }
            }
            replacementSource.ReplaceAllReplacements(list.AsReadOnly());
        }

        /// <summary>
        /// Values equal the grid column indices in the order InitializeComponent adds them: Source
        /// 0, Op 1, CompareWith 2, ThenWrite 3, Write 4, Delete 5. Both places must change
        /// together.
        /// </summary>
        private enum Columns
        {
            Source,
            Op,
            CompareWith,
            ThenWrite,
            Write,
            Delete
        }

        /// <summary>
        /// okBtn has DialogResult OK, which would close the form on any click. Resetting it to None
        /// keeps the form open unless validation passes and the settings have been saved.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.None;
            if (ValidateChildren())
            {
                SaveSettings();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Checks only Number rows with a text comparison cell, and parses the displayed value. An
        /// empty cell fails. Each checked row rewrites the form-level message, so the last checked
        /// row decides what is shown, while Cancel stays true once any row fails.
        /// </summary>
        private void replacementTable_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
            foreach (DataGridViewRow row in replacementTable.Rows)
            {
                if (row.Cells[(int) Columns.CompareWith] is DataGridViewTextBoxCell && GetSpecialOperatorFromString(row.Cells[(int)Columns.Op].Value.ToString()).SourceType == ReplacementSource.SourceTypes.Number)
                {
                    // validate decimals
                    try
                    {
                        Convert.ToDecimal(row.Cells[(int)Columns.CompareWith].FormattedValue);
                        row.Cells[(int)Columns.CompareWith].ErrorText = "";
                        SetErrorText(null, ""); // old GUI-Error delete
                    }
                    catch
                    {
                        row.Cells[(int)Columns.CompareWith].ErrorText = Resources.ValueisnotavalidnumericformatP;
                        SetErrorText(null, Resources.ValueisnotavalidnumericformatP); // show GUI-Error
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the edited cell's error and the form-level message after each edit.
        /// </summary>
        private void replacementTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            replacementTable.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = ""; // delete old ErrorText
            SetErrorText(null, "");
        }

        #region Trivia
        /// <summary>
        /// Pairs a source type with an optional operator. A missing operator marks a dropdown
        /// header.
        /// </summary>
        public class SpecialOperator
        {
            private ReplacementSource.SourceTypes sourceType;
            private ReplacementSource.Operators? op;

            public SpecialOperator()
            {
            }

            public SpecialOperator(ReplacementSource.SourceTypes sourceType)
            {
                this.sourceType = sourceType;
            }

            public SpecialOperator(ReplacementSource.SourceTypes sourceType, ReplacementSource.Operators op)
            {
                this.op = op;
                this.sourceType = sourceType;
            }

            public bool IsHeader
            {
                get { return op == null; }
            }

            public ReplacementSource.SourceTypes SourceType
            {
                get { return sourceType; }
            }

            public ReplacementSource.Operators? Operator
            {
                get { return op; }
            }

            /// <summary>
            /// A header prints as its type name. An operator prints as its text plus as many
            /// trailing spaces as the type's numeric value, so the same operator under different
            /// types gives different strings. For example, Equal under a type of value 2 gets two
            /// trailing spaces.
            /// </summary>
            public override string ToString()
            {
                if (op == null)
                {
                    return SourceTypeToString(sourceType);
                }
                string astriskline = ""; // trivia for sorting
                for (int i = 0; i < (int) sourceType; i++)
                {
                    astriskline += " ";
                }
                return OpToString((ReplacementSource.Operators) op) + astriskline;
            }

            /// <summary>
            /// Compares with another SpecialOperator by operator and type. With a string, it
            /// mirrors ToString: an operator entry matches when the string begins with the operator
            /// text and is longer by exactly the type's value. For example, a 5-character operator
            /// text with type 2 matches a 7-character string. A header matches its type name
            /// exactly, and an empty string never matches.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is SpecialOperator)
                {
                    return op.Equals(((SpecialOperator) obj).op) && sourceType == ((SpecialOperator) obj).sourceType;
                }
                if (obj is string)
                {
                    if (string.IsNullOrEmpty((string) obj))
                    {
                        return false;
                    }

                    if (op != null)
                    {
                        string opstr = OpToString((ReplacementSource.Operators) op);
                        if (!((string)obj).StartsWith(opstr))
                        {
                            return false;
                        }
                        if (((string)obj).Length - opstr.Length == (int)sourceType)
                        {
                            return true;
                        }
                        return false;
                    }
                    if (SourceTypeToString(sourceType) == (string) obj)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// A header hashes as the default operator XOR the type.
            /// </summary>
            public override int GetHashCode()
            {
                return (int) op.GetValueOrDefault() 
                    ^ (int) sourceType;
            }

            /// <summary>
            /// Maps each source type to its display resource; any other value throws
            /// ArgumentException.
            /// </summary>
            public static string SourceTypeToString(ReplacementSource.SourceTypes sourceTypes)
            {
                switch (sourceTypes)
                {
                    case ReplacementSource.SourceTypes.Text:
                        return Resources.TextS;
                    case ReplacementSource.SourceTypes.Number:
                        return Resources.Number;
                    case ReplacementSource.SourceTypes.DateTime:
                        return Resources.DateTime;
                    case ReplacementSource.SourceTypes.Intervall:
                        return Resources.Interval;
                    case ReplacementSource.SourceTypes.Null:
                        return Resources.Null;
                    default:
                        throw new ArgumentException();
                }
            }

            /// <summary>
            /// Maps each operator to its display resource; any other value throws
            /// ArgumentException.
            /// </summary>
            public static string OpToString(ReplacementSource.Operators op)
            {
                switch (op)
                {
                    case ReplacementSource.Operators.Equal:
                        return Resources.Equal;
                    case ReplacementSource.Operators.Unequal:
                        return Resources.Unequal;
                    case ReplacementSource.Operators.Greater:
                        return Resources.Larger;
                    case ReplacementSource.Operators.Lesser:
                        return Resources.Smaller;
                    case ReplacementSource.Operators.GreaterEqual:
                        return Resources.LargerEqual;
                    case ReplacementSource.Operators.LesserEqual:
                        return Resources.SmallerEqual;
                    case ReplacementSource.Operators.Contains:
                        return Resources.Contains;
                    case ReplacementSource.Operators.Starts:
                        return Resources.Starts;
                    case ReplacementSource.Operators.Ends:
                        return Resources.Ends;
                    case ReplacementSource.Operators.Intervall:
                        return Resources.xPPPy;
                    case ReplacementSource.Operators.IsNull:
                        return Resources.IsNULL;
                    case ReplacementSource.Operators.IsNotNull:
                        return Resources.IsnotNULL;
                    case ReplacementSource.Operators.Regex:
                        return Resources.Regex;
                    default:
                        throw new ArgumentException();
                }
            }
        }
        #endregion

        #region Form Designer
        /// <summary>
        /// Disposes the component container first, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog and wires every event handler used above. The grid allows no
        /// user-added or user-deleted rows, so rows only come from Refresh and addBtn and always
        /// carry a Tag. The field box is a drop-down list, so its Text can only be set to an
        /// existing item.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReplacementTableWindow));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.sourceFieldBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.addBtn = new System.Windows.Forms.Button();
            this.replacementTable = new zenmeVel.Controls.DataGridViewEx.DataGridViewEx();
            this.SourceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OperatorColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CompareColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ThenColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WriteColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeleteColumn = new System.Windows.Forms.DataGridViewLinkColumn();
            this.caseSensitiveBtn = new System.Windows.Forms.CheckBox();
            this.upBtn = new System.Windows.Forms.Button();
            this.downBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.defaultBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.replacementTable)).BeginInit();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.AccessibleDescription = null;
            this.okBtn.AccessibleName = null;
            resources.ApplyResources(this.okBtn, "okBtn");
            this.okBtn.BackgroundImage = null;
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Font = null;
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.AccessibleDescription = null;
            this.cancelBtn.AccessibleName = null;
            resources.ApplyResources(this.cancelBtn, "cancelBtn");
            this.cancelBtn.BackgroundImage = null;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Font = null;
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // sourceFieldBox
            // 
            this.sourceFieldBox.AccessibleDescription = null;
            this.sourceFieldBox.AccessibleName = null;
            resources.ApplyResources(this.sourceFieldBox, "sourceFieldBox");
            this.sourceFieldBox.BackgroundImage = null;
            this.sourceFieldBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceFieldBox.Font = null;
            this.sourceFieldBox.FormattingEnabled = true;
            this.sourceFieldBox.Name = "sourceFieldBox";
            this.sourceFieldBox.SelectedIndexChanged += new System.EventHandler(this.sourceFieldBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Image = global::zenmeVel.Properties.Resources.copyarrow;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            // 
            // addBtn
            // 
            this.addBtn.AccessibleDescription = null;
            this.addBtn.AccessibleName = null;
            resources.ApplyResources(this.addBtn, "addBtn");
            this.addBtn.BackgroundImage = null;
            this.addBtn.Font = null;
            this.addBtn.Image = global::zenmeVel.Properties.Resources.add;
            this.addBtn.Name = "addBtn";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // replacementTable
            // 
            this.replacementTable.AccessibleDescription = null;
            this.replacementTable.AccessibleName = null;
            this.replacementTable.AllowUserToAddRows = false;
            this.replacementTable.AllowUserToDeleteRows = false;
            this.replacementTable.AllowUserToResizeColumns = false;
            this.replacementTable.AllowUserToResizeRows = false;
            resources.ApplyResources(this.replacementTable, "replacementTable");
            this.replacementTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.replacementTable.BackgroundImage = null;
            this.replacementTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.replacementTable.ColumnHeadersVisible = false;
            this.replacementTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourceColumn,
            this.OperatorColumn,
            this.CompareColumn,
            this.ThenColumn,
            this.WriteColumn,
            this.DeleteColumn});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.replacementTable.DefaultCellStyle = dataGridViewCellStyle1;
            this.replacementTable.Font = null;
            this.replacementTable.MultiSelect = false;
            this.replacementTable.Name = "replacementTable";
            this.replacementTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.replacementTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.replacementTable.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.replacementTable_CellValueChanged);
            this.replacementTable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.replacementTable_CellEndEdit);
            this.replacementTable.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.replacementTable_CellClick);
            this.replacementTable.Validating += new System.ComponentModel.CancelEventHandler(this.replacementTable_Validating);
            this.replacementTable.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.replacementTable_CellContentClick);
            // 
            // SourceColumn
            // 
            this.SourceColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.SourceColumn.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.SourceColumn, "SourceColumn");
            this.SourceColumn.Name = "SourceColumn";
            this.SourceColumn.ReadOnly = true;
            this.SourceColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.SourceColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // OperatorColumn
            // 
            this.OperatorColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.OperatorColumn, "OperatorColumn");
            this.OperatorColumn.Name = "OperatorColumn";
            this.OperatorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // CompareColumn
            // 
            this.CompareColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CompareColumn.FillWeight = 50F;
            resources.ApplyResources(this.CompareColumn, "CompareColumn");
            this.CompareColumn.Name = "CompareColumn";
            this.CompareColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CompareColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ThenColumn
            // 
            this.ThenColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.ThenColumn.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.ThenColumn, "ThenColumn");
            this.ThenColumn.Name = "ThenColumn";
            this.ThenColumn.ReadOnly = true;
            this.ThenColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ThenColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // WriteColumn
            // 
            this.WriteColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.WriteColumn.FillWeight = 50F;
            resources.ApplyResources(this.WriteColumn, "WriteColumn");
            this.WriteColumn.Name = "WriteColumn";
            this.WriteColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.WriteColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DeleteColumn
            // 
            this.DeleteColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.DeleteColumn, "DeleteColumn");
            this.DeleteColumn.Name = "DeleteColumn";
            this.DeleteColumn.ReadOnly = true;
            this.DeleteColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.DeleteColumn.Text = "Delete";
            // 
            // caseSensitiveBtn
            // 
            this.caseSensitiveBtn.AccessibleDescription = null;
            this.caseSensitiveBtn.AccessibleName = null;
            resources.ApplyResources(this.caseSensitiveBtn, "caseSensitiveBtn");
            this.caseSensitiveBtn.BackgroundImage = null;
            this.caseSensitiveBtn.Font = null;
            this.caseSensitiveBtn.Name = "caseSensitiveBtn";
            this.caseSensitiveBtn.UseVisualStyleBackColor = true;
            // 
            // upBtn
            // 
            this.upBtn.AccessibleDescription = null;
            this.upBtn.AccessibleName = null;
            resources.ApplyResources(this.upBtn, "upBtn");
            this.upBtn.BackgroundImage = null;
            this.upBtn.Font = null;
            this.upBtn.Name = "upBtn";
            this.upBtn.UseVisualStyleBackColor = true;
            this.upBtn.Click += new System.EventHandler(this.upBtn_Click);
            // 
            // downBtn
            // 
            this.downBtn.AccessibleDescription = null;
            this.downBtn.AccessibleName = null;
            resources.ApplyResources(this.downBtn, "downBtn");
            this.downBtn.BackgroundImage = null;
            this.downBtn.Font = null;
            this.downBtn.Name = "downBtn";
            this.downBtn.UseVisualStyleBackColor = true;
            this.downBtn.Click += new System.EventHandler(this.downBtn_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // defaultBox
            // 
            this.defaultBox.AccessibleDescription = null;
            this.defaultBox.AccessibleName = null;
            resources.ApplyResources(this.defaultBox, "defaultBox");
            this.defaultBox.BackgroundImage = null;
            this.defaultBox.Font = null;
            this.defaultBox.Name = "defaultBox";
            this.defaultBox.UseVisualStyleBackColor = true;
            // 
            // ReplacementTableWindow
            // 
            this.AcceptButton = this.okBtn;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.cancelBtn;
            this.Controls.Add(this.defaultBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.downBtn);
            this.Controls.Add(this.upBtn);
            this.Controls.Add(this.caseSensitiveBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.sourceFieldBox);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.addBtn);
            this.Controls.Add(this.replacementTable);
            this.Font = null;
            this.KeyPreview = true;
            this.Name = "ReplacementTableWindow";
            this.Load += new System.EventHandler(this.ReplacementTableWindow_Load);
            this.Controls.SetChildIndex(this.replacementTable, 0);
            this.Controls.SetChildIndex(this.addBtn, 0);
            this.Controls.SetChildIndex(this.okBtn, 0);
            this.Controls.SetChildIndex(this.cancelBtn, 0);
            this.Controls.SetChildIndex(this.sourceFieldBox, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.caseSensitiveBtn, 0);
            this.Controls.SetChildIndex(this.upBtn, 0);
            this.Controls.SetChildIndex(this.downBtn, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.defaultBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.replacementTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DataGridViewEx replacementTable;
        private Button addBtn;
        private Button okBtn;
        private Button cancelBtn;
        private ComboBox sourceFieldBox;
        private Label label1;
        private DataGridViewImageColumn dataGridViewImageColumn1;
        private CheckBox caseSensitiveBtn;
        private Button upBtn;
        private Button downBtn;
        private DataGridViewTextBoxColumn SourceColumn;
        /// <summary>
        /// Operator items are filled per cell in SetRowContent rather than on this column.
        /// </summary>
        private DataGridViewComboBoxColumn OperatorColumn;
        private DataGridViewTextBoxColumn CompareColumn;
        private DataGridViewTextBoxColumn ThenColumn;
        private DataGridViewTextBoxColumn WriteColumn;
        private DataGridViewLinkColumn DeleteColumn;
        private Label label2;
        private CheckBox defaultBox;
        private IContainer components;
        #endregion
    }
}
