/*
 * A ListView that paints double-buffered and drops background-erase messages, so the base control
 * never erases before painting. When a handler is attached, it turns wheel messages into a
 * MouseScroll event.
 */
using System;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// DoubleBuffered ListView with other features.
    /// </summary>
    public class KListView:ListView
    {
        public delegate void MouseScrollDelegate(int clicks);
        public event MouseScrollDelegate MouseScroll;

        public KListView()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }


        private const int WM_ERASEBKGND = 0x0014;
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_ERASEBKGND)
            {
            }
            else
            {
                if(m.Msg==0x20A)
                { 
                if(MouseScroll!=null)
                {
                                    // Integer division by 65536 takes the wheel delta from the
                                    // high word; for example, one notch down with no keys held
                                    // gives -120. With no handler attached, the message goes to
                                    // the base control.
                                    int rotation = unchecked((int)m.WParam.ToInt64()) / (int)Math.Pow(2, 16);
                                    MouseScroll(rotation);
                    return;
                }
                    }
                base.WndProc(ref m);
            }
        }
    }
}
