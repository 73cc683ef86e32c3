using System;

namespace DralaZa.Midi
{
    /// <summary>
    /// Listens to the MIDI inputs and reports every message received.
    /// </summary>
    public interface IMidiManager
    {
        event EventHandler<MidiInMessageEventArgs> MidiInMessageReceivedEvent;
    }
}
