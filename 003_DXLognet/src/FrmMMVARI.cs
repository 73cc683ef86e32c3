using System;
using System.Drawing;
using System.Windows.Forms;
using AxMMVARILib;
using DXLog.net.RTTY;

namespace DXLog.net
{
    /// <summary>
    /// The digital-mode window of one radio: the MMVARI modem control, the received text
    /// (RTTYPanel: click a callsign to take it) and the message button grid, docked, floating or
    /// hidden.
    /// </summary>
    public class FrmMMVARI : KForm, IRTTYForm
    {
        private ContestData _cdata;
        private FrmMain _mainForm;
        private int _radioNumber;
        private FrmDigiButtons _floatingButtons;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);

        private AxMMVARI axMMVARI1;
        private RTTYPanel rttyPanel1;
        private DigiButtonGrid digiButtonGrid1;
        private Panel panelRX;
        private Panel panelButtons;
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem buttonsGridToolStripMenuItem;
        internal ToolStripMenuItem buttonsGridDockedToolStripMenuItem;
        internal ToolStripMenuItem buttonsGridFloatingToolStripMenuItem;
        internal ToolStripMenuItem buttonsGridNoneToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;

        public bool ManualRXSwitch { get; set; }

        public string LastKnownCallsign { get; set; } = string.Empty;

        public FrmMMVARI()
        {
            InitializeComponent();
        }

        public FrmMMVARI(ContestData cdata, int radioNumber)
        {
            _cdata = cdata;
            _radioNumber = radioNumber;
            ColorSetTypes = new string[] { "Background", "Stream text color", "TX text color", "Not worked", "Dupe", "Multipliers", "Paused button color", "Vertical wrap divider color" };
            DefaultColors = new Color[] { Color.White, Color.Black, Color.Red, Color.Blue, Color.Gray, Color.Green, Color.Yellow, Color.LightGray };
            InitializeComponent();
            this.Text = string.Format("MMVARI R{0}", radioNumber);
            this.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
            AdjustContextMenuSizeOption();
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
            axMMVARI1.TextSent += (s, text) => rttyPanel1.DisplayString(getColorByType("TX text color"), text, true);
            axMMVARI1.TextReceived += (s, text) => rttyPanel1.DisplayString(getColorByType("Stream text color"), text, false);
        }

        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            _mainForm = (FrmMain)(ParentForm == null ? Owner : ParentForm);
            rttyPanel1.StreamBackgroundColor = getColorByType("Background");
            rttyPanel1.TextBox.ForeColor = getColorByType("Stream text color");
            string state = ConfigFile.Config.Read("MMVARI_ButtonsGrid_state" + _radioNumber, DigiButtonGrid.States.DOCKED.ToString());
            SetButtonsGridState((DigiButtonGrid.States)Enum.Parse(typeof(DigiButtonGrid.States), state));
        }

        #region IRTTYForm
        public ContestData CData
        {
            get { return _cdata; }
        }

        public FrmMain Main
        {
            get { return _mainForm ?? (FrmMain)(ParentForm == null ? Owner : ParentForm); }
        }

        public int RadioNumber
        {
            get { return _radioNumber; }
        }

        public ContextMenuStrip CMenu
        {
            get { return contextMenuStrip2; }
        }

        /// <summary>
        /// The mode the modem runs, which is the mode QSOs of this radio are logged in.
        /// </summary>
        public string GetActiveMode()
        {
            return axMMVARI1.Mode;
        }

        /// <summary>
        /// Alt+click: the callsign goes to the S&amp;P stack of this radio, when that window is open.
        /// </summary>
        public void InvokeAddStack(string callsign)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f is FrmSP sp && f.Name == "FrmSP" + _radioNumber)
                {
                    double freq = _cdata.GetFrequencyFromRadio(_radioNumber);
                    sp.NewData("-1", callsign, freq, _cdata.activeContest.GetBandFromFreq((decimal)freq), GetActiveMode());
                }
            }
        }

        /// <summary>
        /// A click on a callsign puts it into the entry line of the radio.
        /// </summary>
        public void InvokeCallsignClicked(string callsign, int radioNumber)
        {
            _cdata.FocusedRadio = radioNumber;
            Main?.SetCallFromStack(callsign);
        }

        /// <summary>
        /// A click on other received text puts it into the focused exchange field of the entry
        /// line.
        /// </summary>
        public void InvokeReceiveDataClicked(int radioNumber, string data)
        {
            _cdata.FocusedRadio = radioNumber;
            UCQSO line = Main?.CurrentEntryLine;
            if (line?.ActiveControl is TextBox t && t.Name != "txtCallSign")
            {
                t.Text = data;
                t.SelectionStart = t.Text.Length;
            }
        }
        #endregion

        /// <summary>
        /// A message button or key: ESC stops sending, CLEAR empties the received text, ALIGN
        /// scrolls it to the end; every other key sends its message through the main window.
        /// </summary>
        public void RequestMsg(string key)
        {
            switch (key)
            {
                case "ESC":
                    axMMVARI1.AbortTX();
                    Main?.EscStopKeying();
                    break;
                case "CLEAR":
                    rttyPanel1.Clear();
                    break;
                case "ALIGN":
                    rttyPanel1.ScrollToBottom();
                    break;
                default:
                    if (Main == null) return;
                    // A message key of this window transmits on its radio.
                    _cdata.TXOnRadio = _radioNumber;
                    string text = Main.RequestMMVARIMsgString(this, key);
                    if (text != string.Empty)
                        Main.SendDigiMsg(key, this, text, false);
                    break;
            }
        }

        /// <summary>
        /// Sends text through the modem; it shows in the received text in the TX colour.
        /// </summary>
        public void SendText(string text)
        {
            axMMVARI1.SendText(text);
        }

        private void SetButtonsGridState(DigiButtonGrid.States state)
        {
            buttonsGridDockedToolStripMenuItem.Checked = state == DigiButtonGrid.States.DOCKED;
            buttonsGridFloatingToolStripMenuItem.Checked = state == DigiButtonGrid.States.FLOATING;
            buttonsGridNoneToolStripMenuItem.Checked = state == DigiButtonGrid.States.NONE;
            if (digiButtonGrid1 == null && state != DigiButtonGrid.States.NONE && Main != null)
            {
                digiButtonGrid1 = new DigiButtonGrid(_cdata, Main, this);
                digiButtonGrid1.Name = "digiButtonGrid1";
            }
            if (_floatingButtons != null && state != DigiButtonGrid.States.FLOATING)
            {
                _floatingButtons.Controls.Remove(digiButtonGrid1);
                _floatingButtons.Close();
                _floatingButtons = null;
            }
            // The grid takes the client size of its parent: docked, the button panel at the
            // bottom of this window; floating, its own window.
            panelButtons.Visible = state == DigiButtonGrid.States.DOCKED;
            if (digiButtonGrid1 != null)
            {
                digiButtonGrid1.State = state;
                switch (state)
                {
                    case DigiButtonGrid.States.DOCKED:
                        panelButtons.Controls.Add(digiButtonGrid1);
                        digiButtonGrid1.Visible = true;
                        digiButtonGrid1.InitializeLayout();
                        break;
                    case DigiButtonGrid.States.FLOATING:
                        _floatingButtons = new FrmDigiButtons(_cdata);
                        _floatingButtons.MMVARIForm = this;
                        _floatingButtons.Owner = Main;
                        _floatingButtons.Controls.Add(digiButtonGrid1);
                        digiButtonGrid1.Visible = true;
                        digiButtonGrid1.InitializeLayout();
                        _floatingButtons.Show();
                        break;
                    default:
                        digiButtonGrid1.Visible = false;
                        break;
                }
            }
            ConfigFile.Config.Save("MMVARI_ButtonsGrid_state" + _radioNumber, state.ToString());
        }

        private void buttonsGridDockedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetButtonsGridState(DigiButtonGrid.States.DOCKED);
        }

        private void buttonsGridFloatingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetButtonsGridState(DigiButtonGrid.States.FLOATING);
        }

        private void buttonsGridNoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetButtonsGridState(DigiButtonGrid.States.NONE);
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RequestMsg("CLEAR");
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_floatingButtons != null) _floatingButtons.Close();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.axMMVARI1 = new AxMMVARI();
            this.panelRX = new Panel();
            this.panelButtons = new Panel();
            this.rttyPanel1 = new RTTYPanel(this);
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.buttonsGridToolStripMenuItem = new ToolStripMenuItem();
            this.buttonsGridDockedToolStripMenuItem = new ToolStripMenuItem();
            this.buttonsGridFloatingToolStripMenuItem = new ToolStripMenuItem();
            this.buttonsGridNoneToolStripMenuItem = new ToolStripMenuItem();
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            this.axMMVARI1.Dock = DockStyle.Top;
            this.axMMVARI1.Height = 60;
            this.axMMVARI1.Name = "axMMVARI1";
            this.panelRX.Controls.Add(this.rttyPanel1);
            this.panelRX.Dock = DockStyle.Fill;
            this.panelRX.Name = "panelRX";
            this.rttyPanel1.Name = "rttyPanel1";
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Height = 60;
            this.panelButtons.Name = "panelButtons";
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[] { this.clearToolStripMenuItem, this.buttonsGridToolStripMenuItem });
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new EventHandler(this.clearToolStripMenuItem_Click);
            this.buttonsGridToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.buttonsGridDockedToolStripMenuItem, this.buttonsGridFloatingToolStripMenuItem, this.buttonsGridNoneToolStripMenuItem });
            this.buttonsGridToolStripMenuItem.Name = "buttonsGridToolStripMenuItem";
            this.buttonsGridToolStripMenuItem.Text = "Buttons grid";
            this.buttonsGridDockedToolStripMenuItem.Name = "buttonsGridDockedToolStripMenuItem";
            this.buttonsGridDockedToolStripMenuItem.Text = "Docked";
            this.buttonsGridDockedToolStripMenuItem.Click += new EventHandler(this.buttonsGridDockedToolStripMenuItem_Click);
            this.buttonsGridFloatingToolStripMenuItem.Name = "buttonsGridFloatingToolStripMenuItem";
            this.buttonsGridFloatingToolStripMenuItem.Text = "Floating";
            this.buttonsGridFloatingToolStripMenuItem.Click += new EventHandler(this.buttonsGridFloatingToolStripMenuItem_Click);
            this.buttonsGridNoneToolStripMenuItem.Name = "buttonsGridNoneToolStripMenuItem";
            this.buttonsGridNoneToolStripMenuItem.Text = "None";
            this.buttonsGridNoneToolStripMenuItem.Click += new EventHandler(this.buttonsGridNoneToolStripMenuItem_Click);
            this.ClientSize = new Size(560, 300);
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.panelRX);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.axMMVARI1);
            this.Name = "FrmMMVARI";
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
