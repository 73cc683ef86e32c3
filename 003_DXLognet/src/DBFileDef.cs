/*
 * Plain settings for one database file: a name, a type defaulting to "TXT", a fill format and four
 * column indexes starting at zero.
 */
namespace DXLog.net
{
    public class DBFileDef
    {

        public string DBFileName = @"";

        public string DBFileType = @"TXT";
        public string DBFillFormat = @"";

        public int DBColRcvd = 0;
        public int DBColRecInfo1 = 0;
        public int DBColRecInfo2 = 0;
        public int DBColRecInfo3 = 0;

    }
}
