namespace DXLog.net
{
    /// <summary>
    /// A radio command name with its arguments.
    /// </summary>
    public class RadioCommand
    {
        public string CommandType; // F, TX, RIT ...
        public object[] Parameters;
    }
}
