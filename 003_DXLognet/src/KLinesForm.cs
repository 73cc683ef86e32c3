using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// A tool window that shows lines of text from the log in its font and colours (the window
    /// menu of KForm). The lines are made anew by Lines when a QSO is logged or edited, on the
    /// window's timer and, for a window that follows an entry line, when that line's call changes.
    /// A line may have a colour of its own (one of ColorSetTypes) and an object that a click on
    /// it hands to LineClicked.
    /// </summary>
    public abstract class KLinesForm : KForm
    {
        protected class Line
        {
            public string Text;
            public string Color = "Text";
            public object Tag;
            public Line(string text, string color = "Text", object tag = null)
            {
                Text = text;
                Color = color;
                Tag = tag;
            }
            public override string ToString() => Text;
        }

        protected ContestData _cdata;
        private Font _windowFont = Helper.GetSpecialFont(FontStyle.Regular, 9);
        private System.ComponentModel.IContainer components;
        private Timer timerRefresh;
        protected ListBox lbLines;

        /// <summary>
        /// The radio whose entry line the window follows, 0 for the focused one, and how FrmMain
        /// gives that line's QSO; the window is refreshed as the line's call changes.
        /// </summary>
        public int RadioNumber;
        public bool FollowsEntryLine;
        public Func<DXQSO> EntryLine;
        protected DXQSO EntryQSO => EntryLine?.Invoke();
        // A window of fixed size takes the size of its lines.
        protected bool SizeToLines;

        protected KLinesForm(ContestData cdata, string title, int refreshSeconds = 60)
        {
            _cdata = cdata;
            ColorSetTypes = new string[] { "Background", "Text" };
            DefaultColors = new Color[] { Color.White, Color.Black };
            InitializeComponent(title, refreshSeconds);
            FormLayoutChangeEvent += InitializeLayout;
        }

        public override void InitializeLayout()
        {
            InitializeLayout(_windowFont);
            _windowFont = FormLayout.FontName.Contains("Courier") ? new Font(FormLayout.FontName, FormLayout.FontSize, FontStyle.Regular) : Helper.GetSpecialFont(FontStyle.Regular, FormLayout.FontSize);
            lbLines.Font = _windowFont;
            lbLines.ItemHeight = _windowFont.Height + 1;
            lbLines.BackColor = BackColor = getColorByType("Background");
            RefreshLines();
        }

        /// <summary>
        /// The lines the window shows, read while the log is locked.
        /// </summary>
        protected abstract IEnumerable<Line> Lines();

        protected virtual void LineClicked(object tag)
        {
        }

        public void RefreshLines()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(RefreshLines));
                return;
            }
            if (IsDisposed || _cdata?.activeContest == null || ColorValues == null)
                return;
            Line[] lines;
            lock (_cdata.QSOList)
                lines = Lines().ToArray();
            lbLines.BeginUpdate();
            lbLines.Items.Clear();
            lbLines.Items.AddRange(lines);
            lbLines.EndUpdate();
            int width;
            using (Graphics g = lbLines.CreateGraphics())
                width = (int)lines.Select(l => g.MeasureString(l.Text, _windowFont).Width).DefaultIfEmpty(50).Max() + 8;
            if (lbLines.MultiColumn)
                lbLines.ColumnWidth = width;
            if (SizeToLines)
                ClientSize = new Size(Math.Max(width, TextRenderer.MeasureText(Text, SystemFonts.CaptionFont).Width + 40), Math.Min(Math.Max(1, lines.Length), 40) * lbLines.ItemHeight + 4);
        }

        private void lbLines_DrawItem(object sender, DrawItemEventArgs e)
        {
            using (Brush back = new SolidBrush(lbLines.BackColor))
                e.Graphics.FillRectangle(back, e.Bounds);
            if (e.Index < 0 || e.Index >= lbLines.Items.Count)
                return;
            Line line = (Line)lbLines.Items[e.Index];
            using (Brush text = new SolidBrush(getColorByType(line.Color)))
                e.Graphics.DrawString(line.Text, lbLines.Font, text, e.Bounds.Location);
        }

        private void lbLines_MouseClick(object sender, MouseEventArgs e)
        {
            int index = lbLines.IndexFromPoint(e.Location);
            if (index >= 0 && index < lbLines.Items.Count)
                LineClicked(((Line)lbLines.Items[index]).Tag);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent(string title, int refreshSeconds)
        {
            this.components = new System.ComponentModel.Container();
            this.timerRefresh = new Timer(this.components);
            this.lbLines = new ListBox();
            this.SuspendLayout();
            this.timerRefresh.Interval = refreshSeconds * 1000;
            this.timerRefresh.Tick += (s, e) => RefreshLines();
            this.timerRefresh.Enabled = true;
            this.lbLines.BorderStyle = BorderStyle.None;
            this.lbLines.Dock = DockStyle.Fill;
            this.lbLines.DrawMode = DrawMode.OwnerDrawFixed;
            this.lbLines.IntegralHeight = false;
            this.lbLines.Name = "lbLines";
            this.lbLines.ContextMenuStrip = this.contextMenuStrip1;
            this.lbLines.DrawItem += new DrawItemEventHandler(this.lbLines_DrawItem);
            this.lbLines.MouseClick += new MouseEventHandler(this.lbLines_MouseClick);
            this.ClientSize = new Size(240, 200);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.lbLines);
            this.Text = title;
            this.ResumeLayout(false);
        }
    }
}
