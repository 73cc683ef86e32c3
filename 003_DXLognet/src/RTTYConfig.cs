namespace DXLog.net
{
    /// <summary>
    /// Digital-mode decoders per radio: the primary and secondary decoder type, the external
    /// decoder programs, their window options and the GRITTY ports.
    /// </summary>
    public class RTTYConfig
    {
        public enum DecoderType { MMVARI, MMTTY, TwoTone }

        public DecoderType R1PrimaryType = DecoderType.MMVARI;
        public DecoderType R1SecondaryType = DecoderType.MMTTY;
        public DecoderType R2PrimaryType = DecoderType.MMVARI;
        public DecoderType R2SecondaryType = DecoderType.MMTTY;
        public string R1MMTTYPath = string.Empty;
        public string R2MMTTYPath = string.Empty;
        public string R1TwoTonePath = string.Empty;
        public string R2TwoTonePath = string.Empty;
        public string R1MMVARIEXTFSKdir = string.Empty;
        public string R2MMVARIEXTFSKdir = string.Empty;
        public bool MMTTYOnTop = false;
        public bool MMTTYOnlyFFT = false;
        public bool TwoToneOnTop = false;
        public bool GRITTY_R1 = false;
        public bool GRITTY_R2 = false;
        public int GRITTY1Port = 0;
        public int GRITTY2Port = 0;
    }
}
