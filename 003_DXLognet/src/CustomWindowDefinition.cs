namespace DXLog.net
{
    /// <summary>
    ///  Public class used to define a menu item for custom window DLLs
    /// </summary>
    public class CustomWindowDefinition
    {
        public string DllName = string.Empty;
        public string WindowName = string.Empty;
        public string WindowMenuName = string.Empty;
        public string ClassName = string.Empty;
        /// <summary>
        /// FormID starts at -999 until a real form ID is assigned; empty strings keep the names
        /// non-null.
        /// </summary>
        public int FormID = -999;
    }
}
