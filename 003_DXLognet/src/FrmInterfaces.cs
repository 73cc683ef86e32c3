using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DralaZa;
using DralaZa.SpectrumSource;

namespace DXLog.net
{
    /// <summary>
    /// Options > Configure interfaces: the eight ports of the PortConfiguration (port name or TCP,
    /// device, radio type, the radio's spectrum source and its own settings window, serial or TCP
    /// settings, PTT/CW lines, radio flags) and the sound card. OK saves the configuration; the
    /// caller then reopens the ports.
    /// </summary>
    public class FrmInterfaces : Form
    {
        public static readonly string[] Devices = new string[] { "-", "Radio 1", "Radio 2", "WinKeyer", "EZMaster", "microHAM", "OTRSP" };

        private readonly PortConfiguration _config;
        private readonly COMMain _comMain;
        public readonly DataGridView gridPorts = new DataGridView();
        public readonly CheckBox chkSoundCard = new CheckBox();
        public readonly TextBox txtSoundCard = new TextBox();
        public readonly NumericUpDown numPTTDelay = new NumericUpDown();
        public readonly NumericUpDown numRadio1Poll = new NumericUpDown();
        public readonly NumericUpDown numRadio2Poll = new NumericUpDown();
        public readonly Button btnOK = new Button();

        // Grid column = key in the port's Add hashtable (the first three columns are the port itself).
        private static readonly string[] AddKeys = new string[] { "RadioType", "SpectrumType", "BaudRate", "DataBits", "StopBits", "Parity", "IPAddr", "Port", "PTT", "CW", "TXDontPoll", "InternalDVK", "UseReverseCW" };

        public FrmInterfaces(PortConfiguration config, COMMain comMain = null)
        {
            _config = config;
            _comMain = comMain;
            Text = "Configure interfaces";
            ClientSize = new Size(1310, 330);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            gridPorts.SetBounds(8, 8, 1294, 230);
            gridPorts.AllowUserToAddRows = gridPorts.AllowUserToDeleteRows = false;
            gridPorts.RowHeadersVisible = false;
            gridPorts.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Port (COMn, /dev/..., TCP)", Width = 130 });
            gridPorts.Columns.Add(Combo("Device", "Device", 90, Devices));
            gridPorts.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Enable", HeaderText = "On", Width = 35 });
            gridPorts.Columns.Add(Combo("RadioType", "Radio type", 140, new[] { string.Empty }.Concat(RadioIDs()).ToArray()));
            gridPorts.Columns.Add(Combo("SpectrumType", "Spectrum", 100, new[] { string.Empty }.Concat(SpectrumIDs()).ToArray()));
            gridPorts.Columns.Add(Combo("BaudRate", "Baud", 70, new[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" }));
            gridPorts.Columns.Add(Combo("DataBits", "Data", 45, new[] { "7", "8" }));
            gridPorts.Columns.Add(Combo("StopBits", "Stop", 45, new[] { "1", "1.5", "2" }));
            gridPorts.Columns.Add(Combo("Parity", "Parity", 50, new[] { "N", "E", "O", "M", "S" }));
            gridPorts.Columns.Add(new DataGridViewTextBoxColumn { Name = "IPAddr", HeaderText = "IP address", Width = 100 });
            gridPorts.Columns.Add(new DataGridViewTextBoxColumn { Name = "Port", HeaderText = "TCP port", Width = 60 });
            gridPorts.Columns.Add(Combo("PTT", "PTT", 55, new[] { string.Empty, "RTS", "DTR", "CAT" }));
            gridPorts.Columns.Add(Combo("CW", "CW", 55, new[] { string.Empty, "DTR", "RTS" }));
            gridPorts.Columns.Add(new DataGridViewCheckBoxColumn { Name = "TXDontPoll", HeaderText = "No poll on TX", Width = 80 });
            gridPorts.Columns.Add(new DataGridViewCheckBoxColumn { Name = "InternalDVK", HeaderText = "Radio DVK", Width = 70 });
            gridPorts.Columns.Add(new DataGridViewCheckBoxColumn { Name = "UseReverseCW", HeaderText = "Reverse CW", Width = 70 });
            gridPorts.Columns.Add(new DataGridViewButtonColumn { Name = "SpectrumSetup", HeaderText = "Spectrum", Text = "Setup...", UseColumnTextForButtonValue = true, Width = 60 });
            gridPorts.CellContentClick += new DataGridViewCellEventHandler(gridPorts_CellContentClick);
            for (int i = 0; i < 8; i++)
            {
                Hashtable add = _config.COMPortAdd[i] ?? new Hashtable();
                object[] row = new object[gridPorts.Columns.Count];
                row[0] = _config.COMPortName[i];
                row[1] = Devices.Contains(_config.COMPortDevice[i]) ? _config.COMPortDevice[i] : "-";
                row[2] = _config.COMPortEnable[i];
                for (int k = 0; k < AddKeys.Length; k++)
                {
                    string value = add.ContainsKey(AddKeys[k]) && add[AddKeys[k]] != null ? add[AddKeys[k]].ToString() : Default(AddKeys[k]);
                    if (gridPorts.Columns[k + 3] is DataGridViewCheckBoxColumn)
                        row[k + 3] = value == "1";
                    else if (gridPorts.Columns[k + 3] is DataGridViewComboBoxColumn combo && !combo.Items.Contains(value))
                        row[k + 3] = Default(AddKeys[k]);
                    else
                        row[k + 3] = value;
                }
                gridPorts.Rows.Add(row);
            }

            chkSoundCard.SetBounds(8, 248, 150, 22);
            chkSoundCard.Text = "Sound card enabled";
            chkSoundCard.Checked = _config.SoundCardEnabled;
            txtSoundCard.SetBounds(160, 248, 250, 22);
            txtSoundCard.Text = _config.SoundCardName[0];
            Label lblPTT = new Label { Text = "PTT delay (ms)", Bounds = new Rectangle(430, 250, 90, 20) };
            numPTTDelay.SetBounds(520, 248, 60, 22);
            numPTTDelay.Maximum = 1000;
            numPTTDelay.Value = Math.Min(1000, Math.Max(0, _config.PTTDelay));
            Label lblPoll = new Label { Text = "Poll rate radio 1 / 2 (ms)", Bounds = new Rectangle(600, 250, 150, 20) };
            numRadio1Poll.SetBounds(750, 248, 60, 22);
            numRadio2Poll.SetBounds(815, 248, 60, 22);
            numRadio1Poll.Maximum = numRadio2Poll.Maximum = 5000;
            numRadio1Poll.Value = Math.Min(5000, Math.Max(0, _config.Radio1PollRate));
            numRadio2Poll.Value = Math.Min(5000, Math.Max(0, _config.Radio2PollRate));

            btnOK.SetBounds(1130, 290, 80, 28);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button { Text = "Cancel", Bounds = new Rectangle(1220, 290, 80, 28), DialogResult = DialogResult.Cancel };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { gridPorts, chkSoundCard, txtSoundCard, lblPTT, numPTTDelay, lblPoll, numRadio1Poll, numRadio2Poll, btnOK, btnCancel });
        }

        private static DataGridViewComboBoxColumn Combo(string name, string header, int width, string[] items)
        {
            DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn { Name = name, HeaderText = header, Width = width, FlatStyle = FlatStyle.Flat };
            column.Items.AddRange(items);
            return column;
        }

        private static string Default(string key)
        {
            switch (key)
            {
                case "BaudRate": return "9600";
                case "DataBits": return "8";
                case "StopBits": return "1";
                case "Parity": return "N";
                case "IPAddr": return "127.0.0.1";
                case "Port": return "0";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The RadioIDs of the radio drivers (the CAT classes with IsRadioClass), sorted.
        /// </summary>
        public static List<string> RadioIDs()
        {
            List<string> ids = new List<string>();
            foreach (Type t in typeof(CATCommon).Assembly.GetTypes())
            {
                if (!t.IsSubclassOf(typeof(CATCommon)) || t.IsAbstract)
                    continue;
                FieldInfo isRadio = t.GetField("IsRadioClass", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                FieldInfo id = t.GetField("RadioID", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (isRadio != null && id != null && (bool)isRadio.GetValue(null) && !ids.Contains((string)id.GetValue(null)))
                    ids.Add((string)id.GetValue(null));
            }
            ids.Sort(StringComparer.OrdinalIgnoreCase);
            return ids;
        }

        /// <summary>
        /// The SpectrumIDs of the spectrum sources (IsSpectrumDevice), sorted.
        /// </summary>
        public static List<string> SpectrumIDs()
        {
            List<string> ids = new List<string>();
            foreach (Type t in typeof(ISpectrumSource).Assembly.GetTypes())
            {
                FieldInfo isDevice = t.GetField("IsSpectrumDevice", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                FieldInfo id = t.GetField("SpectrumID", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (typeof(ISpectrumSource).IsAssignableFrom(t) && isDevice != null && id != null && (bool)isDevice.GetValue(null))
                    ids.Add((string)id.GetValue(null));
            }
            ids.Sort(StringComparer.OrdinalIgnoreCase);
            return ids;
        }

        /// <summary>
        /// A port's Setup... opens the settings window of the spectrum source chosen in its row;
        /// the source keeps its settings in the port's settings, with the radio number as suffix.
        /// </summary>
        private void gridPorts_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || gridPorts.Columns[e.ColumnIndex].Name != "SpectrumSetup")
                return;
            DataGridViewRow row = gridPorts.Rows[e.RowIndex];
            int radio = Convert.ToString(row.Cells["Device"].Value) == "Radio 2" ? 2 : 1;
            using (ISpectrumSource source = COMMain.CreateSpectrum(Convert.ToString(row.Cells["SpectrumType"].Value)))
                source?.Setup(_config.COMPortAdd[e.RowIndex] ?? (_config.COMPortAdd[e.RowIndex] = new Hashtable()), _comMain?.RadioObject(radio), radio);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            gridPorts.EndEdit();
            for (int i = 0; i < 8; i++)
            {
                DataGridViewRow row = gridPorts.Rows[i];
                _config.COMPortName[i] = Convert.ToString(row.Cells[0].Value).Trim();
                _config.COMPortDevice[i] = Convert.ToString(row.Cells[1].Value);
                _config.COMPortEnable[i] = Convert.ToBoolean(row.Cells[2].Value);
                Hashtable add = _config.COMPortAdd[i] ?? new Hashtable();
                for (int k = 0; k < AddKeys.Length; k++)
                {
                    object value = row.Cells[k + 3].Value;
                    add[AddKeys[k]] = value is bool flag ? (flag ? "1" : "0") : Convert.ToString(value).Trim();
                }
                _config.COMPortAdd[i] = add;
            }
            _config.SoundCardEnabled = chkSoundCard.Checked;
            _config.SoundCardName[0] = txtSoundCard.Text;
            _config.PTTDelay = (int)numPTTDelay.Value;
            _config.Radio1PollRate = (int)numRadio1Poll.Value;
            _config.Radio2PollRate = (int)numRadio2Poll.Value;
            _config.SaveConfiguration();
            DialogResult = DialogResult.OK;
        }
    }
}
