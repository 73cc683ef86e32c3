/*
 * Holds one contest's message texts: seven numbered messages plus INS and PLUS, and an SP_ set of
 * the same nine. Every field starts as an empty string.
 */
namespace DXLogDAL
{
	public class DALMSG
	{
		public string ContestName = "";

		public string CWMessage1 = "";

		public string CWMessage2 = "";

		public string CWMessage3 = "";

		public string CWMessage4 = "";

		public string CWMessage5 = "";

		public string CWMessage6 = "";

		public string CWMessage7 = "";

		public string CWMessageINS = "";

		public string CWMessagePLUS = "";

		/// <summary>
		/// DALSQLMSGDB.GetMSGList fills the SP_ fields from rows whose msgtype is MSG_SP_1 through
		/// MSG_SP_PLUS.
		/// </summary>
		public string SP_CWMessage1 = "";

		public string SP_CWMessage2 = "";

		public string SP_CWMessage3 = "";

		public string SP_CWMessage4 = "";

		public string SP_CWMessage5 = "";

		public string SP_CWMessage6 = "";

		public string SP_CWMessage7 = "";

		public string SP_CWMessageINS = "";

		public string SP_CWMessagePLUS = "";
	}
}
