using DXLog.net.Properties;
using System.Resources;
using System.Xml.Serialization;

namespace DXLog.net
{
    public class ADIFKeys
    {
        /// <summary>
        /// Empty until it is mapped to an exchange-file field.
        /// </summary>
        public string ADIFKey=string.Empty;

        public string DXValueFrom = string.Empty;

        /// <summary>
        /// Optional RGX pattern to apply to value before storing
        /// </summary>
        public string RGXFilter = string.Empty;
        /// <summary>
        /// A second pattern that can be applied alongside RGXFilter; empty means it is not used.
        /// </summary>
        public string RGXFilter2 = string.Empty;
    }
}
