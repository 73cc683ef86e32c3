namespace DXLog.net.Strings
{
    /// <summary>
    /// The program's string table (Strings/DXLStrings.resx), read through a ResourceManager on
    /// this type.
    /// </summary>
    public class DXLStrings
    {
    }
}
