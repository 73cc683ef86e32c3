/*
 * Modal dialog that asks for a repeat time and, on OK, leaves the parsed number in RepeatTimeValue
 * for the caller. Values below 1 are refused with a localized error from the main form, and the
 * text box is reselected for another try.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DXLog;

namespace DXLog.net
{
    public partial class FrmRepeatTimer : System.Windows.Forms.Form
    {
        public Double RepeatTimeValue;
        private FrmMain _mainForm;
        
        public FrmRepeatTimer()
        {
            InitializeComponent();            
        }

        public FrmRepeatTimer(FrmMain mainForm, Double initialValue)
        {
            this._mainForm = mainForm;
            InitializeComponent();
            this.RepeatTimeValue = initialValue;
            // Formatted with the current culture, so on a machine using a comma as decimal
            // separator this shows "2,5", which later takes the current-culture branch in
            // btnOK_Click.
            this.txtRptTime.Text = RepeatTimeValue.ToString("0.0");
            this.txtRptTime.Focus();
            this.txtRptTime.SelectAll();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Text with a dot is parsed as en-US, so "2.5" means two and a half on any machine;
            // text without a dot uses the current culture.
            if (txtRptTime.Text.Contains('.'))
            {
                // A failed parse sets RepeatTimeValue to 0.
                if (!double.TryParse(txtRptTime.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.GetCultureInfo("en-US"), out RepeatTimeValue))
                {
                    MessageBox.Show(_mainForm.GetRes("INVALID_PROPERTY"), _mainForm.GetRes("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtRptTime.Focus();
                    txtRptTime.SelectAll();
                    return;
                }
            }
            else
            {
                if (!double.TryParse(txtRptTime.Text, out RepeatTimeValue))
                {
                    MessageBox.Show(_mainForm.GetRes("INVALID_PROPERTY"), _mainForm.GetRes("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtRptTime.Focus();
                    txtRptTime.SelectAll();
                    return;
                }
            }

            // Example: 0.5 parses but is refused here; 1 and above are accepted.
            if (RepeatTimeValue < 1)
            {
                MessageBox.Show(_mainForm.GetRes("REPEAT_TIMER_ERROR_TEXT"), _mainForm.GetRes("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtRptTime.Focus();
                txtRptTime.SelectAll();
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

    }
}
