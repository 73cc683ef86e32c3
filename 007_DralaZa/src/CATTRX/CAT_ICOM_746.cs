/*
 * Sets up the IC-746 on the CAT_ICOM_v11 base: address 0x56, 4-byte frequency off, other
 * capability flags on, all before Initialization hooks up the port.
 */
using DralaZa;

namespace DralaZa.CATTRX
{
	public class CAT_ICOM_746 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-746";
		public static bool IsRadioClass = true;

		public CAT_ICOM_746(COMPort comPort)
		{
			RadioAddress = 0x56;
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
