/*
 * A date-range filter. Each end has a text box paired with a narrow DateTimePicker, and the two
 * stay in sync both ways. On Leave, typed text is reduced to digits, parsed as ddMMyyyy, rewritten
 * as dd/MM/yyyy and pushed into the picker. The picker's ValueChanged handler writes the text back
 * and updates InitialDate or FinalDate. The default range runs from two months before now up to
 * now, time of day included.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MiraRio.Schema;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class DateRange : UserControl, ICustomControl
    {
        /// <summary>
        /// Display format for both text boxes; TransformInputDateValue also uses it for the text it
        /// returns.
        /// </summary>
        private const string localDateFormat = "dd/MM/yyyy";

        public DateRange()
        {
            InitializeComponent();

            DateTime initDate = DateTime.Now;
            // AddMonths(-2) keeps the current time of day, so both ends carry the same time.
            InitializeDateTimePickerComponent(tbFechaInicial, dtpFechaInicial, initDate.AddMonths(-2));
            InitializeDateTimePickerComponent(tbFechaFinal, dtpFechaFinal, initDate);
        }

        #region Properties

        /// <summary>
        /// Set only by the picker ValueChanged handlers; FilterData reads the pickers directly
        /// instead.
        /// </summary>
        public DateTime InitialDate { get; private set; }

        public DateTime FinalDate { get; private set; }

        public DateRangeFilter FilterData
        {
            get
            {
                return new DateRangeFilter{ InitialDate = dtpFechaInicial.Value, FinalDate = dtpFechaFinal.Value };
            }
        }

        #endregion

        #region Events

        private void tbFechaInicial_Leave(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;

            try
            {
                // Text that cannot be parsed is silently replaced with today's date. The catch
                // reports errors from ParseExact or from assigning the picker, such as a value
                // outside its allowed range.
                box.Text = TransformInputDateValue(box.Text);
                // Setting the picker raises ValueChanged, which rewrites the text box and updates
                // InitialDate.
                dtpFechaInicial.Value = DateTime.ParseExact(box.Text, localDateFormat, null);
            }
            catch (Exception)
            {
                MessageBox.Show("El formato ingresado es incorrecto", "Error");
            }
        }

        private void tbFechaInicial_Click(object sender, EventArgs e)
        {
            var tb = (TextBox)sender;
            // Selects the whole text on click, so typing replaces the date instead of inserting
            // into it.
            CustomControlCommon.SelectTextBoxText(tb);
        }

        private void tbFechaFinal_Leave(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;

            try
            {
                box.Text = TransformInputDateValue(box.Text);
                dtpFechaFinal.Value = DateTime.ParseExact(box.Text, localDateFormat, null);
            }
            catch (Exception)
            {
                MessageBox.Show("El formato ingresado es incorrecto", "Error");
            }
        }

        private void tbFechaFinal_Click(object sender, EventArgs e)
        {
            var tb = (TextBox)sender;
            CustomControlCommon.SelectTextBoxText(tb);
        }

        private void dtpFechaInicial_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker dtp = (DateTimePicker)sender;
            // Also runs for the value set in the constructor, keeping the box and the picker in
            // step.
            tbFechaInicial.Text = dtp.Value.ToString(localDateFormat, CultureInfo.InvariantCulture);
            InitialDate = dtp.Value;
        }

        private void dtpFechaFinal_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker dtp = (DateTimePicker)sender;
            tbFechaFinal.Text = dtp.Value.ToString(localDateFormat, CultureInfo.InvariantCulture);
            FinalDate = dtp.Value;
        }

        #endregion

        #region Public Methods

        public bool IsValidInput()
        {
            string stringMsg = string.Empty;
            string title = "Rango de Fechas";

            // Compares full DateTime values, time included; equal values give 0 and pass.
            int result = dtpFechaInicial.Value.CompareTo(dtpFechaFinal.Value);

            if (result > 0)
            {
                stringMsg = "El valor de la fecha inicial debe ser menor o igual al de la fecha final.";
                MessageBox.Show(stringMsg, title);
                // Puts focus on the start date, which is the field the message asks the user to
                // fix.
                CustomControlCommon.SelectTextBoxText(tbFechaInicial);
                return false;
            }
                
            return true;
        }

        public void ModifyTitle(string title)
        {
            this.gbRangoFechas.Text = title;
        }

        public void SetTabIndex(int id)
        {
            tbFechaInicial.TabIndex = id;
            // The end date follows the start in tab order; the pickers have TabStop off and are
            // skipped.
            tbFechaFinal.TabIndex = id + 1;
        }

        #endregion

        #region Private Methods       

        private void InitializeDateTimePickerComponent(TextBox captureComponent, DateTimePicker selectionComponent, DateTime value)
        {
            selectionComponent.Value = value;
            captureComponent.Text = selectionComponent.Value.ToString(localDateFormat, CultureInfo.InvariantCulture);
        }

        private string TransformInputDateValue(string inputStringDate)
        {
            const string regEx = "[^0-9]";
            // Every non-digit match becomes "", so any separators are dropped. A day or month
            // typed without a leading zero leaves fewer than eight digits and fails the exact
            // ddMMyyyy parse.
            MatchEvaluator evaluator = x => { return x.Value.Replace(x.Value, ""); };
            string rawDateString = Regex.Replace(inputStringDate, regEx, evaluator);      

            if(DateTime.TryParseExact(rawDateString, "ddMMyyyy", null, DateTimeStyles.None, out DateTime date))
            {
                return date.ToString(localDateFormat);
            }

            // The fallback is today's date, not the previous value of the box.
            return DateTime.Now.ToString(localDateFormat);
        }

        #endregion

        /// <summary>
        /// Explicit interface implementation that reports the control's own Enabled state.
        /// </summary>
        bool ICustomControl.Enabled => this.Enabled;
    }
}
