/*
 * Shows 24 message buttons in a panel that fills its parent and lays them out again on every
 * resize, turning the 2×12 grid into 12×2 when the parent is taller than it is wide. A click sends
 * a key name to the FrmMMVARI form through RequestMsg. A right click opens an editor for that
 * button's DigiButton settings, which are saved through FrmMain and then applied again. Hovering
 * shows the button's message text, fetched from FrmMain. FrmDigiButtons is a fixed tool window
 * whose title follows the FrmMMVARI form; when the user closes it, the form's grid menu is set
 * back to the NONE state and that state is saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace DXLog.net
{
    public class DigiButtonGrid : System.Windows.Forms.Panel
    {
        public enum States
        {
            NONE,
            DOCKED,
            FLOATING
        };

        #region Variables
        /// <summary>
        /// ROWS times COLS gives 24 cells, one for each entry in _btnKeys and each button added to
        /// _buttonsList, so ResizeGrid can index every cell.
        /// </summary>
        private const int ROWS = 2;
        private const int COLS = 12;
        private ContestData _cdata = null;
        private FrmMain _mainForm = null;
        private FrmMMVARI _mmVariForm = null;
        private Dictionary<string,DigiButton> _mmVARIButtons;
        private List<Button> _buttonsList = new List<Button>();
        private bool _firstRowOnly = false;
        private States _state = States.NONE;
        /// <summary>
        /// These keys are in the same order as the buttons added to _buttonsList, and each button
        /// is renamed "btnMsg" plus its key. The field btnMsgEscape is therefore named "btnMsgESC",
        /// and the handlers strip the prefix to get these keys back.
        /// </summary>
        private string[] _btnKeys = { "F1", "F2", "F3", "F4", "F5", "F6", "F7", "INS", "PLUS", "ESC", "CLEAR", "ALIGN", "Alt1", "Alt2", "Alt3", "Alt4", "Alt5", "Alt6", "Alt7", "Alt8", "Alt9", "Alt10", "Alt11", "Alt12" };
        /// <summary>
        /// These are the default captions, matched to _btnKeys by index. They are also passed to
        /// GetDigiButtons as fallbacks.
        /// </summary>
        private string[] _btnDefaults = { "F1", "F2", "F3", "F4", "F5", "F6", "F7", "Ins", "+", "ESC", "Clr", "Algn", "A1", "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9", "A10", "A11", "A12" };
        private ToolTip _btnHoverTip = new System.Windows.Forms.ToolTip();
        #endregion
        #region Constructor
        public DigiButtonGrid(ContestData cdata, FrmMain frmMain, FrmMMVARI frmMMVARI)
        {
            _cdata = cdata;
            _mainForm = frmMain;
            _mmVariForm = frmMMVARI;
            this.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            InitializeComponent();
        }
        #endregion Constructor
        #region Properties
        /// <summary>
        /// When true, ResizeGrid lays out a single row or column, so it sizes and places only the
        /// first twelve buttons (F1 to ALIGN). The Alt buttons are not repositioned.
        /// </summary>
        public bool FirstRowOnly { get { return _firstRowOnly; } set { _firstRowOnly = value; } } 
        /// <summary>
        /// The value is only stored here; no code in this class reads it.
        /// </summary>
        public States State { get { return _state; } set { _state = value; } }
        #endregion
        #region Routines
        #region Event Handlers
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            ResizeGrid();
        }
        //Auto fuctions
        public void ResizeGrid()
        {
            // Parent must be set, because the panel copies its ClientSize. For a 600×50 parent the
            // grid stays horizontal with 2 rows of 12 buttons, each 50×25. For a 60×600 parent,
            // rows and columns swap to 12×2 and each button is 30×50.
            bool horizontal = true;
            int rows = FirstRowOnly ? 1 : ROWS;
            int cols = COLS;
            this.SuspendLayout();
            this.Size = this.Parent.ClientSize;
            if (this.Size.Height > this.Size.Width)
            {
                horizontal = false;
                int temp = rows;
                rows = cols;
                cols = temp;
            }
            // Integer division drops the remainder. A width of 605 over 12 columns gives 50-pixel
            // buttons and leaves 5 pixels empty on the right.
            int buttonWidth = this.Size.Width / cols;
            int buttonHeight = this.Size.Height / rows;
            Size buttonSize = new Size(buttonWidth, buttonHeight);
            for (int row = 0; row < rows; row++)
            {
                for (int col = 0; col < cols; col++)
                {
                    // Horizontal layout fills row by row, so row 1 starts at Alt1 (index 12).
                    // Vertical layout fills column by column with row + col*rows, so column 0
                    // holds F1 to ALIGN and column 1 holds Alt1 to Alt12. With FirstRowOnly in
                    // vertical layout, cols is 1 and the index is just the row number.
                    int index = horizontal ? (row * cols) + col : row + (col * rows);
                    Button button = _buttonsList[index];
                    button.Size = buttonSize;
                    button.Location = new Point(col * buttonWidth, row * buttonHeight);
                    // Buttons are already children after InitializeComponent, so this only adds
                    // one that has been detached, and never adds a button twice.
                    if (button.Parent != this)
                        this.Controls.Add(button);
                    button.Visible = true;
                }
            }
            this.ResumeLayout(false);
        }
        #region Events for controls
        private void btnMsgF1_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F1");
        }
        private void btnMsgF2_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F2");
        }
        private void btnMsgF3_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F3");
        }
        private void btnMsgF4_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F4");
        }
        private void btnMsgF5_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F5");
        }
        private void btnMsgF6_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F6");
        }
        private void btnMsgF7_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("F7");
        }
        private void btnMsgINS_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("INS");
        }
        private void btnMsgPlus_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("PLUS");
        }
        private void btnMsgAlign_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("ALIGN");
        }
        private void btnMsgEscape_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("ESC");
        }
        private void btnMsgClear_Click(object sender, EventArgs e)
        {
            _mmVariForm.RequestMsg("CLEAR");
        }
        /// <summary>
        /// All twelve Alt buttons share this handler. "btnMsgAlt3" becomes "Alt3" and then "alt3",
        /// so Alt keys are sent in lower case, unlike the fixed keys above.
        /// </summary>
        private void btnAltMsg_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            string btnName = b.Name.Replace("btnMsg", "").Replace("Alt", "alt");
            _mmVariForm.RequestMsg(btnName);
        }
        /// <summary>
        /// Only a right click acts. The key from the button name, such as "ESC" or "Alt3", must
        /// exist in _mmVARIButtons, which SetButtonsVariables fills.
        /// </summary>
        private void btnMsg_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (_mainForm == null) { return; }
                Button btn = (Button)sender;
                string btnName = btn.Name.Replace("btnMsg", "");
                DigiButton mmb = _mmVARIButtons[btnName];
                FrmBtnEditor frmBtnEditor = new FrmBtnEditor(mmb);
                frmBtnEditor.ShowDialog();
                if (frmBtnEditor.DialogResult == DialogResult.OK)
                {
                    // Only these five properties are copied back from the editor's copy, and only
                    // when the dialog returns OK.
                    mmb.LabelText = frmBtnEditor.mmb.LabelText;
                    mmb.FontSize = frmBtnEditor.mmb.FontSize;
                    mmb.BoldFont = frmBtnEditor.mmb.BoldFont;
                    mmb.BackColor = frmBtnEditor.mmb.BackColor;
                    mmb.TextColor = frmBtnEditor.mmb.TextColor;
                    // The font style is optionally applied to every button first, so the save and
                    // the reload that follow include it.
                    if (mmb.ApplyFontStyleToAll) _mainForm.SetAllDigiButtonsFontAs(mmb, _mmVariForm.RadioNumber, _mmVARIButtons);
                    _mainForm.SaveDigiButtons(_mmVariForm.RadioNumber, _mmVARIButtons);
                    // This reloads all settings from FrmMain and repaints every button, not just
                    // the one that was edited.
                    SetButtonsVariables();
                }
            }
        }
        /// <summary>
        /// An empty message string returns before the tooltip is touched, so the previous tip
        /// stays. Any exception is caught, so hovering can never throw.
        /// </summary>
        private void btnMsg_MouseHover(object sender, EventArgs e)
        {
            if (_mainForm == null) { return; }
            try
            {
                Button btn = (Button)sender;
                string btnName = btn.Name.Replace("btnMsg", "");
                string txt = _mainForm.RequestMMVARIMsgString(_mmVariForm, btnName);
                if (txt == "") { return; }
                // With default captions the title reads like "ESC (ESC)": the key, then the
                // current caption.
                _btnHoverTip.ToolTipTitle = string.Format("{0} ({1})", btnName, btn.Text);
                _btnHoverTip.SetToolTip(btn, txt);
            }
            catch { }
        }
        #endregion
        #endregion
        #endregion Routines
        #region Generated Code
        private Button btnMsgF1;
        private System.Windows.Forms.Button btnMsgF2;
        private System.Windows.Forms.Button btnMsgF3;
        private System.Windows.Forms.Button btnMsgF4;
        private System.Windows.Forms.Button btnMsgF5;
        private System.Windows.Forms.Button btnMsgF6;
        private System.Windows.Forms.Button btnMsgF7;
        private System.Windows.Forms.Button btnMsgINS;
        private System.Windows.Forms.Button btnMsgPlus;
        private System.Windows.Forms.Button btnMsgEscape;
        private System.Windows.Forms.Button btnMsgClear;
        private System.Windows.Forms.Button btnMsgAlign;
        private System.Windows.Forms.Button btnMsgAlt1;
        private System.Windows.Forms.Button btnMsgAlt2;
        private System.Windows.Forms.Button btnMsgAlt3;
        private System.Windows.Forms.Button btnMsgAlt4;
        private System.Windows.Forms.Button btnMsgAlt5;
        private System.Windows.Forms.Button btnMsgAlt6;
        private System.Windows.Forms.Button btnMsgAlt7;
        private System.Windows.Forms.Button btnMsgAlt8;
        private System.Windows.Forms.Button btnMsgAlt9;
        private System.Windows.Forms.Button btnMsgAlt10;
        private System.Windows.Forms.Button btnMsgAlt11;
        private System.Windows.Forms.Button btnMsgAlt12;
        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.btnMsgF1 = new System.Windows.Forms.Button();
            this.btnMsgF2 = new System.Windows.Forms.Button();
            this.btnMsgF3 = new System.Windows.Forms.Button();
            this.btnMsgF4 = new System.Windows.Forms.Button();
            this.btnMsgF5 = new System.Windows.Forms.Button();
            this.btnMsgF6 = new System.Windows.Forms.Button();
            this.btnMsgF7 = new System.Windows.Forms.Button();
            this.btnMsgINS = new System.Windows.Forms.Button();
            this.btnMsgPlus = new System.Windows.Forms.Button();
            this.btnMsgEscape = new System.Windows.Forms.Button();
            this.btnMsgAlign = new System.Windows.Forms.Button();
            this.btnMsgClear = new System.Windows.Forms.Button();
            this.btnMsgAlt1 = new System.Windows.Forms.Button();
            this.btnMsgAlt2 = new System.Windows.Forms.Button();
            this.btnMsgAlt3 = new System.Windows.Forms.Button();
            this.btnMsgAlt4 = new System.Windows.Forms.Button();
            this.btnMsgAlt5 = new System.Windows.Forms.Button();
            this.btnMsgAlt6 = new System.Windows.Forms.Button();
            this.btnMsgAlt7 = new System.Windows.Forms.Button();
            this.btnMsgAlt8 = new System.Windows.Forms.Button();
            this.btnMsgAlt9 = new System.Windows.Forms.Button();
            this.btnMsgAlt10 = new System.Windows.Forms.Button();
            this.btnMsgAlt11 = new System.Windows.Forms.Button();
            this.btnMsgAlt12 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnMsgF1
            // 
            this.btnMsgF1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF1.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF1.Click += new System.EventHandler(this.btnMsgF1_Click);
            this._buttonsList.Add(this.btnMsgF1);
        // 
        // btnMsgF2
        // 
        this.btnMsgF2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF2.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF2.Click += new System.EventHandler(this.btnMsgF2_Click);
            this._buttonsList.Add(this.btnMsgF2);
            // 
            // btnMsgF3
            // 
            this.btnMsgF3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF3.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF3.Click += new System.EventHandler(this.btnMsgF3_Click);
            this._buttonsList.Add(this.btnMsgF3);
        // 
        // btnMsgF4
        // 
        this.btnMsgF4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF4.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF4.Click += new System.EventHandler(this.btnMsgF4_Click);
            this._buttonsList.Add(this.btnMsgF4);
        // 
        // btnMsgF5
        // 
        this.btnMsgF5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF5.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF5.Click += new System.EventHandler(this.btnMsgF5_Click);
            this._buttonsList.Add(this.btnMsgF5);
        // 
        // btnMsgF6
        // 
        this.btnMsgF6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF6.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF6.Click += new System.EventHandler(this.btnMsgF6_Click);
            this._buttonsList.Add(this.btnMsgF6);
        // 
        // btnMsgF7
        // 
        this.btnMsgF7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgF7.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgF7.Click += new System.EventHandler(this.btnMsgF7_Click);
            this._buttonsList.Add(this.btnMsgF7);
        // 
        // btnMsgINS
        // 
        this.btnMsgINS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgINS.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgINS.Click += new System.EventHandler(this.btnMsgINS_Click);
            this._buttonsList.Add(this.btnMsgINS);
        // 
        // btnMsgPlus
        // 
        this.btnMsgPlus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgPlus.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgPlus.Click += new System.EventHandler(this.btnMsgPlus_Click);
            this._buttonsList.Add(this.btnMsgPlus);
        // 
        // btnMsgEscape
        // 
        this.btnMsgEscape.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgEscape.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgEscape.Click += new System.EventHandler(this.btnMsgEscape_Click);
            this._buttonsList.Add(this.btnMsgEscape);
            // 
            // btnMsgClear
            // 
            this.btnMsgClear.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgClear.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgClear.Click += new System.EventHandler(this.btnMsgClear_Click);
            this._buttonsList.Add(this.btnMsgClear);
        // 
        // btnMsgAlign
        // 
        this.btnMsgAlign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlign.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlign.Click += new System.EventHandler(this.btnMsgAlign_Click);
            this._buttonsList.Add(this.btnMsgAlign);
        // 
        // btnMsgAlt1
        // 
        this.btnMsgAlt1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt1.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt1.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt1);
        // 
        // btnMsgAlt2
        // 
        this.btnMsgAlt2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt2.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt2.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt2);
        // 
        // btnMsgAlt3
        // 
        this.btnMsgAlt3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt3.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt3.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt3);
        // 
        // btnMsgAlt4
        // 
        this.btnMsgAlt4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt4.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt4.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt4);
        // 
        // btnMsgAlt5
        // 
        this.btnMsgAlt5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt5.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt5.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt5);
        // 
        // btnMsgAlt6
        // 
        this.btnMsgAlt6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt6.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt6.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt6);
        // 
        // btnMsgAlt7
        // 
        this.btnMsgAlt7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt7.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt7.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt7);
        // 
        // btnMsgAlt8
        // 
        this.btnMsgAlt8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt8.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt8.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt8);
        // 
        // btnMsgAlt9
        // 
        this.btnMsgAlt9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt9.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt9.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt9);
        // 
        // btnMsgAlt10
        // 
        this.btnMsgAlt10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt10.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt10.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt10);
        // 
        // btnMsgAlt11
        // 
        this.btnMsgAlt11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt11.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt11.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt11);
        // 
        // btnMsgAlt12
        // 
        this.btnMsgAlt12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMsg_MouseDown);
            this.btnMsgAlt12.MouseHover += new System.EventHandler(this.btnMsg_MouseHover);
            this.btnMsgAlt12.Click += new System.EventHandler(this.btnAltMsg_Click);
            this._buttonsList.Add(this.btnMsgAlt12);
            // 
            // Buttons settings
            // 
            for (int i = 0; i < 24; i++)
        {
                Button btn = _buttonsList[i];
                btn.Name = "btnMsg" + _btnKeys[i];
                btn.Text = _btnDefaults[i];
                btn.Anchor = System.Windows.Forms.AnchorStyles.None;
                btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
                btn.Margin = new System.Windows.Forms.Padding(0);
                btn.TabStop = false;
                btn.UseVisualStyleBackColor = true;
                btn.Visible = true;
                this.Controls.Add(btn);
            }
            this.ResumeLayout(false);

            SetButtonsVariables();
        }
        /// <summary>
        /// This gives outside code a way to run the first layout. It calls ResizeGrid, so the panel
        /// must already have a parent.
        /// </summary>
        public void InitializeLayout()
        {
            ResizeGrid();
        }

        /// <summary>
        /// If either form is null, this returns and the buttons keep the default captions and fonts
        /// from InitializeComponent.
        /// </summary>
        private void SetButtonsVariables()
        {
            if (_mainForm == null || _mmVariForm == null) { return; }
            _mmVARIButtons = _mainForm.GetDigiButtons(_mmVariForm.RadioNumber, _btnKeys, _btnDefaults);
            foreach (string s in _mmVARIButtons.Keys)
            {
                DigiButton mmb = _mmVARIButtons[s];
                // The search covers child controls and takes the first match, so every LabelName
                // must match a "btnMsg"+key control name.
                Button b = (Button)this.Controls.Find("btnMsg" + mmb.LabelName, true)[0];
                b.Text = mmb.LabelText;
                b.BackColor = mmb.BackColor;
                b.ForeColor = mmb.TextColor;
                // A new Font keeps the current family but takes its size and bold style from the
                // stored settings.
                Font f = new Font(b.Font.FontFamily, mmb.FontSize, mmb.BoldFont ? FontStyle.Bold : FontStyle.Regular);
                b.Font = f;
            }
            this.Refresh();
        }

        #endregion Generated Code
    }
    #region Parent Form
    public class FrmDigiButtons : KForm
    {
        #region Variables
        /// <summary>
        /// WM_SYSCOMMAND is the Win32 message for system-menu commands. WndProc checks it for
        /// SC_CLOSE.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private ContestData _cdata = null;
        private FrmMain _mainForm = null;
        private FrmMMVARI _mmvariForm = null;
        private Font _windowFont = new Font("Courier New", 9, FontStyle.Regular);
        /// <summary>
        /// This is set only when the window receives a close system command, and reset after
        /// OnFormClosing handles it. It tells a user close apart from other closes.
        /// </summary>
        private bool _userInitiatedClose = false;
        #endregion
        #region Constructors
        /// <summary>
        /// This constructor only builds the window. It sets no colour sets, layout or layout-change
        /// subscription.
        /// </summary>
        public FrmDigiButtons()
        {
            InitializeComponent();
        }
        public FrmDigiButtons(ContestData cdata)
        {
            _cdata = cdata;
            // Whichever of ParentForm or Owner is non-null at this point is cast to FrmMain.
            _mainForm = (FrmMain)(this.ParentForm == null ? this.Owner : this.ParentForm);
            InitializeComponent();
            // These two arrays pair up by index: "Background" defaults to Turquoise and "Color" to
            // Black.
            this.ColorSetTypes = new string[] { "Background", "Color" };
            this.DefaultColors = new Color[] { Color.Turquoise, Color.Black };

            _cdata = cdata;
            AdjustContextMenuSizeOption();
            InitializeLayout();
            // Each later layout change runs InitializeLayout again, which also refreshes the title
            // once MMVARIForm has been set.
            this.FormLayoutChangeEvent += new KForm.FormLayoutChange(this.handle_FormLayoutChangeEvent);
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// This is assigned from outside after construction. InitializeLayout uses it for the title
        /// and OnFormClosing uses it to update the menu.
        /// </summary>
        internal FrmMMVARI MMVARIForm { get => _mmvariForm; set => _mmvariForm = value; }
        #endregion
        #region Methods
        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == WM_SYSCOMMAND) && ((int)m.WParam == KForm.SC_CLOSE))
            {
                _userInitiatedClose = true;
            }
            base.WndProc(ref m);
        }
        private void handle_FormLayoutChangeEvent()
        {
            InitializeLayout();
        }
        public override void InitializeLayout()
        {
            // The base call gets the font chosen on the previous pass. The new font picked below
            // takes effect on the next layout change.
            InitializeLayout(_windowFont);
            // A Courier font name is used as given, at the layout's size. Any other name is
            // replaced by Helper.GetSpecialFont at the same size.
            if (FormLayout.FontName.Contains("Courier"))
                _windowFont = new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular);
            else
                _windowFont = Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            if (_mmvariForm != null)
                this.Text = _mmvariForm.Text + " buttons";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The menu and config are changed only for a user close while the FrmMMVARI form still
            // exists. Radio 1, for example, saves "NONE" under "MMVARI_ButtonsGrid_state1".
            if (_mmvariForm != null && !_mmvariForm.IsDisposed && _userInitiatedClose)
            {
                _mmvariForm.buttonsGridFloatingToolStripMenuItem.Checked = false;
                _mmvariForm.buttonsGridDockedToolStripMenuItem.Checked = false;
                _mmvariForm.buttonsGridNoneToolStripMenuItem.Checked = true;
                ConfigFile.Config.Save("MMVARI_ButtonsGrid_state" + _mmvariForm.RadioNumber.ToString(), DigiButtonGrid.States.NONE.ToString());
                // The flag is cleared so that a later close from code does not reset the menu
                // again.
                _userInitiatedClose = false;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
            }
            base.Dispose(disposing);
        }
        #endregion Methods
        #region Generated Code
        private System.ComponentModel.IContainer components = null;

        //Required method for Designer support - do not modify
        //the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 83);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Location = new System.Drawing.Point(100, 100);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDigiButtons";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FrmButtons";
            this.ResumeLayout(false);
        }
        #endregion Generated Code
    }
    #endregion Parent Form
}
