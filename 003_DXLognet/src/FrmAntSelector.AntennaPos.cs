/*
 * Holds one antenna tile: its list position, its name, and whether another radio holds it.
 */
using System;

namespace DXLog.net;

public partial class FrmAntSelector
{
    internal class AntennaPos
    {
        public int Index;

        public string Antenna;

        public bool isUsed = false;
    }
}
