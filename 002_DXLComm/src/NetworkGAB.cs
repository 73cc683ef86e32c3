using System;

namespace DXLComm
{
    /// <summary>
    /// One GAB (chat) line between the stations of a group, as the GAB window lists it.
    /// </summary>
    public class NetworkGAB
    {
        public string MsgSender;
        public string MsgText;
        public DateTime MsgTime;
    }
}
