/*
 * Configures a model on CAT_ICOM_v10 with its own address and split and sub receiver off; it
 * attaches the port only when non-null.
 */
namespace DralaZa.CATTRX
{
	public class CAT_ICOM_575 : CAT_ICOM_v10
	{
		public new static string RadioID = "ICOM IC-575";

		public new static bool IsRadioClass = true;

		public CAT_ICOM_575(COMPort comPort)
		{
			RadioAddress = 22;
			HasSplitMode = false;
			HasSubReceiver = false;
			if (comPort != null)
			{
				Initialization(comPort);
			}
		}
	}
}
