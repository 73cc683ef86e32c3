namespace DXLog.net
{
    /// <summary>
    /// Options of the worked grid squares map: the centre locator, the shown size in degrees,
    /// pixels per degree and what is drawn.
    /// </summary>
    public class MapProperties
    {
        public bool alwaysCenterOnQTH = true;
        public string mapCenter = "JN75";
        public int degWidth = 60;
        public int degHeight = 30;
        public int scalePixDeg = 10;
        public bool optColorizeWorked = true;
        public bool optShowContacts = false;
        public bool optDisplaySpots = false;
        public bool optShowGridsquares = true;
        public bool optShowFieldsOnly = false;
        public bool optShowCaption = true;
    }
}
