namespace DralaZa.CATTRX
{
    public class CAT_YAESU_FT818 : CATD_YAESU_v11
    {
        // Do not remove. Attributes visible in tcp-based Omni-Rig alternative
        public static string RadioID = "Yaesu FT-818";
        public static bool IsRadioClass = true;

        public CAT_YAESU_FT818(COMPort comPort)
        {
            // Enables a workaround in the base class so VFO B's frequency can be obtained in
            // split.
            Option_VFOBHack = true; // Yaesu FT-818 has no CAT command for querying VFOB frequency (in split mode).

            if (comPort != null) Initialization(comPort);
        }
    }
}
