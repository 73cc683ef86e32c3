using System.Drawing;
using System.Globalization;
using System.Resources;

namespace BelleLia.net.Properties
{
    /// <summary>
    /// The images of the BelleLia.net controls (BelleLia/net/Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("BelleLia.net.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap sliderBarPtr16
        {
            get { return (Bitmap)ResourceManager.GetObject("sliderBarPtr16", Culture); }
        }
    }
}
