namespace DXLog.net.DXC
{
    /// <summary>
    /// Label and cluster command of one of the command buttons btnCmd1..10.
    /// </summary>
    public class ButtonConfig
    {
        public int ButtonID;
        public string ButtonLabel;
        public string ButtonCommand;

        public ButtonConfig(int buttonID, string buttonLabel, string buttonCommand)
        {
            ButtonID = buttonID;
            ButtonLabel = buttonLabel;
            ButtonCommand = buttonCommand;
        }
    }
}
