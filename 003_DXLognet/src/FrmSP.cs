/*
 * Keeps a short stack of up to nine stations, each with call, frequency, band and mode, and shows
 * each one as a row of three labels: a mark, a frequency and a call. NewData fills the shared
 * QsoInfo list in one of two ways: it appends when stack is "-1", or it places the entry in a
 * fixed slot, which can leave null gaps that show as blank rows. GrabData, GrabFromStack and
 * double-clicks copy an entry out and hand it on through PutQsoOnEntry, which raises SetEntry,
 * while removals and context-menu commands edit the list. Each list edit ends in DisplayRows,
 * which trims the list to Rows and redraws on the UI thread. InitializeLayout must run after
 * construction, because it reads the row count and option flags from the config file and sizes the
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Utilities;

using static Utilities.Util;
using Util = Utilities.Util;

namespace DXLog.net
{
    public partial class FrmSP : KForm
    {
        // The information we need for each possible entry

        internal class QsoInfoClass
        {
            /// <summary>
            /// Callsign and Band together identify an entry: Remove and Clear match on these two
            /// alone, so the same call on another band is a separate entry.
            /// </summary>
            public string Callsign;
            public double Frequency;
            public string Band;
            public string Mode;

            /// <summary>
            /// Builds a field-by-field copy of source, so source must not be null.
            /// </summary>
            public QsoInfoClass(QsoInfoClass source)
            {
                Callsign = source.Callsign;
                Frequency = source.Frequency;
                Band = source.Band;
                Mode = source.Mode;
            }

            public QsoInfoClass(string callsign, double frequency, string band, string mode)
            {
                Callsign = callsign;
                Frequency = frequency;
                Band = band;
                Mode = mode;
            }
        }

        /// <summary>
        /// Starting font at size 10, which InitializeLayout first passes to the base overload and
        /// then replaces with one built from the form layout.
        /// </summary>
        System.Drawing.Font _windowFont = Helper.GetSpecialFont(System.Drawing.FontStyle.Regular, 10);

        // list of qsoinfo for display
        readonly List<QsoInfoClass> QsoInfo = new List<QsoInfoClass>(9);

        /// <summary>
        /// Backing field for Rows. It is zero until InitializeLayout reads the config, and a
        /// DisplayRows run before that trims QsoInfo to nothing. QsoInfo above holds at most Rows
        /// entries after each DisplayRows, may hold null placeholders left by Insert and Clear, and
        /// is also the lock object.
        /// </summary>
        int _rows;
        /// <summary>
        /// Supplies the contest bands used for sizing and the focused radio and VFO used by
        /// PutQsoOnEntry; it stays null with the parameterless constructor.
        /// </summary>
        ContestData _cdata = null;

        public FrmSP()
        {
            InitializeComponent();
        }

        public FrmSP(ContestData cdata)
        {
            _cdata = cdata;

            // The color names are set before InitializeComponent and match the names
            // InitializeLayout passes to getColorByType.
            ColorSetTypes = new string[] { "Background", "Text", "Mark" };

            DefaultColors = new System.Drawing.Color[] {
                System.Drawing.Color.Turquoise, // "Background"
                System.Drawing.Color.Black,     // "Text"
                System.Drawing.Color.Red,       // "Mark"
                System.Drawing.Color.LightGray
            };

            InitializeComponent();

            AdjustContextMenuSizeOption();

            // Adding a ToolStripItem to another strip takes it out of its previous owner, so each
            // pass shrinks contextMenuStrip1. The loop ends once every inherited item has been
            // appended after this form's own menu items.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);

            // Any later layout change reruns InitializeLayout, which re-reads settings and
            // rebuilds fonts, colors and sizes.
            FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
        }

        void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        /// <summary>
        /// Set font face and size according to the current layout setting
        /// </summary>
        public override void InitializeLayout()
        {
            // The base overload runs with the font currently held, before this method replaces
            // _windowFont below.
            InitializeLayout(_windowFont);

            // Setting Rows here also ticks the matching row-count menu item.
            Rows           = ConfigFile.Config.Read("SP1Rows", 9);
            AddToBandmap   = ConfigFile.Config.Read("SP1AddToBandmap",   false);
            ClearEntry     = ConfigFile.Config.Read("SP1ClearEntry",     true);

            // The menu check marks mirror the loaded flags. Below, a font whose name contains
            // Courier is built directly at the layout size, and any other name falls back to the
            // helper's special font at that size.
            clearEntryAfterAddingToolStripMenuItem.Checked = ClearEntry;
            addToBandmapToolStripMenuItem.Checked = AddToBandmap;

            // Get the special font (monospaced)
            if (FormLayout.FontName.Contains("Courier")) 
                 _windowFont = new System.Drawing.Font(FormLayout.FontName, (float)FormLayout.FontSize, System.Drawing.FontStyle.Regular);
            else _windowFont = Helper.GetSpecialFont(System.Drawing.FontStyle.Regular,       FormLayout.FontSize);

            // set the fonts for all the labels
            lbM1.Font = _windowFont; lbM2.Font = _windowFont;  lbM3.Font = _windowFont;  lbM4.Font = _windowFont;  lbM5.Font = _windowFont;
            lbM6.Font = _windowFont; lbM7.Font = _windowFont;  lbM8.Font = _windowFont;  lbM9.Font = _windowFont;
            lb1.Font = _windowFont;  lb2.Font = _windowFont;   lb3.Font = _windowFont;   lb4.Font = _windowFont;   lb5.Font = _windowFont;
            lb6.Font = _windowFont;  lb7.Font = _windowFont;   lb8.Font = _windowFont;   lb9.Font = _windowFont;
            lbF1.Font = _windowFont; lbF2.Font = _windowFont;  lbF3.Font = _windowFont;  lbF4.Font = _windowFont;  lbF5.Font = _windowFont;
            lbF6.Font = _windowFont; lbF7.Font = _windowFont;  lbF8.Font = _windowFont;  lbF9.Font = _windowFont;

            // Use the chosen colors            
            BackColor = getColorByType("Background");

            // set the forecolors of the separators
            lbM1.ForeColor = getColorByType("Mark"); lbM2.ForeColor = getColorByType("Mark");  lbM3.ForeColor = getColorByType("Mark");  lbM4.ForeColor = getColorByType("Mark");  lbM5.ForeColor = getColorByType("Mark");
            lbM6.ForeColor = getColorByType("Mark"); lbM7.ForeColor = getColorByType("Mark");  lbM8.ForeColor = getColorByType("Mark");  lbM9.ForeColor = getColorByType("Mark");

            // set the forecolors of the Rx freq/calls
            lb1.ForeColor = getColorByType("Text"); lb2.ForeColor = getColorByType("Text");  lb3.ForeColor = getColorByType("Text");  lb4.ForeColor = getColorByType("Text");  lb5.ForeColor = getColorByType("Text");
            lb6.ForeColor = getColorByType("Text"); lb7.ForeColor = getColorByType("Text");  lb8.ForeColor = getColorByType("Text");  lb9.ForeColor = getColorByType("Text");

            // also the forecolor of the frequencies
            lbF1.ForeColor = getColorByType("Text"); lbF2.ForeColor = getColorByType("Text");  lbF3.ForeColor = getColorByType("Text");  lbF4.ForeColor = getColorByType("Text");  lbF5.ForeColor = getColorByType("Text");
            lbF6.ForeColor = getColorByType("Text"); lbF7.ForeColor = getColorByType("Text");  lbF8.ForeColor = getColorByType("Text");  lbF9.ForeColor = getColorByType("Text");

            // Now adjust the widths/heights of the labels based on the size of the font
            System.Drawing.Graphics g = lb1.CreateGraphics();
            // Call labels are sized by fifteen Q characters and mark labels by the text "9:1". The
            // call string's measured height is used for every label, so all three columns line up.
            System.Drawing.SizeF calls         = g.MeasureString("QQQQQQQQQQQQQQQ", _windowFont);
            System.Drawing.SizeF marks         = g.MeasureString("9:1",             _windowFont);

            //                                          get the highest freq band in log for the freq colon         "999."
            decimal fmax = 0;
            // Frequency labels are sized from the highest band frequency in the active contest.
            // With a highest value of 28000 the measured string is "28000.0.", where the trailing
            // dot adds one character of slack. With no bands, fmax stays 0 and the string is
            // ".0.".
            foreach (string BB in _cdata.activeContest.cdata.Bands)
            {
                decimal f1 = _cdata.activeContest.GetFreqFromBand(BB);
                if (f1 > fmax) { fmax = f1; }
            }
            string highestf_format_string = fmax.ToString("#.0", CultureInfo.GetCultureInfo("en-US")) + ".";
            System.Drawing.SizeF freqs     = g.MeasureString(highestf_format_string, _windowFont);

            // The cast truncates each measured float, and the added 2 pixels give room for the
            // lost fraction.
            lbM1.Height = (Int32)(calls.Height) + 2; lbM2.Height = (Int32)(calls.Height) + 2; lbM3.Height = (Int32)(calls.Height) + 2; lbM4.Height = (Int32)(calls.Height) + 2; lbM5.Height = (Int32)(calls.Height) + 2;
            lbM6.Height = (Int32)(calls.Height) + 2; lbM7.Height = (Int32)(calls.Height) + 2; lbM8.Height = (Int32)(calls.Height) + 2; lbM9.Height = (Int32)(calls.Height) + 2;
            lb1.Height  = (Int32)(calls.Height) + 2; lb2.Height  = (Int32)(calls.Height) + 2; lb3.Height  = (Int32)(calls.Height) + 2; lb4.Height  = (Int32)(calls.Height) + 2; lb5.Height  = (Int32)(calls.Height) + 2;
            lb6.Height  = (Int32)(calls.Height) + 2; lb7.Height  = (Int32)(calls.Height) + 2; lb8.Height  = (Int32)(calls.Height) + 2; lb9.Height  = (Int32)(calls.Height) + 2;
            lbF1.Height = (Int32)(calls.Height) + 2; lbF2.Height = (Int32)(calls.Height) + 2; lbF3.Height = (Int32)(calls.Height) + 2; lbF4.Height = (Int32)(calls.Height) + 2; lbF5.Height = (Int32)(calls.Height) + 2;
            lbF6.Height = (Int32)(calls.Height) + 2; lbF7.Height = (Int32)(calls.Height) + 2; lbF8.Height = (Int32)(calls.Height) + 2; lbF9.Height = (Int32)(calls.Height) + 2;

            lbM1.Width = (Int32)(marks.Width) + 2;  lbM2.Width = (Int32)(marks.Width) + 2;  lbM3.Width = (Int32)(marks.Width) + 2;  lbM4.Width = (Int32)(marks.Width) + 2;  lbM5.Width = (Int32)(marks.Width) + 2;
            lbM6.Width = (Int32)(marks.Width) + 2;  lbM7.Width = (Int32)(marks.Width) + 2;  lbM8.Width = (Int32)(marks.Width) + 2;  lbM9.Width = (Int32)(marks.Width) + 2;
            lb1.Width  = (Int32)(calls.Width) + 2;  lb2.Width  = (Int32)(calls.Width) + 2;  lb3.Width  = (Int32)(calls.Width) + 2;  lb4.Width  = (Int32)(calls.Width) + 2;  lb5.Width  = (Int32)(calls.Width) + 2;
            lb6.Width  = (Int32)(calls.Width) + 2;  lb7.Width  = (Int32)(calls.Width) + 2;  lb8.Width  = (Int32)(calls.Width) + 2;  lb9.Width  = (Int32)(calls.Width) + 2;
            lbF1.Width = (Int32)(freqs.Width) + 2;  lbF2.Width = (Int32)(freqs.Width) + 2;  lbF3.Width = (Int32)(freqs.Width) + 2;  lbF4.Width = (Int32)(freqs.Width) + 2;  lbF5.Width = (Int32)(freqs.Width) + 2;
            lbF6.Width = (Int32)(freqs.Width) + 2;  lbF7.Width = (Int32)(freqs.Width) + 2;  lbF8.Width = (Int32)(freqs.Width) + 2;  lbF9.Width = (Int32)(freqs.Width) + 2;

            // Sizes the window before DisplayRows, which sets the size again after filling the
            // labels.
            SetClientSize();

            DisplayRows();
        }

        private void SetClientSize()
        {
            // Width fits one mark, one call and one frequency label plus their margins. Height
            // gives one label line per row: for example, a label height of 20, margins of 3 above
            // and below, and Rows 4 give (20+6)*4 = 104 pixels.
            int width  = this.lbM1.Width + this.lb1.Width + this.lbM1.Margin.Right + this.lb1.Margin.Left + this.lbF1.Width + this.lb1.Margin.Horizontal;
            int height = (this.lb1.Height + this.lb1.Margin.Vertical) * this.Rows;

            this.ClientSize = new System.Drawing.Size(width, height);
        }

        /// <summary>
        /// This function picks up the chosen rows value in config file and 
        /// displays only that number of rows
        /// </summary>
        private void DisplayRows()
        {
            // This can also be called from worker threads. Invoke runs the method again on the UI
            // thread and waits, and the return keeps the calling thread away from the labels.
            if (InvokeRequired)
            {
                // this is a worker thread so delegate the task. 
                DisplayRowsCB d = DisplayRows;
                Invoke(d);
                return;
            }

            lock (QsoInfo)
            {
                // Entries past Rows are dropped for good, so shrinking the row count discards
                // stations below the new limit. RemoveRange removes them all at once, so the loop
                // body runs at most once.
                while (QsoInfo.Count > Rows)
                {
                    QsoInfo.RemoveRange(Rows, QsoInfo.Count-Rows);
                }

                // A missing or null slot shows as an empty row. Frequencies use one decimal in the
                // current culture, so 14025.3 shows as 14025.3 and 7000 as 7000.0.
                lb1.Text = QsoInfo.Count > 0 && QsoInfo[0] != null ? QsoInfo[0].Callsign : string.Empty;
                lbF1.Text = QsoInfo.Count > 0 && QsoInfo[0] != null ? QsoInfo[0].Frequency.ToString("#.0") : string.Empty;

                lb2.Text = QsoInfo.Count > 1 && QsoInfo[1] != null ? QsoInfo[1].Callsign : string.Empty;
                lbF2.Text = QsoInfo.Count > 1 && QsoInfo[1] != null ? QsoInfo[1].Frequency.ToString("#.0") : string.Empty;

                lb3.Text = QsoInfo.Count > 2 && QsoInfo[2] != null ? QsoInfo[2].Callsign : string.Empty;
                lbF3.Text = QsoInfo.Count > 2 && QsoInfo[2] != null ? QsoInfo[2].Frequency.ToString("#.0") : string.Empty;

                lb4.Text = QsoInfo.Count > 3 && QsoInfo[3] != null ? QsoInfo[3].Callsign : string.Empty;
                lbF4.Text = QsoInfo.Count > 3 && QsoInfo[3] != null ? QsoInfo[3].Frequency.ToString("#.0") : string.Empty;

                lb5.Text = QsoInfo.Count > 4 && QsoInfo[4] != null ? QsoInfo[4].Callsign : string.Empty;
                lbF5.Text = QsoInfo.Count > 4 && QsoInfo[4] != null ? QsoInfo[4].Frequency.ToString("#.0") : string.Empty;

                lb6.Text = QsoInfo.Count > 5 && QsoInfo[5] != null ? QsoInfo[5].Callsign : string.Empty;
                lbF6.Text = QsoInfo.Count > 5 && QsoInfo[5] != null ? QsoInfo[5].Frequency.ToString("#.0") : string.Empty;

                lb7.Text = QsoInfo.Count > 6 && QsoInfo[6] != null ? QsoInfo[6].Callsign : string.Empty;
                lbF7.Text = QsoInfo.Count > 6 && QsoInfo[6] != null ? QsoInfo[6].Frequency.ToString("#.0") : string.Empty;

                lb8.Text = QsoInfo.Count > 7 && QsoInfo[7] != null ? QsoInfo[7].Callsign : string.Empty;
                lbF8.Text = QsoInfo.Count > 7 && QsoInfo[7] != null ? QsoInfo[7].Frequency.ToString("#.0") : string.Empty;

                lb9.Text = QsoInfo.Count > 8 && QsoInfo[8] != null ? QsoInfo[8].Callsign : string.Empty;
                lbF9.Text = QsoInfo.Count > 8 && QsoInfo[8] != null ? QsoInfo[8].Frequency.ToString("#.0") : string.Empty;

                SetClientSize();
                // Repaints the panel and all its labels so the new texts appear at once.
                flowLayoutPanel1.Invalidate(true);
            }
        }

        /// <summary>
        /// This function adds the data to the specified stack
        /// </summary>
        /// <param name="stack">"-1" for automatic stacking, 1-9 for a fixed position</param>
        public void NewData(string stack, string callsign, double frequency, string band, string mode)
        {
            // Incomplete data is ignored: an empty call, band or mode, or a zero frequency, adds
            // nothing and skips the redraw.
            if (callsign == string.Empty || frequency == 0 || band == string.Empty || mode == string.Empty)
                return;

            QsoInfoClass q = new QsoInfoClass(callsign, frequency, band, mode);

            lock (QsoInfo)
            {
                switch (stack)
                {
                    // Append mode goes through Add, which first drops any older entry with the
                    // same call and band.
                    case "-1":
                        Add(q); // Automatic stacking
                        break;
                    default:
                        int s = 0;
                        // Slot number s lands at index s-1, so "1" is the top row. Text that does
                        // not parse is ignored, and Insert ignores slots beyond Rows.
                        if (int.TryParse(stack, out s))
                        {
                            Insert(s - 1, q); // Sorted stacking
                        }

                        break;
                }
            }

            DisplayRows();
        }

        // Load the given stack position into the entry
        public void GrabData(string callStack)
        {
            // Copies slot callStack (1-based) to the entry without changing the stack. Non-numeric
            // text, a slot past the end of the list, or an empty slot does nothing.
            int stack;

            if (int.TryParse(callStack, out stack))
            {
                string callsign;
                double frequency;
                string band;
                string mode;

                // Fields are copied under the lock, and SetEntry is raised after the lock is
                // released, so handlers run without holding QsoInfo.
                lock (QsoInfo)
                {
                    if (QsoInfo.Count < stack || QsoInfo[stack - 1] == null)
                    {
                        return;
                    }

                    callsign  = QsoInfo[stack - 1].Callsign;
                    frequency = QsoInfo[stack - 1].Frequency;
                    band      = QsoInfo[stack - 1].Band;
                    mode      = QsoInfo[stack - 1].Mode;
                }

                PutQsoOnEntry(callsign, frequency, band, mode, true);
            }
        }

        /// <summary>
        /// Takes the first filled entry from the top, rotating past null gaps, and sends it to the
        /// entry. It then rotates that entry toward the bottom, so the next call reaches the next
        /// station.
        /// </summary>
        public void GrabFromStack()
        {
            string callsign = string.Empty;
            double frequency = 0;
            string band = string.Empty;
            string mode = string.Empty;

            lock (QsoInfo)
            {
                if (QsoInfo.Count < 1)
                {
                    return;
                }

                if (QsoInfo[0] == null)
                {
                    // If the top slot is a gap, this rotates until a filled entry reaches index 0
                    // or Rows rotations have passed. The second check covers a list made only of
                    // gaps.
                    Roll();
                }

                if (QsoInfo[0] == null)
                {
                    return;
                }

                callsign = QsoInfo[0].Callsign;
                frequency = QsoInfo[0].Frequency;
                band = QsoInfo[0].Band;
                mode = QsoInfo[0].Mode;

                // After reading, Roll moves this entry to the end and keeps rotating until a
                // filled entry is on top. For example, [A, null, B] becomes [null, B, A] and then
                // [B, A, null].
                Roll();
            }

            PutQsoOnEntry(callsign, frequency, band, mode, true);
            DisplayRows();
        }

        public void ClearStack()
        {
            lock (QsoInfo)
            {
                QsoInfo.Clear();
            }

            DisplayRows();
        }

        /// <summary>
        /// Only call and band are compared, so the zero frequency and empty mode in the key do not
        /// matter. The first match is removed and later rows shift up one place.
        /// </summary>
        public void ClearCallFromStack(string callSign, string band)
        {
            QsoInfoClass q = new QsoInfoClass(callSign, 0, band, string.Empty);
            
            Remove(q);  
            DisplayRows();
        }

        /// <summary>
        /// Removes the filled entry with the highest index, scanning upward past trailing gaps, so
        /// [A, B, null] loses B. A list with no filled entry is left unchanged.
        /// </summary>
        public void ClearStackTop()
        {
            for (int i = QsoInfo.Count - 1; i >= 0; i--)
            {
                if (QsoInfo[i] != null)
                {
                    QsoInfo.RemoveAt(i);
                    break;
                }
            }

            DisplayRows();
        }

        private void lbCallDoubleClick(object sender, EventArgs e)
        {
            Label l = (Label)sender;

            if (l.Text == string.Empty) return;

            // The last character of the label name is its row number, so lbF3 gives "3". Empty
            // labels return early, so double-clicking a blank row does nothing.
            GrabData(l.Name.Substring(l.Name.Length - 1));
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearStack();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A right-click on a call or frequency label sets this field, and a right-click on a
            // mark label or on the form clears it. Delete therefore acts on the row where the menu
            // was opened.
            Label lb = mouseDownOnControl;

            if (lb == null) return;

            int selected = 0;

            switch (lb.Name)
            {
                case "lb1":
                case "lb2":
                case "lb3":
                case "lb4":
                case "lb5":
                case "lb6":
                case "lb7":
                case "lb8":
                case "lb9":
                    // lb7 yields "7" after its two-letter prefix, and lbF7 yields "7" after its
                    // three-letter prefix.
                    selected = int.Parse(lb.Name.Substring(2));
                    break;

                case "lbF1":
                case "lbF2":
                case "lbF3":
                case "lbF4":
                case "lbF5":
                case "lbF6":
                case "lbF7":
                case "lbF8":
                case "lbF9":
                    selected = int.Parse(lb.Name.Substring(3));
                    break;

                default:
                    return;
            }

            // Rows past the end of the list are ignored. RemoveAt shifts the rows below up, unlike
            // Clear, which leaves a gap.
            if (selected > QsoInfo.Count) return;

            QsoInfo.RemoveAt(selected - 1);
            DisplayRows();
        }

        /// <summary>
        /// Raised by PutQsoOnEntry with the station's band, mode, call and frequency, the radio
        /// number and the VFO letter.
        /// </summary>
        public event SetEntryCB SetEntry;
        delegate void DisplayRowsCB();
        public delegate void SetEntryCB(int Period, string Band, string Mode, string Callsign, double Frequency, double Splitfreq, 
            int RadioNumber, string PassToVFO, string Comment, string Rcvd4, string Recinfo, string Recinfo2, string Recinfo3, bool activate);

        /// <summary>
        /// Label that was last right-clicked; the Delete menu command reads it.
        /// </summary>
        private Label mouseDownOnControl = null;
        private void lb_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) mouseDownOnControl = (Label)sender;
        }
        private void lb_Other_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) mouseDownOnControl = null;
        }

        /// <summary>
        /// Setting Rows ticks only the matching menu item, so values outside 1 to 9 leave all nine
        /// unticked.
        /// </summary>
        private int Rows
        {
            get => _rows;
            set
            {
                _rows = value;
                toolStripRows1.Checked = _rows == 1;
                toolStripRows2.Checked = _rows == 2;
                toolStripRows3.Checked = _rows == 3;
                toolStripRows4.Checked = _rows == 4;
                toolStripRows5.Checked = _rows == 5;
                toolStripRows6.Checked = _rows == 6;
                toolStripRows7.Checked = _rows == 7;
                toolStripRows8.Checked = _rows == 8;
                toolStripRows9.Checked = _rows == 9;
            }
        }
        private void toolStripRows_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menu_item = (ToolStripMenuItem)sender;

            // Menu item names are toolStripRows followed by the count, and that prefix is 13
            // characters, so toolStripRows5 gives 5. InitializeLayout then re-reads this saved
            // value, resizes the window and trims the list.
            Rows = int.Parse(menu_item.Name.Substring(13));
            ConfigFile.Config.Save("SP1Rows", Rows);

            InitializeLayout();
        }

        private void addToBandmapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the check mark and stores the new state both in the field and in the config
            // file.
            addToBandmapToolStripMenuItem.Checked = !addToBandmapToolStripMenuItem.Checked;
            AddToBandmap = addToBandmapToolStripMenuItem.Checked;
            ConfigFile.Config.Save("SP1AddToBandmap", AddToBandmap);
        }
        private void clearEntryAfterAddingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            clearEntryAfterAddingToolStripMenuItem.Checked = !clearEntryAfterAddingToolStripMenuItem.Checked;
            ClearEntry = clearEntryAfterAddingToolStripMenuItem.Checked;
            ConfigFile.Config.Save("SP1ClearEntry", ClearEntry);
        }
        public bool ClearEntry   = true;
        public bool AddToBandmap = false;

        /// <summary>
        /// Targets the focused radio: radio 1 uses its own active VFO, and any other number uses
        /// radio 2's. When onActiveVFO is false, the other VFO is chosen, so A becomes B and
        /// anything else becomes A. Every caller here passes true.
        /// </summary>
        private void PutQsoOnEntry(string callsign, double frequency, string band, string mode, bool onActiveVFO)
        {
            int    focused_radio = _cdata.FocusedRadio;
            string active_VFO    = focused_radio == 1 ? _cdata.Radio1_ActiveVFO : _cdata.Radio2_ActiveVFO;

            if (!onActiveVFO)
            {
                active_VFO = (active_VFO == "A") ? "B" : "A";
            }

            // Period -1, split frequency 0, empty text fields and activate false are sent along
            // with the station data.
            SetEntry(-1, band, mode, callsign, frequency, 0, focused_radio, active_VFO, "", "", "", "", "", false);
        }

        /// <summary>
        /// Rotates at most Rows times and stops as soon as the top slot holds an entry. The list
        /// must not be empty, since QsoInfo[0] is read after each turn.
        /// </summary>
        private void Roll()
        {
            for (int i = 0; i < Rows; i++)
            {
                Roll1();
                if (QsoInfo[0] != null)
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Moves the top slot, whether filled or a gap, to the end of the list.
        /// </summary>
        private void Roll1()
        {
            if (QsoInfo.Count <= 0)
            {
                return;
            }

            QsoInfoClass first = QsoInfo[0];
            QsoInfo.RemoveAt(0);
            QsoInfo.Add(first);
        }
        
        /// <summary>
        /// Any old entry for this call and band is removed first, so a repeat station moves to the
        /// bottom with fresh data. When the list is full, the gap nearest the bottom is removed and
        /// the new entry appended; if there is no gap, the new entry is dropped.
        /// </summary>
        private void Add(QsoInfoClass qi)
        {
            Remove(qi);

            if (QsoInfo.Count < Rows)
            {
                QsoInfo.Add(qi);
            }
            else
            {
                for (int i = Rows - 1; i >= 0; i--)
                {
                    if (QsoInfo[i] == null)
                    {
                        QsoInfo.RemoveAt(i);
                        QsoInfo.Add(qi);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Here stack is 0-based. Another slot with the same call and band becomes a gap first,
        /// then the list is padded with gaps up to the index. The slot is then overwritten, so
        /// inserting at index 3 into [A] gives [A, null, null, X].
        /// </summary>
        private void Insert(int stack, QsoInfoClass qi)
        {
            if (stack >= Rows)
                return;

            Clear(qi);

            while (QsoInfo.Count <= stack)
            {
                QsoInfo.Add(null);
            }

            QsoInfo[stack] = qi;
        }

        /// <summary>
        /// Removes only the first match and shifts later entries up.
        /// </summary>
        private void Remove(QsoInfoClass qi)
        {
            for (int i = 0; i < QsoInfo.Count; i++)
            {
                if (QsoInfo[i] != null && QsoInfo[i].Callsign == qi.Callsign && 
                    QsoInfo[i].Band    == qi.Band)
                {
                    QsoInfo.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Works like Remove but leaves a null gap, so the other rows keep their positions.
        /// </summary>
        private void Clear(QsoInfoClass qi)
        {
            for (int i = 0; i < QsoInfo.Count; i++)
            {
                if (QsoInfo[i] != null && QsoInfo[i].Callsign == qi.Callsign &&
                    QsoInfo[i].Band == qi.Band)
                {
                    QsoInfo[i] = null;
                    return;
                }
            }
        }
    }
}
