namespace DralaZa
{
    /// <summary>
    /// An EZMaster SO2R box on a port: its voice keyer records and stops messages 1 to 7.
    /// </summary>
    public class EZMaster
    {
        private readonly COMPort _port;

        public EZMaster(COMPort port)
        {
            _port = port;
        }

        public void EZMDVKRec(byte messageID)
        {
            _port.Write("DVKREC" + messageID.ToString() + "\r");
        }

        public void EZMDVKStop()
        {
            _port.Write("DVKSTOP\r");
        }
    }

    /// <summary>
    /// A microHAM box on a port (control protocol in text form): its voice keyer, and the mode
    /// of a radio it has no CAT access to ("NoCAT" = "1" in the port's settings), which it needs
    /// to route the audio.
    /// </summary>
    public class microHAM
    {
        private readonly COMPort _port;
        public bool NoCAT;

        public microHAM(COMPort port)
        {
            _port = port;
            NoCAT = port.GetSetting("NoCAT", "0") == "1";
        }

        public void RecordMessage(int messageID)
        {
            _port.Write("VR" + messageID.ToString() + "\r");
        }

        public void StopPlayingMessage()
        {
            _port.Write("VS\r");
        }

        public void SetRadioMode(int radioNumber, string mode)
        {
            _port.Write("MD" + radioNumber.ToString() + mode + "\r");
        }
    }

    /// <summary>
    /// An SO2R box speaking OTRSP (text commands ending in CR): the transmitting radio, and its
    /// voice keyer.
    /// </summary>
    public class OTRSP
    {
        private readonly COMPort _port;

        public OTRSP(COMPort port)
        {
            _port = port;
        }

        public void SetTXRadio(int radioNumber)
        {
            _port.Write("TX" + radioNumber.ToString() + "\r");
        }

        public void SetRX(string rx)
        {
            _port.Write(rx + "\r");
        }

        public void RecordMessage(int messageID)
        {
            _port.Write("REC" + messageID.ToString() + "\r");
        }

        public void StopPlayingMessage()
        {
            _port.Write("STOP\r");
        }
    }
}
