/*
 * Shows a partner station's callsigns in two groups: three real-time rows filled by stack letters
 * A, B and C, and a nine-slot stack (lb1 to lb9) filled by NewData. Each call label has a marker
 * label beside it (lbM1 to lbM9), and a separator sits between the groups. Settings chosen from
 * the context menu are written into the shared ContestData and saved through ConfigFile.Config.
 * The public stack methods first hop to the UI thread with Invoke. GrabData takes a call out of
 * the stack and moves the remaining entries up, and a double-click hands the grabbed call to
 * FrmMain. InitializeLayout measures the font to size every label, and SetClientSize then fits the
 * window to the rows that are visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    public partial class FrmPartner : KForm
    {

        /// <summary>
        /// Each delegate matches one public or row method, so that method can call itself again
        /// through Invoke when it is reached from a thread other than the UI thread.
        /// </summary>
        private delegate void NewDataCB(string Stack, string Callsign);
        private delegate string GrabDataCB(string callStack);
        private delegate void ClearStackCB();
        private delegate void ClearCallFromStackCB(string callSign);
        private delegate void ClearStackTopCB();
        private delegate void DisplayRowsCB();

        /// <summary>
        /// Set only by the ContestData constructor. Every Partner_ setting this form reads or
        /// changes lives on this object.
        /// </summary>
        private ContestData _cdata = null;
        /// <summary>
        /// Starts as the special font at 10 points. InitializeLayout replaces it from FormLayout,
        /// and every label takes this font.
        /// </summary>
        private Font _windowFont = Helper.GetSpecialFont(FontStyle.Regular, 10f);
        /// <summary>
        /// The call label that was last right-clicked, which the Delete menu item acts on.
        /// lb_MouseDown sets it. lb_Other_MouseDown clears it when the right-click lands on a
        /// marker, the separator or the form background.
        /// </summary>
        private Label mouseDownOnControl = null;

        /// <summary>
        /// Only builds the controls. It sets no colors, menu check marks or ContestData.
        /// </summary>
        public FrmPartner()
        {
            InitializeComponent();
        }

        public FrmPartner(ContestData cdata)
        {
            _cdata = cdata;

            // These four names are the keys InitializeLayout passes to getColorByType.
            // DefaultColors lists one color for each name, in the same order.
            ColorSetTypes = new string[] { "Background", "Text", "Mark", "Separator" };

            DefaultColors = new Color[]
            {
                Color.Turquoise,
                Color.Black,
                Color.Red,
                Color.LightGray
            };

            InitializeComponent();

            // Copies the stored settings into the menu check marks. For the two three-way choices,
            // at most one item is checked, and a stored value outside 1 to 3 leaves none of them
            // checked.
            realTimeEnabledToolStripMenuItem.Checked = cdata.Partner_RealTime;
            alwaysSendDataToolStripMenuItem.Checked = cdata.Partner_AlwaysSendData;
            noBandmodeFilteringToolStripMenuItem.Checked = cdata.Partner_NoBandModeFiltering;
            grabDeletesOnPartnerToolStripMenuItem.Checked = cdata.Partner_GrabDeletesOnPartner;
            sendToFirstSlotToolStripMenuItem.Checked = cdata.Partner_SupportSendTo == 1;
            sendToSecondSlotToolStripMenuItem.Checked = cdata.Partner_SupportSendTo == 2;
            sendToThirdSlotToolStripMenuItem.Checked = cdata.Partner_SupportSendTo == 3;
            displayOneSlotToolStripMenuItem.Checked = cdata.Partner_RunnerDisplay == 1;
            displayTwoSlotsToolStripMenuItem.Checked = cdata.Partner_RunnerDisplay == 2;
            displayThreeSlotsToolStripMenuItem.Checked = cdata.Partner_RunnerDisplay == 3;

            AdjustContextMenuSizeOption();

            // Moves every item of the base form's contextMenuStrip1 into this form's menu. The
            // loop depends on Add taking each item out of contextMenuStrip1, so Items.Count falls
            // to zero and the loop ends.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);

            // Runs the full layout again whenever the form layout, for example the font, changes.
            FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
        }

        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        /// <summary>
        /// Order matters here. The base layout runs first, then the font is chosen, then row
        /// visibility, fonts, colors and sizes are set, and SetClientSize runs last because it
        /// reads the final label sizes and visibility.
        /// </summary>
        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);

            // A font name that contains "Courier" is used directly at the configured size. Any
            // other name falls back to the special font at that size.
            if (FormLayout.FontName.Contains("Courier"))
                _windowFont =
                    new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular);
            else
                _windowFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);

            // Real-time rows are shown only up to Partner_RunnerDisplay. For example, a value of 2
            // shows lbReal1 and lbReal2 and hides lbReal3. When real-time is off, all three rows
            // are hidden. DisplayRows applies the same rule.
            if (_cdata.Partner_RealTime) {
                lbReal1.Visible = _cdata.Partner_RunnerDisplay >= 1;
                lbReal2.Visible = _cdata.Partner_RunnerDisplay >= 2;
                lbReal3.Visible = _cdata.Partner_RunnerDisplay >= 3;
            }
            else
            {
                lbReal1.Visible = false;
                lbReal2.Visible = false;
                lbReal3.Visible = false;
            }

            lbReal1.Font = _windowFont;
            lbReal2.Font = _windowFont;
            lbReal3.Font = _windowFont;
            lbSeparator.Font = _windowFont;
            lbM1.Font = _windowFont;
            lbM2.Font = _windowFont;
            lbM3.Font = _windowFont;
            lbM4.Font = _windowFont;
            lbM5.Font = _windowFont;
            lbM6.Font = _windowFont;
            lbM7.Font = _windowFont;
            lbM8.Font = _windowFont;
            lbM9.Font = _windowFont;
            lb1.Font = _windowFont;
            lb2.Font = _windowFont;
            lb3.Font = _windowFont;
            lb4.Font = _windowFont;
            lb5.Font = _windowFont;
            lb6.Font = _windowFont;
            lb7.Font = _windowFont;
            lb8.Font = _windowFont;
            lb9.Font = _windowFont;

            // Set Skins
            BackColor = getColorByType("Background");
            // Call labels use the Text color. Markers use Mark. The separator uses Mark for its
            // text and Separator for its background.
            lbReal1.ForeColor = getColorByType("Text");
            lbReal2.ForeColor = getColorByType("Text");
            lbReal3.ForeColor = getColorByType("Text");
            lbSeparator.BackColor = getColorByType("Separator");
            lbSeparator.ForeColor = getColorByType("Mark");
            lbM1.ForeColor = getColorByType("Mark");
            lbM2.ForeColor = getColorByType("Mark");
            lbM3.ForeColor = getColorByType("Mark");
            lbM4.ForeColor = getColorByType("Mark");
            lbM5.ForeColor = getColorByType("Mark");
            lbM6.ForeColor = getColorByType("Mark");
            lbM7.ForeColor = getColorByType("Mark");
            lbM8.ForeColor = getColorByType("Mark");
            lbM9.ForeColor = getColorByType("Mark");
            lb1.ForeColor = getColorByType("Text");
            lb2.ForeColor = getColorByType("Text");
            lb3.ForeColor = getColorByType("Text");
            lb4.ForeColor = getColorByType("Text");
            lb5.ForeColor = getColorByType("Text");
            lb6.ForeColor = getColorByType("Text");
            lb7.ForeColor = getColorByType("Text");
            lb8.ForeColor = getColorByType("Text");
            lb9.ForeColor = getColorByType("Text");


            // check size of Fonts, to correct sizes. Otherwise Callsigns with highest lenth are not readable
            Graphics g = lb1.CreateGraphics();
            // Fifteen Q characters are measured as the widest callsign to expect, and "9:1" as the
            // widest marker. Every row height becomes the measured height plus 2.
            SizeF fltSizeCall = g.MeasureString("QQQQQQQQQQQQQQQ", _windowFont);
            SizeF fltSizeNr = g.MeasureString("9:1", _windowFont);

            lbReal1.Height = (int)fltSizeCall.Height + 2;
            lbReal2.Height = (int)fltSizeCall.Height + 2;
            lbReal3.Height = (int)fltSizeCall.Height + 2;
            lbSeparator.Height = (int)fltSizeCall.Height + 2;
            lbM1.Height = (int)fltSizeCall.Height + 2;
            lbM2.Height = (int)fltSizeCall.Height + 2;
            lbM3.Height = (int)fltSizeCall.Height + 2;
            lbM4.Height = (int)fltSizeCall.Height + 2;
            lbM5.Height = (int)fltSizeCall.Height + 2;
            lbM6.Height = (int)fltSizeCall.Height + 2;
            lbM7.Height = (int)fltSizeCall.Height + 2;
            lbM8.Height = (int)fltSizeCall.Height + 2;
            lbM9.Height = (int)fltSizeCall.Height + 2;
            lb1.Height = (int)fltSizeCall.Height + 2;
            lb2.Height = (int)fltSizeCall.Height + 2;
            lb3.Height = (int)fltSizeCall.Height + 2;
            lb4.Height = (int)fltSizeCall.Height + 2;
            lb5.Height = (int)fltSizeCall.Height + 2;
            lb6.Height = (int)fltSizeCall.Height + 2;
            lb7.Height = (int)fltSizeCall.Height + 2;
            lb8.Height = (int)fltSizeCall.Height + 2;
            lb9.Height = (int)fltSizeCall.Height + 2;


            // The cast to int truncates before the 2 is added. For example, a "9:1" width of 20.7
            // gives a marker width of 22.
            lbM1.Width = (int)fltSizeNr.Width + 2;
            lbM2.Width = (int)fltSizeNr.Width + 2;
            lbM3.Width = (int)fltSizeNr.Width + 2;
            lbM4.Width = (int)fltSizeNr.Width + 2;
            lbM5.Width = (int)fltSizeNr.Width + 2;
            lbM6.Width = (int)fltSizeNr.Width + 2;
            lbM7.Width = (int)fltSizeNr.Width + 2;
            lbM8.Width = (int)fltSizeNr.Width + 2;
            lbM9.Width = (int)fltSizeNr.Width + 2;
            lb1.Width = (int)fltSizeCall.Width + 2;
            lb2.Width = (int)fltSizeCall.Width + 2;
            lb3.Width = (int)fltSizeCall.Width + 2;
            lb4.Width = (int)fltSizeCall.Width + 2;
            lb5.Width = (int)fltSizeCall.Width + 2;
            lb6.Width = (int)fltSizeCall.Width + 2;
            lb7.Width = (int)fltSizeCall.Width + 2;
            lb8.Width = (int)fltSizeCall.Width + 2;
            lb9.Width = (int)fltSizeCall.Width + 2;

            // Each real-time row and the separator span one marker plus one call label plus the
            // gap between them. This lets them fill the same flow-panel width as a stack row.
            lbReal1.Width = lbM1.Width + lb1.Width + lbM1.Margin.Right + lb1.Margin.Left;
            lbReal2.Width = lbReal1.Width;
            lbReal3.Width = lbReal1.Width;
            lbSeparator.Width = lbReal1.Width;

            SetClientSize();
        }

        private void SetClientSize()
        {
            // Width is one full row including its margins. Height counts the separator, all nine
            // stack rows and each visible real-time row. For example, with rows 20 pixels high and
            // vertical margins of 6, the height is 26 + 9*26 = 260, plus 26 for each visible
            // real-time row, so 312 with two real-time rows.
            int width = lbReal1.Width + lbReal1.Margin.Horizontal;
            int height = lbSeparator.Height + lbSeparator.Margin.Vertical + (lb1.Height + lb1.Margin.Vertical) * 9;
            if (lbReal1.Visible)
                height += lbReal1.Height + lbReal1.Margin.Vertical;
            if (lbReal2.Visible)
                height += lbReal2.Height + lbReal2.Margin.Vertical;
            if (lbReal3.Visible)
                height += lbReal3.Height + lbReal3.Margin.Vertical;
            ClientSize = new Size(width, height);
        }

        private void DisplayRows()
        {
            // Marshals to the UI thread first. The work then re-applies the real-time row
            // visibility, resizes the window and repaints the panel and its children.
            if (InvokeRequired)
            {
                DisplayRowsCB d = DisplayRows;
                Invoke(d);
            }
            else
            {
                if (_cdata.Partner_RealTime) {
                    lbReal1.Visible = _cdata.Partner_RunnerDisplay >= 1;
                    lbReal2.Visible = _cdata.Partner_RunnerDisplay >= 2;
                    lbReal3.Visible = _cdata.Partner_RunnerDisplay >= 3;
                }
                else
                {
                    lbReal1.Visible = false;
                    lbReal2.Visible = false;
                    lbReal3.Visible = false;
                }
                SetClientSize();
                flowLayoutPanel1.Invalidate(true);
            }
        }

        /// <summary>
        /// Flips the check mark, copies it into ContestData, saves it, and then redraws the rows,
        /// because real-time controls whether lbReal1 to lbReal3 are shown.
        /// </summary>
        private void realTimeEnabledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            realTimeEnabledToolStripMenuItem.Checked = !realTimeEnabledToolStripMenuItem.Checked;
            _cdata.Partner_RealTime = realTimeEnabledToolStripMenuItem.Checked;
            ConfigFile.Config.Save("Partner_RealTime", realTimeEnabledToolStripMenuItem.Checked);

            DisplayRows();
        }

        private void sendToSlot_Click(object sender, EventArgs e)
        {
            // The three send-to items share this handler, and sender tells them apart. The value
            // is saved and all three marks are set again, so only the chosen slot stays checked.
            var item = (ToolStripMenuItem)sender;
                
            if (item == sendToFirstSlotToolStripMenuItem)
                _cdata.Partner_SupportSendTo = 1;
            else if (item == sendToSecondSlotToolStripMenuItem)
                _cdata.Partner_SupportSendTo = 2;
            else if (item == sendToThirdSlotToolStripMenuItem)
                _cdata.Partner_SupportSendTo = 3;

            ConfigFile.Config.Save("Partner_SupportSendTo", _cdata.Partner_SupportSendTo);

            sendToFirstSlotToolStripMenuItem.Checked =
                _cdata.Partner_SupportSendTo == 1;
            sendToSecondSlotToolStripMenuItem.Checked =
                _cdata.Partner_SupportSendTo == 2;
            sendToThirdSlotToolStripMenuItem.Checked =
                _cdata.Partner_SupportSendTo == 3;
        }

        private void displaySlot_Click(object sender, EventArgs e)
        {
            // Works like sendToSlot_Click for the number of real-time rows, and then calls
            // DisplayRows to show or hide rows and resize the window.
            var item = (ToolStripMenuItem)sender;
                
            if (item == displayOneSlotToolStripMenuItem)
                _cdata.Partner_RunnerDisplay = 1;
            else if (item == displayTwoSlotsToolStripMenuItem)
                _cdata.Partner_RunnerDisplay = 2;
            else if (item == displayThreeSlotsToolStripMenuItem)
                _cdata.Partner_RunnerDisplay = 3;

            ConfigFile.Config.Save("Partner_RunnerDisplay", _cdata.Partner_RunnerDisplay);

            displayOneSlotToolStripMenuItem.Checked =
                _cdata.Partner_RunnerDisplay == 1;
            displayTwoSlotsToolStripMenuItem.Checked =
                _cdata.Partner_RunnerDisplay == 2;
            displayThreeSlotsToolStripMenuItem.Checked =
                _cdata.Partner_RunnerDisplay == 3;

            DisplayRows();
        }

        /// <summary>
        /// Only the flag and its saved value change. No rows are redrawn.
        /// </summary>
        private void alwaysSendDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            alwaysSendDataToolStripMenuItem.Checked = !alwaysSendDataToolStripMenuItem.Checked;
            _cdata.Partner_AlwaysSendData = alwaysSendDataToolStripMenuItem.Checked;
            ConfigFile.Config.Save("Partner_AlwaysSendData", alwaysSendDataToolStripMenuItem.Checked);
        }

        private void noBandmodeFilteringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            noBandmodeFilteringToolStripMenuItem.Checked = !noBandmodeFilteringToolStripMenuItem.Checked;
            _cdata.Partner_NoBandModeFiltering = noBandmodeFilteringToolStripMenuItem.Checked;

            ConfigFile.Config.Save("Partner_NoBandModeFiltering", _cdata.Partner_NoBandModeFiltering);
        }

        private void grabDeletesOnPartnerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            grabDeletesOnPartnerToolStripMenuItem.Checked = !grabDeletesOnPartnerToolStripMenuItem.Checked;
            _cdata.Partner_GrabDeletesOnPartner = grabDeletesOnPartnerToolStripMenuItem.Checked;

            // Saved as the string "1" or "0" rather than as a bool, unlike the other toggles in
            // this form.
            ConfigFile.Config.Save("Partner_GrabDeletesOnPartner", _cdata.Partner_GrabDeletesOnPartner ? "1" : "0");
        }

        public void NewData(string Stack, string Callsign)
        {
            if (InvokeRequired)
            {
                NewDataCB d = NewData;
                Invoke(d, new object[] { Stack, Callsign });
            }
            else
            {
                // A, B and C write to the real-time rows. "-1" fills the first empty stack slot. A
                // number from 1 to 9 overwrites that slot. Any other value is ignored. Stack
                // labels are found by the Name that the designer gave them.
                switch (Stack)
                {
                    case "A":
                        lbReal1.Text = Callsign;
                        return;
                    case "B":
                        lbReal2.Text = Callsign;
                        return;
                    case "C":
                        lbReal3.Text = Callsign;
                        return;
                    case "-1":
                        {
                            // Example: if lb1 and lb2 hold calls and lb3 is empty, the call goes
                            // into lb3. If all nine slots are full, the call is dropped.
                            for (int i = 1; i < 10; i++)
                            {
                                var lb = (Label)flowLayoutPanel1.Controls["lb" + i];
                                if (lb.Text == String.Empty)
                                {
                                    lb.Text = Callsign;
                                    break;
                                }
                            }

                            break;
                        }
                    default:
                        {
                            int i = 0;
                            if (int.TryParse(Stack, out i) && i >= 1 && i <= 9)
                            {
                                var lb = (Label)flowLayoutPanel1.Controls["lb" + i];
                                lb.Text = Callsign;
                            }
                                
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// For A, B or C this only reads the row and leaves it unchanged. "ABC" returns the first
        /// non-empty row in that order, or "" if all three are empty. Any other value is taken as a
        /// stack slot number, and that slot's call is removed from the stack and returned.
        /// </summary>
        public string GrabData(string callStack)
        {
            if (InvokeRequired)
            {
                GrabDataCB d = GrabData;
                return (string)Invoke(d, new object[] { callStack });
            }

            Label item;
            string strCall;
            switch (callStack)
            {
                case "ABC":
                    if (lbReal1.Text != String.Empty)
                        return lbReal1.Text;
                    if (lbReal2.Text != String.Empty)
                        return lbReal2.Text;
                    if (lbReal3.Text != String.Empty)
                        return lbReal3.Text;
                    return "";
                case "A":
                    return lbReal1.Text;
                case "B":
                    return lbReal2.Text;
                case "C":
                    return lbReal3.Text;
                default:
                    item = (Label)flowLayoutPanel1.Controls["lb" + callStack];
                    strCall = item.Text;
                    break;
            }

            // Blanks every slot that holds the grabbed text, so duplicates of that call also leave
            // the stack.
            for (int i = 1; i < 10; i++)
            {
                if (flowLayoutPanel1.Controls["lb" + i].Text == strCall)
                {
                    flowLayoutPanel1.Controls["lb" + i].Text = String.Empty;
                }
            }

            // Compacts the stack. j moves to the first empty slot, later non-empty entries are
            // copied up into j in turn, and the slots left behind are blanked. Example: lb1=X,
            // lb2=Y, lb3=X, lb4=Z; grabbing "1" leaves lb1=Y, lb2=Z, lb3 to lb9 empty, and returns
            // X.
            int j = 1;
            while (j < 10 && flowLayoutPanel1.Controls["lb" + j].Text != String.Empty)
            {
                j++;
            }

            for (int i = j; i < 10; i++)
            {
                if (flowLayoutPanel1.Controls["lb" + i].Text != String.Empty)
                {
                    flowLayoutPanel1.Controls["lb" + j].Text = flowLayoutPanel1.Controls["lb" + i].Text;
                    j++;
                }
            }

            while (j < 10)
            {
                flowLayoutPanel1.Controls["lb" + j].Text = String.Empty;
                j++;
            }

            return strCall;
        }

        /// <summary>
        /// Grabs the lowest-numbered non-empty slot, which after compaction is the first entry in
        /// the stack. Returns "" when all nine slots are empty.
        /// </summary>
        public string GrabFromStack()
        {
            for (int i = 1; i < 10; i++)
            {
                var item = (Label)flowLayoutPanel1.Controls["lb" + i];

                if (item.Text != String.Empty)
                {
                    return GrabData(i.ToString());
                }
            }

            return "";
        }

        public void ClearStack()
        {
            if (InvokeRequired)
            {
                ClearStackCB d = ClearStack;
                Invoke(d);
            }
            else
            {
                // Blanks the three real-time rows and all nine stack slots.
                lbReal1.Text = "";
                lbReal2.Text = "";
                lbReal3.Text = "";

                for (int i = 1; i < 10; i++)
                {
                    var lb = (Label)flowLayoutPanel1.Controls["lb" + i];
                    lb.Text = String.Empty;
                }
            }
        }

        public void ClearCallFromStack(string callSign)
        {
            if (InvokeRequired)
            {
                ClearCallFromStackCB d = ClearCallFromStack;
                Invoke(d, new object[] { callSign });
            }
            else
            {
                // Removes only the first slot that holds callSign, by way of GrabData, which also
                // clears any duplicates and compacts the stack. The real-time rows are not
                // searched.
                for (int i = 1; i < 10; i++)
                {
                    var lb = (Label)flowLayoutPanel1.Controls["lb" + i];

                    if (lb.Text == callSign)
                    {
                        GrabData(i.ToString());
                        return;
                    }
                }
            }
        }
        
        public void ClearStackTop()
        {
            if (InvokeRequired)
            {
                ClearStackTopCB d = ClearStackTop;
                Invoke(d);
            }
            else
            {
                // Scans from lb9 down and blanks only the highest-numbered non-empty slot. Because
                // that slot is the last entry, nothing needs to move.
                for (int i = 9; i > 0; i--)
                {
                    var lb = (Label)flowLayoutPanel1.Controls["lb" + i];
                    if (lb.Text != String.Empty)
                    {
                        lb.Text = String.Empty;
                        return;
                    }
                }
            }
        }

        private void lbCallDoubleClick(object sender, EventArgs e)
        {
            var item = (Label)sender;

            // Double-clicking an empty label does nothing.
            if (item.Text == String.Empty) return;

            string strCall;

            // Real-time labels map to A, B and C, and their text stays in place. Stack labels pass
            // the last character of their name, "1" to "9", so the call leaves the stack.
            if (item == lbReal1)
                strCall = GrabData("A");
            else if (item == lbReal2)
                strCall = GrabData("B");
            else if (item == lbReal3)
                strCall = GrabData("C");
            else
                strCall = GrabData(item.Name.Substring(item.Name.Length - 1));
            
            if (strCall != String.Empty)
            {
                // Uses ParentForm when this form is hosted inside another form, otherwise Owner.
                // Either one is cast to FrmMain to receive the call.
                var frm = (FrmMain)(ParentForm ?? Owner);
                frm.SetCallFromStack(strCall);
            }
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearStack();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts on the label right-clicked before the menu opened. It does nothing when that
            // click was on a marker, the separator or the background.
            Label item = mouseDownOnControl;
            if (item != null) 
                switch (item.Name)
                {
                    case "lbReal1":
                    case "lbReal2":
                    case "lbReal3":
                        item.Text = String.Empty;
                        break;
                    case "lb1":
                    case "lb2":
                    case "lb3":
                    case "lb4":
                    case "lb5":
                    case "lb6":
                    case "lb7":
                    case "lb8":
                    case "lb9":
                        {
                            // Dropping "lb" leaves the slot number. Every later slot moves up one
                            // and lb9 is blanked. For example, deleting lb3 copies lb4 into lb3
                            // and so on through lb9 into lb8. Unlike GrabData, duplicates of the
                            // call elsewhere stay.
                            int i = int.Parse(item.Name.Substring(2));
                            for (; i < 9; i++)
                                flowLayoutPanel1.Controls[$"lb{i}"].Text = flowLayoutPanel1.Controls[$"lb{i + 1}"].Text;
                            flowLayoutPanel1.Controls["lb9"].Text = String.Empty;
                            break;
                        }
                }
        }

        private void lb_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right-click records the label, so a left-click or double-click leaves the
            // menu's target unchanged.
            if (e.Button == MouseButtons.Right)
                mouseDownOnControl = (Label)sender;
        }

        private void lb_Other_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                mouseDownOnControl = null;
        }


    }
}
