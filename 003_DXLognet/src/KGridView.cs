/*
 * A DataGridView subclass that intercepts raw window messages in WndProc to raise its own mouse
 * events and to replace wheel scrolling. Left-button down and double-click messages become
 * MouseClickedEvent and MouseDoubleClickedEvent and are not forwarded to the base grid, so its
 * built-in handling of them never runs. Left-button up is swallowed too. Right-button down raises
 * MouseRightClickedEvent and then still reaches the base grid. Wheel messages go to
 * ScrollkGridViewTabPageList, which moves the first displayed row instead of letting the base grid
 * scroll.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DXLog.net
{
    public class KGridView : DataGridView
    {
        public delegate void MouseDCEvent(object sender, EventArgs eventargs);
        public event MouseDCEvent MouseClickedEvent;
        public event MouseDCEvent MouseDoubleClickedEvent;
        public event MouseDCEvent MouseRightClickedEvent;

        /// <summary>
        /// When false, left double-click messages are dropped without raising any event or reaching
        /// the base grid.
        /// </summary>
        public bool MouseDoubleClickAllowed = false;

        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MOUSEWHEEL = 0x020A;

        private System.ComponentModel.IContainer components = null;

        public KGridView()
        {
            DoubleBuffered = true;
            InitializeComponent();
        }

        public KGridView(IContainer container)
        {
            DoubleBuffered = true;
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }
        /// <summary>
        /// Scrolls by whole rows: one row per 120 units of wheel delta, truncated toward zero, and
        /// any smaller nonzero delta still moves one row. Nothing happens unless ScrollBars is
        /// exactly Vertical and some rows are hidden. A positive delta moves toward the top. For
        /// example, first row 10 with delta -240 gives value -2 and next index 12, which is then
        /// clamped to the range 0 to RowCount-1.
        /// </summary>
        public void ScrollkGridViewTabPageList(int rotation)
        {
            if (rotation != 0
                && this.ScrollBars == ScrollBars.Vertical)
            {
                int rowCount = this.DisplayedRowCount(false);
                if (rowCount < this.RowCount)
                {

                    int value = rotation / 120;
                    if (value == 0)
                    {
                        value = rotation > 0 ? 1 : -1;
                    }
                    int nextIndex = this.FirstDisplayedCell.RowIndex - value;
                    nextIndex = Math.Max(nextIndex, 0);
                    nextIndex = Math.Min(nextIndex, this.RowCount - 1);
                    this.FirstDisplayedScrollingRowIndex = nextIndex;
                }
            }
        }
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            short lowOrder, highOrder;
            switch (m.Msg)
            {
                case WM_LBUTTONDBLCLK:
                    if (!MouseDoubleClickAllowed)
                        return;
                    // The low 16 bits of LParam are x and the high 16 bits are y, cast to short to
                    // keep them signed; for example, 0x00320064 gives x 100 and y 50.
                    lowOrder = (short)(int)m.LParam;
                    highOrder = (short)((int)m.LParam >> 16);

                    if (MouseDoubleClickedEvent != null)
                        MouseDoubleClickedEvent(this, new MouseEventArgs(MouseButtons.Left, 0, lowOrder, highOrder, 0));
                    break;

                case WM_LBUTTONDOWN:
                    lowOrder = (short)(int)m.LParam;
                    highOrder = (short)((int)m.LParam >> 16);

                    if (MouseClickedEvent != null)
                        MouseClickedEvent(this, new MouseEventArgs(MouseButtons.Left, 0, lowOrder, highOrder, 0));
                    break;

                case WM_LBUTTONUP:
                    // Returning without calling the base means the grid never sees the button
                    // release either.
                    break;

                case WM_RBUTTONDOWN:
                    lowOrder = (short)(int)m.LParam;
                    highOrder = (short)((int)m.LParam >> 16);

                    if (MouseRightClickedEvent != null)
                        MouseRightClickedEvent(this, new MouseEventArgs(MouseButtons.Left, 0, lowOrder, highOrder, 0));
                    // Unlike the left-button cases, this message still reaches the base grid after
                    // the event is raised.
                    base.WndProc(ref m);
                    break;

                case WM_MOUSEWHEEL:
                    // The upper 16 bits of WParam hold the signed wheel delta; shifting right by 16
                    // recovers it, e.g. one notch up gives 120 and one notch down -120. The
                    // message is not passed on, so only this code scrolls.
                    int rotation = (short)(m.WParam.ToInt64() >> 16);
                    ScrollkGridViewTabPageList(rotation);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }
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
        }
    }
}
