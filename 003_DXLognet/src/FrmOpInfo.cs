/*
 * Shows a status window with operator information for one or two radios. It covers run or S&P
 * mode, operating mode, the scenario name, TX and RX indicator lamps, listen mode, interlock
 * state, repeat loop state and timer, CW speed, and the QQSL/ESM/AUTO flags. Values are read from
 * the ContestData held in _cdata or passed in by callers, through public Show, Update and Handle
 * methods. Most of these marshal onto the UI thread with Invoke and discard any exception from
 * that call. A layout change runs InitializeLayout, which reloads texts, repaints every control
 * from named colour types and then calls SetSize to fit rows to the font. The rxStatus and
 * txStatus arrays cache per-radio state between these calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Lays its controls out in one flow panel, so hiding a control removes its row, and SetSize
    /// must leave that row out of the height sum.
    /// </summary>
    public class FrmOpInfo : KForm
    {
        // Constructores
        public FrmOpInfo()
        {
            // Only builds the controls; _cdata stays null and no events are subscribed, so the
            // methods that read _cdata need the ContestData constructor.
            InitializeComponent();
        }

        /// <summary>
        /// The working constructor stores the contest data, declares colour types, moves the menu
        /// items, subscribes to events and hides the rows that the operating technique does not
        /// use.
        /// </summary>
        public FrmOpInfo(ContestData cdata)
        {
            // Set before the subscriptions below, because their handlers read _cdata.
            _cdata = cdata;

            // Declare available color types for this class instance
            ColorSetTypes = new[] { "Background", "Header", "Data", "Line", "Panel",
                "PanelHeader", "PanelData", "TXOff", "TXOn", "RXOff", "RXOn", "Ilock text", "Ilock allowed",
                "Ilock forbidden", "TXSelected" };
            // Both arrays hold 15 entries in the same order, so the ninth name, TXOn, sits beside
            // Red. A new colour type needs an entry at the same position in each array.
            DefaultColors = new[] { Color.MediumBlue, Color.Yellow, Color.White, Color.DarkGray,
                Color.PaleGoldenrod, Color.Red, Color.Black, Color.DarkKhaki, Color.Red,
                Color.DarkKhaki, Color.Red, Color.Yellow, Color.DarkGreen, Color.Red, Color.LightSalmon };

            InitializeComponent();
            AdjustContextMenuSizeOption();

            // Adding a ToolStripItem to another strip removes it from its old owner, so Count
            // drops by one on each pass and taking index 0 each time moves every item, then stops.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);

            // Removed again in OnClosing, so a closed form gets no further layout callbacks.
            FormLayoutChangeEvent += handle_FormLayoutChangeEvent;

            // A change of the active mode in ContestData only refreshes the two mode labels,
            // through handle_ActivePBM_Changed.
            _cdata.ActivePBMChangedEvent += handle_ActivePBM_Changed;

            // En SO1R las siguientes opciones no se muestran
            lbModeR2.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            // In SO1R every radio-2 row, the listen-mode row and the TX/RX panel are hidden.
            // SetSize then leaves their heights out, so the window shrinks.
            lxRSPR2.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            lxModeR2.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            // The scenario header and value are shown only for the SO2R_ADV technique.
            lhScenario.Visible = _cdata.OPTechnique == ContestData.Technique.SO2R_ADV;
            lxScenario.Visible = _cdata.OPTechnique == ContestData.Technique.SO2R_ADV;
            lbListenMode.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            lxListenMode.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            divListenMode.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
            panelTXRXStatus.Visible = _cdata.OPTechnique != ContestData.Technique.SO1R;
        }

        /// <summary>
        /// Shows the CW speed for one radio. Any radioNumber other than 1 is treated as radio 2.
        /// </summary>
        public void HandleCWSpeedChange(int radioNumber, int cwSpeed)
        {
            // Called from another thread, the method re-enters itself on the UI thread through
            // Invoke. If Invoke throws, for instance when the window handle no longer exists, the
            // update is dropped silently.
            if (InvokeRequired)
            {
                CWSpeedChangeDelegate cd = HandleCWSpeedChange;
                try
                {
                    Invoke(cd, radioNumber, cwSpeed);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                if ( radioNumber == 1 )
                {
                    // A speed of 28 appears as "28 WPM".
                    lxSpeedR1.Text = cwSpeed.ToString() + " WPM";
                }
                else
                {
                    // In SO1R the radio-2 speed stays blank, whatever speed is passed.
                    if ( _cdata.OPTechnique == ContestData.Technique.SO1R)
                        lxSpeedR2.Text = "";
                    else
                        lxSpeedR2.Text = cwSpeed.ToString() + " WPM";
                }
            }
        }

        /// <summary>
        /// Update QQSL, ESM and AUTO indicators
        /// </summary>
        public void UpdateESMAutoCW(bool esmEnabled, bool autoEnabled, bool qqslEnabled) {
            // Uses the same Invoke-and-discard pattern as HandleCWSpeedChange.
            if (InvokeRequired) {
                UpdateESMAutoCWDelegate cd = UpdateESMAutoCW;
                try {
                    Invoke(cd, esmEnabled, autoEnabled, qqslEnabled);
                } catch {
                    // No operation
                }
            } else {
                // Each cleared flag becomes spaces of the same width as its word, so the others
                // keep their columns. QQSL on, ESM off and AUTO on gives "QQSL " + four spaces +
                // "AUTO".
                lxESM.Text = (qqslEnabled ? "QQSL " : "     ") +
                             (esmEnabled ? "ESM " : "    ") +
                             (autoEnabled ? "AUTO" : "    ");
            }
        }

        // Internal variables
        private FrmMain _frmMain;
        private ContestData _cdata = null;
        /// <summary>
        /// Passed to the base InitializeLayout and used by SetSize for every label; it is replaced
        /// whenever the layout is reinitialized.
        /// </summary>
        private Font _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, 9);
        /// <summary>
        /// Index 0 is radio 1 and index 1 is radio 2. ShowTXInfo fills this array, and
        /// InitializeLayout reads it to repaint the TX lamps.
        /// </summary>
        private readonly bool[] txStatus = new bool[2];
        /// <summary>
        /// Written only by ShowListenMode; InitializeLayout reads it to repaint the RX lamps. Both
        /// entries start false, so both lamps show RXOff until a listen mode arrives.
        /// </summary>
        private readonly bool[] rxStatus = new bool[2];
        /// <summary>
        /// Holds the radio number that ContestData reports as the hardware TX radio, 1 or 2; it
        /// decides which idle TX lamp gets TXSelected.
        /// </summary>
        private int txRadio = 1;
        private string txtRun = "RUN";
        /// <summary>
        /// The doubled ampersand shows as a single "&amp;", because a Label treats one ampersand as
        /// a mnemonic marker.
        /// </summary>
        private string txtSP = "S&&P";
        /// <summary>
        /// These locked variants are never replaced by localized text; InitializeLayout only
        /// reloads the unlocked ones and the repeat texts.
        /// </summary>
        private string txtRunLocked = "(RUN)";
        private string txtSPLocked = "(S&&P)";
        /// <summary>
        /// Repeat header texts for the three states chosen in ShowRepeatStatus: running, enabled
        /// but idle, and off.
        /// </summary>
        private string txtRPT = "R E P E A T";
        private string txtRPTidle = "I D L E";
        private string txtRPToff = "- - -";
        /// <summary>
        /// Interlock label texts, chosen in ChangeInterlockStatus from
        /// ContestData.PreventInterlockBlocking.
        /// </summary>
        private string IlockActive = "Interlock active";
        private string IlockPaused = "Interlock paused";

        /// <summary>
        /// Raised with no arguments when the scenario value label is double-clicked; the handler
        /// decides what editing means.
        /// </summary>
        public event ScenarioEditRequestEvent ScenarioEditRequested;

        // Controls
        private IContainer components = null;
        /// <summary>
        /// Set as the form's ContextMenuStrip, and it receives every item moved out of
        /// contextMenuStrip1 in the constructor.
        /// </summary>
        private ContextMenuStrip contextMenuStrip2;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label lxSpeedR1;
        private Label lxESM;
        private Label lhRepeat;
        private Label lbListenMode;
        private Label lxListenMode;
        private Panel panelTXRXStatus;
        private Panel panelR2RX;
        private Panel panelR2TX;
        private Panel panelR1RX;
        private Panel panelR1TX;
        private Label lbTXRXRX;
        private Label lbTXRXTX;
        private Label lbTXRXR2;
        private Label lbTXRXR1;
        private Label lhMode;
        private Label lbModeR1;
        private Label lxRSPR1;
        private Label lbModeR2;
        private Label divMode;
        private Label lhTXRXStatus;
        private Label lbRepeatTime;
        private Label lxRepeatTime;
        private Label lxModeR1;
        private Label lxRSPR2;
        private Label lxModeR2;
        private Label divListenMode;
        private Label lhScenario;
        private Label lxScenario;
        private Label divRepeat;
        private Label lhSpeed;
        private Label lbIlock;
        private Label lxSpeedR2;

        // Delegados

        private delegate void RadioModeChangeDelegate();
        /// <summary>
        /// Each delegate matches the signature of the method it wraps, so Invoke can pass the same
        /// arguments back to that method on the UI thread.
        /// </summary>
        private delegate void CWSpeedChangeDelegate(int radioNumber, int cwSpeed);
        private delegate void RunSPStatusChangeDelegate();
        private delegate void RadioTXStatusChangeDelegate();
        private delegate void ListenStatusChangeDelegate(DralaZa.COMMain.ListenMode listenMode);
        private delegate void RepeatStatusChangeDelegate(bool rptStatus, bool active);
        /// <summary>
        /// Public because it is the type of the ScenarioEditRequested event.
        /// </summary>
        public delegate void ScenarioEditRequestEvent();
        private delegate void UpdateESMAutoCWDelegate(bool esm, bool auto, bool qqsl);
        private delegate void ScenarioChangeDelegate(string newScenario);
        private delegate void ChangeInterlockStatusDelegate();

        // Contro de eventos

        private void handle_FormLayoutChangeEvent()
        {
            // A layout change triggers a full reinitialization: texts, colours and, when visible,
            // sizes.
            InitializeLayout();
        }

        /// <summary>
        /// Rebuilds texts, colours and sizes. The order matters: the base call gets the font from
        /// before this call, and the new font computed next only reaches the labels through SetSize
        /// at the end.
        /// </summary>
        public override void InitializeLayout()
        {
            InitializeLayout(_windowFontDefault);

            // Font names containing "Courier" are used as given; any other name is replaced by the
            // helper's special font at the configured size.
            if (FormLayout.FontName.Contains("Courier"))
                _windowFontDefault = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Regular);
            else
                _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);

            // With no parent and no owner, _frmMain is null and the built-in English texts stay in
            // use.
            _frmMain = (FrmMain)(ParentForm == null ? Owner : ParentForm);

            if (_frmMain != null)
            {
                txtRun = _frmMain.GetRes("MODE_RUN_TEXT");
                txtSP = _frmMain.GetRes("MODE_SP_TEXT");
                txtRPT = _frmMain.GetRes("OPINFO_RPT_TEXT");
                txtRPTidle = _frmMain.GetRes("OPINFO_RPT_IDLE_TEXT");
            }

            // Mostrar datos de RUN/SP, REPEAT, RADIO MODE, TX
            ShowRUNSPStatus();
            // The repeat header is reset to the off text here. An active or idle repeat state
            // shows again only on the next ShowRepeatStatus call.
            ShowRepeatTimer();
            ShowRepeatStatus(false, false);
            ShowRadioMode();
            // This queues ShowTXInfo through BeginInvoke, so on the UI thread it runs after this
            // method returns. It then overwrites the plain TXOn/TXOff colours set below with the
            // TXSelected-aware ones.
            ShowRadioTXStatus();

            BackColor = getColorByType("Background");

            // The interlock row is shown only when software interlock is enabled, and SetSize
            // counts its height only then.
            lbIlock.Visible = _cdata.SWInterlockEnabled;

            lhMode.ForeColor = getColorByType("Header");
            lbModeR1.ForeColor = getColorByType("Data");
            lbModeR2.ForeColor = getColorByType("Data");
            lxRSPR1.ForeColor = getColorByType("Data");
            lxRSPR2.ForeColor = getColorByType("Data");
            lxModeR1.ForeColor = getColorByType("Data");
            lxModeR2.ForeColor = getColorByType("Data");
            lhSpeed.ForeColor = getColorByType("Header");
            lxSpeedR1.ForeColor = getColorByType("Data");
            lxSpeedR2.ForeColor = getColorByType("Data");
            lbListenMode.ForeColor = getColorByType("Data");
            lxListenMode.ForeColor = getColorByType("Data");
            lhRepeat.ForeColor = getColorByType("Header");
            lbRepeatTime.ForeColor = getColorByType("Data");
            lxRepeatTime.ForeColor = getColorByType("Data");
            lhTXRXStatus.ForeColor = getColorByType("PanelHeader");
            lbTXRXR1.ForeColor = getColorByType("PanelData");
            lbTXRXR2.ForeColor = getColorByType("PanelData");
            lbTXRXTX.ForeColor = getColorByType("PanelData");
            lbTXRXRX.ForeColor = getColorByType("PanelData");
            lhScenario.ForeColor = getColorByType("Header");
            lxScenario.ForeColor = getColorByType("Data");
            lbIlock.ForeColor = getColorByType("Ilock text");
            // Text and colour follow whether interlock blocking is paused.
            ChangeInterlockStatus();

            panelTXRXStatus.BackColor = getColorByType("Panel");
            // The RX lamps are repainted from the cached rxStatus, because the listen mode itself
            // is not passed in here.
            panelR1RX.BackColor = getColorByType(rxStatus[0]
                ? "RXOn"
                : "RXOff");
            panelR2RX.BackColor = getColorByType(rxStatus[1]
                ? "RXOn"
                : "RXOff");
            // These TX colours ignore TXSelected; the ShowTXInfo call queued above corrects them
            // once it runs.
            panelR1TX.BackColor = getColorByType(txStatus[0]
                ? "TXOn"
                : "TXOff");
            panelR2TX.BackColor = getColorByType(txStatus[1]
                ? "TXOn"
                : "TXOff");

            divMode.BackColor = getColorByType("Line");
            divListenMode.BackColor = getColorByType("Line");
            divRepeat.BackColor = getColorByType("Line");

            // Texto por defecto
            if (_cdata.OPTechnique == ContestData.Technique.SO1R)
            {
                // Clears any radio-2 speed already shown; HandleCWSpeedChange keeps it blank from
                // then on.
                lxSpeedR2.Text = string.Empty;
            }

            // A hidden form keeps its old control sizes until InitializeLayout runs again while it
            // is visible.
            if (Visible)
                SetSize();
        }

        /// <summary>
        /// Sizes every row to the current font and places the TX/RX grid by hand inside its panel.
        /// It then sets the client height to the sum of the visible rows, keeping the width.
        /// </summary>
        private void SetSize()
        {
            var graph = CreateGraphics();
            SizeF tamaño = graph.MeasureString("QQ", _windowFontDefault);

            // The row height is the measured height of "QQ" plus 2 pixels, truncated first: a
            // measured 15.6 gives a height of 17.
            var eHeight = (int)tamaño.Height + 2;

            lhMode.Font = _windowFontDefault;
            lhMode.Height = eHeight;
            lbModeR1.Font = _windowFontDefault;
            lbModeR2.Font = _windowFontDefault;
            lbModeR1.Height = eHeight;
            lbModeR2.Height = eHeight;
            lxModeR1.Font = _windowFontDefault;
            lxModeR2.Font = _windowFontDefault;
            lxModeR1.Height = eHeight;
            lxModeR2.Height = eHeight;
            lxRSPR1.Font = _windowFontDefault;
            lxRSPR2.Font = _windowFontDefault;
            lxRSPR1.Height = eHeight;
            lxRSPR2.Height = eHeight;

            lhScenario.Font = _windowFontDefault;
            lhScenario.Height = eHeight;
            lxScenario.Font = _windowFontDefault;
            lxScenario.Height = eHeight;

            lbListenMode.Font = _windowFontDefault;
            lbListenMode.Height = eHeight;
            lxListenMode.Font = _windowFontDefault;
            lxListenMode.Height = eHeight;

            lbRepeatTime.Font = _windowFontDefault;
            lxRepeatTime.Font = _windowFontDefault;
            lbRepeatTime.Height = eHeight;
            lxRepeatTime.Height = eHeight;
            lhRepeat.Font = _windowFontDefault;
            lhRepeat.Height = eHeight;

            lhSpeed.Font = _windowFontDefault;
            lhSpeed.Height = eHeight;
            lxSpeedR1.Font = _windowFontDefault;
            lxSpeedR2.Font = _windowFontDefault;
            lxSpeedR1.Height = eHeight;
            lxSpeedR2.Height = eHeight;

            lhTXRXStatus.Font = _windowFontDefault;
            lhTXRXStatus.Height = eHeight;
            lbTXRXR1.Font = _windowFontDefault;
            lbTXRXR2.Font = _windowFontDefault;
            lbTXRXR1.Height = eHeight;
            lbTXRXR2.Height = eHeight;

            lbTXRXR1.Top = lhTXRXStatus.Top + lhTXRXStatus.Height;
            lbTXRXR2.Top = lhTXRXStatus.Top + lhTXRXStatus.Height;

            // Each column label is as wide as its text plus 5 pixels. Both texts are measured with
            // lbTXRXR1's graphics and the same font.
            var tamañoTexto1 = lbTXRXR1.CreateGraphics().MeasureString(lbTXRXR1.Text, _windowFontDefault).Width;
            var tamañoTexto2 = lbTXRXR1.CreateGraphics().MeasureString(lbTXRXR2.Text, _windowFontDefault).Width;
            lbTXRXR1.Width = (int)(tamañoTexto1 + 5);
            lbTXRXR2.Width = (int)(tamañoTexto2 + 5);

            // Centres the radio-2 column in the space to the right of radio 1, using integer
            // division. With a 120-pixel panel and radio 1 at Left 40, Width 30, the margin is 45
            // and its half is 22. A radio-2 label 30 wide then gets an offset of 7 and Left 82.
            var margenDerecha = panelTXRXStatus.Width - (lbTXRXR1.Left + lbTXRXR1.Width + 5);
            var centroDerecha = margenDerecha / 2;
            var centroRX2 = centroDerecha - lbTXRXR2.Width / 2;
            lbTXRXR2.Left = lbTXRXR1.Left + lbTXRXR1.Width + 5 + centroRX2;

            // Each lamp is inset 3 pixels on both sides of its column label, hence a width 6
            // smaller.
            panelR1TX.Left = lbTXRXR1.Left + 3;
            panelR1RX.Left = lbTXRXR1.Left + 3;
            panelR2TX.Left = lbTXRXR2.Left + 3;
            panelR2RX.Left = lbTXRXR2.Left + 3;

            panelR1RX.Width = lbTXRXR1.Width - 6;
            panelR1TX.Width = lbTXRXR1.Width - 6;
            panelR2RX.Width = lbTXRXR2.Width - 6;
            panelR2TX.Width = lbTXRXR2.Width - 6;

            // The TX row sits 5 pixels below the radio labels, and the RX row 3 pixels below the
            // TX row.
            lbTXRXTX.Top = lbTXRXR1.Top + lbTXRXR1.Height + 5;

            lbTXRXTX.Font = _windowFontDefault;
            lbTXRXRX.Font = _windowFontDefault;
            lbTXRXTX.Height = eHeight;
            lbTXRXRX.Height = eHeight;

            lbTXRXRX.Top = lbTXRXTX.Top + lbTXRXTX.Height + 3;

            lbIlock.Font = _windowFontDefault;
            lbIlock.Height = eHeight;

            // Each lamp is 4 pixels shorter than a row and starts 2 pixels down, so it is centred
            // on its TX or RX label.
            panelR1TX.Height = eHeight - 4;
            panelR2TX.Height = eHeight - 4;
            panelR1TX.Top = lbTXRXTX.Top + 2;
            panelR2TX.Top = lbTXRXTX.Top + 2;
            panelR1RX.Height = eHeight - 4;
            panelR2RX.Height = eHeight - 4;
            panelR1RX.Top = lbTXRXRX.Top + 2;
            panelR2RX.Top = lbTXRXRX.Top + 2;

            // The panel ends 10 pixels below the RX row.
            panelTXRXStatus.Height = lbTXRXRX.Top + lbTXRXRX.Height + 10;

            // Adds one height for each row group, with hidden groups counting 0. In SO1R the
            // radio-2 mode row, the scenario rows, the TX/RX panel and the listen-mode rows all
            // drop out.
            var panelHeight = lhMode.Height
                              + lbModeR1.Height
                              + (lbModeR2.Visible ? lbModeR2.Height : 0)
                              + divMode.Height
                              + (lhScenario.Visible ? lhScenario.Height + lxScenario.Height : 0)
                              + (panelTXRXStatus.Visible ? panelTXRXStatus.Height + panelTXRXStatus.Margin.Vertical : 0)
                              + (lbListenMode.Visible ? lbListenMode.Height + divListenMode.Height : 0)
                              + (lbIlock.Visible ? lbIlock.Height : 0)
                              + lbRepeatTime.Height
                              + lhRepeat.Height
                              + divRepeat.Height
                              + lhSpeed.Height
                              + lxSpeedR1.Height;

            ClientSize = new Size(ClientSize.Width, panelHeight);
        }

        /// <summary>
        /// Muestra el modo RUN/S&amp;P
        /// </summary>
        public void ShowRUNSPStatus()
        {
            // Uses the same Invoke-and-discard pattern as the other update methods.
            if (InvokeRequired)
            {
                RunSPStatusChangeDelegate cd = ShowRUNSPStatus;
                try
                {
                    Invoke(cd);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                // A mode value of 0 means RUN, and any other value means S&P. When mode change is
                // not allowed, the parenthesised texts mark both radios as locked.
                if ( _cdata.RadioModeChangeAllowed )
                {
                    // Radio 1 in mode 0 with changes allowed shows the RUN text; in SO1R the
                    // radio-2 label is left empty.
                    lxRSPR1.Text = _cdata.Radio1RSPMode == 0 ? txtRun : txtSP;
                    lxRSPR2.Text = _cdata.OPTechnique == ContestData.Technique.SO1R
                                       ? ""
                                       : _cdata.Radio2RSPMode == 0 ? txtRun : txtSP;
                    
                } 
                else
                {
                    lxRSPR1.Text = _cdata.Radio1RSPMode == 0 ? txtRunLocked : txtSPLocked;
                    lxRSPR2.Text = _cdata.OPTechnique == ContestData.Technique.SO1R
                                       ? ""
                                       : _cdata.Radio2RSPMode == 0 ? txtRunLocked : txtSPLocked;
                    
                }

            }
        }

        /// <summary>
        /// An active repeat takes priority over enabled: (true, false) still shows the repeat text,
        /// while (false, false) shows "- - -".
        /// </summary>
        public void ShowRepeatStatus(bool rptActive, bool rptEnabled)
        {
            if (InvokeRequired)
            {
                RepeatStatusChangeDelegate cd = ShowRepeatStatus;
                try
                {
                    Invoke(cd, rptActive, rptEnabled);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                lhRepeat.Text = rptActive ? txtRPT
                                    : rptEnabled ? txtRPTidle
                                                 : txtRPToff;
            }
        }

        public void ShowRepeatTimer()
        {
            // Formats with the en-US culture, so 2.5 shows as "2.5 sec" under any system locale.
            // Unlike its neighbours it does not marshal, so it must be called on the UI thread.
            lxRepeatTime.Text = $"{_cdata.RepeatLoopTimer.ToString("0.0", CultureInfo.GetCultureInfo("en-US"))} sec";
        }

        public void ShowListenMode(DralaZa.COMMain.ListenMode newMode)
        {
            if (InvokeRequired)
            {
                ListenStatusChangeDelegate cd = ShowListenMode;
                try
                {
                    Invoke(cd, newMode);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                // A mode outside these three cases leaves the text and rxStatus unchanged, but the
                // lamps below are still repainted.
                switch (newMode)
                {
                    case DralaZa.COMMain.ListenMode.OnlyRadio1:
                        lxListenMode.Text = "Radio 1";
                        rxStatus[0] = true;
                        rxStatus[1] = false;
                        break;
                    case DralaZa.COMMain.ListenMode.OnlyRadio2:
                        lxListenMode.Text = "Radio 2";
                        rxStatus[0] = false;
                        rxStatus[1] = true;
                        break;
                    case DralaZa.COMMain.ListenMode.Stereo:
                        lxListenMode.Text = "Stereo";
                        rxStatus[0] = true;
                        rxStatus[1] = true;
                        break;
                }

                panelR1RX.BackColor = getColorByType(rxStatus[0]
                    ? "RXOn"
                    : "RXOff");
                panelR2RX.BackColor = getColorByType(rxStatus[1]
                    ? "RXOn"
                    : "RXOff");
            }
        }

        public void ShowRadioMode()
        {
            if (InvokeRequired)
            {
                RadioModeChangeDelegate cd = ShowRadioMode;
                try
                {
                    Invoke(cd);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                // Copies the mode strings as ContestData holds them, with no formatting.
                lxModeR1.Text = _cdata.ActiveR1Mode;
                lxModeR2.Text = _cdata.ActiveR2Mode;
            }
        }

        /// <summary>
        /// Runs only on the UI thread, because ShowRadioTXStatus posts it there with BeginInvoke.
        /// </summary>
        private void ShowTXInfo()
        {
            txStatus[0] = _cdata.Radio1_TXStatus;
            txStatus[1] = _cdata.Radio2_TXStatus;
            txRadio = _cdata.HardwareTXRadio;

            // Transmitting wins, then the hardware TX radio. With HardwareTXRadio 2, radio 2
            // keying and radio 1 idle, lamp 1 is TXOff and lamp 2 is TXOn. With neither radio
            // keying, lamp 2 shows TXSelected.
            panelR1TX.BackColor = getColorByType(txStatus[0]
                                                     ? "TXOn"
                                                     : txRadio == 1
                                                         ? "TXSelected"
                                                         : "TXOff");
            panelR2TX.BackColor = getColorByType(txStatus[1]
                                                     ? "TXOn"
                                                     : txRadio == 2
                                                         ? "TXSelected"
                                                         : "TXOff");
        }

        public void ShowRadioTXStatus()
        {
            try
            {
                // BeginInvoke posts the update even when called from the UI thread, so the colours
                // change only after the current message is handled. If no window handle exists,
                // the exception is discarded and nothing is queued.
                BeginInvoke(new RadioTXStatusChangeDelegate(ShowTXInfo));
            }
            catch
            {
                // No operation
            }

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Removes both subscriptions made in the constructor before the base closing logic
            // runs.
            FormLayoutChangeEvent -= handle_FormLayoutChangeEvent;

            _cdata.ActivePBMChangedEvent -= handle_ActivePBM_Changed;

            base.OnClosing(e);
        }

        private void handle_ActivePBM_Changed()
        {
            // Mode changes in ContestData may come from any thread; ShowRadioMode marshals itself.
            ShowRadioMode();
        }

        public void ShowScenarioName(string newScenario)
        {
            if (InvokeRequired)
            {
                ScenarioChangeDelegate scca = ShowScenarioName;
                try
                {
                    Invoke(scca, newScenario);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                // The name is shown as given. An empty or null value leaves the scenario row
                // blank, and its height is still counted when SO2R_ADV shows it.
                lxScenario.Text = newScenario;
            }
        }

        private void lxScenario_DoubleClick(object sender, EventArgs e)
        {
            // Does nothing when no handler is attached.
            ScenarioEditRequested?.Invoke();
        }

        public void ChangeInterlockStatus()
        {
            if (InvokeRequired)
            {
                ChangeInterlockStatusDelegate cica = ChangeInterlockStatus;
                try
                {
                    Invoke(cica);
                }
                catch
                {
                    // No operation
                }
            }
            else
            {
                // A paused interlock, with blocking prevented, uses the forbidden colour;
                // otherwise the allowed colour with the active text is used.
                if ( _cdata.PreventInterlockBlocking )
                {
                    lbIlock.BackColor = getColorByType("Ilock forbidden");
                    lbIlock.Text = IlockPaused;
                }
                else
                {
                    lbIlock.BackColor = getColorByType("Ilock allowed");
                    lbIlock.Text = IlockActive;
                }
            }
        }

        private void lbIlock_Click(object sender, EventArgs e)
        {
            // Each click flips the flag in ContestData and repaints the label at once.
            _cdata.PreventInterlockBlocking = !_cdata.PreventInterlockBlocking;
            ChangeInterlockStatus();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which holds contextMenuStrip2, before the base
            // dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in their display order, since the flow panel stacks them in the
        /// order they are added. The fixed colours set here are replaced by the colour types in
        /// InitializeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmOpInfo));
            contextMenuStrip2 = new ContextMenuStrip(components);
            flowLayoutPanel1 = new FlowLayoutPanel();
            lhMode = new Label();
            lbModeR1 = new Label();
            lxRSPR1 = new Label();
            lxModeR1 = new Label();
            lbModeR2 = new Label();
            lxRSPR2 = new Label();
            lxModeR2 = new Label();
            divMode = new Label();
            lhScenario = new Label();
            lxScenario = new Label();
            panelTXRXStatus = new Panel();
            panelR2RX = new Panel();
            panelR2TX = new Panel();
            panelR1RX = new Panel();
            panelR1TX = new Panel();
            lbTXRXRX = new Label();
            lbTXRXTX = new Label();
            lbTXRXR2 = new Label();
            lbTXRXR1 = new Label();
            lhTXRXStatus = new Label();
            lbListenMode = new Label();
            lxListenMode = new Label();
            divListenMode = new Label();
            lbIlock = new Label();
            lbRepeatTime = new Label();
            lxRepeatTime = new Label();
            lhRepeat = new Label();
            divRepeat = new Label();
            lhSpeed = new Label();
            lxSpeedR1 = new Label();
            lxESM = new Label();
            lxSpeedR2 = new Label();
            flowLayoutPanel1.SuspendLayout();
            panelTXRXStatus.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(contextMenuStrip2, "contextMenuStrip2");
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(lhMode);
            flowLayoutPanel1.Controls.Add(lbModeR1);
            flowLayoutPanel1.Controls.Add(lxRSPR1);
            flowLayoutPanel1.Controls.Add(lxModeR1);
            flowLayoutPanel1.Controls.Add(lbModeR2);
            flowLayoutPanel1.Controls.Add(lxRSPR2);
            flowLayoutPanel1.Controls.Add(lxModeR2);
            flowLayoutPanel1.Controls.Add(divMode);
            flowLayoutPanel1.Controls.Add(lhScenario);
            flowLayoutPanel1.Controls.Add(lxScenario);
            flowLayoutPanel1.Controls.Add(panelTXRXStatus);
            flowLayoutPanel1.Controls.Add(lbListenMode);
            flowLayoutPanel1.Controls.Add(lxListenMode);
            flowLayoutPanel1.Controls.Add(divListenMode);
            flowLayoutPanel1.Controls.Add(lbIlock);
            flowLayoutPanel1.Controls.Add(lbRepeatTime);
            flowLayoutPanel1.Controls.Add(lxRepeatTime);
            flowLayoutPanel1.Controls.Add(lhRepeat);
            flowLayoutPanel1.Controls.Add(divRepeat);
            flowLayoutPanel1.Controls.Add(lhSpeed);
            flowLayoutPanel1.Controls.Add(lxSpeedR1);
            flowLayoutPanel1.Controls.Add(lxESM);
            flowLayoutPanel1.Controls.Add(lxSpeedR2);
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lhMode
            // 
            resources.ApplyResources(lhMode, "lhMode");
            lhMode.ForeColor = Color.Yellow;
            lhMode.Name = "lhMode";
            // 
            // lbModeR1
            // 
            resources.ApplyResources(lbModeR1, "lbModeR1");
            lbModeR1.ForeColor = Color.White;
            lbModeR1.Name = "lbModeR1";
            // 
            // lxRSPR1
            // 
            resources.ApplyResources(lxRSPR1, "lxRSPR1");
            lxRSPR1.ForeColor = Color.White;
            lxRSPR1.Name = "lxRSPR1";
            // 
            // lxModeR1
            // 
            resources.ApplyResources(lxModeR1, "lxModeR1");
            lxModeR1.ForeColor = Color.White;
            lxModeR1.Name = "lxModeR1";
            // 
            // lbModeR2
            // 
            resources.ApplyResources(lbModeR2, "lbModeR2");
            lbModeR2.ForeColor = Color.White;
            lbModeR2.Name = "lbModeR2";
            // 
            // lxRSPR2
            // 
            resources.ApplyResources(lxRSPR2, "lxRSPR2");
            lxRSPR2.ForeColor = Color.White;
            lxRSPR2.Name = "lxRSPR2";
            // 
            // lxModeR2
            // 
            resources.ApplyResources(lxModeR2, "lxModeR2");
            lxModeR2.ForeColor = Color.White;
            lxModeR2.Name = "lxModeR2";
            // 
            // divMode
            // 
            divMode.BackColor = Color.DarkGray;
            resources.ApplyResources(divMode, "divMode");
            divMode.Name = "divMode";
            // 
            // lhScenario
            // 
            resources.ApplyResources(lhScenario, "lhScenario");
            lhScenario.ForeColor = Color.Yellow;
            lhScenario.Name = "lhScenario";
            // 
            // lxScenario
            // 
            resources.ApplyResources(lxScenario, "lxScenario");
            lxScenario.ForeColor = Color.White;
            lxScenario.Name = "lxScenario";
            lxScenario.DoubleClick += lxScenario_DoubleClick;
            // 
            // panelTXRXStatus
            // 
            panelTXRXStatus.BackColor = Color.PaleGoldenrod;
            panelTXRXStatus.Controls.Add(panelR2RX);
            panelTXRXStatus.Controls.Add(panelR2TX);
            panelTXRXStatus.Controls.Add(panelR1RX);
            panelTXRXStatus.Controls.Add(panelR1TX);
            panelTXRXStatus.Controls.Add(lbTXRXRX);
            panelTXRXStatus.Controls.Add(lbTXRXTX);
            panelTXRXStatus.Controls.Add(lbTXRXR2);
            panelTXRXStatus.Controls.Add(lbTXRXR1);
            panelTXRXStatus.Controls.Add(lhTXRXStatus);
            resources.ApplyResources(panelTXRXStatus, "panelTXRXStatus");
            panelTXRXStatus.Name = "panelTXRXStatus";
            // 
            // panelR2RX
            // 
            panelR2RX.BackColor = Color.Red;
            panelR2RX.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelR2RX, "panelR2RX");
            panelR2RX.Name = "panelR2RX";
            // 
            // panelR2TX
            // 
            panelR2TX.BackColor = Color.DarkKhaki;
            panelR2TX.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelR2TX, "panelR2TX");
            panelR2TX.Name = "panelR2TX";
            // 
            // panelR1RX
            // 
            panelR1RX.BackColor = Color.DarkKhaki;
            panelR1RX.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelR1RX, "panelR1RX");
            panelR1RX.Name = "panelR1RX";
            // 
            // panelR1TX
            // 
            panelR1TX.BackColor = Color.DarkKhaki;
            panelR1TX.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(panelR1TX, "panelR1TX");
            panelR1TX.Name = "panelR1TX";
            // 
            // lbTXRXRX
            // 
            resources.ApplyResources(lbTXRXRX, "lbTXRXRX");
            lbTXRXRX.ForeColor = Color.Black;
            lbTXRXRX.Name = "lbTXRXRX";
            // 
            // lbTXRXTX
            // 
            resources.ApplyResources(lbTXRXTX, "lbTXRXTX");
            lbTXRXTX.ForeColor = Color.Black;
            lbTXRXTX.Name = "lbTXRXTX";
            // 
            // lbTXRXR2
            // 
            resources.ApplyResources(lbTXRXR2, "lbTXRXR2");
            lbTXRXR2.ForeColor = Color.Black;
            lbTXRXR2.Name = "lbTXRXR2";
            // 
            // lbTXRXR1
            // 
            resources.ApplyResources(lbTXRXR1, "lbTXRXR1");
            lbTXRXR1.ForeColor = Color.Black;
            lbTXRXR1.Name = "lbTXRXR1";
            // 
            // lhTXRXStatus
            // 
            resources.ApplyResources(lhTXRXStatus, "lhTXRXStatus");
            lhTXRXStatus.ForeColor = Color.Red;
            lhTXRXStatus.Name = "lhTXRXStatus";
            // 
            // lbListenMode
            // 
            resources.ApplyResources(lbListenMode, "lbListenMode");
            lbListenMode.ForeColor = Color.White;
            lbListenMode.Name = "lbListenMode";
            // 
            // lxListenMode
            // 
            resources.ApplyResources(lxListenMode, "lxListenMode");
            lxListenMode.ForeColor = Color.White;
            lxListenMode.Name = "lxListenMode";
            // 
            // divListenMode
            // 
            divListenMode.BackColor = Color.DarkGray;
            resources.ApplyResources(divListenMode, "divListenMode");
            divListenMode.Name = "divListenMode";
            // 
            // lbIlock
            // 
            resources.ApplyResources(lbIlock, "lbIlock");
            lbIlock.ForeColor = Color.Yellow;
            lbIlock.Name = "lbIlock";
            lbIlock.Click += lbIlock_Click;
            // 
            // lbRepeatTime
            // 
            resources.ApplyResources(lbRepeatTime, "lbRepeatTime");
            lbRepeatTime.ForeColor = Color.White;
            lbRepeatTime.Name = "lbRepeatTime";
            // 
            // lxRepeatTime
            // 
            resources.ApplyResources(lxRepeatTime, "lxRepeatTime");
            lxRepeatTime.ForeColor = Color.White;
            lxRepeatTime.Name = "lxRepeatTime";
            // 
            // lhRepeat
            // 
            resources.ApplyResources(lhRepeat, "lhRepeat");
            lhRepeat.ForeColor = Color.Yellow;
            lhRepeat.Name = "lhRepeat";
            // 
            // divRepeat
            // 
            divRepeat.BackColor = Color.DarkGray;
            resources.ApplyResources(divRepeat, "divRepeat");
            divRepeat.Name = "divRepeat";
            // 
            // lhSpeed
            // 
            resources.ApplyResources(lhSpeed, "lhSpeed");
            lhSpeed.ForeColor = Color.Yellow;
            lhSpeed.Name = "lhSpeed";
            // 
            // lxSpeedR1
            // 
            resources.ApplyResources(lxSpeedR1, "lxSpeedR1");
            lxSpeedR1.ForeColor = Color.White;
            lxSpeedR1.Name = "lxSpeedR1";
            // 
            // lxESM
            // 
            resources.ApplyResources(lxESM, "lxESM");
            lxESM.ForeColor = Color.White;
            lxESM.Name = "lxESM";
            // 
            // lxSpeedR2
            // 
            resources.ApplyResources(lxSpeedR2, "lxSpeedR2");
            lxSpeedR2.ForeColor = Color.White;
            lxSpeedR2.Name = "lxSpeedR2";
            // 
            // FrmOpInfo
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.MediumBlue;
            ContextMenuStrip = contextMenuStrip2;
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmOpInfo";
            flowLayoutPanel1.ResumeLayout(false);
            panelTXRXStatus.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
