/*
 * Pairs a list file name with an enabled flag.
 */
namespace DXLog.net
{
    public class XDTFileDefinition
    {
        public string FileName = string.Empty;
        public bool Enabled = false;
    }
}
