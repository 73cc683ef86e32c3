/*
 * Plain record of a key, a name and a group that starts empty.
 */
using System;

namespace DXLog.net
{
    public class CustomMult
    {
        public string MultKey;
        public string MultName;
        public string MultGroup = String.Empty;
    }
}
