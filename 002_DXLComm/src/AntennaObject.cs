using System;

namespace DXLComm
{
    /// <summary>
    /// One antenna of the antenna server and the radio that holds it (0 = free).
    /// </summary>
    public class AntennaObject
    {
        public string AntennaName;
        public int UsedByRadio;

        public bool IsFree
        {
            get { return UsedByRadio == 0; }
        }

        public bool IsUsedBy(int radioid)
        {
            return UsedByRadio != 0 && UsedByRadio == radioid;
        }
    }
}
