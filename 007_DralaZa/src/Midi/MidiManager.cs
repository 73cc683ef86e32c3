using System;
using System.Collections.Generic;
using NAudio.Midi;

namespace DralaZa.Midi
{
    /// <summary>
    /// Opens every MIDI input of the machine on first use and raises MidiInMessageReceivedEvent
    /// for each message, with the device's name. Without MIDI devices (or without the system's MIDI
    /// layer) it simply reports nothing.
    /// </summary>
    public class MidiManager : IMidiManager, IDisposable
    {
        private readonly List<MidiIn> _inputs = new List<MidiIn>();

        public event EventHandler<MidiInMessageEventArgs> MidiInMessageReceivedEvent;

        public MidiManager()
        {
            try
            {
                for (int i = 0; i < MidiIn.NumberOfDevices; i++)
                {
                    string name = MidiIn.DeviceInfo(i).ProductName;
                    MidiIn input = new MidiIn(i);
                    input.MessageReceived += (s, e) =>
                        MidiInMessageReceivedEvent?.Invoke(this, new MidiInMessageEventArgs(name, e.RawMessage, e.Timestamp));
                    input.Start();
                    _inputs.Add(input);
                }
            }
            catch (Exception)
            {
                // no MIDI layer on this system: no inputs
            }
        }

        public void Dispose()
        {
            foreach (MidiIn input in _inputs)
            {
                try
                {
                    input.Stop();
                    input.Dispose();
                }
                catch (Exception) { }
            }
            _inputs.Clear();
        }
    }
}
