/*
 * Sets up the IC-7410 on the CAT_ICOM_v11 base: address 0x80, 4-byte frequency off, other
 * capability flags on, all before Initialization hooks up the port.
 */
using DralaZa;

namespace DralaZa.CATTRX
{
	public class CAT_ICOM_7410 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-7410";
		public static bool IsRadioClass = true;

		public CAT_ICOM_7410(COMPort comPort)
		{
			RadioAddress = 0x80;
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
