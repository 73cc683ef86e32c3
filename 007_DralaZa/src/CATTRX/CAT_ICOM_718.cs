/*
 * Configures a model on CAT_ICOM_v11 with its address, with HasReverseSidebandCW, HasEqualizeVFO
 * and HasSplitMode on and the other flags off. It attaches the port only when non-null.
 */
namespace DralaZa.CATTRX
{
	public class CAT_ICOM_718 : CAT_ICOM_v11
	{
		public new static string RadioID = "ICOM IC-718";

		public new static bool IsRadioClass = true;

		public CAT_ICOM_718(COMPort comPort)
		{
			RadioAddress = 94;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = false;
			if (comPort != null)
			{
				Initialization(comPort);
			}
		}
	}
}
