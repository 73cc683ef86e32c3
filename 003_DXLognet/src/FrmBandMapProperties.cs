using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Band map options: spot lifetimes, the bandwidth per mode that spots take on the map, the
    /// S&amp;P behaviour, the preferred spotters and the band plan. bandMapProperties,
    /// bandplansAvailable and bandplanSelected hold the result after OK.
    /// </summary>
    public class FrmBandMapProperties : Form
    {
        public BandMapProperties bandMapProperties;
        public string[] bandplansAvailable;
        public int bandplanSelected;

        private NumericUpDown numLifetimeDXC, numLifetimeOP, numBwCW, numBwSSB, numBwRTTY, numBwOthers, numThreshold, numClearFields;
        private CheckBox chkWipeQSO, chkPopulate, chkPopulateIfValid, chkAutoSpot;
        private TextBox[] txtSpotters;
        private ComboBox cbBandplan;
        private Button btnOK, btnCancel;
        private TableLayoutPanel table;

        public FrmBandMapProperties(string appPath, string dbPath, string band, BandMapProperties properties, string[] bandplans, int bandplan, FrmMain mainForm)
        {
            bandMapProperties = properties ?? new BandMapProperties();
            bandplansAvailable = bandplans ?? new string[0];
            bandplanSelected = bandplan;
            InitializeComponent();
            this.Text = "Band map properties" + (string.IsNullOrEmpty(band) ? "" : " (" + band + ")");

            SetValue(numLifetimeDXC, bandMapProperties.SpotsLifetimeDXC);
            SetValue(numLifetimeOP, bandMapProperties.SpotsLifetimeOP);
            SetValue(numBwCW, bandMapProperties.Bandwidth_CW);
            SetValue(numBwSSB, bandMapProperties.Bandwidth_SSB);
            SetValue(numBwRTTY, bandMapProperties.Bandwidth_RTTY);
            SetValue(numBwOthers, bandMapProperties.Bandwidth_Others);
            SetValue(numThreshold, bandMapProperties.SP_freq_threshold);
            SetValue(numClearFields, bandMapProperties.ClearLogFieldsWhenSpot);
            chkWipeQSO.Checked = bandMapProperties.SP_wipe_qso;
            chkPopulate.Checked = bandMapProperties.SP_populate_bandmap;
            chkPopulateIfValid.Checked = bandMapProperties.SP_populate_if_valid;
            chkAutoSpot.Checked = bandMapProperties.SP_sendautospot;
            for (int i = 0; i < txtSpotters.Length && i < bandMapProperties.PreferredSpotter.Length; i++)
                txtSpotters[i].Text = bandMapProperties.PreferredSpotter[i];

            cbBandplan.Items.AddRange(bandplansAvailable);
            for (int i = 0; i < bandplansAvailable.Length; i++)
                if (BandplanID(bandplansAvailable[i]) == bandplanSelected) cbBandplan.SelectedIndex = i;
        }

        /// <summary>
        /// The number a band plan file name ends with ("bandplan_2" gives 2), -1 without one.
        /// </summary>
        private static int BandplanID(string name)
        {
            Match m = Regex.Match(name ?? string.Empty, @"(\d+)$");
            return m.Success ? int.Parse(m.Groups[1].Value) : -1;
        }

        private static void SetValue(NumericUpDown n, int value)
        {
            n.Value = Math.Max(n.Minimum, Math.Min(n.Maximum, value));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            BandMapProperties p = new BandMapProperties();
            p.SpotsLifetimeDXC = (int)numLifetimeDXC.Value;
            p.SpotsLifetimeOP = (int)numLifetimeOP.Value;
            p.Bandwidth_CW = (int)numBwCW.Value;
            p.Bandwidth_SSB = (int)numBwSSB.Value;
            p.Bandwidth_RTTY = (int)numBwRTTY.Value;
            p.Bandwidth_Others = (int)numBwOthers.Value;
            p.SP_freq_threshold = (int)numThreshold.Value;
            p.ClearLogFieldsWhenSpot = (int)numClearFields.Value;
            p.SP_wipe_qso = chkWipeQSO.Checked;
            p.SP_populate_bandmap = chkPopulate.Checked;
            p.SP_populate_if_valid = chkPopulateIfValid.Checked;
            p.SP_sendautospot = chkAutoSpot.Checked;
            p.PreferredSpotter = new string[txtSpotters.Length];
            for (int i = 0; i < txtSpotters.Length; i++) p.PreferredSpotter[i] = txtSpotters[i].Text.Trim();
            bandMapProperties = p;
            if (cbBandplan.SelectedIndex >= 0 && BandplanID(cbBandplan.Text) >= 0)
                bandplanSelected = BandplanID(cbBandplan.Text);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private NumericUpDown AddNumber(string label, int max)
        {
            NumericUpDown n = new NumericUpDown();
            n.Maximum = max;
            n.Width = 80;
            AddRow(label, n);
            return n;
        }

        private CheckBox AddCheck(string label)
        {
            CheckBox c = new CheckBox();
            c.AutoSize = true;
            AddRow(label, c);
            return c;
        }

        private void AddRow(string label, Control c)
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Anchor = AnchorStyles.Left;
            l.Text = label;
            table.Controls.Add(l, 0, table.RowCount);
            table.Controls.Add(c, 1, table.RowCount);
            table.RowCount++;
        }

        private void InitializeComponent()
        {
            this.table = new TableLayoutPanel();
            this.SuspendLayout();
            this.table.AutoSize = true;
            this.table.ColumnCount = 2;
            this.table.Location = new Point(12, 12);
            this.table.Name = "table";
            numLifetimeDXC = AddNumber("Cluster spot lifetime (min):", 1440);
            numLifetimeOP = AddNumber("Own spot lifetime (min):", 1440);
            numBwCW = AddNumber("CW bandwidth (Hz):", 10000);
            numBwSSB = AddNumber("SSB bandwidth (Hz):", 10000);
            numBwRTTY = AddNumber("Digital bandwidth (Hz):", 10000);
            numBwOthers = AddNumber("Other modes bandwidth (Hz):", 10000);
            numThreshold = AddNumber("S&&P frequency threshold (Hz):", 10000);
            numClearFields = AddNumber("Clear entry fields on spot (0-2):", 2);
            chkWipeQSO = AddCheck("S&&P: wipe the entry line on QSY");
            chkPopulate = AddCheck("S&&P: add the call to the band map");
            chkPopulateIfValid = AddCheck("S&&P: only if the QSO is valid");
            chkAutoSpot = AddCheck("S&&P: send a spot to the cluster");
            txtSpotters = new TextBox[4];
            for (int i = 0; i < txtSpotters.Length; i++)
            {
                txtSpotters[i] = new TextBox();
                txtSpotters[i].CharacterCasing = CharacterCasing.Upper;
                txtSpotters[i].Width = 120;
                AddRow("Preferred spotter " + (i + 1) + ":", txtSpotters[i]);
            }
            cbBandplan = new ComboBox();
            cbBandplan.DropDownStyle = ComboBoxStyle.DropDownList;
            cbBandplan.Width = 160;
            AddRow("Band plan:", cbBandplan);
            this.btnOK = new Button();
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel = new Button();
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.Controls.Add(this.btnOK);
            buttons.Controls.Add(this.btnCancel);
            table.Controls.Add(buttons, 1, table.RowCount);
            table.RowCount++;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Padding = new Padding(0, 0, 12, 12);
            this.Controls.Add(this.table);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBandMapProperties";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
