/*
 * Configures a model on CAT_ICOM_v11 with its address, Has4byteFrequency off and
 * HasReverseSidebandCW, HasEqualizeVFO, HasSplitMode and HasCIVPTT on. It attaches the port only
 * when non-null.
 */
namespace DralaZa.CATTRX
{
	public class CAT_ICOM_703 : CAT_ICOM_v11
	{
		public new static string RadioID = "ICOM IC-703";

		public new static bool IsRadioClass = true;

		public CAT_ICOM_703(COMPort comPort)
		{
			RadioAddress = 104;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
			{
				Initialization(comPort);
			}
		}
	}
}
