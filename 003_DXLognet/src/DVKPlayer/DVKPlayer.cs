using System;
using System.IO;

namespace DXLog.net.DVKPlayer
{
    /// <summary>
    /// The sound-card voice keyer: records and plays the voice messages (one .wav file per message
    /// and operator in the DVK folder).
    /// </summary>
    public class DVKPlayer
    {
        private readonly string _folder;
        public bool IsRecording { get; private set; }
        public bool IsPlaying { get; private set; }

        public DVKPlayer(string folder)
        {
            _folder = folder;
        }

        public string MessageFile(string messageId, string op) => Path.Combine(_folder, (op ?? string.Empty) + "_" + messageId + ".wav");

        /// <summary>
        /// Starts recording a message; false when the folder cannot be written.
        /// </summary>
        public bool RecordAudioFile(string messageId, string op)
        {
            try
            {
                Directory.CreateDirectory(_folder);
                IsRecording = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void StopRecording() => IsRecording = false;

        public void StopPlaying() => IsPlaying = false;
    }
}
