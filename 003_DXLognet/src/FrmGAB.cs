/*
 * Hosts the network chat message window: an ObjectListView in tile mode draws one row per entry of
 * MsgList with a custom renderer showing time, sender and text. Other code fills MsgList and calls
 * RefreshList, which rebinds the list, scrolls to the newest entry and, when history saving is on,
 * hands the owning FrmMain only the messages it has not yet received, tracked by _lastMsgReceived.
 * StartFlash briefly or persistently tints the list background, and
 * StartAutoHideTimer/ResetAutoHideTimer close the window after idle time. Menu toggles are read
 * from and written back to ConfigFile keys, and UI updates from other threads are marshalled with
 * Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DXLog;
using DXLComm;
using BrightIdeasSoftware;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace DXLog.net
{
    public partial class FrmGAB : KForm
    {
        private Font _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, 9.0F);
        /// <summary>
        /// Count of MsgList entries already passed to FrmMain.UpdateGab; RefreshList sends from
        /// this index onward, and clearing the history resets it to zero.
        /// </summary>
        public int _lastMsgReceived = 0;
        private ContestData _cdata;

        /// <summary>
        /// Set by outside code; RefreshList and the clear handler lock on this list object while
        /// reading or emptying it.
        /// </summary>
        public List<NetworkGAB> MsgList { get; set; }

        public FrmGAB() // to keep the buggy form designer happy!
        {
            InitializeComponent();
        }

        public FrmGAB(ContestData cdata)
        {
            _cdata = cdata;

            // Paired by position with DefaultColors below: Background is black, Text white, Flash
            // red. Both are assigned before InitializeComponent runs.
            ColorSetTypes = new string[]{"Background", "Text", "Flash"};
            DefaultColors = new Color[]{Color.Black, Color.White, Color.Red};

            InitializeComponent(); 

            this.AdjustContextMenuSizeOption();

            // move over the context menu strings/options
            while (this.contextMenuStrip1.Items.Count > 0) this.contextMenuStrip2.Items.Add(this.contextMenuStrip1.Items[0]);

            // assign the form layout change event handler
            this.FormLayoutChangeEvent += InitializeLayout;

            // Load config settings for GAB log saving
            saveHistoryToFileToolStripMenuItem.Checked = ConfigFile.Config.Read("SaveGABHistoryToFile", true);
            // Load config settings for GAB window flash on new message
            flashOnNewMessageToolStripMenuItem.Checked = ConfigFile.Config.Read("FlashGabOnMessage", true); 
            // Sticky flashing only matters when flashing is enabled, so its menu item is greyed
            // out otherwise; the flash toggle handler keeps this in step.
            stickyGabFlashToolStripMenuItem.Enabled = flashOnNewMessageToolStripMenuItem.Checked;
            stickyGabFlashToolStripMenuItem.Checked = ConfigFile.Config.Read("StickyGabFlash", false);
        }

        /// <summary>
        /// Runs at construction-time layout and again on every FormLayoutChangeEvent until the form
        /// closes.
        /// </summary>
        public override void InitializeLayout()
        {
            //Load Settings and change fonts
            InitializeLayout(_windowFontDefault);
            // Courier fonts named in the layout are used directly; any other name is replaced by
            // the helper's special font at the layout's size.
            if (this.FormLayout.FontName.Contains("Courier"))
                _windowFontDefault = new Font((string)this.FormLayout.FontName, (float)this.FormLayout.FontSize, FontStyle.Regular);
            else
                _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, (float)this.FormLayout.FontSize);

            // Set colors
            objectListView1.BackColor = getColorByType("Background");
            objectListView1.ForeColor = getColorByType("Text");
            objectListView1.Font = _windowFontDefault;
            // The renderer takes over drawing every row, so the colors and font set above reach
            // the rows through ListView.BackColor, ListView.Font and the Text color.
            objectListView1.ItemRenderer = new NetworkMsgRenderer(this._windowFontDefault, this);

            // Set list tile size
            Graphics g = objectListView1.CreateGraphics();
            SizeF stringSize2 = g.MeasureString("QQQ", _windowFontDefault);
            // Each tile spans the full client width and is one text line high (height of "QQQ"
            // plus 1 pixel), so messages stack as single lines; the resize handler repeats this.
            objectListView1.TileSize = new Size(objectListView1.ClientSize.Width, (int)stringSize2.Height + 1);
        }

        /// <summary>
        /// Draws one GAB message row and disables per-cell hit testing so clicks are not resolved
        /// to sub-items.
        /// </summary>
        internal class NetworkMsgRenderer : BaseRenderer
        {
            KForm _kform;

            public NetworkMsgRenderer(Font defFont, KForm kform)
            {
                _kform = kform;
            }

            /// <summary>
            /// Returning true tells ObjectListView the row is fully drawn, so its default drawing
            /// is skipped.
            /// </summary>
            public override bool OptionalRender(Graphics g, Rectangle r)
            {
                NetworkGAB msgObj = (NetworkGAB)this.RowObject;
                StringFormat noWrapNearFormat = new StringFormat(StringFormatFlags.NoWrap);
                noWrapNearFormat.Alignment = StringAlignment.Near;
                noWrapNearFormat.LineAlignment = StringAlignment.Near;

                // define a buffered graphics context for "double buffering" to 
                // hopefully reduce flickering
                BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
                // Drawing goes into an off-screen buffer the size of the row; Render below copies
                // it to the real surface in one step.
                BufferedGraphics buffG = currentContext.Allocate(g, r);

                g = buffG.Graphics;
                // Clearing with the list's current back color makes a flash color set by
                // SetBackground show behind each row too.
                g.Clear(ListView.BackColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Brush textBrush = new SolidBrush(_kform.getColorByType("Text"));

                RectangleF drawRect = (RectangleF)r;
                // Print message time first
                SizeF timeSize = g.MeasureString(msgObj.MsgTime.ToString("[HH:mm]"), ListView.Font, (int)drawRect.Width, noWrapNearFormat);
                // The three parts are laid out left to right: each rectangle starts where the
                // previous one ended and is as wide as its measured string, e.g. "[14:05]" then
                // "CALL:" then the message text.
                RectangleF timeRect = drawRect;
                timeRect.Width = timeSize.Width;
                timeRect.Height = timeSize.Height;
                g.DrawString(msgObj.MsgTime.ToString("[HH:mm]"), ListView.Font, textBrush, timeRect, noWrapNearFormat);
                // Next print callsign 
                timeRect.X += timeRect.Width;
                // The rectangle keeps the time string's height, so sender and text are clipped to
                // one line.
                timeRect.Width = g.MeasureString(msgObj.MsgSender + ":", ListView.Font).Width;
                g.DrawString(msgObj.MsgSender + ":", ListView.Font, textBrush, timeRect, noWrapNearFormat);
                // msg last
                timeRect.X += timeRect.Width;
                timeRect.Width = g.MeasureString(msgObj.MsgText, ListView.Font).Width;
                g.DrawString(msgObj.MsgText, ListView.Font, textBrush, timeRect, noWrapNearFormat);

                buffG.Render();
                buffG.Dispose();

                return true;
            }

            /// <summary>
            /// Left empty so no hit-test information is filled in for this renderer.
            /// </summary>
            protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
            {
            }
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it re-enters itself through a
        /// synchronous Invoke.
        /// </summary>
        public void RefreshList()
        {
            if (objectListView1.InvokeRequired)
            {
                RefreshListDelegate deleg = new RefreshListDelegate(RefreshList);
                objectListView1.Invoke(deleg);
            }
            else
            {
                if (MsgList == null) return;
                lock (MsgList)
                {
                    objectListView1.SetObjects(MsgList);
                    if (this.MsgList.Count > 0)
                        objectListView1.EnsureVisible(this.MsgList.Count - 1);
                    // Example: with 12 messages and _lastMsgReceived at 9, UpdateGab gets the list
                    // and 9, then the counter becomes 12; nothing is sent while saving is off or
                    // no new messages arrived.
                    if (saveHistoryToFileToolStripMenuItem.Checked && this.MsgList.Count > _lastMsgReceived)
                    {
                        // The owner is taken from ParentForm if set, otherwise Owner; the cast
                        // fails with an exception if it is not an FrmMain.
                        FrmMain myOwnerForm = (FrmMain)(this.ParentForm ?? Owner);
                        if (myOwnerForm != null)
                        {
                            myOwnerForm.UpdateGab(this.MsgList, this._lastMsgReceived);
                            _lastMsgReceived = this.MsgList.Count;
                        }
                    }
                }
            }
        }

        private delegate void RefreshListDelegate();

        /// <summary>
        /// Keeps tiles one line high and as wide as the list after the form changes size.
        /// </summary>
        private void FrmGAB_Resize(object sender, EventArgs e)
        {
            Graphics g = objectListView1.CreateGraphics();
            SizeF stringSize2 = g.MeasureString("QQQ", _windowFontDefault);
            objectListView1.TileSize = new Size(objectListView1.ClientSize.Width, (int)stringSize2.Height + 1);
        }

        private void saveHistoryToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool oldSaveState = saveHistoryToFileToolStripMenuItem.Checked;

            saveHistoryToFileToolStripMenuItem.Checked = !saveHistoryToFileToolStripMenuItem.Checked;
            ConfigFile.Config.Save("SaveGABHistoryToFile", saveHistoryToFileToolStripMenuItem.Checked);

            FrmMain myOwnerForm = (FrmMain)(this.ParentForm ?? Owner);
            if (myOwnerForm != null)
            {
                // Only the off-to-on change pushes data: the owner's stored history is cleared and
                // the whole list is resent from index 0. Turning saving off sends nothing.
                if (oldSaveState == false)
                {
                    // user turned saving on; save state
                    myOwnerForm.ClearGab();
                    myOwnerForm.UpdateGab(this.MsgList, 0);
                    _lastMsgReceived = MsgList.Count;
                }
            }
        }

        private void clearHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The list is emptied and the counter zeroed together under the lock, and the owner's
            // stored history is cleared too, so a later RefreshList starts sending again from 0.
            lock (MsgList)
            {
                FrmMain myOwnerForm = (FrmMain)(this.ParentForm ?? Owner);
                if (myOwnerForm != null)
                {
                    myOwnerForm.ClearGab();
                }
                MsgList.Clear();
                _lastMsgReceived = 0;
            }
            RefreshList();
        }

        private void flashOnNewMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flashOnNewMessageToolStripMenuItem.Checked = !flashOnNewMessageToolStripMenuItem.Checked;
            // Disabling flashing also disables the sticky option, matching the constructor.
            stickyGabFlashToolStripMenuItem.Enabled = flashOnNewMessageToolStripMenuItem.Checked;
            ConfigFile.Config.Save("FlashGabOnMessage", flashOnNewMessageToolStripMenuItem.Checked);
        }

        private void stickyFlashOnNewMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            stickyGabFlashToolStripMenuItem.Checked = !stickyGabFlashToolStripMenuItem.Checked;
            ConfigFile.Config.Save("StickyGabFlash", stickyGabFlashToolStripMenuItem.Checked);
        }

        /// <summary>
        /// The designer sets a 15000 ms interval, after which timerHide_Tick closes the window.
        /// </summary>
        public void StartAutoHideTimer()
        {
            this.timerHide.Enabled = true;
        }

        public void ResetAutoHideTimer()
        {
            // Only restarts a running countdown, pushing the close back by another full interval;
            // it never starts one.
            if (!this.timerHide.Enabled) return;
            this.timerHide.Stop();
            this.timerHide.Start();
        }

        private void timerHide_Tick(object sender, EventArgs e)
        {
            timerHide.Enabled = false;
            this.CloseWindow();
        }

        /// <summary>
        /// force flashes even when the user has turned flashing off. Non-sticky flashes are undone
        /// by timerFlash after 300 ms; sticky ones stay until ResetBackgroundColor or a click on
        /// the list.
        /// </summary>
        public void StartFlash(bool force)
        {
            if (flashOnNewMessageToolStripMenuItem.Checked || force)
            {
                SetBackground(getColorByType("Flash"));
                if (!stickyGabFlashToolStripMenuItem.Checked) timerFlash.Enabled = true;
            }
        }

        private void timerFlash_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer disables itself after restoring the normal background.
            SetBackground(getColorByType("Background"));
            timerFlash.Enabled = false;
        }

        private delegate void SetBackgroundDelegate(Color color);
        /// <summary>
        /// Invoke is synchronous, so the color is applied on the UI thread before the caller
        /// continues.
        /// </summary>
        private void SetBackground(Color color)
        {
            if (this.InvokeRequired)
            {
                SetBackgroundDelegate deleg = new SetBackgroundDelegate(SetBackground);
                this.Invoke(deleg, color);
            }
            else
                objectListView1.BackColor = color;
        }

        private delegate void StartResetDelegate();
        /// <summary>
        /// Stops any pending flash reset, then closes on the UI thread.
        /// </summary>
        private void CloseWindow()
        {
            timerFlash.Enabled = false;
            if (this.InvokeRequired)
            {
                StartResetDelegate deleg = new StartResetDelegate(CloseWindow);
                this.Invoke(deleg);
            }
            else this.Close();
        }

        public void ResetBackgroundColor()
        {
            SetBackground(getColorByType("Background"));
        }

        private void objectListView1_Click(object sender, EventArgs e)
        {
            ResetBackgroundColor();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The layout event handler is removed here so later layout changes no longer call
            // InitializeLayout on this closing form.
            this.objectListView1.Font = SystemFonts.MessageBoxFont;
            this.FormLayoutChangeEvent -= InitializeLayout;
            base.OnClosing(e);
        }
    }
}
