/*
 * Edits a QuickQSL configuration in a dialog. The constructor that takes a QuickQSL copies every
 * setting into the controls. The two check boxes switch between the fixed input and the adaptive
 * timing rows, and each one clears the other when checked. OK builds a new QuickQSL from the
 * controls into QuickConfig and closes with DialogResult.OK. Cancel closes and leaves QuickConfig
 * untouched.
 */
using System;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmQuickQSL : Form
    {
        /// <summary>
        /// Set only by btnOK_Click and null until then, so after a cancelled dialog it is still
        /// null.
        /// </summary>
        public QuickQSL QuickConfig = null;

        /// <summary>
        /// Keeps the designer defaults: QSO counts and times at 1, rates at 10, numQSO at 3 and
        /// both boxes unchecked. EnableDisableAdaptive is not called here, so every input starts
        /// enabled.
        /// </summary>
        public FrmQuickQSL()
        {
            InitializeComponent();
        }

        public FrmQuickQSL(QuickQSL qq)
        {
            InitializeComponent();

            // The CheckedChanged handlers are already wired, so these assignments fire them. If
            // both flags are true, setting EnableFixed second unchecks adaptive, so fixed mode
            // wins.
            chkEnableAdaptive.Checked = qq.EnableAdaptive;
            chkEnableFixed.Checked = qq.EnableFixed;

            // A NumericUpDown throws ArgumentOutOfRangeException for a value outside its range.
            // The ranges are 1 to 30 here and for the QSO counts, 1 to 120 for times, and 10 to
            // 500 for rates.
            numQSO0.Value = qq.NumFixed;

            // Rate rows begin at 2, so QQSL_Rates[0] has no control and is never shown.
            numRate2.Value = qq.QQSL_Rates[1];
            numRate3.Value = qq.QQSL_Rates[2];
            numRate4.Value = qq.QQSL_Rates[3];
            numRate5.Value = qq.QQSL_Rates[4];
            numRate6.Value = qq.QQSL_Rates[5];

            numTime1.Value = qq.QQSL_Times[0];
            numTime2.Value = qq.QQSL_Times[1];
            numTime3.Value = qq.QQSL_Times[2];
            numTime4.Value = qq.QQSL_Times[3];
            numTime5.Value = qq.QQSL_Times[4];
            numTime6.Value = qq.QQSL_Times[5];

            numQSO1.Value = qq.QQSL_QSOS[0];
            numQSO2.Value = qq.QQSL_QSOS[1];
            numQSO3.Value = qq.QQSL_QSOS[2];
            numQSO4.Value = qq.QQSL_QSOS[3];
            numQSO5.Value = qq.QQSL_QSOS[4];
            numQSO6.Value = qq.QQSL_QSOS[5];

            // This control accepts only 3 to 10.
            numQSO.Value = qq.QSONum;

            txtCWShort.Text = qq.CWShortMsg;
            txtCWLong.Text = qq.CWLongMsg;
            txtSSBShort.Text = qq.SSBShortMsg;
            txtSSBLong.Text = qq.SSBLongMsg;
            txtDigitalShort.Text = qq.DigitalShortMsg;
            txtDigitalLong.Text = qq.DigitalLongMsg;

            // If both flags are false, neither Checked assignment changes the value, so no handler
            // runs. This call is then the only thing that disables both groups.
            EnableDisableAdaptive();
        }

        /// <summary>
        /// Enables the fixed count input or the six adaptive rows to match the check boxes. Fixed
        /// is tested first, so it wins if both are set. numQSO and the message boxes stay enabled
        /// in every state.
        /// </summary>
        private void EnableDisableAdaptive()
        {
            //Only one chk can be checked.
            if (chkEnableFixed.Checked) chkEnableAdaptive.Checked = false;
            if (chkEnableAdaptive.Checked) chkEnableFixed.Checked = false;

            //Disable chkboxes
            lbQSO0.Enabled = chkEnableFixed.Checked;
            numQSO0.Enabled = chkEnableFixed.Checked;

            //Set the timing elements
            numTime1.Enabled = chkEnableAdaptive.Checked;
            // Row 1 has no rate control, only a time and a QSO count.
            lbSec1.Enabled = chkEnableAdaptive.Checked;
            numQSO1.Enabled = chkEnableAdaptive.Checked;
            lbQSO1.Enabled = chkEnableAdaptive.Checked;

            numRate2.Enabled = chkEnableAdaptive.Checked;
            numTime2.Enabled = chkEnableAdaptive.Checked;
            lbSec2.Enabled = chkEnableAdaptive.Checked;
            numQSO2.Enabled = chkEnableAdaptive.Checked;
            lbQSO2.Enabled = chkEnableAdaptive.Checked;

            numRate3.Enabled = chkEnableAdaptive.Checked;
            numTime3.Enabled = chkEnableAdaptive.Checked;
            lbSec3.Enabled = chkEnableAdaptive.Checked;
            numQSO3.Enabled = chkEnableAdaptive.Checked;
            lbQSO3.Enabled = chkEnableAdaptive.Checked;

            numRate4.Enabled = chkEnableAdaptive.Checked;
            numTime4.Enabled = chkEnableAdaptive.Checked;
            lbSec4.Enabled = chkEnableAdaptive.Checked;
            numQSO4.Enabled = chkEnableAdaptive.Checked;
            lbQSO4.Enabled = chkEnableAdaptive.Checked;

            numRate5.Enabled = chkEnableAdaptive.Checked;
            numTime5.Enabled = chkEnableAdaptive.Checked;
            lbSec5.Enabled = chkEnableAdaptive.Checked;
            numQSO5.Enabled = chkEnableAdaptive.Checked;
            lbQSO5.Enabled = chkEnableAdaptive.Checked;

            numRate6.Enabled = chkEnableAdaptive.Checked;
            numTime6.Enabled = chkEnableAdaptive.Checked;
            lbSec6.Enabled = chkEnableAdaptive.Checked;
            numQSO6.Enabled = chkEnableAdaptive.Checked;
            lbQSO6.Enabled = chkEnableAdaptive.Checked;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel from the designer, so this line repeats
            // it before closing.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Fields not copied from the controls, such as QQSL_Rates[0], keep the defaults of a
            // new QuickQSL rather than the values passed to the constructor.
            QuickConfig = new QuickQSL();
            QuickConfig.EnableAdaptive = chkEnableAdaptive.Checked;
            QuickConfig.EnableFixed = chkEnableFixed.Checked;
            QuickConfig.NumFixed = (int)numQSO0.Value;

            QuickConfig.QQSL_Times[0] = (int)numTime1.Value;
            QuickConfig.QQSL_Times[1] = (int)numTime2.Value;
            QuickConfig.QQSL_Times[2] = (int)numTime3.Value;
            QuickConfig.QQSL_Times[3] = (int)numTime4.Value;
            QuickConfig.QQSL_Times[4] = (int)numTime5.Value;
            QuickConfig.QQSL_Times[5] = (int)numTime6.Value;

            QuickConfig.QQSL_QSOS[0] = (int)numQSO1.Value;
            QuickConfig.QQSL_QSOS[1] = (int)numQSO2.Value;
            QuickConfig.QQSL_QSOS[2] = (int)numQSO3.Value;
            QuickConfig.QQSL_QSOS[3] = (int)numQSO4.Value;
            QuickConfig.QQSL_QSOS[4] = (int)numQSO5.Value;
            QuickConfig.QQSL_QSOS[5] = (int)numQSO6.Value;

            QuickConfig.QQSL_Rates[1] = (int)numRate2.Value;
            QuickConfig.QQSL_Rates[2] = (int)numRate3.Value;
            QuickConfig.QQSL_Rates[3] = (int)numRate4.Value;
            QuickConfig.QQSL_Rates[4] = (int)numRate5.Value;
            QuickConfig.QQSL_Rates[5] = (int)numRate6.Value;

            QuickConfig.QSONum = (int)numQSO.Value;

            QuickConfig.CWShortMsg = txtCWShort.Text;
            QuickConfig.CWLongMsg = txtCWLong.Text;
            QuickConfig.SSBShortMsg = txtSSBShort.Text;
            QuickConfig.SSBLongMsg = txtSSBLong.Text;
            QuickConfig.DigitalShortMsg = txtDigitalShort.Text;
            QuickConfig.DigitalLongMsg = txtDigitalLong.Text;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Clearing the other box raises its handler, which refreshes the controls too. This later
        /// call then refreshes them again with both boxes settled.
        /// </summary>
        private void chkEnableAdaptive_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnableAdaptive.Checked) chkEnableFixed.Checked = false;
            EnableDisableAdaptive();
        }

        private void chkEnableFixed_CheckedChanged(object sender, EventArgs e)
        {
            if (chkEnableFixed.Checked) chkEnableAdaptive.Checked = false;
            EnableDisableAdaptive();
        }
    }
}
