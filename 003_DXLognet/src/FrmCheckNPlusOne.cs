/*
 * Shows a tiled list of candidate callsigns, tinted by whether each was already worked, and runs a
 * background thread that fills it. A caller stores a request in scpWork under scpLock and signals
 * scpDoWork. The thread takes the request and passes ShowCalls a list it supplied, a list searched
 * by SearchSCPForN1Call, or a clear. ShowCalls builds SCPCall entries under _scpLock and hands
 * display to the UI thread, where SCPRenderer picks a font and brush from each entry's flags.
 * StartMainThread must run before StopMainThread, which otherwise waits forever on scpExit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DXLogDAL;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrightIdeasSoftware;

namespace DXLog.net
{
	public partial class FrmCheckNPlusOne : KForm
	{
		/// <summary>
		/// Raised on double-click with the chosen callsign; radio is -1 when AllRadios is true,
		/// otherwise RadioNumber.
		/// </summary>
		public delegate void CallsignClickedCB(string callsign, int radio);
		public event CallsignClickedCB CallsignClicked;

		public ContestData _cdata = null;

		/// <summary>
		/// The four styles follow the entry flags: italic for a dupe (DoubleQSO), bold for an exact
		/// match, and bold italic for both.
		/// </summary>
		private Font _windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, 10f);
		private Font _windowFontWorked = Helper.GetSpecialFont(FontStyle.Italic, 10f);
		private Font _windowFontMatched = Helper.GetSpecialFont(FontStyle.Bold, 10f);
		private Font _windowFontMatchedWorked = Helper.GetSpecialFont(FontStyle.Bold | FontStyle.Italic, 10f);

		/// <summary>
		/// Replaced on every ShowCalls and read by DisplayCallList and CountInvisibleItems, so all
		/// access goes through _scpLock.
		/// </summary>
		private List<SCPCall> _scpCallList = null;
		private object _scpLock = new object();

		/// <summary>
		/// Used only for the initial window size: 5 * 85 + 15 = 440 wide and (7 + 1) * 18 + 20 =
		/// 164 high.
		/// </summary>
		private int _colWidth = 85;
		private int _rowHeight = 18;
		private int _rows = 7;
		/// <summary>
		/// The last list and QSO shown are kept so a layout change can redraw the same content.
		/// </summary>
		private List<string> _displayedCalls = null;
		private DXQSO _displayedQSO = null;

		public bool InLogOnly = false;
		public int RadioNumber = 1;
		private bool _allRadios = true;
		public bool AllRadios
		{
			get
			{
				return _allRadios;
			}
			// Setting this recounts items so the title gains or loses the radio number.
			set
			{
				_allRadios = value;
				CountInvisibleItems();
			}
		}

		/// <summary>
		/// Filled with the displayed QSO and its callsign when the in-log-only option is toggled.
		/// </summary>
		public string matchStack;
		public DXQSO qsoStack;

		/// <summary>
		/// Manual-reset events: scpDoWork asks for work, scpRequestExit asks the thread to stop,
		/// and the thread sets scpExit once it has left its loop.
		/// </summary>
		public System.Threading.ManualResetEvent scpDoWork = new System.Threading.ManualResetEvent(false);
		public System.Threading.ManualResetEvent scpRequestExit = new System.Threading.ManualResetEvent(false);
		public System.Threading.ManualResetEvent scpExit = new System.Threading.ManualResetEvent(false);
		/// <summary>
		/// Pending request; a request written before the thread takes it replaces the earlier one,
		/// so only the latest is shown.
		/// </summary>
		public SCPData scpWork = null;
		public object scpLock = new object();
		private Thread scpMainThread = null;

		public FrmCheckNPlusOne()
		{
			InitializeComponent();
		}

		public FrmCheckNPlusOne(ContestData cdata)
		{
			_cdata = cdata;
			// getColorByType looks these names up, so the renderer's and InitializeLayout's
			// strings must match; DefaultColors follows the same order.
			ColorSetTypes = new string[] { "Background", "Not worked", "Dupe", "Not worked on band/mode" };
			DefaultColors = new Color[] { Color.SteelBlue, Color.White, Color.DarkRed, Color.Lime };
			InitializeComponent();
			listView1.Font = _windowFontDefault;
			Width = 5 * _colWidth + 15;
			Height = (_rows + 1) * _rowHeight + 20;
			AdjustContextMenuSizeOption();
			while (contextMenuStrip1.Items.Count > 0) contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
			FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
			showDataFromPrefillDatabaseToolStripMenuItem.Checked = ConfigFile.Config.Read("N1ShowDataFromPrefillDatabase", false);
		}

		/// <summary>
		/// Rebuilds the fonts and renderer for the new layout, then redraws the last list with
		/// them.
		/// </summary>
		void handle_FormLayoutChangeEvent()
		{
			InitializeLayout();
			ShowCalls(_displayedQSO, _displayedCalls);
		}

		public void StartMainThread()
		{
			scpMainThread = new Thread(SCPThreadWork);
			// A background thread does not keep the process alive if StopMainThread is never
			// called.
			scpMainThread.IsBackground = true;
			scpMainThread.Name = "SCP N1 thread";
			scpMainThread.Priority = ThreadPriority.BelowNormal;
			scpMainThread.Start();
		}

		public void StopMainThread()
		{
			// Blocks until the loop ends, then resets scpExit so a later start and stop pair waits
			// again.
			scpRequestExit.Set();
			scpExit.WaitOne();
			scpExit.Reset();
		}

		private void SCPThreadWork()
		{
			// Cleared on entry so a thread restarted after a stop is not ended at once.
			scpRequestExit.Reset();
			while (true)
			{
				try
				{
					WaitHandle.WaitAny(new WaitHandle[] { scpRequestExit, scpDoWork });
					// Exit is tested first, so it wins when both events are set.
					if (scpRequestExit.WaitOne(0)) break;
					if (scpDoWork.WaitOne(0))
					{
						SCPData scp = null;
						// Taking the request, nulling it and resetting the event in one lock keeps
						// a request written afterwards from being lost, as long as writers also
						// hold scpLock.
						lock (scpLock)
						{
							scp = scpWork;
							scpWork = null;
							scpDoWork.Reset();
						}

						if (scp != null)
						{
							// A supplied list is shown as is, a null callsign clears the list, and
							// any other callsign is searched, honoring InLogOnly.
							if (scp.scpCallsignList != null)
								ShowCalls(scp.scpQSO, scp.scpCallsignList); // FOR N1 from QSO
							else if (scp.scpCallsign == null)
								ShowCalls(null, null); // FOR Clear
							else
								ShowCalls(scp.scpQSO, _cdata.activeContest.SearchSCPForN1Call(scp.scpCallsign, InLogOnly)); // FOR N1 from Search text
						}
					}
				}
				catch
				{
					// Clears the signal so a failing request is not retried on every pass; the
					// loop keeps running.
					scpDoWork.Reset();
				}
			}
			scpExit.Set();
		}

		private delegate void fillGridDataDelegate(DXQSO _qso, List<string> _calls);

		/// <summary>
		/// May run on the worker thread or the UI thread; the list is built under the lock and
		/// drawing always happens on the UI thread.
		/// </summary>
		private void ShowCalls(DXQSO _qso, List<string> _list)
		{
			_displayedCalls = _list;
			_displayedQSO = _qso;

			lock (_scpLock)
			{
				// A fresh list every time, so a null input gives an empty display.
				_scpCallList = new List<SCPCall>();
				if (_list != null)
				{
					FillScpCallList(_qso, _list);
				}
			}

			if (listView1.InvokeRequired)
			{
				displayCallListDelegate de = new displayCallListDelegate(DisplayCallList);
				// BeginInvoke does not wait, so the worker can take the next request while the UI
				// draws.
				listView1.BeginInvoke(de);
			}
			else
			{
				DisplayCallList();
			}
		}
		
		private void FillScpCallList(DXQSO _qso, List<string> _list)
		{
			try
			{
				// Get all worked calls
				var _callsWorked = _cdata.GetWorkedCallsKeys(_list);

				// If no matches, then print [Unique] line
				if (_list == null || _list.Count == 0)
				{
					// An empty result yields one "[UNIQUE]" entry; its bracket sorts it first, and
					// double-click ignores it.
					SCPCall scpunique = new SCPCall();
					scpunique.Callsign = "[UNIQUE]";
					_scpCallList.Add(scpunique); // put on top
				}

				// Fill (additional info (Names, QTHs))
				List<KeyValuePair<string, string>> prefList = null;
				// The prefill lookup only runs when the menu option is checked.
				if (showDataFromPrefillDatabaseToolStripMenuItem.Checked)
					prefList = _cdata.activeContest.GetInfoListFromDBFile(_list);

				// Without a QSO there is nothing to compare against, so the calls are shown with
				// no flags.
				if (_qso == null)
				{
					// Display the calls only
					foreach (string _call in _list)
					{
						SCPCall scp = new SCPCall();
						scp.Callsign = _call;
						scp.WorkedAnywhere = false;
						scp.DoubleQSO = false;
						scp.Match = false;
						_scpCallList.Add(scp);
					}
				}
				else
				{
					// Entries are added in no fixed order, hence the lock on each add and the sort
					// at the end.
					Parallel.ForEach(_list, _call =>
					{
						SCPCall scp = new SCPCall();
						scp.Callsign = _call;

						if (_callsWorked.Contains(_call))
						{
							// True means a dupe for this QSO's period, band and mode; a call
							// worked only under other conditions is flagged WorkedAnywhere
							// instead.
							if (_cdata.CheckCallWorked(_call, _qso.Period, _qso.Band, _qso.Mode, _qso.QSOTime, _qso.Rcvd4, _qso.RecInfo, _qso.Callsign))
								scp.DoubleQSO = true;
							else
								scp.WorkedAnywhere = true;
						}
						if (_call == _qso.Callsign)
						{
							scp.Match = true;
						}

						if (showDataFromPrefillDatabaseToolStripMenuItem.Checked && prefList != null)
						{
							// List can contain multiple key => Value pairs so take all and join 
							var preList = prefList.FindAll(obj => obj.Key == _call).ToList();

							if (preList.Count > 0)
							{
								string prefdata = string.Empty;
								// get all values from multiple kewy => value pairs
								foreach (KeyValuePair<string, string> pair in preList)
								{
									if (prefdata != string.Empty)
										prefdata += "/";
									// Separators become commas, and several values are joined with
									// "/": "JOHN;PARIS" becomes "JOHN,PARIS", so the entry reads
									// "K1ABC (JOHN,PARIS)".
									prefdata += pair.Value.Replace(";", " ").Replace(",", " ").Trim().Replace(" ", ",");
								}
								scp.Callsign = _call + " (" + prefdata + ")";
							}
						}

						lock (_scpCallList)
						{
							_scpCallList.Add(scp);
						}
					});
				}

				// Order list: bracketed entries first, then worked on other band/mode, then dupes, then by callsign
				_scpCallList = _scpCallList.OrderBy(c => c.Callsign.StartsWith("[") ? 0 : 1).
					ThenBy(c => c.WorkedAnywhere ? 0 : 1).ThenBy(c => c.DoubleQSO ? 0 : 1).ThenBy(c => c.Callsign).ToList();
			}
			catch
			{
			}
		}

		private delegate void displayCallListDelegate();
		/// <summary>
		/// Every tile gets the width of the longest callsign, measured as that many X characters
		/// plus 8 pixels; a 12-character call gives tiles 12 X's wide plus 8.
		/// </summary>
		private void DisplayCallList()
		{
			try
			{
				// Determin width by all callsigns, also those that are above the view
				int charcount = 0;
				lock (_scpLock)
				{
					foreach (SCPCall c in _scpCallList)
					{
						charcount = Math.Max(c.Callsign.Length, charcount);
					}
					// Maximum number calculation
					SizeF size;
					using (Graphics g = listView1.CreateGraphics())
					{
						size = g.MeasureString(new string('X', charcount), _windowFontDefault);
					}
					// Fill List
					listView1.BeginUpdate();
					listView1.VirtualListSize = 0;
					listView1.TileSize = new Size((int)size.Width + 8, (int)size.Height + 1); // Calculated and +x for margin around it
					listView1.SetObjects(_scpCallList.AsEnumerable());
					listView1.EndUpdate();
					CountInvisibleItems();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds the title and adds "[+n]" for entries that do not fit. Example: 20 entries with
		/// the first 14 fully inside gives "[+6]". The owner or parent form must be a FrmMain or
		/// null, or the cast throws.
		/// </summary>
		private void CountInvisibleItems()
		{
			FrmMain mf = (FrmMain)(ParentForm == null ? this.Owner : ParentForm);
			String T = mf != null ? mf.GetRes("FRM_CHECK_N1_TITLE") : "N+1";
			if (!_allRadios)
			{
				T += " " + RadioNumber.ToString();
			}
			if (listView1.Items.Count == 0)
			{
				this.Text = T;
				return;
			}
			int i;
			for (i = 0; i < listView1.Items.Count; i++)
			{
				// Counting stops at the first tile not wholly inside the client area; every entry
				// from there on counts as hidden.
				if (!listView1.ClientRectangle.Contains(listView1.Items[i].Bounds))
				{
					break;
				}
			}

			lock (_scpLock)
			{
				if (i < _scpCallList.Count())
				{
					T += " [+" + (_scpCallList.Count - i).ToString() + "]";
				}
			}

			this.Text = T;
		}

		private void inLogOnlyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The flag only affects requests searched from text, where it is passed to
			// SearchSCPForN1Call.
			inLogOnlyToolStripMenuItem.Checked = !inLogOnlyToolStripMenuItem.Checked;
			InLogOnly = inLogOnlyToolStripMenuItem.Checked;
			if (_displayedQSO != null)
			{
				qsoStack = _displayedQSO;
				matchStack = _displayedQSO.Callsign;
			}
		}

		public override void InitializeLayout()
		{
			InitializeLayout(_windowFontDefault);
			// Courier layouts build the fonts directly from the layout; other layouts use the
			// helper's special font at the layout size.
			if (FormLayout.FontName.Contains("Courier"))
			{
				_windowFontDefault = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular);
				_windowFontWorked = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Italic);
				_windowFontMatched = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Bold);
				_windowFontMatchedWorked = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Italic | FontStyle.Bold);
			}
			else
			{
				_windowFontDefault = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
				_windowFontWorked = Helper.GetSpecialFont(FontStyle.Italic, FormLayout.FontSize);
				_windowFontMatched = Helper.GetSpecialFont(FontStyle.Bold, FormLayout.FontSize);
				_windowFontMatchedWorked = Helper.GetSpecialFont(FontStyle.Bold | FontStyle.Italic, FormLayout.FontSize);
			}
			listView1.Font = _windowFontDefault;
			listView1.BackColor = getColorByType("Background");
			// The renderer holds its own font references, so it must be rebuilt whenever the fonts
			// change.
			listView1.ItemRenderer = new SCPRenderer(_windowFontDefault, _windowFontWorked, _windowFontMatched, _windowFontMatchedWorked, this);
		}

		private void listView1_Resize(object sender, EventArgs e)
		{
			CountInvisibleItems();
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			listView1.Font = System.Drawing.SystemFonts.MessageBoxFont;
			FormLayoutChangeEvent -= handle_FormLayoutChangeEvent;
			base.OnClosing(e);
		}

		private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			OlvListViewHitTestInfo info = listView1.OlvHitTest(e.X, e.Y);
			// Bracketed entries such as "[UNIQUE]" cannot be picked.
			if (info.Item == null || info.Item.Text.Contains("[")) return;
			string _callsign = info.Item.Text;
			if (_callsign.Contains("("))
			{
				// Removes the prefill suffix, so "K1ABC (JOHN,PARIS)" yields "K1ABC".
				_callsign = _callsign.Substring(0, _callsign.IndexOf("(")).Trim();
			}
			if (this.CallsignClicked != null)
				this.CallsignClicked(_callsign, AllRadios == true ? -1 : RadioNumber);
		}

		private void showDataFromPrefillDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Only saves the setting; the change shows on the next fill.
			showDataFromPrefillDatabaseToolStripMenuItem.Checked = !showDataFromPrefillDatabaseToolStripMenuItem.Checked;
			ConfigFile.Config.Save("N1ShowDataFromPrefillDatabase", showDataFromPrefillDatabaseToolStripMenuItem.Checked);
		}

		/// <summary>
		/// Renderer to display N+1 Call in certain way
		/// </summary>
		internal class SCPRenderer : BaseRenderer
		{
			private Font _defFont = null;
			private Font _wkdFont = null;
			private Font _matchFont = null;
			private Font _matchwkdFont = null;
			private KForm _kform = null;

			public SCPRenderer(Font defFont, Font wkdFont, Font matchFont, Font matchwkdFont, KForm kform)
			{
				_defFont = defFont;
				_wkdFont = wkdFont;
				_matchFont = matchFont;
				_matchwkdFont = matchwkdFont;
				_kform = kform;
			}

			/// <summary>
			/// Draws into an off-screen buffer and copies it to the cell; returning true tells
			/// ObjectListView the cell is already drawn.
			/// </summary>
			public override bool OptionalRender(Graphics g, Rectangle r)
			{
				SCPCall scp = (SCPCall)RowObject;
				if (scp == null) return true;

				StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Near;

				BufferedGraphics buffer = BufferedGraphicsManager.Current.Allocate(g, r);
				g = buffer.Graphics;
				g.Clear(ListView.BackColor);
				g.SmoothingMode = SmoothingMode.AntiAlias;

				Brush brushNotWorked = new SolidBrush(_kform.getColorByType("Not worked"));
				Brush brushNotWorkedMode = new SolidBrush(_kform.getColorByType("Not worked on band/mode"));
				Brush brushWorked = new SolidBrush(_kform.getColorByType("Dupe"));

				RectangleF rect = (RectangleF)r;
				SizeF size = g.MeasureString(scp.Callsign, _defFont, (int)rect.Width, sf);
				// Width gets 20 pixels beyond the measured text to leave room for the bold or
				// italic fonts.
				RectangleF rect2 = rect; rect2.Width = size.Width + 20; rect2.Height = size.Height;
				Font font;
				if (scp.DoubleQSO)
				{
					font = scp.Match ? _matchwkdFont : _wkdFont;
				}
				else
				{
					font = scp.Match ? _matchFont : _defFont;
				}
				// Dupe color wins, then the worked-on-other-band/mode color, otherwise the
				// not-worked color.
				g.DrawString(scp.Callsign, font, scp.DoubleQSO ? brushWorked : (scp.WorkedAnywhere ? brushNotWorkedMode : brushNotWorked), rect2, sf);

				buffer.Render();
				buffer.Dispose();

				return true;
			}

			protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
			{
			}
		}
	}
}
