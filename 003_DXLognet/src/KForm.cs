/*
 * Serves as the base window for the program's tool windows. It keeps a per-window layout record:
 * position, size, font, custom colours, title-bar colour and the fixed-size choice. Moves, resizes
 * and the context menu write into that record, and font and colour changes raise
 * FormLayoutChangeEvent so subscribers can act on them. The expected sequence is to set FormID and
 * FormLayout, then call InitializeLayout, which applies the record to the window and its menu;
 * OnLoad then applies the stored position again. For MDI children, and on Windows versions with
 * major version 5 or lower, WndProc repaints a gradient caption in the chosen colour after the
 * default non-client painting. On each activation a background task polls and may hand keyboard
 * focus back to the main window.
 */
using DXLogDAL;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    public class KForm : System.Windows.Forms.Form
    {
        public static readonly string[] WindowNames = new string[] {
            "FrmSummary","FrmCheckCall","FrmCheckMultipliers","FrmCustomMultList1","FrmWkdDXCC","FrmCheckPartials1",
            "FrmClock","FrmDXCAnn","FrmDXCluster","FrmRate","FrmBandMap1","FrmBandMap2","FrmCheckNPlusOne1","FrmStatistics",
            "FrmMMVARI1","FrmMMVARI2","FrmGAB","FrmON4KST","FrmWkdPrefixList","FrmCustomMultList2","FrmCustomMultList3",
            "FrmStatus","FrmRadioAntStatus","FrmSSBBargraph","","","FrmMMVARISec1","FrmMMVARISec2","FrmPartner","FrmOpInfo",
            "FrmContestRecorder","FrmWorldMap","FrmSkeds","FrmQSYWizard","FrmExtraInfo","FrmBandLimitQSY",
            "FrmWkdGridsquares","FrmAntSelector1","FrmAntSelector2","FrmAntController1","FrmAntController2","FrmDigiButtons1",
            "FrmDigiButtons2","FrmAntRotor1","FrmAntRotor2","","FrmQTCEditor","FrmCheckPartials2","FrmCheckNPlusOne2",
            "FrmSP1","FrmSP2","FrmDXCOwn","FrmBandChangeInfo","FrmOperatorStatistics","FrmAzimuthStatistics",
            "FrmSpectrumParams1","FrmSpectrumParams2","FrmBandNotes","FrmExchangeInfo" };
        /// <summary>
        /// Win32 system-menu command and EnableMenuItem state flags, passed to EnableMenuItem in
        /// DrawTitleBar.
        /// </summary>
        internal const int SC_CLOSE = 0xF060;
        internal const int MF_GRAYED = 0x00000001;
        internal const int MF_ENABLED = 0x00000000;
        internal const int MF_DISABLED = 0x00000002;
        /// <summary>
        /// WM_SETREDRAW message number used by SuspendDrawing and ResumeDrawing.
        /// </summary>
        const int WM_SETREDRAW = 11;
        private System.Windows.Forms.ToolStripMenuItem fontSizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serifToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize6;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize7;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize8;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize9;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize10;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize11;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize12;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize14;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize16;
        private System.Windows.Forms.ToolStripMenuItem tsmi_fontsize20;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem smallerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem largerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem colorsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        public ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem titleBarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorRedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorGreenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorOrangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorPurpleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorGrayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tbColorYellowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fixWindowSizeToolStripMenuItem;

        /// <summary>
        /// ColorSetTypes, ColorValues and DefaultColors are parallel arrays: entry i of each
        /// describes the same colour slot, and all three are indexed by the same position.
        /// </summary>
        public string[] ColorSetTypes;
        public Color[] ColorValues;
        public Color[] DefaultColors;

        public string WindowName;
        public string CustomWinMenuName = string.Empty;
        [System.Runtime.InteropServices.DllImport("dwmapi.dll", EntryPoint = "#127", PreserveSig = false)]
        static extern void DwmGetColorizationParameters(out DWM_COLORIZATION_PARAMS parameters);

        [System.Runtime.InteropServices.DllImport("dwmapi.dll", EntryPoint = "#131", PreserveSig = false)]
        static extern void DwmSetColorizationParameters(ref DWM_COLORIZATION_PARAMS parameters, bool unknown);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        static extern IntPtr GetWindowDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
        static extern IntPtr GetSystemMenu(IntPtr HWNDValue, bool Revert);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
        static extern int EnableMenuItem(IntPtr tMenu, int targetItem, int targetStatus);

        /// <summary>
        /// Turns off repainting of the control, so many changes can be made without flicker; it
        /// must be paired with ResumeDrawing, or the control stays frozen.
        /// </summary>
        public static void SuspendDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, false, 0);
        }

        /// <summary>
        /// Re-enables repainting, then calls Refresh so that changes made while drawing was off
        /// actually appear on screen.
        /// </summary>
        public static void ResumeDrawing(Control parent)
        {
            SendMessage(parent.Handle, WM_SETREDRAW, true, 0);
            parent.Refresh();
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        /// <summary>
        /// Set only while InitializeLayout applies the stored width and height, so OnResize does
        /// not write half-applied sizes back into the layout.
        /// </summary>
        bool _initResizing = false;
        /// <summary>
        /// FormID values listed here always get a FixedToolWindow border in InitializeLayout, and
        /// AdjustContextMenuSizeOption removes their fix-size menu item.
        /// </summary>
        private int[] formsWithFixedSize = new int[] { 0, 1, 2, 3, 6, 9, 19, 20, 21, 22, 23, 24, 25, 28, 29, 30, 33, 35, 36, 37, 38, 39, 40, 43, 44, 49, 50, 52, 58 };
        /// <summary>
        /// Layout record for this window. It is filled in by moves, resizes and the menu handlers,
        /// and is read back through the FormLayout property.
        /// </summary>
        DALHeader.StructFormLayout _formLayout = new DALHeader.StructFormLayout();
        bool _formLoaded = false;
        /// <summary>
        /// Font used until InitializeLayout resolves the stored font name and size.
        /// </summary>
        Font _windowFont = Helper.GetSpecialFont(FontStyle.Regular, 9);
        string TitleBarColorName = "Red";
        System.Drawing.Brush TitleBarTextColor = System.Drawing.Brushes.White;
        /// <summary>
        /// Holds -1 until the owner assigns an ID; AdjustContextMenuSizeOption does nothing while
        /// it is -1.
        /// </summary>
        public int FormID { get; set; } = -1;
        /// <summary>
        /// Assigning a layout also tries to move the window to the stored LocX/LocY through
        /// setLocation.
        /// </summary>
        public DALHeader.StructFormLayout FormLayout
        {
            get { return _formLayout; }
            set
            {
                _formLayout = value;
                setLocation();
            }
        }
        public delegate void FormLayoutChange();
        /// <summary>
        /// Raised after the serif toggle, a font-size pick or a colour change; InitializeLayout
        /// does not raise it.
        /// </summary>
        public event FormLayoutChange FormLayoutChangeEvent;

        /// <summary>
        /// Converts the current colour name to its number: Red 1, Green 2, Orange 3, Purple 4, Gray
        /// 5, Yellow 6. Any other name gives 1.
        /// </summary>
        public int TitleBarColor
        {
            get
            {
                int colorNumber = 1;
                switch (TitleBarColorName)
                {
                    case "Red":
                        colorNumber = 1;
                        break;
                    case "Green":
                        colorNumber = 2;
                        break;
                    case "Orange":
                        colorNumber = 3;
                        break;
                    case "Purple":
                        colorNumber = 4;
                        break;
                    case "Gray":
                        colorNumber = 5;
                        break;
                    case "Yellow":
                        colorNumber = 6;
                        break;
                }
                return colorNumber;
            }
        }

        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// FormID is still -1 here, so this AdjustContextMenuSizeOption call returns at once; the
        /// later call inside InitializeLayout is the one that can remove the menu item.
        /// </summary>
        public KForm()
        {
            InitializeComponent();
            AdjustContextMenuSizeOption();
        }
        /// <summary>
        /// Same as the parameterless constructor, but it also turns on double buffering and
        /// registers the form with the given container.
        /// </summary>
        public KForm(System.ComponentModel.IContainer container)
        {
            this.DoubleBuffered = true;
            container.Add(this);
            InitializeComponent();
            AdjustContextMenuSizeOption();
        }
        public virtual void InitializeLayout()
        {
            throw new Exception("Not implemented yet!");
        }
        /// <summary>
        /// Applies the stored layout in a fixed order: title colour, position, font and its menu
        /// state, custom colours, stored size, border style, then a caption repaint. A non-null
        /// _defaultFont replaces the built-in font before the stored font fields are filled in.
        /// </summary>
        public void InitializeLayout(Font _defaultFont)
        {
            // The stored colour is a string from "1" to "6", written by
            // SetTitleBarColorClickHandler. An unknown or missing value falls back to red with
            // white text.
            switch (_formLayout.TitleBarColor)
            {
                case "1":
                    TitleBarColorName = "Red";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "2":
                    TitleBarColorName = "Green";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "3":
                    TitleBarColorName = "Orange";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "4":
                    TitleBarColorName = "Purple";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "5":
                    TitleBarColorName = "Gray";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "6":
                    TitleBarColorName = "Yellow";
                    TitleBarTextColor = System.Drawing.Brushes.Black;
                    break;
                default:
                    TitleBarColorName = "Red";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
            }
            setLocation();

            if (_defaultFont != null) _windowFont = _defaultFont;
            // A null font name means the layout was never filled in, so both name and size are
            // taken from the window font. An empty name or a zero size is then repaired field by
            // field.
            if (_formLayout.FontName is null)
            {
                _formLayout.FontName = _windowFont.Name;
                _formLayout.FontSize = (byte)_windowFont.Size;
            }
            if (_formLayout.FontName == string.Empty) _formLayout.FontName = _windowFont.Name;
            if (_formLayout.FontSize == 0) _formLayout.FontSize = (byte)_windowFont.Size;

            string fsizelabel = "Font size";
            // The main window is ParentForm for an MDI child, otherwise Owner. When neither
            // exists, or GetRes returns an empty string, the label stays "Font size".
            FrmMain ParentMain = (FrmMain)(this.ParentForm == null ? Owner : this.ParentForm);
            if (ParentMain != null)
            {
                string ret = ParentMain.GetRes("FONTSIZE_LABEL");
                if (ret != string.Empty) fsizelabel = ret;
            }
            // Any name containing "Courier" counts as serif. This is how the "Courier New" value
            // written by the serif toggle is recognised on the next load.
            if (_formLayout.FontName.Contains("Courier"))
            {
                _windowFont = new Font(_formLayout.FontName, _formLayout.FontSize, FontStyle.Regular);

                fontSizeToolStripMenuItem.Text = fsizelabel + " (Serif, " + _formLayout.FontSize.ToString() + ")";
                serifToolStripMenuItem.Checked = true;
            }
            else
            {
                _windowFont = Helper.GetSpecialFont(FontStyle.Regular, _formLayout.FontSize);
                fontSizeToolStripMenuItem.Text = fsizelabel + " (" + _formLayout.FontSize.ToString() + ")";
                serifToolStripMenuItem.Checked = false;
            }

            //clear all
            foreach (var item in fontSizeToolStripMenuItem.DropDownItems)
            {
                if (item.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem ttmi1 = (ToolStripMenuItem)item;
                    if (!ttmi1.Name.StartsWith("serif")) ttmi1.Checked = false;
                }
            }

            // Picks the size item by name. For example, a stored size of 9 selects tsmi_fontsize9,
            // so the stored size must be one of the sizes that has a menu item.
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + _formLayout.FontSize.ToString()];
            toolStripMenuItem.Checked = true;
            // Smaller is disabled when the item name ends in 6, so the one-step decrease in
            // smallerToolStripMenuItem_Click never looks for an item below tsmi_fontsize6. Larger
            // is disabled at 20, the largest item.
            smallerToolStripMenuItem.Enabled = !toolStripMenuItem.Name.EndsWith("6");
            largerToolStripMenuItem.Enabled = !toolStripMenuItem.Name.EndsWith("20");
            // Colours are rebuilt only for windows that declared ColorSetTypes; DefaultColors must
            // then be at least as long as ColorSetTypes.
            if (ColorSetTypes != null)
            {
                ColorValues = new Color[ColorSetTypes.Length];
                // A missing array, or a first entry of 0, means no custom colours were saved, so
                // every slot takes its default.
                if (_formLayout.ColorFlags == null || _formLayout.ColorFlags[0] == 0)
                {
                    for (int i = 0; i < ColorSetTypes.Length; i++) ColorValues[i] = DefaultColors[i];
                }
                else
                {
                    for (int i = 0; i < ColorSetTypes.Length; i++)
                    {
                        Color ccustom = Color.FromArgb(_formLayout.ColorFlags[i]);
                        // Only fully opaque saved values are used. A stored 0x00FF0000 has alpha
                        // 0, so that slot falls back to its default, while 0xFFFF0000 is kept as
                        // opaque red.
                        if (ccustom.A == 255) //not transparent
                        {
                            ColorValues[i] = ccustom;
                        }
                        else
                        {
                            ColorValues[i] = DefaultColors[i];
                        }
                    }
                }
            }
            if (this.FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                // Setting Width fires OnResize, which would copy the current Height into the
                // layout before the next line reads it. The flag blocks that write-back, so the
                // stored height survives.
                _initResizing = true;
                if (_formLayout.Width != 0) this.Width = _formLayout.Width;
                if (_formLayout.Height != 0) this.Height = _formLayout.Height;

                _initResizing = false;
            }

            // Check marks are set only after TitleBarColorName was resolved above.
            SetTitleColorSelector();
            switch (this.Name)
            {
                case "FrmWorldMap":
                case "FrmAntRotor":
                case "FrmContestRecorder":
                case "FrmSSBBargraph":
                    fontSizeToolStripMenuItem.Visible = false;
                    break;
            }
            AdjustContextMenuSizeOption();

            // Listed FormIDs are forced to a fixed border, whatever FixedSize says. For other
            // windows, FixedSize 0 or 1 sets both the border and the menu check; any other value
            // leaves both unchanged.
            if (Array.IndexOf(formsWithFixedSize, FormID) != -1)
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            else
            {
                switch (_formLayout.FixedSize)
                {
                    case 0:
                        this.fixWindowSizeToolStripMenuItem.Checked = false;
                        FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
                        break;
                    case 1:
                        this.fixWindowSizeToolStripMenuItem.Checked = true;
                        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
                        break;
                }
            }

            // Repaints the caption so the resolved colour and border show immediately.
            DrawTitleBar(this.Handle);
        }

        /// <summary>
        /// Reduced setup: title colour, position and colour check marks only. It hides the
        /// font-size and colour menus and does not touch fonts, colours or size.
        /// </summary>
        public void InitializeON4KSTLayout()
        {
            switch (_formLayout.TitleBarColor)
            {
                case "1":
                    TitleBarColorName = "Red";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "2":
                    TitleBarColorName = "Green";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "3":
                    TitleBarColorName = "Orange";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "4":
                    TitleBarColorName = "Purple";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "5":
                    TitleBarColorName = "Gray";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "6":
                    TitleBarColorName = "Yellow";
                    TitleBarTextColor = System.Drawing.Brushes.Black;
                    break;
                default:
                    TitleBarColorName = "Red";
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
            }
            setLocation();
            SetTitleColorSelector();

            fontSizeToolStripMenuItem.Visible = false;
            colorsToolStripMenuItem.Visible = false;
        }
        /// <summary>
        /// Checks exactly the title-colour menu item that matches TitleBarColorName and clears the
        /// others.
        /// </summary>
        private void SetTitleColorSelector()
        {
            tbColorRedToolStripMenuItem.Checked = (TitleBarColorName == "Red");
            tbColorGreenToolStripMenuItem.Checked = (TitleBarColorName == "Green");
            tbColorOrangeToolStripMenuItem.Checked = (TitleBarColorName == "Orange");
            tbColorPurpleToolStripMenuItem.Checked = (TitleBarColorName == "Purple");
            tbColorGrayToolStripMenuItem.Checked = (TitleBarColorName == "Gray");
            tbColorYellowToolStripMenuItem.Checked = (TitleBarColorName == "Yellow");
        }

        /// <summary>
        /// Before OnLoad, only MDI children are moved. Any exception from setting Location is
        /// swallowed, leaving the window where it is.
        /// </summary>
        private void setLocation()
        {
            try
            {
                if (_formLoaded || this.IsMdiChild)
                {
                    Location = new System.Drawing.Point(_formLayout.LocX, _formLayout.LocY);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Saves the final position, cast to short, then clears the check mark of this window's
        /// entry in the main window's menu.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            _formLayout.LocX = (short)this.Location.X;
            _formLayout.LocY = (short)this.Location.Y;
            FrmMain ParentMain = (FrmMain)(this.ParentForm == null ? Owner : this.ParentForm);
            ToolStripMenuItem windowsToolStripMenuItem;
            // Windows without a custom menu name are found by WindowName through a recursive
            // search of the "windowsToolStripMenuItem" menu. Custom ones are looked up by
            // CustomWinMenuName directly under "cusWinToolStripMenuItem".
            if(CustomWinMenuName==string.Empty)
            {
                windowsToolStripMenuItem = (ToolStripMenuItem)ParentMain.MainMenuStrip.Items["windowsToolStripMenuItem"];
                ToolStripMenuItem winItem = GetWindowsMenuItem(WindowName, windowsToolStripMenuItem);
                if (winItem != null) winItem.Checked = false;

            }
            else
            {
                windowsToolStripMenuItem = (ToolStripMenuItem)ParentMain.MainMenuStrip.Items["cusWinToolStripMenuItem"];
                ToolStripMenuItem winItem = (ToolStripMenuItem)windowsToolStripMenuItem.DropDownItems[CustomWinMenuName];
                if (winItem != null) winItem.Checked = false;
            }
        }
        private ToolStripMenuItem GetWindowsMenuItem(string formName, ToolStripMenuItem winmenuitem)
        {
            return GetMenuItem(formName, winmenuitem);
        }

        /// <summary>
        /// Depth-first search. Submenus are searched before their later siblings, and the first
        /// leaf whose name, minus its first three characters, equals formName is returned; null
        /// means no match anywhere.
        /// </summary>
        private ToolStripMenuItem GetMenuItem(string formName, ToolStripMenuItem item)
        {
            foreach (var innerItem in item.DropDownItems)
            {
                // The exact-type test skips separators, and also any class derived from
                // ToolStripMenuItem.
                if (innerItem.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem tsi = (ToolStripMenuItem)innerItem;
                    if (tsi.HasDropDownItems)
                    {
                        ToolStripMenuItem retItem = GetMenuItem(formName, tsi);
                        if (retItem != null)
                        {
                            return retItem;
                        }
                    }
                    else
                    {
                        // For example, a leaf named "abcFrmClock" matches formName "FrmClock".
                        if (formName == tsi.Name.Substring(3))
                        {
                            return tsi;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Flips the serif check, then stores the matching font name. "Courier New" is built
        /// directly, while "Consolas" goes through Helper.GetSpecialFont at the current size.
        /// </summary>
        private void serifToolStripMenuItem_Click(object sender, EventArgs e)
        {
            serifToolStripMenuItem.Checked = !serifToolStripMenuItem.Checked;
            if (serifToolStripMenuItem.Checked)
            {
                _formLayout.FontName = "Courier New";
                _windowFont = new Font(_formLayout.FontName, _formLayout.FontSize, FontStyle.Regular);
            }
            else
            {
                _formLayout.FontName = "Consolas";
                _windowFont = Helper.GetSpecialFont(FontStyle.Regular, _formLayout.FontSize);
            }
            FormLayoutChangeEvent?.Invoke();           
        }

        /// <summary>
        /// Every move writes the new position into the layout, truncated to short.
        /// </summary>
        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            _formLayout.LocX = (short)this.Location.X;
            _formLayout.LocY = (short)this.Location.Y;
        }

        /// <summary>
        /// Moves the check mark from the item for the stored size to the clicked item. The new size
        /// is parsed from the item name, so "tsmi_fontsize14" gives 14.
        /// </summary>
        private void tsmi_fontsize_Click(object sender, EventArgs e)
        {
            // The previous item is found from the stored size, so _formLayout.FontSize must still
            // hold the old value at this point.
            ToolStripMenuItem previousItem = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + _formLayout.FontSize.ToString()];
            previousItem.Checked = false;

            ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;
            _formLayout.FontSize = (byte)int.Parse(clickedItem.Name.Replace("tsmi_fontsize", ""));
            clickedItem.Checked = true;
            smallerToolStripMenuItem.Enabled = !clickedItem.Name.EndsWith("6");
            largerToolStripMenuItem.Enabled = !clickedItem.Name.EndsWith("20");

            FormLayoutChangeEvent?.Invoke();

            DrawTitleBar(this.Handle);
        }

        /// <summary>
        /// Steps down one entry in the size list 6–12, 14, 16, 20. For example, 20 becomes 16, 14
        /// becomes 12 and 9 becomes 8. PerformClick then runs tsmi_fontsize_Click, which stores the
        /// size and raises the event.
        /// </summary>
        private void smallerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + _formLayout.FontSize.ToString()];
            toolStripMenuItem.Checked = false;
            int newFontSize;
            int curFontSize = int.Parse(toolStripMenuItem.Name.Replace("tsmi_fontsize", ""));
            // The jumps of 4 and 2 skip sizes that have no menu item (13, 15, 17–19), so the name
            // lookup below finds an existing item.
            switch (curFontSize)
            {
                case 20:
                    newFontSize = curFontSize - 4;
                    break;
                case 16:
                case 14:
                    newFontSize = curFontSize - 2;
                    break;
                default:
                    newFontSize = curFontSize - 1;
                    break;
            }
            ToolStripMenuItem tsi = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + newFontSize.ToString()];
            tsi.PerformClick();
        }

        /// <summary>
        /// Mirror of the smaller step: 16 becomes 20, 12 becomes 14, 14 becomes 16, and any other
        /// size goes up by 1.
        /// </summary>
        private void largerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + _formLayout.FontSize.ToString()];
            toolStripMenuItem.Checked = false;
            int newFontSize;
            int curFontSize = int.Parse(toolStripMenuItem.Name.Replace("tsmi_fontsize", ""));
            switch (curFontSize)
            {
                case 16:
                    newFontSize = curFontSize + 4;
                    break;
                case 12:
                case 14:
                    newFontSize = curFontSize + 2;
                    break;
                default:
                    newFontSize = curFontSize + 1;
                    break;
            }
            ToolStripMenuItem tsi = (ToolStripMenuItem)fontSizeToolStripMenuItem.DropDownItems["tsmi_fontsize" + newFontSize.ToString()];
            tsi.PerformClick();
        }

        /// <summary>
        /// Looks up the slot by name in ColorSetTypes. A name that is not present gives index -1,
        /// and the array access then throws.
        /// </summary>
        public Color getColorByType(string colorType)
        {
            return ColorValues[Array.IndexOf(ColorSetTypes, colorType)];
        }

        /// <summary>
        /// Shows the colour picker. On OK it copies the picked colours in, saves them as ARGB
        /// integers in the layout, raises FormLayoutChangeEvent and repaints the caption.
        /// </summary>
        private void colorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FrmFormColorPicker f = new FrmFormColorPicker(ColorSetTypes, ColorValues, DefaultColors);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                for (int cnt = 0; cnt <= ColorValues.GetUpperBound(0); cnt++) ColorValues[cnt] = f._colorValues[cnt];
                // A layout without ColorFlags gets a new 20-entry array. The layout is read,
                // changed and assigned back through FormLayout, which also calls setLocation.
                if (this.FormLayout.ColorFlags is null)
                {
                    DALHeader.StructFormLayout layout = this.FormLayout;
                    layout.ColorFlags = new int[20];
                    this.FormLayout = layout;
                }
                for (int cnt = 0; cnt <= ColorValues.GetUpperBound(0); cnt++) this.FormLayout.ColorFlags[cnt] = ColorValues[cnt].ToArgb();
                FormLayoutChangeEvent?.Invoke();
                DrawTitleBar(this.Handle);
            }
        }

        /// <summary>
        /// User resizes are saved as short width and height; the resizes that InitializeLayout
        /// makes itself are skipped.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!_initResizing)
            {
                _formLayout.Width = (short)this.Width;
                _formLayout.Height = (short)this.Height;
            }
        }

        /// <summary>
        /// Lets hosted controls pass a key command up; SignalKeyCommandEvent does nothing when no
        /// one subscribes.
        /// </summary>
        public delegate void KeyCommand(string command, string ucName, string ctrlName);
        public event KeyCommand KeyCommandEvent;
        public void SignalKeyCommandEvent(string command, string ucname, string ucctrl)
        {
            KeyCommandEvent?.Invoke(command, ucname, ucctrl);
        }
        /// <summary>
        /// Only stores the flag string in the layout; nothing else reads it here.
        /// </summary>
        public void UpdateFlag(string newFlag)
        {
            _formLayout.Flag = newFlag;
        }
        /// <summary>
        /// Starts a background poll and calls the base handler at once, so the poll runs alongside
        /// the normal activation.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                bool noWaiting = false;
                while (!noWaiting)
                {
                    // The listed windows wait about 200 ms per pass and the rest about 10 ms, and
                    // a further 10 ms follows, so one pass takes roughly 210 ms or 20 ms.
                    switch (this.Name)
                    {
                        case "FrmWkdDXCC":
                        case "FrmContestRecorder":
                        case "FrmMMVARI":
                        case "FrmMMVARI1":
                        case "FrmMMVARI2":
                            System.Threading.Thread.Sleep(200);
                            break;
                        default:
                            System.Threading.Thread.Sleep(10);
                            break;
                    }
                    System.Threading.Thread.Sleep(10);
                    // Form.ActiveForm is the main window while one of its MDI children is active.
                    if ((IsMdiChild ? MdiParent.ActiveMdiChild : Form.ActiveForm) == this)
                    {
                        // A box the user types in (the cluster command line) keeps the keyboard.
                        if (ActiveControl is TextBoxBase box && !box.ReadOnly)
                            return;
                        System.Windows.Forms.ContextMenuStrip cms = this.ContextMenuStrip;
                        // While this window's context menu is open, the loop keeps polling instead
                        // of taking the focus away. Otherwise the main window is asked to
                        // ReturnFocus and the task ends.
                        if (cms == null || !cms.Visible)
                        {
                            FrmMain ParentMain = (FrmMain)(this.ParentForm == null ? Owner : this.ParentForm);
                            if (ParentMain != null)
                            {
                                ParentMain.ReturnFocus();
                            }
                            return;
                        }
                    }
                    else
                    {
                        // Another window is now active, so the poll stops without moving the
                        // focus.
                        noWaiting = true;
                    }
                }
            });
            base.OnActivated(e);
        }

        /// <summary>
        /// Location can be applied only after _formLoaded is set, so a layout assigned before
        /// loading takes effect here.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _formLoaded = true;
            setLocation();
        }

        /// <summary>
        /// Lets Windows draw the non-client area first, then paints the custom caption over it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // For sizing and non-client paint messages, the result is forced to zero after
                // drawing.
                case 0x05: //WM_SIZE
                case 0x85: //WM_NCPAINT
                    base.WndProc(ref m);
                    DrawTitleBar(m.HWnd);
                    m.Result = IntPtr.Zero;
                    break;
                // For activation changes, the result from the default handler is kept and only the
                // caption is repainted.
                case 0x86:  //WM_NCACTIVATE
                    base.WndProc(ref m);
                    DrawTitleBar(m.HWnd);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Paints the caption only for windows that show a control box, and only for MDI children
        /// or Windows versions with major version 5 or lower. Any drawing exception is swallowed,
        /// and the window DC is always released in finally.
        /// </summary>
        private void DrawTitleBar(IntPtr hwnd)
        {
            if (!this.ControlBox) return;
            if (System.Environment.OSVersion.Version.Major <= 5 || this.IsMdiChild)
            {
                IntPtr hDC = GetWindowDC(hwnd);
                try
                {
                    try
                    {
                        Graphics g = Graphics.FromHdc(hDC);
                        BufferedGraphicsContext context = BufferedGraphicsManager.Current;
                        Rectangle r = new Rectangle();
                        // The caption sits inside the frame border. For example, a 300-pixel-wide
                        // form with a 4-pixel border gives X = Y = 4 and width 292, at the
                        // tool-window caption height.
                        r.Height = SystemInformation.ToolWindowCaptionHeight;

                        if (FormBorderStyle == FormBorderStyle.SizableToolWindow)
                        {
                            r.X = SystemInformation.FrameBorderSize.Width;
                            r.Y = SystemInformation.FrameBorderSize.Width;
                        }
                        else
                        {
                            r.X = SystemInformation.FixedFrameBorderSize.Width;
                            r.Y = SystemInformation.FixedFrameBorderSize.Width;
                        }

                        r.Width = this.Width - (r.X) * 2;

                        BufferedGraphics buffer = context.Allocate(g, r);
                        // SetTitleBarColor also sets TitleBarTextColor, so it must run before
                        // DrawString for the text colour to match the gradient.
                        buffer.Graphics.FillRectangle(SetTitleBarColor(TitleBarColorName,r), r);
                        using (Font captionFont = new Font(SystemInformation.MenuFont, FontStyle.Bold))
                        {
                            SizeF textSize = g.MeasureString(this.Text, captionFont);
                            // Text starts 1 pixel right of the caption edge and is centred
                            // vertically. For example, a 20-pixel caption with 14-pixel text
                            // starts at r.Y + 3.
                            PointF point = new PointF(r.X + 1,
                                r.Y + (r.Height - textSize.Height) / 2);
                            buffer.Graphics.DrawString(this.Text, captionFont, TitleBarTextColor, point);
                        }
                        buffer.Render();
                        buffer.Dispose();
                        EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE,
                            MF_GRAYED);
                        EnableMenuItem(GetSystemMenu(this.Handle, false), SC_CLOSE,
                            MF_ENABLED);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    ReleaseDC(hwnd, hDC);
                }
            }
        }

        /// <summary>
        /// True selects green and false selects red, through the same handlers the menu uses, so
        /// the choice is also stored in the layout.
        /// </summary>
        public void SetTbMode(bool on)
        {
            if (on) tbColorGreenToolStripMenuItem_Click(null, null); else tbColorRedToolStripMenuItem_Click(null, null);
        }

        public void HideFontAndColorMenu()
        {
            fontSizeToolStripMenuItem.Enabled = false;
            fontSizeToolStripMenuItem.Visible = false;
            colorsToolStripMenuItem.Enabled = false;
            colorsToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Stores the display name for drawing and the number string ("1" to "6") in the layout, in
        /// the form InitializeLayout reads back on the next load.
        /// </summary>
        private void SetTitleBarColorClickHandler(string colorName, string colorNumber)
        {
            TitleBarColorName = colorName;
            _formLayout.TitleBarColor = colorNumber;
            SetTitleColorSelector();
            DrawTitleBar(this.Handle);
        }
        private void tbColorRedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Red", "1");
        }

        private void tbColorGreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Green", "2");
        }

        private void tbColorOrangeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Orange", "3");
        }

        private void tbColorPurpleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Purple", "4");
        }

        private void tbColorGrayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Gray", "5");
        }

        private void tbColorYellowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTitleBarColorClickHandler("Yellow", "6");
        }

        /// <summary>
        /// The caption text is custom-drawn, so a title change must be repainted; this happens only
        /// while the form is visible.
        /// </summary>
        private void KForm_TextChanged(object sender, EventArgs e)
        {
            if (this.Visible) DrawTitleBar(this.Handle);
        }

        /// <summary>
        /// Returns a vertical gradient that runs from a lighter colour at the top to a darker one
        /// at the bottom. As a side effect it sets TitleBarTextColor: black for yellow, white
        /// otherwise. Unknown names get red.
        /// </summary>
        public System.Drawing.Drawing2D.LinearGradientBrush SetTitleBarColor(string colorName, Rectangle rect)
        {
            System.Drawing.Drawing2D.LinearGradientBrush retBrush;
            switch(colorName)
            {
                case "Red":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(250, 0, 0), System.Drawing.Color.FromArgb(167, 0, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "Green":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(95, 195, 0), System.Drawing.Color.FromArgb(12, 112, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "Orange":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(250, 145, 0), System.Drawing.Color.FromArgb(167, 62, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "Purple":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(195, 48, 145), System.Drawing.Color.FromArgb(112, 6, 62), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "Gray":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(150, 150, 150), System.Drawing.Color.FromArgb(62, 62, 62), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
                case "Yellow":
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(255, 255, 0), System.Drawing.Color.FromArgb(180, 180, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.Black;
                    break;
                default:
                    retBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                      rect, System.Drawing.Color.FromArgb(250, 0, 0), System.Drawing.Color.FromArgb(167, 0, 0), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                    TitleBarTextColor = System.Drawing.Brushes.White;
                    break;
            }
            return retBrush;
        }
        /// <summary>
        /// Formats the value as hex and parses it back as a signed integer, then reads that integer
        /// as ARGB.
        /// </summary>
        private static Color BgraToColor(uint color)
        {
            return Color.FromArgb(int.Parse(color.ToString("X"), System.Globalization.NumberStyles.HexNumber));
        }

        /// <summary>
        /// Packs alpha, red, green and blue into bits 24, 16, 8 and 0. For example, A=255, R=0x10,
        /// G=0x20, B=0x30 gives 0xFF102030.
        /// </summary>
        private static uint ColorToBgra(Color color)
        {
            return ((uint)color.B | (uint)color.G << 8 | (uint)color.R << 16 | (uint)color.A << 24);
        }

        /// <summary>
        /// Passed by reference to dwmapi, so the field order and types must stay exactly as they
        /// are to match the native layout.
        /// </summary>
        private struct DWM_COLORIZATION_PARAMS
        {
            public uint clrColor;
            public uint clrAfterGlow;
            public uint nIntensity;
            public uint clrAfterGlowBalance;
            public uint clrBlurBalance;
            public uint clrGlassReflectionIntensity;
            public bool fOpaque;
        }     
        /// <summary>
        /// Reads or writes the system colourisation colour through the dwmapi entry points declared
        /// above.
        /// </summary>
        public static Color ColorizationColor
        {
            get
            {
                DWM_COLORIZATION_PARAMS Params;
                DwmGetColorizationParameters(out Params);
                return BgraToColor(Params.clrColor);
            }
            // Reads the current parameters first, so that only the colour and the opaque flag
            // change; all other fields are written back as they were read.
            set
            {
                DWM_COLORIZATION_PARAMS Params;
                DwmGetColorizationParameters(out Params);
                Params.clrColor = ColorToBgra(value);
                Params.fOpaque = false;
                DwmSetColorizationParameters(ref Params, false);
            }
        }

        /// <summary>
        /// Removes the fix-size item from the context menu for FormIDs in formsWithFixedSize, since
        /// those windows are always fixed.
        /// </summary>
        public void AdjustContextMenuSizeOption()
        {
            if (FormID == -1) return;
            if(Array.IndexOf(formsWithFixedSize, FormID) != -1)
            {
                this.ContextMenuStrip.Items.RemoveByKey("fixWindowSizeToolStripMenuItem");
            }
        }

        /// <summary>
        /// CheckOnClick is on, so Checked already shows the new state when this runs. Checked means
        /// a fixed border with FixedSize 1; unchecked means a sizable border with FixedSize 0.
        /// </summary>
        private void FixWindowSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (fixWindowSizeToolStripMenuItem.Checked)
            {
                _formLayout.FixedSize = 1;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            }
            else
            {
                _formLayout.FixedSize = 0;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            }

            DrawTitleBar(this.Handle);
        }

        /// <summary>
        /// Disposes the designer container, which holds the context menu, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the context menu. The code elsewhere finds items by their Name values
        /// ("tsmi_fontsize" plus the size, the "serif" prefix, "fixWindowSizeToolStripMenuItem"),
        /// so renaming any of them breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KForm));
            this.contextMenuStrip1 = new DXLog.net.Controls.KContextMenuStrip(this.components);
            this.fontSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serifToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_fontsize6 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize7 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize8 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize9 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize10 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize11 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize12 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.smallerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.largerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fixWindowSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.titleBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorRedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorGreenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorOrangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorPurpleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorGrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbColorYellowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize16 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_fontsize20 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fontSizeToolStripMenuItem,
            this.fixWindowSizeToolStripMenuItem,
            this.colorsToolStripMenuItem,
            this.titleBarToolStripMenuItem,
            this.toolStripMenuItem12,
            this.helpToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // fontSizeToolStripMenuItem
            // 
            resources.ApplyResources(this.fontSizeToolStripMenuItem, "fontSizeToolStripMenuItem");
            this.fontSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serifToolStripMenuItem,
            this.toolStripMenuItem2,
            this.tsmi_fontsize6,
            this.tsmi_fontsize7,
            this.tsmi_fontsize8,
            this.tsmi_fontsize9,
            this.tsmi_fontsize10,
            this.tsmi_fontsize11,
            this.tsmi_fontsize12,
            this.tsmi_fontsize14,
            this.tsmi_fontsize16,
            this.tsmi_fontsize20,
            this.toolStripMenuItem3,
            this.smallerToolStripMenuItem,
            this.largerToolStripMenuItem});
            this.fontSizeToolStripMenuItem.Name = "fontSizeToolStripMenuItem";
            // 
            // serifToolStripMenuItem
            // 
            resources.ApplyResources(this.serifToolStripMenuItem, "serifToolStripMenuItem");
            this.serifToolStripMenuItem.Name = "serifToolStripMenuItem";
            this.serifToolStripMenuItem.Click += new System.EventHandler(this.serifToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // tsmi_fontsize6
            // 
            resources.ApplyResources(this.tsmi_fontsize6, "tsmi_fontsize6");
            this.tsmi_fontsize6.Name = "tsmi_fontsize6";
            this.tsmi_fontsize6.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize7
            // 
            resources.ApplyResources(this.tsmi_fontsize7, "tsmi_fontsize7");
            this.tsmi_fontsize7.Name = "tsmi_fontsize7";
            this.tsmi_fontsize7.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize8
            // 
            resources.ApplyResources(this.tsmi_fontsize8, "tsmi_fontsize8");
            this.tsmi_fontsize8.Name = "tsmi_fontsize8";
            this.tsmi_fontsize8.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize9
            // 
            resources.ApplyResources(this.tsmi_fontsize9, "tsmi_fontsize9");
            this.tsmi_fontsize9.Name = "tsmi_fontsize9";
            this.tsmi_fontsize9.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize10
            // 
            resources.ApplyResources(this.tsmi_fontsize10, "tsmi_fontsize10");
            this.tsmi_fontsize10.Name = "tsmi_fontsize10";
            this.tsmi_fontsize10.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize11
            // 
            resources.ApplyResources(this.tsmi_fontsize11, "tsmi_fontsize11");
            this.tsmi_fontsize11.Name = "tsmi_fontsize11";
            this.tsmi_fontsize11.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize12
            // 
            resources.ApplyResources(this.tsmi_fontsize12, "tsmi_fontsize12");
            this.tsmi_fontsize12.Name = "tsmi_fontsize12";
            this.tsmi_fontsize12.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize14
            // 
            resources.ApplyResources(this.tsmi_fontsize14, "tsmi_fontsize14");
            this.tsmi_fontsize14.Name = "tsmi_fontsize14";
            this.tsmi_fontsize14.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // toolStripMenuItem3
            // 
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // smallerToolStripMenuItem
            // 
            resources.ApplyResources(this.smallerToolStripMenuItem, "smallerToolStripMenuItem");
            this.smallerToolStripMenuItem.Name = "smallerToolStripMenuItem";
            this.smallerToolStripMenuItem.Click += new System.EventHandler(this.smallerToolStripMenuItem_Click);
            // 
            // largerToolStripMenuItem
            // 
            resources.ApplyResources(this.largerToolStripMenuItem, "largerToolStripMenuItem");
            this.largerToolStripMenuItem.Name = "largerToolStripMenuItem";
            this.largerToolStripMenuItem.Click += new System.EventHandler(this.largerToolStripMenuItem_Click);
            // 
            // fixWindowSizeToolStripMenuItem
            //
            resources.ApplyResources(this.fixWindowSizeToolStripMenuItem, "fixWindowSizeToolStripMenuItem");
            this.fixWindowSizeToolStripMenuItem.CheckOnClick = true;
            this.fixWindowSizeToolStripMenuItem.Name = "fixWindowSizeToolStripMenuItem";
            this.fixWindowSizeToolStripMenuItem.Click += new System.EventHandler(this.FixWindowSizeToolStripMenuItem_Click);
            // 
            // colorsToolStripMenuItem
            // 
            resources.ApplyResources(this.colorsToolStripMenuItem, "colorsToolStripMenuItem");
            this.colorsToolStripMenuItem.Name = "colorsToolStripMenuItem";
            this.colorsToolStripMenuItem.Click += new System.EventHandler(this.colorsToolStripMenuItem_Click);
            // 
            // titleBarToolStripMenuItem
            // 
            resources.ApplyResources(this.titleBarToolStripMenuItem, "titleBarToolStripMenuItem");
            this.titleBarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbColorRedToolStripMenuItem,
            this.tbColorGreenToolStripMenuItem,
            this.tbColorOrangeToolStripMenuItem,
            this.tbColorPurpleToolStripMenuItem,
            this.tbColorGrayToolStripMenuItem,
            this.tbColorYellowToolStripMenuItem});
            this.titleBarToolStripMenuItem.Name = "titleBarToolStripMenuItem";
            // 
            // tbColorRedToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorRedToolStripMenuItem, "tbColorRedToolStripMenuItem");
            this.tbColorRedToolStripMenuItem.Name = "tbColorRedToolStripMenuItem";
            this.tbColorRedToolStripMenuItem.Click += new System.EventHandler(this.tbColorRedToolStripMenuItem_Click);
            // 
            // tbColorGreenToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorGreenToolStripMenuItem, "tbColorGreenToolStripMenuItem");
            this.tbColorGreenToolStripMenuItem.Name = "tbColorGreenToolStripMenuItem";
            this.tbColorGreenToolStripMenuItem.Click += new System.EventHandler(this.tbColorGreenToolStripMenuItem_Click);
            // 
            // tbColorOrangeToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorOrangeToolStripMenuItem, "tbColorOrangeToolStripMenuItem");
            this.tbColorOrangeToolStripMenuItem.Name = "tbColorOrangeToolStripMenuItem";
            this.tbColorOrangeToolStripMenuItem.Click += new System.EventHandler(this.tbColorOrangeToolStripMenuItem_Click);
            // 
            // tbColorPurpleToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorPurpleToolStripMenuItem, "tbColorPurpleToolStripMenuItem");
            this.tbColorPurpleToolStripMenuItem.Name = "tbColorPurpleToolStripMenuItem";
            this.tbColorPurpleToolStripMenuItem.Click += new System.EventHandler(this.tbColorPurpleToolStripMenuItem_Click);
            // 
            // tbColorGrayToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorGrayToolStripMenuItem, "tbColorGrayToolStripMenuItem");
            this.tbColorGrayToolStripMenuItem.Name = "tbColorGrayToolStripMenuItem";
            this.tbColorGrayToolStripMenuItem.Click += new System.EventHandler(this.tbColorGrayToolStripMenuItem_Click);
            // 
            // tbColorYellowToolStripMenuItem
            // 
            resources.ApplyResources(this.tbColorYellowToolStripMenuItem, "tbColorYellowToolStripMenuItem");
            this.tbColorYellowToolStripMenuItem.Name = "tbColorYellowToolStripMenuItem";
            this.tbColorYellowToolStripMenuItem.Click += new System.EventHandler(this.tbColorYellowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // tsmi_fontsize16
            // 
            resources.ApplyResources(this.tsmi_fontsize16, "tsmi_fontsize16");
            this.tsmi_fontsize16.Name = "tsmi_fontsize16";
            this.tsmi_fontsize16.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // tsmi_fontsize20
            // 
            resources.ApplyResources(this.tsmi_fontsize20, "tsmi_fontsize20");
            this.tsmi_fontsize20.Name = "tsmi_fontsize20";
            this.tsmi_fontsize20.Click += new System.EventHandler(this.tsmi_fontsize_Click);
            // 
            // KForm
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Name = "KForm";
            this.ShowInTaskbar = false;
            this.TextChanged += new System.EventHandler(this.KForm_TextChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
