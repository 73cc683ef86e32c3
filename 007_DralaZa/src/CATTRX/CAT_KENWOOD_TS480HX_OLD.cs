/*
 * Kenwood TS-480HX Old entry that inherits all CAT_KENWOOD_TS480SAT_OLD command handling and hooks
 * up only a non-null port.
 */
namespace DralaZa.CATTRX
{
	public class CAT_KENWOOD_TS480HX_OLD : CAT_KENWOOD_TS480SAT_OLD
	{
		public static string RadioID = "Kenwood TS-480HX Old";
		public static bool IsRadioClass = true;

		public CAT_KENWOOD_TS480HX_OLD() {}

		public CAT_KENWOOD_TS480HX_OLD(COMPort comPort)
		{
			if (comPort != null)
				Initialization(comPort);
		}
	}
}
