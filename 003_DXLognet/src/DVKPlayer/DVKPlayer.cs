using System;
using System.IO;
using NAudio.Wave;

namespace DXLog.net.DVKPlayer
{
    /// <summary>
    /// The sound-card voice keyer: records and plays the voice messages (one .wav file per message
    /// and operator in the DVK folder).
    /// </summary>
    public class DVKPlayer
    {
        private readonly string _folder;
        private WaveOutEvent _waveOut;
        private WaveInEvent _waveIn;
        private WaveFileWriter _writer;
        public bool IsRecording { get; private set; }
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Raised when a message has played to its end or was stopped.
        /// </summary>
        public event Action PlaybackFinished;

        public DVKPlayer(string folder)
        {
            _folder = folder;
        }

        public string MessageFile(string messageId, string op) => Path.Combine(_folder, (op ?? string.Empty) + "_" + messageId + ".wav");

        /// <summary>
        /// Plays a recorded message; false when it has no file or the sound card cannot play it.
        /// </summary>
        public bool PlayAudioFile(string messageId, string op)
        {
            StopPlaying();
            string file = MessageFile(messageId, op);
            if (!File.Exists(file))
                return false;
            WaveFileReader reader = null;
            try
            {
                reader = new WaveFileReader(file);
                WaveOutEvent waveOut = _waveOut = new WaveOutEvent();
                // A stopped playback's handler may run after the next one has started: it ends only its own.
                _waveOut.PlaybackStopped += (sender, e) =>
                {
                    reader.Dispose();
                    if (_waveOut != waveOut)
                        return;
                    IsPlaying = false;
                    PlaybackFinished?.Invoke();
                };
                _waveOut.Init(reader);
                IsPlaying = true;
                _waveOut.Play();
                return true;
            }
            catch (Exception)
            {
                IsPlaying = false;
                reader?.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Starts recording a message from the sound card into its file; false when the folder
        /// cannot be written or there is no input.
        /// </summary>
        public bool RecordAudioFile(string messageId, string op)
        {
            try
            {
                Directory.CreateDirectory(_folder);
                _waveIn = new WaveInEvent { WaveFormat = new WaveFormat(8000, 16, 1) };
                _writer = new WaveFileWriter(MessageFile(messageId, op), _waveIn.WaveFormat);
                _waveIn.DataAvailable += (sender, e) => _writer?.Write(e.Buffer, 0, e.BytesRecorded);
                _waveIn.RecordingStopped += (sender, e) =>
                {
                    _writer?.Dispose();
                    _writer = null;
                    _waveIn?.Dispose();
                    _waveIn = null;
                    IsRecording = false;
                };
                _waveIn.StartRecording();
                IsRecording = true;
                return true;
            }
            catch (Exception)
            {
                _writer?.Dispose();
                _writer = null;
                IsRecording = false;
                return false;
            }
        }

        public void StopRecording() => _waveIn?.StopRecording();

        public void StopPlaying() => _waveOut?.Stop();
    }
}
