/*
 * Lets a DataGridView column hold DateTime values that are edited with a date and time picker. The
 * cell declares DateTime as its value type and CalendarEditingControl as its editor. When editing
 * begins, InitializeEditingControl loads the cell's value into that control. Each change of the
 * picker sets its changed flag and marks the grid's current cell dirty, so the grid takes the new
 * value when it commits. The cell and the picker exchange text in the "g" format.
 */
using System;
using System.Windows.Forms;

namespace zenmeVel.Controls.DataGridViewEx
{
    /// <summary>
    /// A grid cell that holds a DateTime and is edited with a date and time picker.
    /// </summary>
    public class CalendarCell : DataGridViewTextBoxCell
    {
        public CalendarCell()
        {
            // "g" is the culture's short date followed by its short time, so the cell text shows
            // no seconds.
            this.Style.Format = "g";
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // EditingControl is the instance of EditType that the grid made for this edit; the
            // as-cast would give null for any other type.
            CalendarEditingControl control = DataGridView.EditingControl as CalendarEditingControl;
            // A cell without a value starts the picker at the current time.
            if (this.Value is DateTime)
            {
                control.Value = (DateTime)this.Value;
            }
            else
            {
                control.Value = DateTime.Now;
            }
        }

        public override Type EditType
        {
            // The grid builds or reuses a control of this type when the cell enters edit mode.
            get { return typeof(CalendarEditingControl); }
        }

        public override Type ValueType
        {
            // The grid converts edited values to this type before it stores them in the cell.
            get { return typeof(DateTime); }
        }

        public override object DefaultNewRowValue
        {
            // Each read gives a fresh DateTime.Now, so a new row starts at the time it is added,
            // not at a fixed date.
            get { return DateTime.Now; }
        }
    }

    /// <summary>
    /// The picker a CalendarCell is edited with.
    /// </summary>
    class CalendarEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        /// <summary>
        /// Null until the grid assigns itself through EditingControlDataGridView, which
        /// OnValueChanged checks for.
        /// </summary>
        private DataGridView dataGridView;
        /// <summary>
        /// OnValueChanged sets this on each change, and the grid reads and clears it through
        /// EditingControlValueChanged.
        /// </summary>
        private bool valueChanged = false;
        private int rowIndex;

        public CalendarEditingControl()
        {
            this.Format = DateTimePickerFormat.Custom;
            // The picker uses the long time pattern, so it can show seconds that the cell's "g"
            // text leaves out.
            this.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }

        public object EditingControlFormattedValue
        {
            // The text given back to the grid uses the same "g" format as the cell's Style.Format.
            get { return this.Value.ToString("g"); }
            set
            {
                // Only strings that DateTime.TryParse accepts change the picker; null, other types
                // and unparsable text leave the current value.
                if (value is string)
                {
                    DateTime parsed;
                    if (DateTime.TryParse((string)value, out parsed))
                    {
                        this.Value = parsed;
                    }
                }
            }
        }

        /// <summary>
        /// The context is ignored, so formatting, parsing and error checks all get the same "g"
        /// text.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// The cell's fore and back colours go to the drop-down calendar, not to the picker's own
        /// text field.
        /// </summary>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
            this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
            this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
        }

        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // The picker keeps the keys it moves between date parts with.
            switch (key & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    return true;
                default:
                    // Any other key goes to the picker only when the grid does not claim it; for
                    // example, a key the grid wants keeps dataGridViewWantsInputKey true and stays
                    // with the grid.
                    return !dataGridViewWantsInputKey;
            }
        }

        /// <summary>
        /// The picker keeps its current state, and selectAll is ignored.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public bool RepositionEditingControlOnValueChange
        {
            // The grid leaves the control where it is when the value changes.
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            // Tells the grid that the cell changed, so the new date is committed.
            valueChanged = true;
            // A change made while no grid is attached only sets the flag.
            if (this.EditingControlDataGridView != null)
            {
                this.EditingControlDataGridView.NotifyCurrentCellDirty(true);
            }
            base.OnValueChanged(eventargs);
        }
    }
}
