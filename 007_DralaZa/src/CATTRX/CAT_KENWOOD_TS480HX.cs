/*
 * Kenwood TS-480HX entry that reuses CAT_KENWOOD_TS480SAT unchanged and hooks up only a non-null
 * port.
 */
namespace DralaZa.CATTRX
{
	public class CAT_KENWOOD_TS480HX : CAT_KENWOOD_TS480SAT
	{
		public static string RadioID = "Kenwood TS-480HX";
		public static bool IsRadioClass = true;

		public CAT_KENWOOD_TS480HX() {}

		public CAT_KENWOOD_TS480HX(COMPort comPort)
		{
			if (comPort != null)
				Initialization(comPort);
		}
	}
}
