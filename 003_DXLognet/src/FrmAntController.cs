/*
 * Shows the antenna-controller commands for one radio as up to three tile lists (RX, TX and RX1).
 * Selected commands are highlighted, and left-clicks are passed to the main form. SetCTRLList
 * moves to the UI thread if needed and keeps the first controller of each list in _aoRX, _aoTX and
 * _aoRX1. It turns each controller's commands into CtrlPos rows and resizes the lists and the
 * window. InitializeLayout applies colours and fonts from the form layout and repeats the same
 * sizing; it runs again each time FormLayoutChangeEvent fires. Click handling reads the controller
 * objects stored by SetCTRLList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BrightIdeasSoftware;

using DXLComm;

using log4net;

namespace DXLog.net
{
    public class FrmAntController : KForm
    {

        /// <summary>
        /// Holds the first controller of the matching list given to SetCTRLList. After that call it
        /// is never null, because an empty or null list is replaced by a new empty
        /// AntennaControllerObject.
        /// </summary>
        AntennaControllerObject _aoRX = null;
        AntennaControllerObject _aoTX = null;
        AntennaControllerObject _aoRX1 = null;

        ContestData _cdata = null;


        /// <summary>
        /// Shared by the labels, the lists and every AntRenderer. InitializeLayout replaces it from
        /// the form layout settings.
        /// </summary>
        Font _windowFont = new Font("Courier New", 9f, FontStyle.Regular);

        public List<int> _antPos1 = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// One tile row per controller command. Index is the command's position in
        /// controllercmdlist, and isSelected is copied from controllercmdstatus at the same
        /// position.
        /// </summary>
        class CtrlPos
        {
            public int Index;
            public string CtrlId;
            public string Description;
            public bool isSelected = false;
            
            public CtrlPos()
            {
            }
        }

        /// <summary>
        /// Draws each tile of a list. The constructor keeps only the owning window, used for colour
        /// lookups, and the font; the radio and position arguments are not stored.
        /// </summary>
        class AntRenderer : BaseRenderer
        {
            private Font _defFont;
            FrmAntController _kform;

            public AntRenderer(FrmAntController kform, Font defFont, int radioNumber, int rxTxPos)
            {
                _defFont = defFont;
                _kform = kform;
            }


            /// <summary>
            /// Paints the tile in an off-screen buffer over r. The buffer is cleared to the
            /// selection background for a selected command, or to the list background otherwise.
            /// The description is drawn as one unwrapped line at the top left, and Render copies
            /// the result to the screen. Returning true tells ObjectListView the tile is fully
            /// drawn.
            /// </summary>
            public override bool OptionalRender(System.Drawing.Graphics g, Rectangle r)
            {
                CtrlPos ap = (CtrlPos)this.RowObject; 
                
                StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
                f.Alignment = StringAlignment.Near;
                f.LineAlignment = StringAlignment.Near;

                BufferedGraphics myBackBuffer; 
                myBackBuffer = BufferedGraphicsManager.Current.Allocate(g, r);
                g = myBackBuffer.Graphics;

                if (ap.isSelected)
                {
                    g.Clear(_kform.getColorByType ("Selection back color"));
                }
                else
                    g.Clear(this.ListView.BackColor);
                

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                
                Brush Brush1 = new SolidBrush(_kform.getColorByType ("Color"));
                Brush Brush2 = new SolidBrush(_kform.getColorByType ("Selection color"));

                RectangleF rt = r;
               
                // Width is capped at the tile width. The draw rectangle is the measured width plus
                // 5, so the last glyph is not clipped.
                SizeF size = g.MeasureString(ap.Description, _defFont, (int)rt.Width, f);
                RectangleF rect1 = rt; 
                rect1.Width = size.Width + 5;
                rect1.Height = size.Height;
                g.DrawString(ap.Description, _defFont, ap.isSelected ? Brush2 : Brush1, rect1, f);

                myBackBuffer.Render();
                myBackBuffer.Dispose();   

                return true; 
            }

            /// <summary>
            /// Left empty, so the renderer adds no hit-test detail. olvMouseDown finds the clicked
            /// item with OlvHitTest.
            /// </summary>
            protected override void HandleHitTest(Graphics g, OlvListViewHitTestInfo hti, int x, int y)
            {
            }
        }

       

        int _radioNumber = 1;
        /// <summary>
        /// Setting the value also retitles the window; for example, 2 gives "Antenna controller
        /// R2". The value is sent with every CtrlSelectionChanged call.
        /// </summary>
        public int RadioNumber
        {
            set
            {
                _radioNumber = value;
                this.Text = String.Format("Antenna controller R{0}", _radioNumber);
            }

            get
            {
                return _radioNumber;
            }
        }

        public FrmAntController()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ColorSetTypes and DefaultColors pair up by index (Background with Turquoise, Color with
        /// Black, and so on). These names are the keys later passed to getColorByType.
        /// </summary>
        public FrmAntController(ContestData cdata)
        {
            _cdata = cdata;

            this.ColorSetTypes = new string[] { "Background", "Color", "Selection back color", "Selection color" };
            this.DefaultColors = new Color[] { Color.Turquoise, 
                Color.Black,
                Color.Green,
                Color.Yellow};
            

            InitializeComponent();
            // Makes each layout change rerun InitializeLayout. OnClosing removes this handler.
            this.FormLayoutChangeEvent += new FormLayoutChange(handle_FormLayoutChangeEvent);

        }

        public void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }

        /// <summary>
        /// The base class receives the font held before this call. A Courier layout font is then
        /// built directly, and any other font comes from Helper.GetSpecialFont.
        /// </summary>
        public override void InitializeLayout()
        {
            base.InitializeLayout(_windowFont);
            if (FormLayout.FontName.Contains("Courier"))
                _windowFont = new System.Drawing.Font(FormLayout.FontName, (float)FormLayout.FontSize, System.Drawing.FontStyle.Regular);
            else
                _windowFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);

            // Any exception in this block is swallowed, so a failure part-way leaves the colours
            // and sizes applied up to that point.
            try
            {
                this.BackColor = getColorByType("Background");

                lbCtrl1.ForeColor = getColorByType("Color");
                lbCtrl2.ForeColor = getColorByType("Color");
                lbCtrl3.ForeColor = getColorByType("Color");


                olvCtrl1.BackColor = getColorByType("Background");
                olvCtrl2.BackColor = getColorByType("Background");
                olvCtrl3.BackColor = getColorByType("Background");

                lbCtrl1.Font = _windowFont;
                lbCtrl2.Font = _windowFont;
                lbCtrl3.Font = _windowFont;

                olvCtrl1.Font = _windowFont;
                olvCtrl2.Font = _windowFont;
                olvCtrl3.Font = _windowFont;

                // The renderers are rebuilt here because each one captures _windowFont when
                // created. An old renderer would keep drawing with the previous font.
                olvCtrl1.ItemRenderer = new AntRenderer (this,_windowFont, 1, 0);
                olvCtrl2.ItemRenderer = new AntRenderer(this,_windowFont, 1, 1);
                olvCtrl3.ItemRenderer = new AntRenderer(this, _windowFont, 1, 2);
               
                SizeF sz;
                Graphics g = olvCtrl1.CreateGraphics();
                // Twenty Q characters set the tile width, and the tile height is the text height
                // plus 5. For example, a measure of 180 by 14 gives 180 by 19 tiles and lists that
                // start at 180 by 95.
                sz = g.MeasureString("QQQQQQQQQQQQQQQQQQQQ", _windowFont);

                olvCtrl1.TileSize = new System.Drawing.Size((int)sz.Width, (int)sz.Height + 5);
                olvCtrl2.TileSize = new System.Drawing.Size((int)sz.Width, (int)sz.Height + 5);
                olvCtrl3.TileSize = new System.Drawing.Size((int)sz.Width, (int)sz.Height + 5);


                olvCtrl1.Size = new System.Drawing.Size((int)sz.Width, ((int)sz.Height + 5) * 5);
                olvCtrl2.Size = new System.Drawing.Size((int)sz.Width, ((int)sz.Height + 5) * 5);
                olvCtrl3.Size = new System.Drawing.Size((int)sz.Width, ((int)sz.Height + 5) * 5);

                lbCtrl1.Width = olvCtrl1.Width;
                lbCtrl2.Width = olvCtrl2.Width;
                lbCtrl3.Width = olvCtrl3.Width;


                // Each list shows at least two tiles. RX and TX take the larger of their two
                // counts so they line up; for example, 3 and 5 items make both lists five tiles
                // high.
                int maxitem = 2;

                if (olvCtrl1.Items.Count > maxitem)
                    maxitem = olvCtrl1.Items.Count;

                if (olvCtrl2.Items.Count > maxitem)
                    maxitem = olvCtrl2.Items.Count;

                olvCtrl1.Height = olvCtrl1.TileSize.Height * maxitem;
                olvCtrl2.Height = olvCtrl2.TileSize.Height * maxitem;


                // bottom is the next free y position. The RX1 label and list are placed below the
                // RX list and shown only when RX1 has commands.
                int bottom = olvCtrl1.Bottom + 6;
                if (olvCtrl3.Items.Count > 0)
                {
                    lbCtrl3.Visible = true;
                    olvCtrl3.Visible = true;
                    int maxitem1 = 2;

                    if (olvCtrl3.Items.Count > maxitem1)
                        maxitem1 = olvCtrl3.Items.Count;

                    olvCtrl3.Height = olvCtrl3.TileSize.Height * maxitem1;

                    lbCtrl3.Location = new System.Drawing.Point(lbCtrl3.Location.X, bottom);
                    olvCtrl3.Location = new System.Drawing.Point(olvCtrl3.Location.X, lbCtrl3.Bottom + 6);
                    bottom = olvCtrl3.Bottom + 6;
                }
                else
                {
                    olvCtrl3.Visible = false;
                    lbCtrl3.Visible = false;
                }

                // The window reaches 12 pixels past the TX list when TX has commands, otherwise
                // past the RX list.
                if (olvCtrl2.Items.Count > 0)
                    this.ClientSize = new System.Drawing.Size(olvCtrl2.Right + 12, bottom);
                else
                    this.ClientSize = new System.Drawing.Size(olvCtrl1.Right + 12, bottom);
            }
            catch
            {
            }

            
        }

       

        /// <summary>
        /// Builds one row per command, or an empty list for a controller with no commands.
        /// controllercmdstatus needs at least as many entries as controllercmdlist.
        /// </summary>
        List<CtrlPos> ConvertList(AntennaControllerObject aco)
        {
            List<CtrlPos> returnvalue = new List<CtrlPos>();
            for (int t = 0; t < aco.controllercmdlist.Count; t++)
            {
                CtrlPos cp = new CtrlPos();
                cp.Index = t;
                cp.CtrlId = aco.controllerid;
                cp.Description = aco.controllercmdlist[t];
                cp.isSelected = aco.controllercmdstatus[t];
                returnvalue.Add(cp);
            }
            return returnvalue;
        }


        private delegate void SetCtrlListCB(List<AntennaControllerObject> ctrlListRX, List<AntennaControllerObject> ctrlListTX, List<AntennaControllerObject> ctrlListRX1);

        /// <summary>
        /// Off the UI thread, Invoke reruns this method synchronously on the form's thread. A null
        /// list counts as empty, and only element 0 of each list is used.
        /// </summary>
        public void SetCTRLList(List<AntennaControllerObject> ctrlListRX, List<AntennaControllerObject> ctrlListTX, List<AntennaControllerObject> ctrlListRX1)
        {
            if (this.InvokeRequired)
            {
                SetCtrlListCB c = new SetCtrlListCB(SetCTRLList);
                this.Invoke(c, new object[] { ctrlListRX, ctrlListTX, ctrlListRX1 });
            }
            else
            {
                List<AntennaControllerObject> rxlist = ctrlListRX;
                List<AntennaControllerObject> txlist = ctrlListTX;
                List<AntennaControllerObject> rx1list = ctrlListRX1;

                if (rxlist == null)
                    rxlist = new List<AntennaControllerObject>();

                if (txlist == null)
                    txlist = new List<AntennaControllerObject>();

                if (rx1list == null)
                    rx1list = new List<AntennaControllerObject>();

                if (rxlist.Count == 0)
                    _aoRX = new AntennaControllerObject();
                else
                    _aoRX = rxlist[0];

                if (txlist.Count == 0)
                    _aoTX = new AntennaControllerObject();
                else
                    _aoTX = txlist[0];


                if (rx1list.Count == 0)
                    _aoRX1 = new AntennaControllerObject();
                else
                    _aoRX1 = rx1list[0];

                // The rows are set before sizing because the height and visibility rules below
                // read Items.Count. Unlike InitializeLayout, this sizing leaves tile sizes and
                // widths unchanged.
                this.olvCtrl1.SetObjects(ConvertList(_aoRX));
                this.olvCtrl2.SetObjects(ConvertList(_aoTX));
                this.olvCtrl3.SetObjects(ConvertList(_aoRX1));

                SizeF sz;
                Graphics g = olvCtrl1.CreateGraphics();
                sz = g.MeasureString("QQQQQQQQQQQQQQQQQQQQ", _windowFont);

                int maxitem = 2;

                if (olvCtrl1.Items.Count > maxitem)
                    maxitem = olvCtrl1.Items.Count;

                if (olvCtrl2.Items.Count > maxitem)
                    maxitem = olvCtrl2.Items.Count;

                olvCtrl1.Height = olvCtrl1.TileSize.Height * maxitem;
                olvCtrl2.Height = olvCtrl2.TileSize.Height * maxitem;

                int bottom = olvCtrl1.Bottom + 6;
                if (olvCtrl3.Items.Count > 0)
                {
                    lbCtrl3.Visible = true;
                    olvCtrl3.Visible = true;
                    int maxitem1 = 2;

                    if (olvCtrl3.Items.Count > maxitem1)
                        maxitem1 = olvCtrl3.Items.Count;

                    olvCtrl3.Height = olvCtrl3.TileSize.Height * maxitem1;

                    lbCtrl3.Location = new System.Drawing.Point(lbCtrl3.Location.X, bottom);
                    olvCtrl3.Location = new System.Drawing.Point(olvCtrl3.Location.X, lbCtrl3.Bottom + 6);
                    bottom = olvCtrl3.Bottom + 6; 
                }
                else
                {
                    olvCtrl3.Visible = false;
                    lbCtrl3.Visible = false;
                }

                if (olvCtrl2.Items.Count > 0)
                {
                    this.ClientSize = new System.Drawing.Size(olvCtrl2.Right + 12, bottom);
                }
                else
                {
                    this.ClientSize = new System.Drawing.Size(olvCtrl1.Right + 12, bottom);
                }
            }
        }

      
        /// <summary>
        /// All three lists share this handler, and the list's Name decides which controller
        /// applies. Only a left-click on an item leads to a CtrlSelectionChanged call. Any
        /// exception is swallowed.
        /// </summary>
        private void olvMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    ObjectListView t = (ObjectListView)sender;
                    OlvListViewHitTestInfo h = t.OlvHitTest(e.X, e.Y);
                    if (h == null)  return;

                    int idx = h.Item.Index;
                    if (idx < 0)
                    {
                        return;
                    }

                    // ParentForm is used when this window is hosted inside another form; otherwise
                    // Owner is used. Either must be a FrmMain.
                    FrmMain m;
                    if (this.ParentForm == null)
                        m = (FrmMain)this.Owner;
                    else
                        m = (FrmMain)this.ParentForm;
                    if (m == null)
                    {
                        return;
                    }

                    // Where a controller has resetprevious set, the click always selects.
                    // Otherwise it toggles the current status of that command. The TX and RX
                    // branches below each start from true.
                    bool nextStatus = true;
                                       
                    // A name containing "3" means the RX1 list, which only ever sends an RX1
                    // change.
                    if (t.Name.Contains ("3"))
                    {
                        if (!_aoRX1.resetprevious)
                        {
                            nextStatus = !_aoRX1.controllercmdstatus[idx];
                        }
                        m.CtrlSelectionChanged(this.RadioNumber, _aoRX1.controllerid, "RX1", _aoRX1.controllercmdlist[idx], nextStatus);
                    }
                    else
                    {

                        // When AntennaControllerSameRXTX is set, a click on either list drives
                        // both TX and RX. The index is checked against each controller's own
                        // command count. For example, with 4 RX and 2 TX commands, clicking item 3
                        // sends only the RX change.
                        if ((t.Name.Contains ("2") || _cdata.AntennaControllerSameRXTX) && idx < _aoTX.controllercmdlist.Count)
                        {

                            if (!_aoTX.resetprevious)
                            {
                                nextStatus = !_aoTX.controllercmdstatus[idx];
                            }

                            m.CtrlSelectionChanged(this.RadioNumber, _aoTX.controllerid, "TX", _aoTX.controllercmdlist[idx], nextStatus);
                        }

                        if ((t.Name.Contains("1") || _cdata.AntennaControllerSameRXTX) && idx < _aoRX.controllercmdlist.Count)
                        {
                            // Reset here so the value toggled for TX is not reused for RX.
                            nextStatus = true;
                            if (!_aoRX.resetprevious)
                            {
                                nextStatus = !_aoRX.controllercmdstatus[idx];
                            }
                            m.CtrlSelectionChanged(this.RadioNumber, _aoRX.controllerid, "RX", _aoRX.controllercmdlist[idx], nextStatus);
                        }
                    }
                }
            }
            catch
            {
            }
        }

       
       

        #region Contructie

        /// <summary>
        /// Returns the lists to the system font and removes the layout handler before the base
        /// close logic runs.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            this.olvCtrl1.Font = SystemFonts.MessageBoxFont;
            this.olvCtrl2.Font = SystemFonts.MessageBoxFont;
            this.olvCtrl3.Font = SystemFonts.MessageBoxFont;
            this.FormLayoutChangeEvent -= new KForm.FormLayoutChange(handle_FormLayoutChangeEvent);
            base.OnClosing(e);   
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbCtrl1 = new System.Windows.Forms.Label();
            this.lbCtrl2 = new System.Windows.Forms.Label();
            this.olvCtrl1 = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvCtrl2 = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.lbCtrl3 = new System.Windows.Forms.Label();
            this.olvCtrl3 = new BrightIdeasSoftware.ObjectListView();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl3)).BeginInit();
            this.SuspendLayout();
            // 
            // lbCtrl1
            // 
            this.lbCtrl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbCtrl1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbCtrl1.Location = new System.Drawing.Point(12, 9);
            this.lbCtrl1.Name = "lbCtrl1";
            this.lbCtrl1.Size = new System.Drawing.Size(142, 21);
            this.lbCtrl1.TabIndex = 12;
            this.lbCtrl1.Text = "Controller RX";
            this.lbCtrl1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCtrl2
            // 
            this.lbCtrl2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbCtrl2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbCtrl2.Location = new System.Drawing.Point(237, 9);
            this.lbCtrl2.Name = "lbCtrl2";
            this.lbCtrl2.Size = new System.Drawing.Size(142, 21);
            this.lbCtrl2.TabIndex = 11;
            this.lbCtrl2.Text = "Controller TX";
            this.lbCtrl2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // olvCtrl1
            // 
            this.olvCtrl1.AllColumns.Add(this.olvColumn1);
            this.olvCtrl1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.olvCtrl1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1});
            this.olvCtrl1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.olvCtrl1.HideSelection = false;
            this.olvCtrl1.Location = new System.Drawing.Point(12, 33);
            this.olvCtrl1.Name = "olvCtrl1";
            this.olvCtrl1.OwnerDraw = true;
            this.olvCtrl1.Scrollable = false;
            this.olvCtrl1.ShowFilterMenuOnRightClick = false;
            this.olvCtrl1.ShowGroups = false;
            this.olvCtrl1.ShowHeaderInAllViews = false;
            this.olvCtrl1.ShowSortIndicators = false;
            this.olvCtrl1.Size = new System.Drawing.Size(219, 90);
            this.olvCtrl1.TabIndex = 9;
            this.olvCtrl1.TabStop = false;
            this.olvCtrl1.TileSize = new System.Drawing.Size(148, 32);
            this.olvCtrl1.UseCompatibleStateImageBehavior = false;
            this.olvCtrl1.View = System.Windows.Forms.View.Tile;
            this.olvCtrl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.olvMouseDown);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "Antenna";
            this.olvColumn1.CellPadding = null;
            // 
            // olvCtrl2
            // 
            this.olvCtrl2.AllColumns.Add(this.olvColumn2);
            this.olvCtrl2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.olvCtrl2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn2});
            this.olvCtrl2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.olvCtrl2.HideSelection = false;
            this.olvCtrl2.Location = new System.Drawing.Point(237, 33);
            this.olvCtrl2.Name = "olvCtrl2";
            this.olvCtrl2.OwnerDraw = true;
            this.olvCtrl2.Scrollable = false;
            this.olvCtrl2.ShowFilterMenuOnRightClick = false;
            this.olvCtrl2.ShowGroups = false;
            this.olvCtrl2.ShowHeaderInAllViews = false;
            this.olvCtrl2.ShowSortIndicators = false;
            this.olvCtrl2.Size = new System.Drawing.Size(219, 90);
            this.olvCtrl2.TabIndex = 10;
            this.olvCtrl2.TabStop = false;
            this.olvCtrl2.UseCompatibleStateImageBehavior = false;
            this.olvCtrl2.View = System.Windows.Forms.View.Tile;
            this.olvCtrl2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.olvMouseDown);
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Antenna";
            this.olvColumn2.CellPadding = null;
            // 
            // lbCtrl3
            // 
            this.lbCtrl3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbCtrl3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbCtrl3.Location = new System.Drawing.Point(12, 126);
            this.lbCtrl3.Name = "lbCtrl3";
            this.lbCtrl3.Size = new System.Drawing.Size(142, 21);
            this.lbCtrl3.TabIndex = 16;
            this.lbCtrl3.Text = "Controller RX1";
            this.lbCtrl3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // olvCtrl3
            // 
            this.olvCtrl3.AllColumns.Add(this.olvColumn3);
            this.olvCtrl3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.olvCtrl3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn3});
            this.olvCtrl3.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.olvCtrl3.HideSelection = false;
            this.olvCtrl3.Location = new System.Drawing.Point(12, 150);
            this.olvCtrl3.Name = "olvCtrl3";
            this.olvCtrl3.OwnerDraw = true;
            this.olvCtrl3.Scrollable = false;
            this.olvCtrl3.ShowFilterMenuOnRightClick = false;
            this.olvCtrl3.ShowGroups = false;
            this.olvCtrl3.ShowHeaderInAllViews = false;
            this.olvCtrl3.ShowSortIndicators = false;
            this.olvCtrl3.Size = new System.Drawing.Size(219, 90);
            this.olvCtrl3.TabIndex = 15;
            this.olvCtrl3.TabStop = false;
            this.olvCtrl3.TileSize = new System.Drawing.Size(148, 32);
            this.olvCtrl3.UseCompatibleStateImageBehavior = false;
            this.olvCtrl3.View = System.Windows.Forms.View.Tile;
            this.olvCtrl3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.olvMouseDown);
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "Antenna";
            this.olvColumn3.CellPadding = null;
            // 
            // FrmAntController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(470, 258);
            this.Controls.Add(this.lbCtrl3);
            this.Controls.Add(this.olvCtrl3);
            this.Controls.Add(this.lbCtrl1);
            this.Controls.Add(this.lbCtrl2);
            this.Controls.Add(this.olvCtrl1);
            this.Controls.Add(this.olvCtrl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmAntController";
            this.Text = "Antenna controller";
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.olvCtrl3)).EndInit();
            this.ResumeLayout(false);

        }




        #endregion



        #endregion

        /// <summary>
        /// By label text, list 1 is RX, list 2 is TX and list 3 is RX1.
        /// </summary>
        private System.Windows.Forms.Label lbCtrl1;
        private System.Windows.Forms.Label lbCtrl2;
        private ObjectListView olvCtrl1;
        private OLVColumn olvColumn1;
        private ObjectListView olvCtrl2;
        private OLVColumn olvColumn2;
        private System.Windows.Forms.Label lbCtrl3;
        private ObjectListView olvCtrl3;
        private OLVColumn olvColumn3;
    }
}
