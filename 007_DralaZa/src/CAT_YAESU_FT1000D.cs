/*
 * Declares the radio class identified by RadioID; all command handling comes from CAT_YAESU_v9,
 * and a port is attached only when non-null.
 */
namespace DralaZa
{
    namespace CATTRX
    {
        public class CAT_YAESU_FT1000D : CAT_YAESU_v9
        {
            public static string RadioID = "Yaesu FT-1000D";
            public static bool IsRadioClass = true;

            public CAT_YAESU_FT1000D(COMPort comPort)
            {
                if(comPort != null)
                {
                    Initialization(comPort);
                }
            }
        }
    }
}
