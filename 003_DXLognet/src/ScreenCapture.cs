using System;
using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// Pictures of the program's own windows (for the clipboard).
    /// </summary>
    public static class ScreenCapture
    {
        /// <summary>
        /// The window with this handle as it is drawn now, or null when the handle is no window
        /// of this program.
        /// </summary>
        public static Image CaptureWindow(IntPtr handle)
        {
            Control c = Control.FromHandle(handle);
            if (c == null || c.Width <= 0 || c.Height <= 0) return null;
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }
    }
}
