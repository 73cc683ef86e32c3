/*
 * Sets up the IC-746PRO on the CAT_ICOM_v11 base: address 0x66, 4-byte frequency off, other
 * capability flags on, all before Initialization hooks up the port.
 */
using DralaZa;

namespace DralaZa.CATTRX
{
	public class CAT_ICOM_746Pro : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-746PRO";
		public static bool IsRadioClass = true;

		public CAT_ICOM_746Pro(COMPort comPort)
		{
			RadioAddress = 0x66;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
				Initialization(comPort);
		}
	}
}
