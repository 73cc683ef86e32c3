using System;
using System.Collections.Generic;

namespace DXLComm
{
    /// <summary>
    /// One antenna controller: its commands and, at the same positions, whether each is active.
    /// With resetprevious set, selecting a command always switches it on.
    /// </summary>
    public class AntennaControllerObject
    {
        public string controllerid = string.Empty;
        public List<string> controllercmdlist = new List<string>();
        public List<bool> controllercmdstatus = new List<bool>();
        public bool resetprevious;
    }
}
