/*
 * Antenna selector window for one radio, with tile lists for the RX, TX and second-receiver (RX1)
 * antennas. The setters fill these lists, either from plain name lists or from antenna objects
 * that know which radio holds them. The setters also store the current positions in `_antPos1`,
 * which the tile renderers read when they paint. A left click on a tile asks the main form to
 * switch to that antenna. A right click remembers the tile so the context menu's Release item can
 * free it. Any layout change re-sizes the lists and the window from the current font and item
 * counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;
using DXLComm;

namespace DXLog.net;

public partial class FrmAntSelector : KForm
{
    private Label lbAntRX1;

    private Label lbAntTX1;

    private ObjectListView olvRadio1RX;

    private OLVColumn olvColumn1;

    private ObjectListView olvRadio1TX;

    private OLVColumn olvColumn2;

    private Label lbAntRX1RX;

    private ObjectListView olvRadio1RXRX;

    private OLVColumn olvColumn3;

    private ContextMenuStrip contextMenuStrip2;

    private ToolStripMenuItem releaseToolStripMenuItem;

    private ToolStripSeparator toolStripMenuItem1;

    /// <summary>
    /// Set by a right-click and cleared by Release, so each right-click allows at most one release.
    /// </summary>
    private bool rightMouseDownDetected = false;

    /// <summary>
    /// List that received the last right-click; its name tells Release whether to free an RX, TX or
    /// RX1 antenna.
    /// </summary>
    private ObjectListView rmolv = null;

    /// <summary>
    /// Index of the last right-clicked tile, or -1 when the last right-click hit no tile.
    /// </summary>
    private int rmidx = -1;

    /// <summary>
    /// These three lists keep the antenna objects from the last `SetASCAntennaList` call.
    /// </summary>
    private List<AntennaObject> rxAntList = null;

    private List<AntennaObject> rx1AntList = null;

    private List<AntennaObject> txAntList = null;

    private ContestData _cdata = null;

    /// <summary>
    /// Starts as Courier New 9 pt and is replaced on every `InitializeLayout` from the form layout
    /// settings.
    /// </summary>
    private Font _windowFont = new Font("Courier New", 9f, FontStyle.Regular);

    /// <summary>
    /// Current antenna index per slot: 0 is RX, 1 is TX and 2 is RX1, with -1 meaning none. The
    /// tile renderers read it on each paint. `SetAntennaList` stores the caller's list itself, not
    /// a copy.
    /// </summary>
    public List<int> _antPos1 = null;

    private int _radioNumber = 1;

    private IContainer components = null;

    /// <summary>
    /// Also passed to the main form on every change or release to say which radio is meant; setting
    /// it to 2 titles the window "Antenna selector R2".
    /// </summary>
    public int RadioNumber
    {
        get
        {
            return _radioNumber;
        }
        set
        {
            _radioNumber = value;
            Text = $"Antenna selector R{_radioNumber}";
        }
    }

    public FrmAntSelector()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The colour names and default colours are paired by position, so "Background" defaults to
    /// turquoise and "Used back color" to red. Both arrays are set before `InitializeComponent`.
    /// </summary>
    public FrmAntSelector(ContestData cdata)
    {
        _cdata = cdata;
        ColorSetTypes = new string[6] { "Background", "Color", "Selection back color", "Selection color", "Used back color", "Used color" };
        DefaultColors = new Color[6]
        {
            Color.Turquoise,
            Color.Black,
            Color.Green,
            Color.Yellow,
            Color.Red,
            Color.Yellow
        };
        InitializeComponent();
        AdjustContextMenuSizeOption();
        // The loop ends because adding an item to another strip removes it from
        // `contextMenuStrip1`. Those items therefore end up below Release and the separator in
        // this form's menu.
        while (contextMenuStrip1.Items.Count > 0)
        {
            contextMenuStrip2.Items.Add(contextMenuStrip1.Items[0]);
        }
        base.FormLayoutChangeEvent += handle_FormLayoutChangeEvent;
    }

    public void handle_FormLayoutChangeEvent()
    {
        InitializeLayout();
    }

    /// <summary>
    /// Applies the layout font and colours to the labels and lists, then rebuilds the three
    /// renderers so they paint with the new font. It also recomputes the tile and list sizes, shows
    /// or hides the RX1 block, and sets the window size to fit.
    /// </summary>
    public override void InitializeLayout()
    {
        InitializeLayout(_windowFont);
        // A layout font whose name contains "Courier" is used as given; any other is replaced by
        // the helper's special font at the same size.
        if (base.FormLayout.FontName.Contains("Courier"))
        {
            _windowFont = new Font(base.FormLayout.FontName, base.FormLayout.FontSize, FontStyle.Regular);
        }
        else
        {
            _windowFont = Helper.GetSpecialFont(FontStyle.Regular, base.FormLayout.FontSize);
        }
        try
        {
            BackColor = getColorByType("Background");
            lbAntRX1.ForeColor = getColorByType("Color");
            lbAntRX1RX.ForeColor = getColorByType("Color");
            lbAntTX1.ForeColor = getColorByType("Color");
            olvRadio1RX.BackColor = getColorByType("Background");
            olvRadio1RXRX.BackColor = getColorByType("Background");
            olvRadio1TX.BackColor = getColorByType("Background");
            lbAntRX1.Font = _windowFont;
            lbAntRX1RX.Font = _windowFont;
            lbAntTX1.Font = _windowFont;
            olvRadio1RX.Font = _windowFont;
            olvRadio1RXRX.Font = _windowFont;
            olvRadio1TX.Font = _windowFont;
            // The last renderer argument picks the `_antPos1` slot, so RX reads slot 0, RX1 slot 2
            // and TX slot 1.
            olvRadio1RX.ItemRenderer = new AntRenderer(this, _windowFont, 1, 0);
            olvRadio1RXRX.ItemRenderer = new AntRenderer(this, _windowFont, 1, 2);
            olvRadio1TX.ItemRenderer = new AntRenderer(this, _windowFont, 1, 1);
            // A tile is as wide as 20 'Q' characters and 5 pixels taller than a line. If a line
            // measured 15 pixels, tiles would be 20 high and each list would first be sized to
            // 100, five tiles.
            SizeF sizeF = olvRadio1RX.CreateGraphics().MeasureString("QQQQQQQQQQQQQQQQQQQQ", _windowFont);
            olvRadio1RX.TileSize = new Size((int)sizeF.Width, (int)sizeF.Height + 5);
            olvRadio1RXRX.TileSize = new Size((int)sizeF.Width, (int)sizeF.Height + 5);
            olvRadio1TX.TileSize = new Size((int)sizeF.Width, (int)sizeF.Height + 5);
            olvRadio1RX.Size = new Size((int)sizeF.Width, ((int)sizeF.Height + 5) * 5);
            olvRadio1RXRX.Size = new Size((int)sizeF.Width, ((int)sizeF.Height + 5) * 5);
            olvRadio1TX.Size = new Size((int)sizeF.Width, ((int)sizeF.Height + 5) * 5);
            lbAntRX1.Width = olvRadio1RX.Width;
            lbAntRX1RX.Width = olvRadio1RX.Width;
            lbAntTX1.Width = olvRadio1TX.Width;
            // RX and TX share one height, with at least two rows and otherwise the larger item
            // count. With 3 RX and 5 TX antennas and 20-pixel tiles, both lists become 100 high.
            int listRows = 2;
            if (olvRadio1RX.Items.Count > listRows)
            {
                listRows = olvRadio1RX.Items.Count;
            }
            if (olvRadio1TX.Items.Count > listRows)
            {
                listRows = olvRadio1TX.Items.Count;
            }
            olvRadio1RX.Height = olvRadio1RX.TileSize.Height * listRows;
            olvRadio1TX.Height = olvRadio1TX.TileSize.Height * listRows;
            // contentBottom tracks the bottom edge of the content, and each block is followed by a 6-pixel
            // gap.
            int contentBottom = olvRadio1RX.Bottom + 6;
            // The RX1 label and list are moved below the RX list only when they have items;
            // otherwise both are hidden and the window ends 6 pixels below the RX list.
            if (olvRadio1RXRX.Items.Count > 0)
            {
                lbAntRX1RX.Visible = true;
                olvRadio1RXRX.Visible = true;
                int rx1Rows = 2;
                if (olvRadio1RXRX.Items.Count > rx1Rows)
                {
                    rx1Rows = olvRadio1RXRX.Items.Count;
                }
                olvRadio1RXRX.Height = olvRadio1RXRX.TileSize.Height * rx1Rows;
                lbAntRX1RX.Location = new Point(lbAntRX1RX.Location.X, contentBottom);
                olvRadio1RXRX.Location = new Point(olvRadio1RXRX.Location.X, lbAntRX1RX.Bottom + 6);
                contentBottom = olvRadio1RXRX.Bottom + 6;
            }
            else
            {
                olvRadio1RXRX.Visible = false;
                lbAntRX1RX.Visible = false;
            }
            // Without TX items the window is only as wide as the RX column plus a 12-pixel margin.
            if (olvRadio1TX.Items.Count > 0)
            {
                ClientSize = new Size(olvRadio1TX.Right + 12, contentBottom);
            }
            else
            {
                ClientSize = new Size(olvRadio1RX.Right + 12, contentBottom);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Each name's list position becomes its tile index, which is the value stored in `_antPos1`
    /// and sent to the main form on a click.
    /// </summary>
    private List<AntennaPos> ConvertList(List<string> inList)
    {
        List<AntennaPos> list = new List<AntennaPos>();
        for (int i = 0; i < inList.Count; i++)
        {
            AntennaPos item = new AntennaPos
            {
                Index = i,
                Antenna = inList[i]
            };
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Builds tiles from antenna objects. A tile is marked used when its antenna is neither free
    /// nor held by `radioid`, which means another radio has it. Each antenna held by `radioid`
    /// writes its index into `_antPos1[txrx]`, so when several are held the last one wins.
    /// `_antPos1` must already exist before this is called.
    /// </summary>
    private List<AntennaPos> ConvertASCList(int txrx, List<AntennaObject> aoList, int radioid)
    {
        List<AntennaPos> list = new List<AntennaPos>();
        for (int i = 0; i < aoList.Count; i++)
        {
            AntennaObject antennaObject = aoList[i];
            AntennaPos item = new AntennaPos
            {
                Index = i,
                Antenna = antennaObject.AntennaName,
                isUsed = !antennaObject.IsFree && !antennaObject.IsUsedBy(radioid)
            };
            if (antennaObject.IsUsedBy(radioid))
            {
                _antPos1[txrx] = item.Index;
            }
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Fills the RX and TX lists from `antList[0]` and `antList[1]` and sizes them as
    /// `InitializeLayout` does. Calls from other threads are re-run on the UI thread through
    /// `Invoke` before anything is touched.
    /// </summary>
    public void SetAntennaList(List<List<string>> antList, List<int> antPos, bool selectFirstAvailable)
    {
        if (InvokeRequired)
        {
            SetAntennaListCB method = SetAntennaList;
            Invoke(method, antList, antPos, selectFirstAvailable);
            return;
        }
        _antPos1 = antPos;
        olvRadio1RX.SetObjects(ConvertList(antList[0]));
        olvRadio1TX.SetObjects(ConvertList(antList[1]));
        Graphics graphics = olvRadio1RX.CreateGraphics();
        SizeF sizeF = graphics.MeasureString("QQQQQQQQQQQQQQQQQQQQ", _windowFont);
        int listRows = 2;
        if (olvRadio1RX.Items.Count > listRows)
        {
            listRows = olvRadio1RX.Items.Count;
        }
        if (olvRadio1TX.Items.Count > listRows)
        {
            listRows = olvRadio1TX.Items.Count;
        }
        olvRadio1RX.Height = olvRadio1RX.TileSize.Height * listRows;
        olvRadio1TX.Height = olvRadio1TX.TileSize.Height * listRows;
        int contentBottom = olvRadio1RX.Bottom + 6;
        if (olvRadio1TX.Items.Count > 0)
        {
            ClientSize = new Size(olvRadio1TX.Right + 12, contentBottom);
        }
        else
        {
            ClientSize = new Size(olvRadio1RX.Right + 12, contentBottom);
        }
    }

    /// <summary>
    /// Resets all three positions to -1 before the lists are converted, so a slot stays -1 when
    /// this radio holds no antenna in that list. The RX and TX lists are checked against `radioid`,
    /// the RX1 list against `radiorxid`.
    /// </summary>
    public void SetASCAntennaList(List<AntennaObject> RXAntList, List<AntennaObject> TXAntList, List<AntennaObject> RX1AntList, int radioid, int radiorxid, bool selectFirstAvailable)
    {
        if (InvokeRequired)
        {
            SetASCAntennaListCB method = SetASCAntennaList;
            Invoke(method, RXAntList, TXAntList, RX1AntList, radioid, radiorxid, selectFirstAvailable);
            return;
        }
        _antPos1 = new List<int> { -1, -1, -1 };
        rxAntList = RXAntList;
        rx1AntList = RX1AntList;
        txAntList = TXAntList;
        olvRadio1RX.SetObjects(ConvertASCList(0, rxAntList, radioid));
        olvRadio1RXRX.SetObjects(ConvertASCList(2, rx1AntList, radiorxid));
        olvRadio1TX.SetObjects(ConvertASCList(1, txAntList, radioid));
        Graphics graphics = olvRadio1RX.CreateGraphics();
        SizeF sizeF = graphics.MeasureString("QQQQQQQQQQQQQQQQQQQQ", _windowFont);
        int listRows = 2;
        if (olvRadio1RX.Items.Count > listRows)
        {
            listRows = olvRadio1RX.Items.Count;
        }
        if (olvRadio1TX.Items.Count > listRows)
        {
            listRows = olvRadio1TX.Items.Count;
        }
        olvRadio1RX.Height = olvRadio1RX.TileSize.Height * listRows;
        olvRadio1TX.Height = olvRadio1TX.TileSize.Height * listRows;
        int contentBottom = olvRadio1RX.Bottom + 6;
        if (olvRadio1RXRX.Items.Count > 0)
        {
            lbAntRX1RX.Visible = true;
            olvRadio1RXRX.Visible = true;
            int rx1Rows = 2;
            if (olvRadio1RXRX.Items.Count > rx1Rows)
            {
                rx1Rows = olvRadio1RXRX.Items.Count;
            }
            olvRadio1RXRX.Height = olvRadio1RXRX.TileSize.Height * rx1Rows;
            lbAntRX1RX.Location = new Point(lbAntRX1RX.Location.X, contentBottom);
            olvRadio1RXRX.Location = new Point(olvRadio1RXRX.Location.X, lbAntRX1RX.Bottom + 6);
            contentBottom = olvRadio1RXRX.Bottom + 6;
        }
        else
        {
            olvRadio1RXRX.Visible = false;
            lbAntRX1RX.Visible = false;
        }
        if (olvRadio1TX.Items.Count > 0)
        {
            ClientSize = new Size(olvRadio1TX.Right + 12, contentBottom);
        }
        else
        {
            ClientSize = new Size(olvRadio1RX.Right + 12, contentBottom);
        }
        // With `selectFirstAvailable`, a radio holding no RX antenna asks the main form for the
        // first free one. TX is treated the same way and is skipped when a TX antenna is already
        // held. The form being closed or unowned only skips the requests.
        if (!selectFirstAvailable)
        {
            return;
        }
        // The main form is the parent form when there is one, else the owner.
        FrmMain frmMain = (FrmMain)((base.ParentForm == null) ? base.Owner : base.ParentForm);
        if (!RXAntList.Exists((AntennaObject obj) => obj.IsUsedBy(radioid)))
        {
            for (int i = 0; i < RXAntList.Count; i++)
            {
                if (RXAntList[i].IsFree || RXAntList[i].IsUsedBy(radioid))
                {
                    if (frmMain != null && !RXAntList[i].IsUsedBy(radioid))
                    {
                        frmMain.AntSelectorChangeRX(RadioNumber, i, false, false);
                        break;
                    }
                }
            }
        }
        if (TXAntList.Exists((AntennaObject obj) => obj.IsUsedBy(radioid)))
        {
            return;
        }
        for (int j = 0; j < TXAntList.Count; j++)
        {
            if (TXAntList[j].IsFree || TXAntList[j].IsUsedBy(radioid))
            {
                if (frmMain != null && !TXAntList[j].IsUsedBy(radioid))
                {
                    frmMain.AntSelectorChangeTX(RadioNumber, j, false, false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The list is identified by its name: names containing "TX" go to TX, then "RXRX" to RX1, and
    /// everything else to RX. The TX test must come first to keep this split.
    /// </summary>
    private void olvMouseDown(object sender, MouseEventArgs e)
    {
        try
        {
            if (e.Button == MouseButtons.Left)
            {
                ObjectListView objectListView = (ObjectListView)sender;
                OlvListViewHitTestInfo olvListViewHitTestInfo = objectListView.OlvHitTest(e.X, e.Y);
                if (olvListViewHitTestInfo == null)
                {
                    return;
                }
                int index = olvListViewHitTestInfo.Item.Index;
                bool isTX = objectListView.Name.Contains("TX");
                if (index >= 0)
                {
                    FrmMain frmMain = (FrmMain)((base.ParentForm == null) ? base.Owner : base.ParentForm);
                    if (frmMain != null)
                    {
                        if (isTX)
                        {
                            frmMain.AntSelectorChangeTX(RadioNumber, index, false, false);
                        }
                        else if (objectListView.Name.Contains("RXRX"))
                        {
                            frmMain.AntSelectorChangeRX1(RadioNumber, index, false, false);
                        }
                        else
                        {
                            frmMain.AntSelectorChangeRX(RadioNumber, index, false, false);
                        }
                    }
                }
            }
            // A right-click only records the list and tile for the context menu; `rmidx` is reset
            // first so a miss disables Release.
            if (e.Button == MouseButtons.Right)
            {
                rightMouseDownDetected = true;
                rmolv = (ObjectListView)sender;
                rmidx = -1;
                OlvListViewHitTestInfo tileHit = rmolv.OlvHitTest(e.X, e.Y);
                if (tileHit != null)
                {
                    rmidx = tileHit.Item.Index;
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Frees the antenna recorded by the last right-click on the main form, using the same name
    /// rules as a left click. The flag is cleared first, so a second Release without a new
    /// right-click does nothing.
    /// </summary>
    private void releaseToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            if (!rightMouseDownDetected)
            {
                return;
            }
            rightMouseDownDetected = false;
            if (rmolv == null)
            {
                return;
            }
            bool isTX = rmolv.Name.Contains("TX");
            if (rmidx >= 0)
            {
                FrmMain frmMain = (FrmMain)((base.ParentForm == null) ? base.Owner : base.ParentForm);
                if (frmMain != null)
                {
                    if (isTX)
                    {
                        frmMain.ReleaseAntTX(RadioNumber, rmidx);
                    }
                    else if (rmolv.Name.Contains("RXRX"))
                    {
                        frmMain.ReleaseAntRX1(RadioNumber, rmidx);
                    }
                    else
                    {
                        frmMain.ReleaseAntRX(RadioNumber, rmidx);
                    }
                }
            }
        }
        catch
        {
        }
    }

    private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
    {
        releaseToolStripMenuItem.Enabled = rmidx >= 0;
    }

    /// <summary>
    /// Unsubscribing here keeps a closed window from being re-laid out by later layout changes.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        olvRadio1RX.Font = SystemFonts.MessageBoxFont;
        olvRadio1TX.Font = SystemFonts.MessageBoxFont;
        olvRadio1RXRX.Font = SystemFonts.MessageBoxFont;
        base.FormLayoutChangeEvent -= handle_FormLayoutChangeEvent;
        base.OnClosing(e);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: three owner-drawn tile lists that do not scroll, all sharing `olvMouseDown`,
    /// plus the Release context menu.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.lbAntRX1 = new System.Windows.Forms.Label();
        this.lbAntTX1 = new System.Windows.Forms.Label();
        this.olvRadio1RX = new BrightIdeasSoftware.ObjectListView();
        this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
        this.olvRadio1TX = new BrightIdeasSoftware.ObjectListView();
        this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
        this.lbAntRX1RX = new System.Windows.Forms.Label();
        this.olvRadio1RXRX = new BrightIdeasSoftware.ObjectListView();
        this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
        this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.releaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1RX)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1TX)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1RXRX)).BeginInit();
        this.contextMenuStrip2.SuspendLayout();
        this.SuspendLayout();
        this.lbAntRX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.lbAntRX1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.lbAntRX1.Location = new System.Drawing.Point(12, 9);
        this.lbAntRX1.Name = "lbAntRX1";
        this.lbAntRX1.Size = new System.Drawing.Size(142, 21);
        this.lbAntRX1.TabIndex = 12;
        this.lbAntRX1.Text = "Ant RX";
        this.lbAntRX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lbAntTX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.lbAntTX1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.lbAntTX1.Location = new System.Drawing.Point(237, 9);
        this.lbAntTX1.Name = "lbAntTX1";
        this.lbAntTX1.Size = new System.Drawing.Size(142, 21);
        this.lbAntTX1.TabIndex = 11;
        this.lbAntTX1.Text = "Ant TX";
        this.lbAntTX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.olvRadio1RX.AllColumns.Add(this.olvColumn1);
        this.olvRadio1RX.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.olvRadio1RX.Columns.AddRange(new System.Windows.Forms.ColumnHeader[1] { this.olvColumn1 });
        this.olvRadio1RX.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.olvRadio1RX.HideSelection = false;
        this.olvRadio1RX.Location = new System.Drawing.Point(12, 33);
        this.olvRadio1RX.Name = "olvRadio1RX";
        this.olvRadio1RX.OwnerDraw = true;
        this.olvRadio1RX.Scrollable = false;
        this.olvRadio1RX.ShowFilterMenuOnRightClick = false;
        this.olvRadio1RX.ShowGroups = false;
        this.olvRadio1RX.ShowHeaderInAllViews = false;
        this.olvRadio1RX.ShowSortIndicators = false;
        this.olvRadio1RX.Size = new System.Drawing.Size(219, 90);
        this.olvRadio1RX.TabIndex = 9;
        this.olvRadio1RX.TabStop = false;
        this.olvRadio1RX.TileSize = new System.Drawing.Size(148, 32);
        this.olvRadio1RX.UseCompatibleStateImageBehavior = false;
        this.olvRadio1RX.View = System.Windows.Forms.View.Tile;
        this.olvRadio1RX.MouseDown += new System.Windows.Forms.MouseEventHandler(olvMouseDown);
        this.olvColumn1.AspectName = "Antenna";
        this.olvColumn1.CellPadding = null;
        this.olvRadio1TX.AllColumns.Add(this.olvColumn2);
        this.olvRadio1TX.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.olvRadio1TX.Columns.AddRange(new System.Windows.Forms.ColumnHeader[1] { this.olvColumn2 });
        this.olvRadio1TX.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.olvRadio1TX.HideSelection = false;
        this.olvRadio1TX.Location = new System.Drawing.Point(237, 33);
        this.olvRadio1TX.Name = "olvRadio1TX";
        this.olvRadio1TX.OwnerDraw = true;
        this.olvRadio1TX.Scrollable = false;
        this.olvRadio1TX.ShowFilterMenuOnRightClick = false;
        this.olvRadio1TX.ShowGroups = false;
        this.olvRadio1TX.ShowHeaderInAllViews = false;
        this.olvRadio1TX.ShowSortIndicators = false;
        this.olvRadio1TX.Size = new System.Drawing.Size(219, 90);
        this.olvRadio1TX.TabIndex = 10;
        this.olvRadio1TX.TabStop = false;
        this.olvRadio1TX.UseCompatibleStateImageBehavior = false;
        this.olvRadio1TX.View = System.Windows.Forms.View.Tile;
        this.olvRadio1TX.MouseDown += new System.Windows.Forms.MouseEventHandler(olvMouseDown);
        this.olvColumn2.AspectName = "Antenna";
        this.olvColumn2.CellPadding = null;
        this.lbAntRX1RX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.lbAntRX1RX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.lbAntRX1RX.Location = new System.Drawing.Point(12, 126);
        this.lbAntRX1RX.Name = "lbAntRX1RX";
        this.lbAntRX1RX.Size = new System.Drawing.Size(142, 21);
        this.lbAntRX1RX.TabIndex = 14;
        this.lbAntRX1RX.Text = "Ant RX1";
        this.lbAntRX1RX.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.olvRadio1RXRX.AllColumns.Add(this.olvColumn3);
        this.olvRadio1RXRX.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.olvRadio1RXRX.Columns.AddRange(new System.Windows.Forms.ColumnHeader[1] { this.olvColumn3 });
        this.olvRadio1RXRX.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.olvRadio1RXRX.HideSelection = false;
        this.olvRadio1RXRX.Location = new System.Drawing.Point(12, 150);
        this.olvRadio1RXRX.Name = "olvRadio1RXRX";
        this.olvRadio1RXRX.OwnerDraw = true;
        this.olvRadio1RXRX.Scrollable = false;
        this.olvRadio1RXRX.ShowFilterMenuOnRightClick = false;
        this.olvRadio1RXRX.ShowGroups = false;
        this.olvRadio1RXRX.ShowHeaderInAllViews = false;
        this.olvRadio1RXRX.ShowSortIndicators = false;
        this.olvRadio1RXRX.Size = new System.Drawing.Size(219, 90);
        this.olvRadio1RXRX.TabIndex = 13;
        this.olvRadio1RXRX.TabStop = false;
        this.olvRadio1RXRX.TileSize = new System.Drawing.Size(148, 32);
        this.olvRadio1RXRX.UseCompatibleStateImageBehavior = false;
        this.olvRadio1RXRX.View = System.Windows.Forms.View.Tile;
        this.olvRadio1RXRX.MouseDown += new System.Windows.Forms.MouseEventHandler(olvMouseDown);
        this.olvColumn3.AspectName = "Antenna";
        this.olvColumn3.CellPadding = null;
        this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[2] { this.releaseToolStripMenuItem, this.toolStripMenuItem1 });
        this.contextMenuStrip2.Name = "contextMenuStrip2";
        this.contextMenuStrip2.Size = new System.Drawing.Size(114, 32);
        this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(contextMenuStrip2_Opening);
        this.releaseToolStripMenuItem.Name = "releaseToolStripMenuItem";
        this.releaseToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
        this.releaseToolStripMenuItem.Text = "Release";
        this.releaseToolStripMenuItem.Click += new System.EventHandler(releaseToolStripMenuItem_Click);
        this.toolStripMenuItem1.Name = "toolStripMenuItem1";
        this.toolStripMenuItem1.Size = new System.Drawing.Size(110, 6);
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(470, 258);
        base.ContextMenuStrip = this.contextMenuStrip2;
        base.Controls.Add(this.lbAntRX1RX);
        base.Controls.Add(this.olvRadio1RXRX);
        base.Controls.Add(this.lbAntRX1);
        base.Controls.Add(this.lbAntTX1);
        base.Controls.Add(this.olvRadio1RX);
        base.Controls.Add(this.olvRadio1TX);
        base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        base.Name = "FrmAntSelector";
        this.Text = "Antenna selector";
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1RX)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1TX)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.olvRadio1RXRX)).EndInit();
        this.contextMenuStrip2.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
