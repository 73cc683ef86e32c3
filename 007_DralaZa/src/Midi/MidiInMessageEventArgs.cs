namespace DralaZa.Midi
{
    /// <summary>
    /// A MIDI message and the name of the input device it came from.
    /// </summary>
    public class MidiInMessageEventArgs : NAudio.Midi.MidiInMessageEventArgs
    {
        public MidiInMessageEventArgs(string deviceName, int message, int timestamp)
            : base(message, timestamp)
        {
            DeviceName = deviceName;
        }

        public string DeviceName { get; private set; }
    }
}
