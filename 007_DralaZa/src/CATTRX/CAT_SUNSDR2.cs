/*
 * Reuses CAT_EXPERT's command handling for the Expert SunSDR2, hooking up the port only when one
 * is given.
 */
namespace DralaZa.CATTRX
{
    public class CAT_SUNSDR2 : CAT_EXPERT
    {
        public CAT_SUNSDR2(COMPort comPort)
        {
            if (comPort != null) Initialization(comPort);
        }

        public static string RadioID = "Expert SunSDR2";
        public static bool IsRadioClass = true;
    }
}
