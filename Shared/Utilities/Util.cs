namespace Utilities
{
    /// <summary>
    /// General helpers that the parts import as Utilities.Util (FrmSP.cs); each member is added
    /// with the part that calls it.
    /// </summary>
    public static class Util
    {
    }
}
