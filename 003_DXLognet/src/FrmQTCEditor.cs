/*
 * Shows every sent and received QTC of the active contest in an editable grid, one row per QTC
 * entry, with the entry's ID kept in the row Tag. Rows are loaded in the constructor and later
 * added or removed through AddQTC and DeleteQTC, which first move onto the UI thread.
 * Double-clicking an editable cell opens FrmQTCEditorEdit and writes the new value into the
 * contest through UpdateQTCCallsign or UpdateQTCData. It then copies the stored result back into
 * the grid, tells the main form to save, and re-sorts. The context menu scrolls to either end of
 * the grid and searches the Station column, wrapping around from the selected row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DXLog;


namespace DXLog.net
{
    public class FrmQTCEditor : KForm
    {
        /// <summary>
        /// Starting font; InitializeLayout replaces it with one built from the current form layout.
        /// </summary>
        private Font _windowFontDefault = Helper.GetSpecialFont(System.Drawing.FontStyle.Regular, 10.0f);

        /// <summary>
        /// Contest whose QTCSentList and QTCRecvList fill the grid, and whose update methods
        /// receive the edits.
        /// </summary>
        private ContestData _cdata;
        private DataGridViewTextBoxColumn QTCTime;
        private DataGridViewTextBoxColumn QTCFreq;
        private DataGridViewTextBoxColumn QTCStatus;
        private DataGridViewTextBoxColumn QTCGroup;
        private DataGridViewTextBoxColumn QTCStation;
        private DataGridViewTextBoxColumn QTCUTC;
        private DataGridViewTextBoxColumn QTCCallsign;
        private DataGridViewTextBoxColumn QTCExch;
        private DataGridView dataGridView1;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem topToolStripMenuItem;
        private ToolStripMenuItem bottomToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem searchToolStripMenuItem;
        private ToolStripMenuItem searchAgainToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        /// <summary>
        /// Station text from the last search dialog, kept so the dialog opens with it and "search
        /// again" can reuse it.
        /// </summary>
        private string searchString = string.Empty;
        private System.ComponentModel.IContainer components = null;

        public FrmQTCEditor()
        {
            InitializeComponent();
        }

        public FrmQTCEditor(ContestData cdata)
        {
            _cdata = cdata;

            // Parallel arrays: each colour set name pairs with the default colour at the same
            // index, and getColorByType looks colours up by these names.
            this.ColorSetTypes = new[] { "Background", "Text", "Error" };
            this.DefaultColors = new[] { Color.PaleTurquoise, Color.Black, Color.Red };

            InitializeComponent();

            dataGridView1.ReadOnly = false;

            // Adding an item to another ToolStrip takes it out of its previous owner, so each Add
            // shrinks contextMenuStrip1 and the loop ends once every item has moved into this
            // form's menu.
            while (contextMenuStrip1.Items.Count > 0)
                contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);

            FormLayoutChangeEvent += new FormLayoutChange(handle_FormLayoutChangeEvent);

            dataGridView1.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;

            // Sent entries are added before received ones, and the sort below sets the final
            // order.
            dataGridView1.RowCount = 0;
            foreach (QTC qsent in _cdata.activeContest.QTCSentList.Values)
            {
                foreach (QTCData data in qsent.QTCList)
                {
                    addQTC(data);
                }
            }
            foreach (QTC qrcvd in _cdata.activeContest.QTCRecvList.Values)
            {
                foreach (QTCData data in qrcvd.QTCList)
                {
                    addQTC(data);
                }
            }

            // Column 0 holds "yyyy-MM-dd HH:mm" text, so an ascending string sort is also
            // chronological.
            dataGridView1.Sort(dataGridView1.Columns[0], ListSortDirection.Ascending);

            searchAgainToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Safe to call from any thread: off the UI thread the add is queued with BeginInvoke and
        /// this returns before the row exists.
        /// </summary>
        public void AddQTC(QTCData data)
        {
            if (this.InvokeRequired)
            {
                qtcCB d = new qtcCB(addQTC);
                BeginInvoke(d, new object[] { data });
            }
            else
                addQTC(data);
        }
        /// <summary>
        /// Same marshalling as AddQTC; a queued delete runs later on the UI thread.
        /// </summary>
        public void DeleteQTC(QTCData data)
        {
            if (this.InvokeRequired)
            {
                qtcCB d = new qtcCB(deleteQTC);
                BeginInvoke(d, new object[] { data });
            }
            else
                deleteQTC(data);
        }

        private void addQTC(QTCData data)
        {
            // Cell order must match the designer columns: 0 time, 1 frequency, 2
            // "Sent"/"Received", 3 "group/number", 4 station, 5 QTC time, 6 QTC callsign, 7
            // serial. For example, group 3 and number 10 give "3/10".
            int index = dataGridView1.Rows.Add(new object[] { data.Time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), data.Freq.ToString("#.0", CultureInfo.InvariantCulture), data.IsSentQTC ? "Sent" : "Received", data.Group.ToString() + "/" + data.Number.ToString(), data.Callsign, data.QTCTime, data.QTCCallsign, data.QTCSerial });
            // The Tag is the only link from a row back to its QTC; deletion, the sort tie-break
            // and edits all read it.
            dataGridView1.Rows[index].Tag = data.IDQTC;
        }

        public void deleteQTC(QTCData data)
        {
            // Removes only the first row whose Tag matches the ID; if no row matches, nothing
            // changes.
            for (int i = 0; i < dataGridView1.RowCount; i++)
            {
                if ((int)dataGridView1.Rows[i].Tag == data.IDQTC)
                {
                    dataGridView1.Rows.RemoveAt(i);
                    return;
                }
            }
        }

        public override void InitializeLayout()
        {
            // The base layout runs with the previous font before the new font is chosen, so the
            // grid below gets the new one.
            InitializeLayout(this._windowFontDefault);
            if(FormLayout.FontName.Contains("Courier"))
                this._windowFontDefault = new Font(FormLayout.FontName, FormLayout.FontSize, System.Drawing.FontStyle.Regular);
            else
                this._windowFontDefault = Helper.GetSpecialFont(System.Drawing.FontStyle.Regular, FormLayout.FontSize);

            BackColor = getColorByType("Background");

            dataGridView1.Width = this.ClientSize.Width;
            dataGridView1.BackgroundColor = getColorByType("Background");
            dataGridView1.GridColor = getColorByType("Background");
            dataGridView1.Font = _windowFontDefault;
            dataGridView1.DefaultCellStyle.Font = _windowFontDefault;
            dataGridView1.DefaultCellStyle.BackColor = getColorByType("Background");
            dataGridView1.DefaultCellStyle.ForeColor = getColorByType("Text");
            dataGridView1.ClearSelection();
        }


        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        private void contextMenuStrip2_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Selection is cleared only when the menu closes without a click, because the search
            // items start from the selected row.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                dataGridView1.ClearSelection();
        }

        private void contextMenuStrip2_Opened(object sender, EventArgs e)
        {

        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // A new delegate for the same instance method compares equal to the one added in the
            // constructor, so this detaches it.
            FormLayoutChangeEvent -= new FormLayoutChange(handle_FormLayoutChangeEvent);
            base.OnClosing(e);
        }

        private void dataGridView1_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Cells are compared as text, case-sensitively, under the invariant culture.
            e.SortResult = String.Compare((string)e.CellValue1, (string)e.CellValue2, false, CultureInfo.InvariantCulture);
            if (e.SortResult == 0)
            {
                int id1 = (int)(dataGridView1.Rows[e.RowIndex1].Tag);
                int id2 = (int)(dataGridView1.Rows[e.RowIndex2].Tag);
                // Ties are broken by QTC ID, so equal cells keep a fixed order; for example, two
                // rows with the same time and IDs 3 and 7 sort 3 first in ascending order.
                e.SortResult = (id1 < id2) ? (-1) : 1;
            }
            e.Handled = true;
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            // Only columns 4 to 7 are editable, so only station, QTC time, QTC callsign and serial
            // cells open the dialog.
            if (!dataGridView1.Columns[e.ColumnIndex].ReadOnly)
            {
                // The current cell moves to the read-only time column of the row so the clicked
                // cell is not in edit mode while the dialog runs.
                this.dataGridView1.CurrentCell = this.dataGridView1.Rows[e.RowIndex].Cells[0];


                FrmQTCEditorEdit f = new FrmQTCEditorEdit();
                f.lbData.Text = dataGridView1.Columns[e.ColumnIndex].HeaderText;
                f.tbData.Text = (string)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                f.tbData.SelectAll();
                f.ActiveControl = f.tbData;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    int id = (int)(dataGridView1.Rows[e.RowIndex].Tag);
                    // The group cell "band/number" is split; for example, "3/10" gives band 3 and
                    // number 10. Any malformed part ends the edit without changing anything.
                    string[] s = ((string)dataGridView1.Rows[e.RowIndex].Cells[3].Value).Split('/');
                    if (s.Length != 2)
                    {
                        //error
                        return;
                    }
                    int band;
                    if (!int.TryParse(s[0], out band))
                    {
                        //error
                        return;
                    }
                    int number;
                    if (!int.TryParse(s[1], out number))
                    {
                        //error
                        return;
                    }

                    // A station edit renames that callsign in every row with the same old callsign
                    // and the same band, not only in the clicked row.
                    if (e.ColumnIndex == 4)
                    {
                        string oldCallsign = (string)dataGridView1.Rows[e.RowIndex].Cells[4].Value;

                        for (int i = 0; i < dataGridView1.Rows.Count; i++)
                        {
                            if (oldCallsign == (string)dataGridView1.Rows[i].Cells[4].Value)
                            {
                                string[] sloop = ((string)dataGridView1.Rows[i].Cells[3].Value).Split('/');
                                if (sloop.Length != 2)
                                {
                                    //error
                                    continue;
                                }
                                int bandloop;
                                if (!int.TryParse(sloop[0], out bandloop))
                                {
                                    //error
                                    continue;
                                }
                                int numberloop;
                                if (!int.TryParse(sloop[1], out numberloop))
                                {
                                    //error
                                    continue;
                                }
                                if (bandloop == band)
                                {
                                    // Each matching row is updated with its own number, while sent
                                    // or received is taken from the clicked row.
                                    QTCData data = this._cdata.activeContest.UpdateQTCCallsign(oldCallsign,
                                        (string)dataGridView1.Rows[e.RowIndex].Cells[2].Value == "Sent",
                                        band, numberloop, f.tbData.Text);
                                    // A null result means the contest did not update the entry, so
                                    // that row keeps its old text and nothing is saved.
                                    if (data != null)
                                    {
                                        this.dataGridView1.Rows[i].Cells[4].Value = f.tbData.Text;
                                        FrmMain frm = (FrmMain)(this.ParentForm ?? this.Owner);
                                        if (frm != null)
                                        {
                                            frm.QTCSaveChanged(data);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only the edited field gets a value; the other two stay null when passed
                        // to UpdateQTCData.
                        string qTCTime = null;
                        string qTCCallsign = null;
                        string qTCSerial = null;
                        switch (e.ColumnIndex)
                        {
                            case 5:
                                qTCTime = f.tbData.Text;
                                break;
                            case 6:
                                qTCCallsign = f.tbData.Text;
                                break;
                            case 7:
                                qTCSerial = f.tbData.Text;
                                break;
                            default:
                                return;
                        }
                        QTCData data = this._cdata.activeContest.UpdateQTCData((string)dataGridView1.Rows[e.RowIndex].Cells[4].Value, 
                            (string)dataGridView1.Rows[e.RowIndex].Cells[2].Value=="Sent", 
                            id, qTCTime, qTCCallsign, qTCSerial);
                        if (data != null)
                        {
                            // All three cells are refreshed from the returned entry, so the grid
                            // shows what the contest stored rather than the raw input.
                            this.dataGridView1.Rows[e.RowIndex].Cells[5].Value = data.QTCTime;
                            this.dataGridView1.Rows[e.RowIndex].Cells[6].Value = data.QTCCallsign;
                            this.dataGridView1.Rows[e.RowIndex].Cells[7].Value = data.QTCSerial;
                            FrmMain frm = (FrmMain)(this.ParentForm ?? this.Owner);
                            if (frm != null)
                            {
                                frm.QTCSaveChanged(data);
                            }
                        }
                    }

                }

                // Runs whether the dialog returned OK or not, putting focus back on the clicked
                // cell before re-sorting.
                this.dataGridView1.CurrentCell = this.dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex];
                this.sortRows();
            }
        }

        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount > 0)
            {
                this.dataGridView1.FirstDisplayedScrollingRowIndex = 0;
            }
        }

        private void bottomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataGridView1.RowCount > 0)
            {
                this.dataGridView1.FirstDisplayedScrollingRowIndex = dataGridView1.RowCount - 1;
            }
        }

        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmQTCEditorEdit f = new FrmQTCEditorEdit();
            f.Text = "Search QTC";
            f.lbData.Text = "Station";
            f.tbData.Text = this.searchString;
            f.tbData.SelectAll();
            f.ActiveControl = f.tbData;
            if (f.ShowDialog() == DialogResult.OK)
            {
                this.searchString = f.tbData.Text;
                this.search();
            }
        }

        private void searchAgainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.search();
        }

        private void search()
        {
            // With nothing selected, fromRow is -1, so the first loop scans every row and the
            // second loop does nothing.
            int fromRow = -1;
            if (this.dataGridView1.GetCellCount(DataGridViewElementStates.Selected) > 0)
            {
                fromRow = this.dataGridView1.SelectedCells[0].RowIndex;
            }
            // Scans below the selected row, then wraps to the rows above it. For example, with 5
            // rows and row 2 selected, rows 3, 4, 0 and 1 are tested. The selected row itself is
            // not tested.
            for (int i = fromRow + 1; i < this.dataGridView1.RowCount; i++)
            {
                // Exact, case-sensitive match on the station column; the dialog uppercases what is
                // typed.
                if ((string)this.dataGridView1.Rows[i].Cells[4].Value == this.searchString)
                {
                    this.dataGridView1.CurrentCell = this.dataGridView1.Rows[i].Cells[4];
                    this.searchAgainToolStripMenuItem.Enabled = true;
                    return;
                }
            }
            for (int i = 0; i < fromRow; i++)
            {
                if ((string)this.dataGridView1.Rows[i].Cells[4].Value == this.searchString)
                {
                    this.dataGridView1.CurrentCell = this.dataGridView1.Rows[i].Cells[4];
                    this.searchAgainToolStripMenuItem.Enabled = true;
                    return;
                }
            }
            // "Search again" stays enabled only after a hit.
            this.searchAgainToolStripMenuItem.Enabled = false;
        }

        private delegate void RefreshItemsDel(bool refreshFilter);
        
        private delegate void qtcCB(QTCData data);


        /// <summary>
        /// Safe to call from any thread; off the UI thread the sort is queued with BeginInvoke.
        /// </summary>
        public void SortRows()
        {
            if (this.InvokeRequired)
            {
                sortCB d = new sortCB(sortRows);
                BeginInvoke(d);
            }
            else
                sortRows();
        }

        private void sortRows()
        {
            // Edited values can change the order, so the grid's current sort column and direction
            // are applied again; if the grid is unsorted, nothing is re-sorted.
            DataGridViewColumn c = dataGridView1.SortedColumn;
            if (c != null)
            {
                dataGridView1.Sort(c, (dataGridView1.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
            }

            // Scrolls only when the current row is outside the visible rows, putting it at the
            // top.
            if (dataGridView1.CurrentCell != null)
                if ((dataGridView1.CurrentRow.Index >= dataGridView1.FirstDisplayedScrollingRowIndex)
                    && (dataGridView1.CurrentRow.Index < dataGridView1.FirstDisplayedScrollingRowIndex + dataGridView1.DisplayedRowCount(false)))
                {
                    //nothing
                }
                else
                {
                    dataGridView1.FirstDisplayedScrollingRowIndex = dataGridView1.CurrentRow.Index;
                }
        }

        private delegate void sortCB();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Columns 0 to 3 (time, frequency, status, group) are read-only and columns 4 to 7 are
        /// editable; the double-click handler relies on this split and on these column indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQTCEditor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.topToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchAgainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.QTCTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCFreq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCStation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCUTC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCCallsign = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QTCExch = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topToolStripMenuItem,
            this.bottomToolStripMenuItem,
            this.toolStripMenuItem1,
            this.searchToolStripMenuItem,
            this.searchAgainToolStripMenuItem,
            this.toolStripMenuItem2});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            this.contextMenuStrip2.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip2_Closed);
            this.contextMenuStrip2.Opened += new System.EventHandler(this.contextMenuStrip2_Opened);
            // 
            // topToolStripMenuItem
            // 
            this.topToolStripMenuItem.Name = "topToolStripMenuItem";
            resources.ApplyResources(this.topToolStripMenuItem, "topToolStripMenuItem");
            this.topToolStripMenuItem.Click += new System.EventHandler(this.topToolStripMenuItem_Click);
            // 
            // bottomToolStripMenuItem
            // 
            this.bottomToolStripMenuItem.Name = "bottomToolStripMenuItem";
            resources.ApplyResources(this.bottomToolStripMenuItem, "bottomToolStripMenuItem");
            this.bottomToolStripMenuItem.Click += new System.EventHandler(this.bottomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            resources.ApplyResources(this.searchToolStripMenuItem, "searchToolStripMenuItem");
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.searchToolStripMenuItem_Click);
            // 
            // searchAgainToolStripMenuItem
            // 
            this.searchAgainToolStripMenuItem.Name = "searchAgainToolStripMenuItem";
            resources.ApplyResources(this.searchAgainToolStripMenuItem, "searchAgainToolStripMenuItem");
            this.searchAgainToolStripMenuItem.Click += new System.EventHandler(this.searchAgainToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.QTCTime,
            this.QTCFreq,
            this.QTCStatus,
            this.QTCGroup,
            this.QTCStation,
            this.QTCUTC,
            this.QTCCallsign,
            this.QTCExch});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dataGridView1_SortCompare);
            // 
            // QTCTime
            // 
            this.QTCTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.QTCTime.DefaultCellStyle = dataGridViewCellStyle1;
            this.QTCTime.FillWeight = 120F;
            resources.ApplyResources(this.QTCTime, "QTCTime");
            this.QTCTime.Name = "QTCTime";
            this.QTCTime.ReadOnly = true;
            // 
            // QTCFreq
            // 
            this.QTCFreq.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.QTCFreq.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.QTCFreq, "QTCFreq");
            this.QTCFreq.Name = "QTCFreq";
            this.QTCFreq.ReadOnly = true;
            // 
            // QTCStatus
            // 
            this.QTCStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.QTCStatus.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.QTCStatus, "QTCStatus");
            this.QTCStatus.Name = "QTCStatus";
            this.QTCStatus.ReadOnly = true;
            // 
            // QTCGroup
            // 
            this.QTCGroup.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.QTCGroup, "QTCGroup");
            this.QTCGroup.Name = "QTCGroup";
            this.QTCGroup.ReadOnly = true;
            // 
            // QTCStation
            // 
            this.QTCStation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.QTCStation.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.QTCStation, "QTCStation");
            this.QTCStation.Name = "QTCStation";
            // 
            // QTCUTC
            // 
            this.QTCUTC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.QTCUTC.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.QTCUTC, "QTCUTC");
            this.QTCUTC.Name = "QTCUTC";
            // 
            // QTCCallsign
            // 
            this.QTCCallsign.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.QTCCallsign.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.QTCCallsign, "QTCCallsign");
            this.QTCCallsign.Name = "QTCCallsign";
            // 
            // QTCExch
            // 
            this.QTCExch.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.QTCExch.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.QTCExch, "QTCExch");
            this.QTCExch.Name = "QTCExch";
            // 
            // FrmQTCEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip2;
            this.Controls.Add(this.dataGridView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmQTCEditor";
            this.contextMenuStrip2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
