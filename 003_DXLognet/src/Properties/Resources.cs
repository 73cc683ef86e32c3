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

        internal static Bitmap world_map_big
        {
            get { return (Bitmap)ResourceManager.GetObject("world_map_big", Culture); }
        }
    }
}
