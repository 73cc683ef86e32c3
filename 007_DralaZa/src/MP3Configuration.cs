namespace DralaZa
{
    /// <summary>
    /// Settings of the QSO recorder (SoundRecorder): the sample rate of the capture, the constant
    /// bit rate of the MP3 encoder, and the sound-card names of the recording and playback
    /// devices (an empty or unknown name means the default device).
    /// </summary>
    public class MP3Configuration
    {
        public int SampleRateHz = 44100;
        // 96 kbps is the 12000 bytes per second that SoundRecorder's position arithmetic uses.
        public int CodingRatekbps = 96;
        public string Recorder = string.Empty;
        public string Player = string.Empty;
    }
}
