/*
 * Delegate types matching the two list setters, so a call made off the UI thread can be passed
 * back through `Invoke`.
 */
using System.Collections.Generic;
using DXLComm;

namespace DXLog.net;

public partial class FrmAntSelector
{
    private delegate void SetASCAntennaListCB(List<AntennaObject> RXAntList, List<AntennaObject> TXAntList, List<AntennaObject> RX1AntList, int radioid, int radiorxid, bool selectFirstAvailable);

    private delegate void SetAntennaListCB(List<List<string>> antList, List<int> antPos, bool selectFirstAvailable);
}
