namespace DXLog.net.DXC
{
    /// <summary>
    /// The station network settings: the address the messages go to (normally the subnet's
    /// broadcast address), the UDP port all stations share, and this program's station ID.
    /// </summary>
    public class DXLNet
    {
        public string IPAddress = "";
        public string Port = "";
        public string StationID = "";
    }
}
