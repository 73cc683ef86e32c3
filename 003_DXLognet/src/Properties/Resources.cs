using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DXLog.net.Properties
{
    /// <summary>
    /// The program's images (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("DXLog.net.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap sliderBarPtr16
        {
            get { return (Bitmap)ResourceManager.GetObject("sliderBarPtr16", Culture); }
        }

        internal static Bitmap world_map_big
        {
            get { return (Bitmap)ResourceManager.GetObject("world_map_big", Culture); }
        }
    

        internal static Bitmap ico_new
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_new", Culture); }
        }

        internal static Bitmap ico_close
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_close", Culture); }
        }

        internal static Bitmap ico_down
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_down", Culture); }
        }

        internal static Bitmap ico_up
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_up", Culture); }
        }

        internal static Bitmap ico_keyboard
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_keyboard", Culture); }
        }

        internal static Bitmap ico_dxctalk
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_dxctalk", Culture); }
        }

        internal static Bitmap ico_spot
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_spot", Culture); }
        }

        internal static Bitmap ico_checkmult
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_checkmult", Culture); }
        }

        internal static Bitmap ico_partials
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_partials", Culture); }
        }

        internal static Bitmap ico_n1
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_n1", Culture); }
        }

        internal static Bitmap ico_status
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_status", Culture); }
        }

        internal static Bitmap ico_skeds
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_skeds", Culture); }
        }

        internal static Bitmap ico_rate
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_rate", Culture); }
        }

        internal static Bitmap ico_statistics
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_statistics", Culture); }
        }

        internal static Bitmap ico_gabwindow
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_gabwindow", Culture); }
        }

        internal static Bitmap ico_worldmap
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_worldmap", Culture); }
        }

        internal static Bitmap ico_dxcluster
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_dxcluster", Culture); }
        }

        internal static Bitmap ico_dxcann
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_dxcann", Culture); }
        }

        internal static Bitmap radio1
        {
            get { return (Bitmap)ResourceManager.GetObject("radio1", Culture); }
        }

        internal static Bitmap radio2
        {
            get { return (Bitmap)ResourceManager.GetObject("radio2", Culture); }
        }

        internal static Bitmap ico_split
        {
            get { return (Bitmap)ResourceManager.GetObject("ico_split", Culture); }
        }

        internal static Bitmap grab_focus
        {
            get { return (Bitmap)ResourceManager.GetObject("grab_focus", Culture); }
        }
    }
}
