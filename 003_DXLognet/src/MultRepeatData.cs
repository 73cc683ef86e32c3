/*
 * Pairs a key string with a repeat count that starts at 99999.
 */
namespace DXLog.net
{
    public class MultRepeatData
    {

        public string MultKey = string.Empty;
        public int RepeatCount = 99999;

    }
}
