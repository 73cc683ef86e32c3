/*
 * Shows a small always-on-top style panel with the band, mode and remaining band changes (or a
 * countdown) for one or two stations of a multi-operator contest entry. The constructor loads the
 * saved warning level and flash options and starts a one-second timer. InitializeLayout picks
 * fonts and colours, works out whether one or two stations are shown, sizes the form, and then
 * fills it through SetBandChanges (change-count rule) or SetupTime (time rule). After that,
 * SetBandChanges is called with fresh data and the timer calls CheckTime to run countdowns. Both
 * of these marshal onto the UI thread and read the shared _cdata.BC entries under a lock.
 * ChangeBackground recolours a station panel and can start a short flash on a worker task.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.ComponentModel;

namespace DXLog.net
{
    public class FrmBandChangeInfo : KForm
    {
        /// <summary>
        /// Fallback font used for all labels until InitializeLayout replaces it with one based on
        /// the form layout settings.
        /// </summary>
        private Font _windowFontDefault = new Font("Courier New", 10, FontStyle.Bold);

        private ContestData _cdata;
        private FrmMain _frmMain;

        /// <summary>
        /// Layout flags set by InitializeLayout. _single hides the second station. _multi2 labels
        /// the stations as two run stations instead of run plus multiplier.
        /// </summary>
        private bool _single = false;
        private bool _multi2 = false;
        /// <summary>
        /// Warning threshold for the "Limited changes" colour and the low-changes flash; 0 turns
        /// the limited colour and the threshold flash off.
        /// </summary>
        private int _bcWarn = 0;
        /// <summary>
        /// Last remaining-change count drawn for each station; -1 means nothing has been drawn yet,
        /// which suppresses flashing on the first paint.
        /// </summary>
        private int _lastBC1 = -1;
        private int _lastBC2 = -1;

        private string _lastBand1 = string.Empty;
        private string _lastBand2 = string.Empty;
        private string _lastMode1 = string.Empty;
        private string _lastMode2 = string.Empty;

        /// <summary>
        /// Remembers whether the previous pass was already past an hour rollover, so the rollover
        /// forces only one repaint.
        /// </summary>
        private bool _lastNewHour1 = false;
        private bool _lastNewHour2 = false;

        /// <summary>
        /// Localised header texts, swapped into the third header label depending on whether it
        /// shows a count or a countdown.
        /// </summary>
        string _bcText;
        string _timeText;

        /// <summary>
        /// True while a station's third row shows a countdown; CheckTime refreshes only waiting
        /// stations and uses these flags to recolour once on entry and exit.
        /// </summary>
        private bool _waiting1 = false;
        private bool _waiting2 = false;

        /// <summary>
        /// Builds only the controls; no contest data, timer or menu state is set up.
        /// </summary>
        public FrmBandChangeInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor: stores the contest data, registers the six colour roles with their
        /// defaults, builds the controls and restores the saved menu options.
        /// </summary>
        public FrmBandChangeInfo(ContestData cdata)
        {
            _cdata = cdata;

            ColorSetTypes = new string[] { "Background", "Text", "Data", "Line", "Limited changes", "No changes" };
            DefaultColors = new Color[] { Color.MediumBlue, Color.Yellow, Color.White, Color.DarkGray, Color.DarkRed, Color.Red };

            InitializeComponent();

            AdjustContextMenuSizeOption();

            // Adding a ToolStripItem to another strip removes it from its current owner, so taking
            // index 0 until the source is empty moves every item into this form's context menu.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);

            FormBorderStyle = FormBorderStyle.None;

            this.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;

            // The stored warning level is assigned before SetLBC, so SetLBC finds no difference
            // and only ticks the matching menu item instead of saving again.
            _bcWarn = cdata.activeContest.DalHeader.GetCustomParameter("MultiOpLBC", 0);

            SetLBC(_bcWarn);

            this.flashOnCanChangeBandsToolStripMenuItem.Checked = cdata.activeContest.DalHeader.GetCustomParameter("MultiOpFlashOK", false);
            this.flashOnLowBandChangesToolStripMenuItem.Checked = cdata.activeContest.DalHeader.GetCustomParameter("MultiOpFlashLow", false);

            // CheckTime runs once a second, so the countdown runs between QSOs too.
            timerCheckTime = new System.Windows.Forms.Timer(components) { Interval = 1000, Enabled = true };
            // The timer is created in the components container, so Dispose releases it with the
            // other designer components.
            timerCheckTime.Tick += (sender, e) => CheckTime();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rebuilds appearance and content; also runs again whenever the form layout changes. The
        /// steps run in order: fonts and colours, header texts, station type, visibility, size,
        /// then data.
        /// </summary>
        public override void InitializeLayout()
        {
            InitializeLayout(_windowFontDefault);
            // The main form is the MDI parent when there is one, otherwise the owner; it stays
            // null if neither is a FrmMain-compatible form, and then fixed English texts are used
            // below.
            _frmMain = (FrmMain)(this.ParentForm == null ? Owner : this.ParentForm);

            // Keeps a Courier font from the layout settings; any other font name is replaced by
            // the helper's special font at the configured size.
            if (FormLayout.FontName.Contains("Courier"))
                _windowFontDefault = new Font(FormLayout.FontName, (float)FormLayout.FontSize, FontStyle.Bold);
            else
                _windowFontDefault = Helper.GetSpecialFont(FontStyle.Bold, FormLayout.FontSize);

            this.BackColor = getColorByType("Background");

            // Colours by name prefix: nested station panels are walked one level deep. "lx_Head"
            // and "lH" labels get the Text colour, "lb" and "lx" labels the Data colour, and "di"
            // dividers the Line colour.
            foreach (Control c in this.flowLayoutPanel1.Controls)
            {
                if (c.Name.StartsWith("flp"))
                {
                    var flp = (FlowLayoutPanel)c;

                    foreach (Control cc in flp.Controls)
                    {
                        if (cc.Name.StartsWith("lx_Head"))
                        {
                            cc.Font = _windowFontDefault;
                            cc.ForeColor = getColorByType("Text");
                        }
                        else
                        {
                            switch (cc.Name.Substring(0, 2))
                            {
                                case "lb":
                                case "lx":
                                    cc.Font = _windowFontDefault;
                                    cc.ForeColor = getColorByType("Data");
                                    break;
                                case "lH":
                                    cc.Font = _windowFontDefault;
                                    cc.ForeColor = getColorByType("Text");
                                    break;
                                case "di":
                                    cc.BackColor = getColorByType("Line");
                                    break;
                            }
                        }
                    }
                }

                // Top-level controls are matched too, so the same prefix rules apply whether a
                // label sits inside a station panel or directly in the outer panel.
                if (c.Name.StartsWith("lb") || c.Name.StartsWith("lx"))
                {
                    c.Font = _windowFontDefault;
                    c.ForeColor = getColorByType("Data");
                }

                if (c.Name.StartsWith("div"))
                    c.BackColor = getColorByType("Line");
            }

            if (_frmMain != null)
            {
                lHead_Band1.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_BAND");
                lHead_Band2.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_BAND");

                lHead_Mode1.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_MODE");
                lHead_Mode2.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_MODE");

                _bcText = _frmMain.GetRes("MULTIOP_INFO_TEXT_BC");
                _timeText = _frmMain.GetRes("MULTIOP_INFO_TEXT_TIME");
            }
            else
            {
                lHead_Band1.Text = "Band:";
                lHead_Band2.Text = "Band:";
                lHead_Mode1.Text = "Mode:";
                lHead_Mode2.Text = "Mode:";

                _bcText = "Changes:";
                _timeText = "Time:";
            }

            // BandChange control text/visibility
            if (_cdata.MultiOpBC_Enabled)
            {
                // Multi-Single and Multi-Unlimited don't have a multiplier station
                switch (_cdata.activeContest.cdata.MultiOp_BandChanges_Type[_cdata.GetCABTxPos])
                {
                    case "R": // Multi-Two
                        _multi2 = true;
                        _single = false;
                        break;
                    case "RM": // Multi-Multi aka M/M
                        _multi2 = false;
                        _single = false;
                        break;
                    default:
                        _multi2 = false;
                        _single = true;
                        break;
                }
            }
            else
            {
                // Time-rule mode: the station pairing comes from the multiplier flag and the
                // Cabrillo transmitter entry of the current category.
                if (_cdata.MultiOp10_Enabled)
                {
                    if (_cdata.MultiOp10_Multiplier)
                    {
                        // Check if "Multi Two" transmitter selected 
                        string txType = "ONE";

                        // The transmitter list is used only when it lines up one-to-one with the
                        // category list; otherwise the entry is treated as one transmitter.
                        if (_cdata.activeContest.cdata.cabrillo_transmitter.Length == _cdata.activeContest.cdata.categories.Length)
                        {
                            txType = _cdata.activeContest.cdata.cabrillo_transmitter[Array.IndexOf(_cdata.activeContest.cdata.categories, _cdata.dalHeader.ContestCategory)];
                        }

                        if (txType == "TWO")
                        {
                            // Multi-Two
                            _multi2 = true;
                            _single = false;
                        }
                        else
                        {
                            // Multi-Multi aka M/M
                            _multi2 = false;
                            _single = false;
                        }
                    }
                    else
                    {
                        // Multi-Single
                        _multi2 = false;
                        _single = true;
                    }
                }
                else
                {
                    // Something unexpected happened.
                    this.Close();
                }
            }

            // Single-station layouts also get the run/multiplier texts; the second panel is simply
            // hidden further down.
            if (_multi2)
            {
                if (_frmMain != null)
                {
                    lxStationType1.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_RUN1");
                    lxStationType2.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_RUN2");
                }
                else
                {
                    lxStationType1.Text = "Run 1";
                    lxStationType2.Text = "Run 2";
                }
            }
            else
            {
                if (_frmMain != null)
                {
                    lxStationType1.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_RUN");
                    lxStationType2.Text = _frmMain.GetRes("MULTIOP_INFO_TEXT_MULT");
                }
                else
                {
                    lxStationType1.Text = "Run";
                    lxStationType2.Text = "Multiplier";
                }
            }

            // The third row shows a change count under the change-count rule and a countdown under
            // the time rule. The low-change menu entries apply only to the change-count rule, so
            // they are hidden otherwise.
            if (_cdata.MultiOpBC_Enabled)
            {
                lHead_TimeOrBC1.Text = _bcText;
                lHead_TimeOrBC2.Text = _bcText;
            }
            else
            {
                lHead_TimeOrBC1.Text = _timeText;
                lHead_TimeOrBC2.Text = _timeText;

                this.flashOnLowBandChangesToolStripMenuItem.Enabled = false;
                this.flashOnLowBandChangesToolStripMenuItem.Visible = false;
                this.lowBandChangeToolStripMenuItem.Enabled = false;
                this.lowBandChangeToolStripMenuItem.Visible = false;
            }

            if (_single)
            {
                lHead_Band2.Visible = false;
                lb_Band2.Visible = false;

                lHead_TimeOrBC2.Visible = false;
                lb_TimeOrBC2.Visible = false;

                flpStation2.Visible = false;
            }

            if (!_cdata.MultiOpCheckMode)
            {
                lHead_Mode1.Visible = false;
                lb_Mode1.Visible = false;

                lHead_Mode2.Visible = false;
                lb_Mode2.Visible = false;
            }

            // Sizing must follow the text and visibility changes above, because it measures the
            // third header text and depends on _single and the mode setting.
            SetSize();

            if (_cdata.MultiOpBC_Enabled)
            {
                SetBandChanges();
            }
            else
            {
                SetupTime();
            }
        }

        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        //Coders Corner:  Section to set the Band Changes form size
        private void SetSize()
        {
            Graphics _cc = lxStationType1.CreateGraphics();
            SizeF _ccsize = _cc.MeasureString(lHead_TimeOrBC1.Text, _windowFontDefault);
            SizeF _ccsize2 = _cc.MeasureString("00:00", _windowFontDefault);

            // Example: a header measuring 62.4 x 16.8 gives lineheight 17 and headwidth 67; a
            // sample of 40.2 wide gives datawidth 55, so the client width is 55 + 67 + 20 = 142.
            int lineheight = (int)_ccsize.Height + 1;
            int headwidth = (int)_ccsize.Width + 5;
            int datawidth = (int)_ccsize2.Width + 15;
            int formheight = 0;

            this.SuspendLayout();

            // Clears any minimum size from an earlier pass so the station panel can shrink before
            // its height is read below.
            this.flpStation1.MinimumSize = new Size(0, 0);

            ClientSize = new Size(datawidth + headwidth + 20, formheight);

            this.flowLayoutPanel1.Width = ClientSize.Width;
            this.flpStation1.Width = ClientSize.Width;
            this.flpStation2.Width = ClientSize.Width;

            lxStationType1.Height = lineheight;
            lxStationType1.Width = ClientSize.Width;
            lxStationType2.Height = lineheight;
            lxStationType2.Width = ClientSize.Width;

            this.divStn2.Width = ClientSize.Width;

            lHead_Band1.Height = lineheight;
            lHead_Band1.Width = headwidth;
            lHead_Band2.Height = lineheight;
            lHead_Band2.Width = headwidth;

            lb_Band1.Height = lineheight;
            lb_Band1.Width = datawidth;
            lb_Band2.Height = lineheight;
            lb_Band2.Width = datawidth;

            lHead_Mode1.Height = lineheight;
            lHead_Mode1.Width = headwidth;
            lHead_Mode2.Height = lineheight;
            lHead_Mode2.Width = headwidth;

            lb_Mode1.Height = lineheight;
            lb_Mode1.Width = datawidth;
            lb_Mode2.Height = lineheight;
            lb_Mode2.Width = datawidth;

            lHead_TimeOrBC1.Height = lineheight;
            lHead_TimeOrBC1.Width = headwidth;
            lHead_TimeOrBC2.Height = lineheight;
            lHead_TimeOrBC2.Width = headwidth;

            lb_TimeOrBC1.Height = lineheight;
            lb_TimeOrBC1.Width = datawidth;
            lb_TimeOrBC2.Height = lineheight;
            lb_TimeOrBC2.Width = datawidth;

            // One row's full height including margins. With two stations, the form height is 8
            // rows (mode shown) or 6 rows plus the divider height, less a fixed trim. Example:
            // rows of 20 and a 2-pixel divider give 20*8 + 2 - 20 = 142.
            int ps1 = lxStationType1.Height + lxStationType1.Margin.Top + lxStationType1.Margin.Bottom;
            int hs = divStn2.Height;

            // A single station uses the first panel's own height; two stations pin the first
            // panel's minimum size so the second panel starts below it.
            if (_single)
            {
                ClientSize = new Size(datawidth + headwidth + 20, flpStation1.Height);
            }
            else
            {
                if (_cdata.MultiOpCheckMode)
                {
                    this.flpStation1.MinimumSize = new Size(this.ClientSize.Width, flpStation1.Height + 4);
                    formheight = ((((ps1) * 8) + (hs)) - 20);
                }
                else
                {
                    this.flpStation1.MinimumSize = new Size(this.ClientSize.Width, flpStation1.Height + 4);
                    formheight = ((((ps1) * 6) + (hs)) - 12);
                }

                ClientSize = new Size(datawidth + headwidth + 20, formheight);
            }

            this.ResumeLayout();
        }

        /// <summary>
        /// Redraws the change-count rows from _cdata.BC; callable from any thread because it
        /// re-invokes itself on the UI thread.
        /// </summary>
        public void SetBandChanges()
        {
            if (this.InvokeRequired)
            {
                SetBandChangesCB d = SetBandChanges;
                this.Invoke(d);
            }
            else
            {
                if (_cdata.MultiOpBC_Enabled)
                {
                    DateTime utc = DateTime.UtcNow;

                    // SetupTime and CheckTime lock the same BC object, so each read of band, mode,
                    // changes and time sees one consistent entry.
                    lock (_cdata.BC)
                    {
                        int toChange;
                        bool newHour;

                        // A last QSO from an earlier date or an earlier hour means the hour has
                        // rolled over and the full allowance is back. Example: last QSO 14:50, now
                        // 15:02, Allowed 8 gives 8. With the last QSO at 15:01 and 3 changes used,
                        // it gives 8 - 3 = 5.
                        if ((_cdata.BC[0].QSOTime.Date < utc.Date) || (_cdata.BC[0].QSOTime.Hour < utc.Hour))
                        {
                            toChange = _cdata.BC[0].Allowed;
                            newHour = true;
                        }
                        else
                        {
                            toChange = _cdata.BC[0].Allowed - _cdata.BC[0].Changes;
                            newHour = false;
                        }

                        // Repaints only when the count, band, mode (if modes are checked) or the
                        // rollover state changed; the rollover triggers only on the pass where it
                        // first appears.
                        if ((toChange != _lastBC1) || (_cdata.BC[0].Band != _lastBand1) || (newHour && !_lastNewHour1) || (_cdata.MultiOpCheckMode && _cdata.BC[0].Mode != _lastMode1))
                        {
                            lb_TimeOrBC1.Text = toChange.ToString();

                            // After a rollover or with no band yet, the band and mode show "---"
                            // and the remembered band is cleared, so the next real band counts as
                            // a change.
                            if (newHour || _cdata.BC[0].Band == string.Empty)
                            {
                                lb_Band1.Text = "---";
                                lb_Mode1.Text = "---";
                                _lastBand1 = "";
                                _lastMode1 = "";

                                lHead_TimeOrBC1.Text = _bcText;
                                _waiting1 = false;
                            }
                            else
                            {
                                lb_Band1.Text = _cdata.BC[0].Band;
                                lb_Mode1.Text = _cdata.BC[0].Mode;

                                _lastBand1 = _cdata.BC[0].Band;
                                _lastMode1 = _cdata.BC[0].Mode;

                                // With a band set and changes left, the header goes back to the
                                // count text and any countdown stops.
                                if (toChange != 0)
                                {
                                    lHead_TimeOrBC1.Text = _bcText;
                                    _waiting1 = false;
                                }
                            }

                            bool flash = false;

                            // Flashes are considered only after a first value exists. Example with
                            // warning 2: the count falling from 3 to 2 flashes under the low
                            // option, falling to 0 from any positive value flashes too, and rising
                            // from 0 flashes under the can-change option.
                            if (_lastBC1 >= 0)
                            {
                                if (flashOnLowBandChangesToolStripMenuItem.Checked)
                                {
                                    if (_bcWarn > 0 && _lastBC1 > _bcWarn && !(toChange > _bcWarn))
                                    {
                                        flash = true;
                                    }
                                    if (toChange == 0 && _lastBC1 > 0)
                                    {
                                        flash = true;
                                    }
                                }
                                if (flashOnCanChangeBandsToolStripMenuItem.Checked)
                                {
                                    if (toChange > 0 && _lastBC1 == 0)
                                    {
                                        flash = true;
                                    }
                                }
                            }

                            // Running out of changes switches the row to a countdown to the top of
                            // the hour. Example at 14:47:30: 3600 - (47*60 + 30) = 750 seconds,
                            // shown as "12:30". The initial -1 also counts as a change from
                            // nonzero here.
                            if (toChange == 0 && _lastBC1 != 0)
                            {
                                lHead_TimeOrBC1.Text = _timeText;
                                int secs = 3600 - (utc.Minute * 60 + utc.Second);
                                lb_TimeOrBC1.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                                _waiting1 = true;
                            }

                            // 0 changes gives the "No changes" colour, 1 up to the warning level
                            // gives "Limited changes", and anything above gives the normal
                            // background; with warning 0 only the empty case is coloured.
                            Color newColor = toChange == 0 ? getColorByType("No changes") : toChange <= _bcWarn ? getColorByType("Limited changes") : getColorByType("Background");
                            ChangeBackground(flpStation1, newColor, flash);

                            _lastBC1 = toChange;
                            _lastNewHour1 = newHour;
                        }

                        // The second station repeats the same steps on BC[1] with its own
                        // remembered values; it is skipped when only one station is shown.
                        if (_cdata.MultiOpBC_Enabled && !_single)
                        {
                            if ((_cdata.BC[1].QSOTime.Date < utc.Date) || (_cdata.BC[1].QSOTime.Hour < utc.Hour))
                            {
                                toChange = _cdata.BC[1].Allowed;
                                newHour = true;
                            }
                            else
                            {
                                toChange = _cdata.BC[1].Allowed - _cdata.BC[1].Changes;
                                newHour = false;
                            }

                            if (toChange != _lastBC2 || _cdata.BC[1].Band != _lastBand2 || (newHour && !_lastNewHour2) || (_cdata.MultiOpCheckMode && _cdata.BC[1].Mode != _lastMode2))
                            {
                                lb_TimeOrBC2.Text = toChange.ToString();

                                if (newHour || _cdata.BC[1].Band == string.Empty)
                                {
                                    lb_Band2.Text = "---";
                                    lb_Mode2.Text = "---";
                                    lHead_TimeOrBC2.Text = _bcText;
                                    _lastBand2 = "";
                                    _lastMode2 = "";
                                    _waiting2 = false;
                                }
                                else
                                {
                                    lb_Band2.Text = _cdata.BC[1].Band;
                                    lb_Mode2.Text = _cdata.BC[1].Mode;

                                    _lastBand2 = _cdata.BC[1].Band;
                                    _lastMode2 = _cdata.BC[1].Mode;

                                    if (toChange != 0)
                                    {
                                        lHead_TimeOrBC2.Text = _bcText;
                                        _waiting2 = false;
                                    }
                                }

                                bool flash = false;

                                if (_lastBC2 >= 0)
                                {
                                    if (flashOnLowBandChangesToolStripMenuItem.Checked)
                                    {
                                        if (_bcWarn > 0 && _lastBC2 > _bcWarn && !(toChange > _bcWarn))
                                        {
                                            flash = true;
                                        }
                                        if (toChange == 0 && _lastBC2 > 0)
                                        {
                                            flash = true;
                                        }
                                    }
                                    if (flashOnCanChangeBandsToolStripMenuItem.Checked)
                                    {
                                        if (toChange > 0 && _lastBC2 == 0)
                                        {
                                            flash = true;
                                        }
                                    }
                                }

                                if (toChange == 0 && _lastBC2 != 0)
                                {
                                    lHead_TimeOrBC2.Text = _timeText;
                                    int secs = 3600 - (utc.Minute * 60 + utc.Second);
                                    lb_TimeOrBC2.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                                    _waiting2 = true;
                                }

                                Color newColor = toChange == 0 ? getColorByType("No changes") : toChange <= _bcWarn ? getColorByType("Limited changes") : getColorByType("Background");
                                ChangeBackground(flpStation2, newColor, flash);

                                _lastBC2 = toChange;
                                _lastNewHour2 = newHour;
                            }
                        }
                    }
                }

                // In time-rule mode the countdown display is refreshed immediately instead of
                // waiting for the next timer tick.
                if (_cdata.MultiOp10_Enabled)
                {
                    CheckTime();
                }
            }
        }

        /// <summary>
        /// First fill for time-rule mode, called from InitializeLayout on the UI thread.
        /// GetTime_AvailableQSY gives the seconds until a station may change; nonzero starts the
        /// countdown state. Example: 95 seconds shows "01:35".
        /// </summary>
        private void SetupTime()
        {
            lock (_cdata.BC)
            {
                if (_cdata.BC[0].Band == string.Empty)
                {
                    lb_Band1.Text = "---";
                    lb_Mode1.Text = "---";
                }
                else
                {
                    lb_Band1.Text = _cdata.BC[0].Band;
                    lb_Mode1.Text = _cdata.BC[0].Mode;

                    int secs = _cdata.GetTime_AvailableQSY(0);

                    if (secs != 0)
                    {
                        lb_TimeOrBC1.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                        ChangeBackground(flpStation1, getColorByType("No changes"), false);
                        _waiting1 = true;
                    }
                    else
                        lb_TimeOrBC1.Text = "00:00";
                }

                // The second station is filled only when the multiplier flag is set; otherwise its
                // labels keep their previous text.
                if (_cdata.MultiOp10_Multiplier)
                {
                    if (_cdata.BC[1].Band == string.Empty)
                    {
                        lb_Band2.Text = "---";
                        lb_Mode2.Text = "---";
                    }
                    else
                    {
                        lb_Band2.Text = _cdata.BC[1].Band;
                        lb_Mode2.Text = _cdata.BC[1].Mode;

                        int secs = _cdata.GetTime_AvailableQSY(1);

                        if (secs != 0)
                        {
                            lb_TimeOrBC2.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                            ChangeBackground(flpStation2, getColorByType("No changes"), false);
                            _waiting2 = true;
                        }
                        else
                            lb_TimeOrBC2.Text = "00:00";
                    }
                }
            }
        }

        /// <summary>
        /// Runs every second from the timer and after SetBandChanges in time-rule mode. It
        /// re-invokes itself on the UI thread when called from elsewhere.
        /// </summary>
        public void CheckTime()
        {
            if (this.InvokeRequired)
            {
                CheckTimeCB d = CheckTime;
                this.Invoke(d);
            }
            else
            {
                if (_cdata.MultiOp10_Enabled)
                {
                    lock (_cdata.BC)
                    {
                        int secs = _cdata.GetTime_AvailableQSY(0);

                        // While time remains, the band, mode and countdown are rewritten each
                        // tick, but the panel colour changes only on the first tick of a wait.
                        if (secs != 0)
                        {
                            lb_Band1.Text = _cdata.BC[0].Band;
                            lb_Mode1.Text = _cdata.BC[0].Mode;
                            lb_TimeOrBC1.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));

                            if (!_waiting1)
                            {
                                ChangeBackground(flpStation1, getColorByType("No changes"), false);
                                _waiting1 = true;
                            }
                        }
                        else
                        {
                            // When the wait ends, the panel returns to the background colour,
                            // flashing if the can-change option is on, and the waiting flag clears
                            // so this runs once.
                            if (_waiting1)
                            {
                                lb_TimeOrBC1.Text = "00:00";
                                ChangeBackground(flpStation1, getColorByType("Background"), flashOnCanChangeBandsToolStripMenuItem.Checked);
                                _waiting1 = false;
                            }
                        }

                        if (_cdata.MultiOp10_Multiplier)
                        {
                            secs = _cdata.GetTime_AvailableQSY(1);

                            if (secs != 0)
                            {
                                lb_Band2.Text = _cdata.BC[1].Band;
                                lb_Mode2.Text = _cdata.BC[1].Mode;
                                lb_TimeOrBC2.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));

                                if (!_waiting2)
                                {
                                    ChangeBackground(flpStation2, getColorByType("No changes"), false);
                                    _waiting2 = true;
                                }
                            }
                            else
                            {
                                if (_waiting2)
                                {
                                    lb_TimeOrBC2.Text = "00:00";
                                    ChangeBackground(flpStation2, getColorByType("Background"), flashOnCanChangeBandsToolStripMenuItem.Checked);
                                    _waiting2 = false;
                                }
                            }
                        }
                    }
                }

                // Under the change-count rule, a waiting station's countdown is recomputed from
                // the clock each tick. SetBandChanges clears the flag once changes are available
                // again.
                if (_cdata.MultiOpBC_Enabled)
                {
                    if (_waiting1)
                    {
                        this.lHead_TimeOrBC1.Text = _timeText;
                        DateTime utc = DateTime.UtcNow;
                        int secs = 3600 - (utc.Minute * 60 + utc.Second);
                        lb_TimeOrBC1.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                    }

                    if (_waiting2)
                    {
                        this.lHead_TimeOrBC2.Text = _timeText;
                        DateTime utc = DateTime.UtcNow;
                        int secs = 3600 - (utc.Minute * 60 + utc.Second);
                        lb_TimeOrBC2.Text = string.Format("{0:D2}:{1:D2}", (secs / 60), (secs % 60));
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the colour is unchanged, so repeated calls with the same state never
        /// retrigger a flash.
        /// </summary>
        private void ChangeBackground(FlowLayoutPanel panel, Color newColor, bool flash)
        {
            if (panel.BackColor != newColor)
            {
                Color _oldColor = panel.BackColor;
                panel.BackColor = newColor;
                if (flash)
                {
                    // The flash runs off the UI thread so its sleeps do not block the form; the
                    // new colour is already applied at this point.
                    Task.Factory.StartNew(() => FlashTask(panel, newColor, _oldColor));
                }
            }
        }

        /// <summary>
        /// Alternates old and new colours three times at 100 ms steps, marshalled through
        /// BeginInvoke, and always ends on the new colour, about 600 ms in total.
        /// </summary>
        private void FlashTask(FlowLayoutPanel panel, Color newColor, Color oldColor)
        {
            SetBackgroundForPanelCB d = SetBackgroundForPanel;

            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(100);
                BeginInvoke(d, new object[] { panel, oldColor });
                Thread.Sleep(100);
                BeginInvoke(d, new object[] { panel, newColor });
            }
        }

        private void SetBackgroundForPanel(FlowLayoutPanel panel, Color color)
        {
            panel.BackColor = color;
        }

        /// <summary>
        /// Detaches the layout-change handler attached in the constructor, so later layout changes
        /// no longer rebuild this form.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            this.FormLayoutChangeEvent -= handle_FormLayoutChangeEvent;
            base.OnClosing(e);
        }

        /// <summary>
        /// Delegate types used to marshal calls onto the UI thread through Invoke and BeginInvoke.
        /// </summary>
        private delegate void CheckTimeCB();
        private delegate void SetBandChangesCB();
        private delegate void SetBackgroundForPanelCB(FlowLayoutPanel panel, Color color);

        /// <summary>
        /// The five warning-level menu items map to thresholds 0 to 4.
        /// </summary>
        private void LBC0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLBC(0);
        }

        private void LBC1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLBC(1);
        }

        private void LBC2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLBC(2);
        }

        private void LBC3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLBC(3);
        }

        private void LBC4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLBC(4);
        }

        /// <summary>
        /// Toggles the low-changes flash option and saves it under the same header key that the
        /// constructor reads.
        /// </summary>
        private void flashOnLowBandChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flashOnLowBandChangesToolStripMenuItem.Checked = !flashOnLowBandChangesToolStripMenuItem.Checked;
            _cdata.activeContest.DalHeader.SetCustomParameter("MultiOpFlashLow", flashOnLowBandChangesToolStripMenuItem.Checked);
            _cdata.SaveHeader("MultiOpFlashLow");
        }

        /// <summary>
        /// Toggles the flash for when changes become available again and saves it under the same
        /// header key that the constructor reads.
        /// </summary>
        private void flashOnCanChangeBandsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flashOnCanChangeBandsToolStripMenuItem.Checked = !flashOnCanChangeBandsToolStripMenuItem.Checked;
            _cdata.activeContest.DalHeader.SetCustomParameter("MultiOpFlashOK", flashOnCanChangeBandsToolStripMenuItem.Checked);
            _cdata.SaveHeader("MultiOpFlashOK");
        }

        /// <summary>
        /// Ticks exactly one of the five level items for values 0 to 4; any other value unticks
        /// them all. The header is saved only when the level actually changes.
        /// </summary>
        private void SetLBC(int lbc)
        {
            LBC0ToolStripMenuItem.Checked = (lbc == 0);
            LBC1ToolStripMenuItem.Checked = (lbc == 1);
            LBC2ToolStripMenuItem.Checked = (lbc == 2);
            LBC3ToolStripMenuItem.Checked = (lbc == 3);
            LBC4ToolStripMenuItem.Checked = (lbc == 4);

            if (_bcWarn != lbc)
            {
                _cdata.activeContest.DalHeader.SetCustomParameter("MultiOpLBC", lbc);
                _cdata.SaveHeader("MultiOpLBC");
                _bcWarn = lbc;
            }
        }

        #region("Windows Form Designer generated code")
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One-second timer created in the constructor that drives CheckTime.
        /// </summary>
        private System.Windows.Forms.Timer timerCheckTime;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases the timer and the context menu created inside
            // it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the outer panel holding the two station panels. Each station panel holds the type
        /// label and header/value pairs for band, mode and the third row, and the second one begins
        /// with a divider label.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBandChangeInfo));
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lowBandChangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBC0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBC1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBC2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBC3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBC4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashOnLowBandChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashOnCanChangeBandsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flpStation1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lxStationType1 = new System.Windows.Forms.Label();
            this.lHead_Band1 = new System.Windows.Forms.Label();
            this.lb_Band1 = new System.Windows.Forms.Label();
            this.lHead_Mode1 = new System.Windows.Forms.Label();
            this.lb_Mode1 = new System.Windows.Forms.Label();
            this.lHead_TimeOrBC1 = new System.Windows.Forms.Label();
            this.lb_TimeOrBC1 = new System.Windows.Forms.Label();
            this.flpStation2 = new System.Windows.Forms.FlowLayoutPanel();
            this.divStn2 = new System.Windows.Forms.Label();
            this.lxStationType2 = new System.Windows.Forms.Label();
            this.lHead_Band2 = new System.Windows.Forms.Label();
            this.lb_Band2 = new System.Windows.Forms.Label();
            this.lHead_Mode2 = new System.Windows.Forms.Label();
            this.lb_Mode2 = new System.Windows.Forms.Label();
            this.lHead_TimeOrBC2 = new System.Windows.Forms.Label();
            this.lb_TimeOrBC2 = new System.Windows.Forms.Label();
            this.contextMenuStrip2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flpStation1.SuspendLayout();
            this.flpStation2.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lowBandChangeToolStripMenuItem,
            this.flashOnLowBandChangesToolStripMenuItem,
            this.flashOnCanChangeBandsToolStripMenuItem,
            this.toolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // lowBandChangeToolStripMenuItem
            // 
            this.lowBandChangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LBC0ToolStripMenuItem,
            this.LBC1ToolStripMenuItem,
            this.LBC2ToolStripMenuItem,
            this.LBC3ToolStripMenuItem,
            this.LBC4ToolStripMenuItem});
            this.lowBandChangeToolStripMenuItem.Name = "lowBandChangeToolStripMenuItem";
            resources.ApplyResources(this.lowBandChangeToolStripMenuItem, "lowBandChangeToolStripMenuItem");
            // 
            // LBC0ToolStripMenuItem
            // 
            this.LBC0ToolStripMenuItem.Name = "LBC0ToolStripMenuItem";
            resources.ApplyResources(this.LBC0ToolStripMenuItem, "LBC0ToolStripMenuItem");
            this.LBC0ToolStripMenuItem.Click += new System.EventHandler(this.LBC0ToolStripMenuItem_Click);
            // 
            // LBC1ToolStripMenuItem
            // 
            this.LBC1ToolStripMenuItem.Name = "LBC1ToolStripMenuItem";
            resources.ApplyResources(this.LBC1ToolStripMenuItem, "LBC1ToolStripMenuItem");
            this.LBC1ToolStripMenuItem.Click += new System.EventHandler(this.LBC1ToolStripMenuItem_Click);
            // 
            // LBC2ToolStripMenuItem
            // 
            this.LBC2ToolStripMenuItem.Name = "LBC2ToolStripMenuItem";
            resources.ApplyResources(this.LBC2ToolStripMenuItem, "LBC2ToolStripMenuItem");
            this.LBC2ToolStripMenuItem.Click += new System.EventHandler(this.LBC2ToolStripMenuItem_Click);
            // 
            // LBC3ToolStripMenuItem
            // 
            this.LBC3ToolStripMenuItem.Name = "LBC3ToolStripMenuItem";
            resources.ApplyResources(this.LBC3ToolStripMenuItem, "LBC3ToolStripMenuItem");
            this.LBC3ToolStripMenuItem.Click += new System.EventHandler(this.LBC3ToolStripMenuItem_Click);
            // 
            // LBC4ToolStripMenuItem
            // 
            this.LBC4ToolStripMenuItem.Name = "LBC4ToolStripMenuItem";
            resources.ApplyResources(this.LBC4ToolStripMenuItem, "LBC4ToolStripMenuItem");
            this.LBC4ToolStripMenuItem.Click += new System.EventHandler(this.LBC4ToolStripMenuItem_Click);
            // 
            // flashOnLowBandChangesToolStripMenuItem
            // 
            this.flashOnLowBandChangesToolStripMenuItem.Name = "flashOnLowBandChangesToolStripMenuItem";
            resources.ApplyResources(this.flashOnLowBandChangesToolStripMenuItem, "flashOnLowBandChangesToolStripMenuItem");
            this.flashOnLowBandChangesToolStripMenuItem.Click += new System.EventHandler(this.flashOnLowBandChangesToolStripMenuItem_Click);
            // 
            // flashOnCanChangeBandsToolStripMenuItem
            // 
            this.flashOnCanChangeBandsToolStripMenuItem.Name = "flashOnCanChangeBandsToolStripMenuItem";
            resources.ApplyResources(this.flashOnCanChangeBandsToolStripMenuItem, "flashOnCanChangeBandsToolStripMenuItem");
            this.flashOnCanChangeBandsToolStripMenuItem.Click += new System.EventHandler(this.flashOnCanChangeBandsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.MediumBlue;
            this.flowLayoutPanel1.Controls.Add(this.flpStation1);
            this.flowLayoutPanel1.Controls.Add(this.flpStation2);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // flpStation1
            // 
            resources.ApplyResources(this.flpStation1, "flpStation1");
            this.flpStation1.Controls.Add(this.lxStationType1);
            this.flpStation1.Controls.Add(this.lHead_Band1);
            this.flpStation1.Controls.Add(this.lb_Band1);
            this.flpStation1.Controls.Add(this.lHead_Mode1);
            this.flpStation1.Controls.Add(this.lb_Mode1);
            this.flpStation1.Controls.Add(this.lHead_TimeOrBC1);
            this.flpStation1.Controls.Add(this.lb_TimeOrBC1);
            this.flpStation1.Name = "flpStation1";
            // 
            // lxStationType1
            // 
            resources.ApplyResources(this.lxStationType1, "lxStationType1");
            this.lxStationType1.ForeColor = System.Drawing.Color.White;
            this.lxStationType1.Name = "lxStationType1";
            // 
            // lHead_Band1
            // 
            resources.ApplyResources(this.lHead_Band1, "lHead_Band1");
            this.lHead_Band1.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_Band1.Name = "lHead_Band1";
            // 
            // lb_Band1
            // 
            resources.ApplyResources(this.lb_Band1, "lb_Band1");
            this.lb_Band1.ForeColor = System.Drawing.Color.White;
            this.lb_Band1.Name = "lb_Band1";
            // 
            // lHead_Mode1
            // 
            resources.ApplyResources(this.lHead_Mode1, "lHead_Mode1");
            this.lHead_Mode1.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_Mode1.Name = "lHead_Mode1";
            // 
            // lb_Mode1
            // 
            resources.ApplyResources(this.lb_Mode1, "lb_Mode1");
            this.lb_Mode1.ForeColor = System.Drawing.Color.White;
            this.lb_Mode1.Name = "lb_Mode1";
            // 
            // lHead_TimeOrBC1
            // 
            resources.ApplyResources(this.lHead_TimeOrBC1, "lHead_TimeOrBC1");
            this.lHead_TimeOrBC1.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_TimeOrBC1.Name = "lHead_TimeOrBC1";
            // 
            // lb_TimeOrBC1
            // 
            resources.ApplyResources(this.lb_TimeOrBC1, "lb_TimeOrBC1");
            this.lb_TimeOrBC1.ForeColor = System.Drawing.Color.White;
            this.lb_TimeOrBC1.Name = "lb_TimeOrBC1";
            // 
            // flpStation2
            // 
            resources.ApplyResources(this.flpStation2, "flpStation2");
            this.flpStation2.Controls.Add(this.divStn2);
            this.flpStation2.Controls.Add(this.lxStationType2);
            this.flpStation2.Controls.Add(this.lHead_Band2);
            this.flpStation2.Controls.Add(this.lb_Band2);
            this.flpStation2.Controls.Add(this.lHead_Mode2);
            this.flpStation2.Controls.Add(this.lb_Mode2);
            this.flpStation2.Controls.Add(this.lHead_TimeOrBC2);
            this.flpStation2.Controls.Add(this.lb_TimeOrBC2);
            this.flpStation2.Name = "flpStation2";
            // 
            // divStn2
            // 
            this.divStn2.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.divStn2, "divStn2");
            this.divStn2.Name = "divStn2";
            // 
            // lxStationType2
            // 
            resources.ApplyResources(this.lxStationType2, "lxStationType2");
            this.lxStationType2.ForeColor = System.Drawing.Color.White;
            this.lxStationType2.Name = "lxStationType2";
            // 
            // lHead_Band2
            // 
            resources.ApplyResources(this.lHead_Band2, "lHead_Band2");
            this.lHead_Band2.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_Band2.Name = "lHead_Band2";
            // 
            // lb_Band2
            // 
            resources.ApplyResources(this.lb_Band2, "lb_Band2");
            this.lb_Band2.ForeColor = System.Drawing.Color.White;
            this.lb_Band2.Name = "lb_Band2";
            // 
            // lHead_Mode2
            // 
            resources.ApplyResources(this.lHead_Mode2, "lHead_Mode2");
            this.lHead_Mode2.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_Mode2.Name = "lHead_Mode2";
            // 
            // lb_Mode2
            // 
            resources.ApplyResources(this.lb_Mode2, "lb_Mode2");
            this.lb_Mode2.ForeColor = System.Drawing.Color.White;
            this.lb_Mode2.Name = "lb_Mode2";
            // 
            // lHead_TimeOrBC2
            // 
            resources.ApplyResources(this.lHead_TimeOrBC2, "lHead_TimeOrBC2");
            this.lHead_TimeOrBC2.ForeColor = System.Drawing.Color.Yellow;
            this.lHead_TimeOrBC2.Name = "lHead_TimeOrBC2";
            // 
            // lb_TimeOrBC2
            // 
            resources.ApplyResources(this.lb_TimeOrBC2, "lb_TimeOrBC2");
            this.lb_TimeOrBC2.ForeColor = System.Drawing.Color.White;
            this.lb_TimeOrBC2.Name = "lb_TimeOrBC2";
            // 
            // FrmBandChangeInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.MediumBlue;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmBandChangeInfo";
            this.contextMenuStrip2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flpStation1.ResumeLayout(false);
            this.flpStation2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ContextMenuStrip contextMenuStrip2;
        private ToolStripSeparator toolStripMenuItem1;
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Per-station panels whose background carries the status colour and the flash.
        /// </summary>
        private FlowLayoutPanel flpStation1;
        private FlowLayoutPanel flpStation2;
        private Label lxStationType1;
        private Label divStn2;
        private Label lHead_Band1;
        private Label lb_Band1;
        private Label lHead_TimeOrBC1;
        private Label lb_TimeOrBC1;
        private Label lxStationType2;
        private Label lHead_Band2;
        private Label lb_Band2;
        private Label lHead_TimeOrBC2;
        private Label lb_TimeOrBC2;
        private ToolStripMenuItem lowBandChangeToolStripMenuItem;
        private ToolStripMenuItem LBC0ToolStripMenuItem;
        private ToolStripMenuItem LBC1ToolStripMenuItem;
        private ToolStripMenuItem LBC2ToolStripMenuItem;
        private ToolStripMenuItem LBC3ToolStripMenuItem;
        private ToolStripMenuItem LBC4ToolStripMenuItem;
        private ToolStripMenuItem flashOnLowBandChangesToolStripMenuItem;
        private ToolStripMenuItem flashOnCanChangeBandsToolStripMenuItem;
        private Label lHead_Mode1;
        private Label lb_Mode1;
        private Label lHead_Mode2;
        private Label lb_Mode2;
        #endregion
    }
}
