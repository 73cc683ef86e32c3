using System.Drawing;
using System.Windows.Forms;

namespace DXLog.net.RTTY
{
    /// <summary>
    /// What an RTTYPanel needs from the digital-mode window that hosts it: the contest data, the
    /// main window, the radio, the window's colours and context menu, and where clicked callsigns
    /// and exchange data go.
    /// </summary>
    public interface IRTTYForm
    {
        ContestData CData { get; }
        FrmMain Main { get; }
        int RadioNumber { get; }
        ContextMenuStrip CMenu { get; }
        string LastKnownCallsign { get; set; }

        string GetActiveMode();
        Color getColorByType(string colorType);
        void InvokeAddStack(string callsign);
        void InvokeCallsignClicked(string callsign, int radioNumber);
        void InvokeReceiveDataClicked(int radioNumber, string data);
    }
}
