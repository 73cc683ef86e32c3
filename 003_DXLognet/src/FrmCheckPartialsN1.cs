/*
 * Shows candidate callsigns for the current entry as coloured tiles and lets a double-click pass
 * one back to the caller. Work arrives as SCPData objects in the public scpQueue, signalled by
 * scpDoWork, and a background thread started by StartMainThread takes one item per wake-up. That
 * item either supplies a ready list, clears the view, or names a callsign that the active contest
 * searches for N+1 matches. ShowCalls then builds a sorted list of SCPCall entries and measures
 * the widest callsign. It clears the grid and hands the tile resize and binding to the UI thread,
 * where SCPRenderer draws each tile.
 */
#region Using directives

using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using DXLog.net.DXLogDataSetTableAdapters;
using DXLog.net.Properties;
using System.IO.Ports;
using Flee.PublicTypes;
using Flee.CalcEngine.PublicTypes;
using BrightIdeasSoftware;
using System.Windows.Forms.DataVisualization.Charting;
using DXLog.net.Calculators;
using DXLogDAL;
using Timer = System.Threading.Timer;

#endregion

namespace DXLog.net
{
    public class FrmCheckPartialsN1 : KForm
    {
        /// <summary>
        /// Raised from the double-click handler with the clicked tile's text; nothing is raised
        /// when no handler is attached.
        /// </summary>
        public delegate void CallsignClickedCB(string callsign);
        public event CallsignClickedCB CallsignClicked;

        #region Declarations

        /// <summary>
        /// Regular font for ordinary tiles and italic font for dupes; both are replaced in
        /// InitializeLayout from the form layout's font name and size.
        /// </summary>
        private Font _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, 10);
        private Font _windowFontWorked = Helper.GetSpecialFont(FontStyle.Italic, 10);

        public ContestData _cdata;
        private List<SCPCall> _scpCallList;
        /// <summary>
        /// Last list and QSO passed to ShowCalls, kept so a layout change can redraw the same data
        /// with the new fonts.
        /// </summary>
        private List<string> _displayedCalls;
        private DXQSO _displayedQSO;
        /// <summary>
        /// Both are filled by the In Log Only toggle with the currently displayed QSO and its
        /// callsign.
        /// </summary>
        public string matchStack;
        public DXQSO qsoStack;

        /// <summary>
        /// Used only to size the window in the constructor: 5 * 85 + 15 = 440 wide and (7 + 1) * 18
        /// + 20 = 164 high.
        /// </summary>
        private int _colWidth = 85;
        private int _rowHeight = 18;
        private int _rows = 7;
        public bool InLogOnly;

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem inLogOnlyToolStripMenuItem;
        private ObjectListView listView1;
        private ToolStripSeparator toolStripMenuItem1;
        private ColumnHeader columnHeader1;
        private OLVColumn olvColumn1;

        delegate void fillGridDataDelegate(DXQSO _qso, List<string> _calls);
        delegate void showResizedColumnsDelegate(float maxW, float maxH);

        #endregion

        #region ScpThread Class
        /// <summary>
        /// scpDoWork means queue items are pending, scpRequestExit asks the worker to stop, and
        /// scpExit is set by the worker once it has left its loop; scpQueue is guarded by locking
        /// the queue itself.
        /// </summary>
        public ManualResetEvent scpDoWork = new ManualResetEvent(false);
        public ManualResetEvent scpRequestExit = new ManualResetEvent(false);
        public ManualResetEvent scpExit = new ManualResetEvent(false);
        public Queue<SCPData> scpQueue = new Queue<SCPData>();
        Thread scpMainThread;

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckPartialsN1));
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.inLogOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.listView1 = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listView1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inLogOnlyToolStripMenuItem,
            this.toolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            // 
            // inLogOnlyToolStripMenuItem
            // 
            resources.ApplyResources(this.inLogOnlyToolStripMenuItem, "inLogOnlyToolStripMenuItem");
            this.inLogOnlyToolStripMenuItem.Name = "inLogOnlyToolStripMenuItem";
            this.inLogOnlyToolStripMenuItem.Click += new System.EventHandler(this.inLogOnlyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // listView1
            // 
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.AllColumns.Add(this.olvColumn1);
            this.listView1.BackColor = System.Drawing.Color.SteelBlue;
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1});
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OverlayText.Text = resources.GetString("resource.Text");
            this.listView1.OwnerDraw = true;
            this.listView1.Scrollable = false;
            this.listView1.ShowGroups = false;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Tile;
            this.listView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDoubleClick);
            this.listView1.Resize += new System.EventHandler(this.listView1_Resize);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Callsign";
            this.olvColumn1.CellPadding = null;
            resources.ApplyResources(this.olvColumn1, "olvColumn1");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // FrmCheckPartialsN1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.FormID = 12;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCheckPartialsN1";
            this.contextMenuStrip2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Leaves _cdata null and sets no colour names, so this instance cannot search or look up
        /// colours by type.
        /// </summary>
        public FrmCheckPartialsN1()
        {
            InitializeComponent();
        }

        // Constructor
        public FrmCheckPartialsN1(ContestData cdata)
        {
            _cdata = cdata;

            // Parallel arrays, matched by index; the renderer and InitializeLayout ask
            // getColorByType for these exact names, so a renamed entry must be renamed there too.
            ColorSetTypes = new string[] { "Background", "Not worked", "Dupe", "Not worked on band/mode" };
            DefaultColors = new Color[] { Color.SteelBlue, Color.White, Color.DarkRed, Color.Lime };

            InitializeComponent();

            listView1.Font = _windowFontDefault;

            Width = 5 * _colWidth + 15;
            Height = (_rows + 1) * _rowHeight + 20;

			// Adding a ToolStripItem to another strip removes it from its old owner, which is what
			// empties contextMenuStrip1 and ends this loop.
			while (contextMenuStrip1.Items.Count > 0)
			{
				contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
			}

			// Subscribe to the event of form layout change
			DXLog.net.KForm.FormLayoutChange FormLayoutChangeControl = new DXLog.net.KForm.FormLayoutChange(handle_FormLayoutChangeEvent);
            // OnClosing removes a new delegate for the same method and target, which compares
            // equal to this one, so the subscription is undone.
            FormLayoutChangeEvent += FormLayoutChangeControl;
        }

		/// <summary>
		/// Reapplies fonts and colours first so the redraw of the last shown data measures and
		/// renders with the new font.
		/// </summary>
		void handle_FormLayoutChangeEvent()
        {
            // Initialize form and controls
            InitializeLayout();

			// Redraw list
			ShowCalls(_displayedQSO, _displayedCalls);
        }
		#endregion

		#region MainThread
		public void StartMainThread()
        {
            scpMainThread = new Thread(SCPThreadWork);
            scpMainThread.IsBackground = true; // Thread dies with parent main thread
            scpMainThread.Name = "SCP N1 thread";
            scpMainThread.Priority = ThreadPriority.BelowNormal;
            scpMainThread.Start(); // Thread start execution
        }

        /// <summary>
        /// Blocks the caller until the worker sets scpExit, then resets it so a later start and
        /// stop pair waits again.
        /// </summary>
        public void StopMainThread()
        {
            scpRequestExit.Set();
            scpExit.WaitOne(); // Wait for thread to really exit
            scpExit.Reset();
        }

        /// <summary>
        /// Main loop for processing queued SCP requests
        /// </summary>
        private void SCPThreadWork()
        {
            // StopMainThread never clears scpRequestExit, so a restarted worker clears it here or
            // it would quit on its first wait.
            scpRequestExit.Reset();
            
            while (true)
            {
                try
                {
                    // Wakes when either event is set; the exit check comes first, so a stop
                    // request wins when both are signalled.
                    WaitHandle.WaitAny(new WaitHandle[] {
                    scpRequestExit, // 0
                    scpDoWork //1
                });


                    // Exit thread request
                    if (scpRequestExit.WaitOne(0))
                        break;

                    if (scpDoWork.WaitOne(0))
                    {
                        SCPData scpData = null;
                        // Acquire exclusive lock and pick object on top of the stack queue
                        lock (scpQueue)
                        {
                            // Exactly one item is taken per wake-up, and the reset happens under
                            // the queue lock so it cannot interleave with another holder of that
                            // lock.
                            if (scpQueue.Count > 0)
                                scpData = scpQueue.Dequeue();

                            scpDoWork.Reset();
                        }

                        // Got data to display
                        if (scpData != null)
                        {
                            // Three cases: a supplied list is shown as given, a null callsign with
                            // no list clears the view, and otherwise the contest SCP data is
                            // searched for the callsign, honouring InLogOnly.
                            if (scpData.scpCallsignList != null)
                            {
                                ShowCalls(scpData.scpQSO, scpData.scpCallsignList);
                            }
                            else if (scpData.scpCallsign == null)
                            {
                                ShowCalls(null, null);
                            }
                            else
                            {
                                ShowCalls(scpData.scpQSO, _cdata.activeContest.SearchSCPForN1Call(scpData.scpCallsign, InLogOnly));
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure drops the current signal and the loop keeps waiting, so the
                    // worker survives a bad request.
                    scpDoWork.Reset();
                }
            }
            // Reached only through the break on an exit request.
            scpExit.Set(); // Indicate exiting
        }

        #endregion

        #region Display

        // Called from main thread to display list of possible calls
        private void ShowCalls (DXQSO _qso, List<string> _list)
        {
            // Called from the worker thread and from the layout-change handler, so the grid work
            // below goes through Invoke or BeginInvoke.
            _displayedCalls = _list;
            _displayedQSO = _qso;

            // A null list becomes an empty list so the lock below and SetObjects always receive an
            // object.
            if (_list != null) 
                FillScpCallList(_qso, _list);
            else
                _scpCallList = new List<SCPCall>();

            SizeF size;
            float maxW = 0;
            float maxH = 0;

            Graphics g;
            try
            {
                g = listView1.CreateGraphics();
				// Stops measuring early once an exit has been requested, leaving maxW and maxH at
				// the largest size seen so far.
				lock (_scpCallList)
				{
					foreach (SCPCall call in _scpCallList)
					{
						if (scpRequestExit.WaitOne(0))
							break;

						size = g.MeasureString(call.Callsign, _windowFontDefault);
						if (size.Width > maxW) maxW = size.Width;
						if (size.Height > maxH) maxH = size.Height;
					}
				}
			}
            catch (Exception ex)
            {
                // A measuring failure leaves maxW and maxH at 0, giving 8 by 1 pixel tiles.
                string m = ex.Message;
            }

            // The grid is cleared synchronously through Invoke before the asynchronous resize and
            // rebind is posted.
            deleteGridRows();
            ShowResizedColumns(maxW, maxH);
        }


        // Fill _scpCallList - for grid iteration
        private void FillScpCallList(DXQSO _qso, List<string> _list)
        {
            _scpCallList = new List<SCPCall>();
            SCPCall call;

            try
            {
                var _callsWorked = _cdata.GetWorkedCallsKeys();

                // This placeholder is added first and starts with "[", so the sort keeps it first
                // and double-click ignores it.
                call = new SCPCall();
                call.Callsign = "[UNIQUE]";
                _scpCallList.Add(call);

                // Entries are built on several threads, so each add takes the list lock and the
                // order stays arbitrary until the sort.
                Parallel.ForEach(_list, (_call) =>
                {

                    SCPCall call1;
                    call1 = new SCPCall();
                    call1.Callsign = _call;

                    // Only calls already in the log are checked further: worked under the QSO's
                    // period, band, mode and exchange marks a dupe, otherwise it counts as worked
                    // elsewhere.
                    if (_callsWorked.Contains(_call.ToString()))
                    {
                        if (_cdata.CheckCallWorked(_call.ToString(), _qso.Period, _qso.Band, _qso.Mode, _qso.QSOTime, _qso.Rcvd4, _qso.RecInfo))
                        {
                            call1.DoubleQSO = true;
                        }
                        else
                        {
                            call1.WorkedAnywhere = true;
                        }
                    }

                    lock (_scpCallList)
                    {
                        _scpCallList.Add(call1);
                    }

                });

                // Order: bracketed entries, then worked elsewhere, then dupes, then new calls,
                // each group alphabetical; e.g. [UNIQUE], K1AB (worked elsewhere), W1AB (dupe),
                // N1XX.
                _scpCallList = _scpCallList.OrderBy(c => c.Callsign.StartsWith("[") ? 0 : 1).ThenBy(c => c.WorkedAnywhere ? 0 : 1).ThenBy(c => c.DoubleQSO ? 0 : 1).ThenBy(c => c.Callsign).ToList();

            }
            catch { }
        }

        // Resize columns and display
        private void ShowResizedColumns(float maxW, float maxH)
        {
            try
            {
                // From the worker thread the call reposts itself without waiting; the posted call
                // reads _scpCallList when it runs.
                if (listView1.InvokeRequired)
                {
                    showResizedColumnsDelegate d = new showResizedColumnsDelegate(ShowResizedColumns);
                    listView1.BeginInvoke(d, new Object[] { maxW, maxH });
                }
                else
                {
                    listView1.BeginUpdate();

					// Tiles are sized from the widest and tallest callsign, e.g. 52.3 by 16.1
					// gives a 60 by 17 tile.
					listView1.TileSize = new Size((int)maxW + 8, 1 + (int)maxH);
					listView1.SetObjects(_scpCallList.AsEnumerable());

					listView1.EndUpdate();

                    // Refreshes the title's hidden-tile count now that the new items are bound.
                    CountInvisibleItems();
                }
            }
            catch (Exception ex)
            {
				string m = ex.Message;
			}
		}

        // Delete all rows in grid
        delegate void deleteGridRowsDelegate();
        /// <summary>
        /// Uses Invoke, not BeginInvoke, so the caller resumes only after the list is cleared.
        /// </summary>
        private void deleteGridRows()
        {
            try
            {
                // Thread cross-call
                if (listView1.InvokeRequired)
                {
                    deleteGridRowsDelegate d = new deleteGridRowsDelegate(deleteGridRows);
                    listView1.Invoke(d);
                }
                else
                {
					listView1.VirtualListSize = 0;
				}
            }
            catch { }
        }

        private void SetColumnWidth()
        {
            if (listView1.Items.Count == 0) return;
            float maxW = 0;
            float maxH = 0;

            Graphics g = listView1.CreateGraphics();
            SizeF size;
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                ListViewItem item = listView1.Items[i];
                size = g.MeasureString(item.Text, item.Font);
                if (size.Width > maxW) maxW = size.Width;
                if (size.Height > maxH) maxH = size.Height;
            }

            int oldW = listView1.Columns[0].Width;
            listView1.Columns[0].Width = (int)maxW + 5;
            if(oldW != (int)maxW + 5)
                listView1.Columns[0].Width = (int)maxW + 5;
        }

        /// <summary>
        /// Takes the title from the main form's resources through ParentForm or Owner, falling back
        /// to "N+1".
        /// </summary>
        private void CountInvisibleItems()
        {
            FrmMain f = ParentForm == null ? (FrmMain)Owner : (FrmMain)ParentForm;

            if (f != null)
                Text = f.GetRes("FRM_CHECK_N1_TITLE");
            else
                Text = "N+1";

            // With no items the title stays without a count.
            if (listView1.Items.Count == 0) return;

            // Counts tiles until the first one not fully inside the client area, e.g. 30 entries
            // with 24 fitting gives " [+6]".
            int i = 0;
            for (i = 0; i < listView1.Items.Count; i++)
            {
                if (!listView1.ClientRectangle.Contains(listView1.Items[i].Bounds))
                    break;
            }

            string countS = "";
            if (_scpCallList.Count() > 0 && i < _scpCallList.Count()) countS = " [+" + (_scpCallList.Count - i).ToString() + "]";
            Text = Text + ((string)countS);
           
        }

		#endregion

		#region Event handlers
		/// <summary>
		/// InLogOnly only changes later searches, because the worker reads it when it processes the
		/// next callsign.
		/// </summary>
		private void inLogOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            inLogOnlyToolStripMenuItem.Checked = !inLogOnlyToolStripMenuItem.Checked;
            this.InLogOnly = inLogOnlyToolStripMenuItem.Checked;
            if (_displayedQSO != null)
            {
                this.qsoStack = _displayedQSO;
                this.matchStack = _displayedQSO.Callsign;
            }
        }

        #endregion

        #region Overridings
        /// <summary>
        /// Courier font names are used directly at the layout size, other names go through
        /// Helper.GetSpecialFont; the renderer is rebuilt because it holds its own font references.
        /// </summary>
        public override void InitializeLayout()
        {
            InitializeLayout(_windowFontDefault);

            if (FormLayout.FontName.Contains("Courier"))
            {
                _windowFontDefault = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular);
                _windowFontWorked = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Italic);
            }
            else
            {
                _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
                _windowFontWorked = Helper.GetSpecialFont(FontStyle.Italic, FormLayout.FontSize);
            }
            listView1.Font = _windowFontDefault;
            listView1.BackColor = getColorByType("Background");
            listView1.ItemRenderer = new SCPRenderer(_windowFontDefault, _windowFontWorked, this);


        }

        /// <summary>
        /// Resizing changes how many tiles fit, so the [+n] count in the title is recalculated.
        /// </summary>
        private void listView1_Resize(object sender, EventArgs e)
        {
            CountInvisibleItems();
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            DXLog.net.KForm.FormLayoutChange FormLayoutChangeControl = new DXLog.net.KForm.FormLayoutChange(handle_FormLayoutChangeEvent);
            FormLayoutChangeEvent -= FormLayoutChangeControl;
            base.OnClosing(e);
        }
		#endregion

		#region Tile renderer
		// Custom renderer draws calls coloured by worked status, dupes in italic
		internal class SCPRenderer : BaseRenderer
        {
			/// <summary>
			/// Fonts and the form are captured when the renderer is built, so InitializeLayout
			/// creates a new renderer after fonts change.
			/// </summary>
			Font _defFont;
            Font _wkdFont;
            KForm _kform;

            public SCPRenderer(Font defFont, Font wkdFont, KForm kform)
            {
                _defFont = defFont;
                _wkdFont = wkdFont;
                _kform = kform;
            }

            /// <summary>
            /// Draws the whole tile into an off-screen buffer cleared to the list background, then
            /// copies it to the screen; returning true reports the tile as drawn.
            /// </summary>
            public override bool OptionalRender(Graphics g, Rectangle r)
            {
                SCPCall scall = (SCPCall)(this.RowObject);
                if (scall == null)
                    return true;

				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;

				BufferedGraphics myBuffer = BufferedGraphicsManager.Current.Allocate(g, r);
				g = myBuffer.Graphics;

				g.Clear(this.ListView.BackColor);
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				Brush brush;
				brush = new SolidBrush(_kform.getColorByType("Not worked"));
				Brush notWorkedBrush = new SolidBrush(_kform.getColorByType("Not worked on band/mode"));
				Brush dupeBrush = new SolidBrush(_kform.getColorByType("Dupe"));

				RectangleF r2 = (RectangleF)r;
				SizeF size = g.MeasureString(scall.Callsign, _defFont, (int)r2.Width, sf);
				RectangleF r1 = r2;
				r1.Width = (float)(size.Width + 5.0);
				r1.Height = size.Height;
				// Dupes get the italic font and the "Dupe" colour, calls worked elsewhere get "Not
				// worked on band/mode", and all others get "Not worked".
				g.DrawString(scall.Callsign, scall.DoubleQSO ? _wkdFont : _defFont, scall.DoubleQSO ? dupeBrush : scall.WorkedAnywhere ? notWorkedBrush : brush, r1, sf);
				myBuffer.Render();
				myBuffer.Dispose();
				return true;
            }

            #region Overridden hit logic

            /// <summary>
            /// Overridden with an empty body so the renderer adds nothing to hit testing.
            /// </summary>
            protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
            {
                // Do nothing here
            }
            #endregion
        }
		#endregion

		#region Mouse Events

		private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Obtain the item that is located at the specified location of the ListView. 
            OlvListViewHitTestInfo item1 = this.listView1.OlvHitTest(e.X, e.Y);

            // Ignores clicks on empty space and on bracketed placeholders such as [UNIQUE].
            if (item1.Item == null || item1.Item.Text.Contains("["))
                return;

            // Obtain the string value of the item at the index number 0 (the first column).
            string itemInfo = item1.Item.Text;

            if (CallsignClicked != null)
                this.CallsignClicked(itemInfo);
        }
		#endregion
	}
}
