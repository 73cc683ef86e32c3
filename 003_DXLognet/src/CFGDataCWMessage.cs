/*
 * Holds one set of CW message texts tied to an exchange filter string: seven numbered messages
 * plus INS and PLUS, and a parallel set under the SP_ prefix. Every text starts as an empty
 * string, so an unset message is never null.
 */
namespace DXLog.net
{
    public class CFGDataCWMessage
    {
        public string CFGExchangeFilter = string.Empty;
        public string CWMessage1 = string.Empty;
        public string CWMessage2 = string.Empty;
        public string CWMessage3 = string.Empty;
        public string CWMessage4 = string.Empty;
        public string CWMessage5 = string.Empty;
        public string CWMessage6 = string.Empty;
        public string CWMessage7 = string.Empty;
        public string CWMessageINS = string.Empty;
        public string CWMessagePLUS = string.Empty;

        /// <summary>
        /// Mirrors the nine fields above one for one; nothing in this class links the two sets.
        /// </summary>
        public string SP_CWMessage1 = string.Empty;
        public string SP_CWMessage2 = string.Empty;
        public string SP_CWMessage3 = string.Empty;
        public string SP_CWMessage4 = string.Empty;
        public string SP_CWMessage5 = string.Empty;
        public string SP_CWMessage6 = string.Empty;
        public string SP_CWMessage7 = string.Empty;
        public string SP_CWMessageINS = string.Empty;
        public string SP_CWMessagePLUS = string.Empty;

        /// <summary>
        /// Only the filter is assigned here; every message field stays empty until set from
        /// outside.
        /// </summary>
        public CFGDataCWMessage(string exchangeFilter)
        {
            this.CFGExchangeFilter = exchangeFilter;
        }
    }
}
