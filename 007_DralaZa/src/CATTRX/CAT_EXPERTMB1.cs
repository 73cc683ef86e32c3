/*
 * Expert MB1 radio entry that reuses CAT_EXPERT and hooks up only a non-null port.
 */
namespace DralaZa.CATTRX
{
	public class CAT_EXPERTMB1 : CAT_EXPERT
	{
		public static string RadioID = "Expert MB1";
		public static bool IsRadioClass = true;

		public CAT_EXPERTMB1(COMPort comPort)
		{
			if (comPort != null)
				Initialization(comPort);
		}
	}
}
