// Stand-in for libZPlay, a Windows audio library (native libzplay.dll with a .NET wrapper) that
// decodes MP3 from a file or from pushed memory and plays it on a wave-out device. It keeps only
// the members SoundRecorder calls. It does not decode: it plays the MP3 data at the bit rate of
// its frame headers (so position, seeking, buffer-done callbacks and the end of the stream behave
// as in playback), sends no sound to a device, and its VU meter reads silence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace libZPlay
{
    public enum TStreamFormat { sfUnknown = 0, sfMp3 = 1, sfAutodetect = 1000 }

    public enum TCallbackMessage { MsgStreamBufferDoneAsync = 1 }

    public enum TSettingID { sidAccurateSeek = 1 }

    public enum TTimeFormat { tfMillisecond = 1, tfSecond = 2 }

    public enum TSeekMethod { smFromBeginning = 1, smFromEnd = 2, smFromCurrentForward = 4, smFromCurrentBackward = 8 }

    public struct TStreamHMSTime
    {
        public uint hour;
        public uint minute;
        public uint second;
        public uint millisecond;
    }

    public struct TStreamTime
    {
        public uint sec;
        public uint ms;
        public TStreamHMSTime hms;
    }

    public struct TStreamStatus
    {
        public bool fPlay;
        public bool fPause;
    }

    public delegate int TCallbackFunc(uint objptr, int user_data, TCallbackMessage msg, uint param1, uint param2);

    public class ZPlay
    {
        private const int TickMs = 20;
        private static readonly int[] Mpeg1Layer3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
        private static readonly int[] Mpeg2Layer3Kbps = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };

        private readonly object _lock = new object();
        private uint _device = uint.MaxValue;
        private string _fileName;                  // file playback reads the file as it grows
        private readonly Queue<long> _chunkEnds = new Queue<long>();   // stream playback: pushed chunks
        private long _available;                   // bytes that can be played
        private bool _endOfStream;
        private int _bytesPerSecond;
        private double _position;                  // bytes played
        private bool _playing, _paused;
        private TCallbackFunc _callback;
        private TCallbackMessage _callbackMessages;
        private int _userData;
        private Thread _thread;

        public int SetWaveOutDevice(uint device)
        {
            _device = device;
            return 1;
        }

        public int SetSettings(TSettingID id, int value)
        {
            return 1;
        }

        public int OpenStream(bool buffered, bool dynamic, ref byte[] data, uint size, TStreamFormat format)
        {
            lock (_lock)
            {
                Reset();
                _bytesPerSecond = BytesPerSecond(data, (int)size);
                AddChunk(size);
            }
            return _bytesPerSecond > 0 ? 1 : 0;
        }

        public int OpenFile(string fileName, TStreamFormat format)
        {
            if (!File.Exists(fileName))
                return 0;
            lock (_lock)
            {
                Reset();
                _fileName = fileName;
                byte[] head = new byte[64 * 1024];
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    _bytesPerSecond = BytesPerSecond(head, fs.Read(head, 0, head.Length));
            }
            return _bytesPerSecond > 0 ? 1 : 0;
        }

        /// <summary>
        /// Adds data to an open stream; no data marks the end of the stream.
        /// </summary>
        public int PushDataToStream(ref byte[] data, uint size)
        {
            lock (_lock)
            {
                if (data == null || size == 0)
                    _endOfStream = true;
                else
                    AddChunk(size);
            }
            return 1;
        }

        public int SetCallbackFunc(TCallbackFunc callback, TCallbackMessage messages, int userData)
        {
            _callback = callback;
            _callbackMessages = messages;
            _userData = userData;
            return 1;
        }

        public int StartPlayback()
        {
            lock (_lock)
            {
                if (_bytesPerSecond == 0)
                    return 0;
                _playing = true;
                _paused = false;
                if (_thread == null)
                {
                    _thread = new Thread(PlaybackThread) { IsBackground = true, Name = "libZPlay stand-in" };
                    _thread.Start();
                }
            }
            return 1;
        }

        public int PausePlayback()
        {
            lock (_lock) { _paused = _playing; }
            return 1;
        }

        public int ResumePlayback()
        {
            lock (_lock) { _paused = false; }
            return 1;
        }

        public int StopPlayback()
        {
            lock (_lock) { _playing = _paused = false; }
            return 1;
        }

        public int Close()
        {
            lock (_lock)
            {
                Reset();
                _thread = null;
                Monitor.PulseAll(_lock);
            }
            return 1;
        }

        public void GetStatus(ref TStreamStatus status)
        {
            lock (_lock)
            {
                status.fPlay = _playing && !_paused;
                status.fPause = _paused;
            }
        }

        public void GetPosition(ref TStreamTime time)
        {
            lock (_lock)
            {
                long ms = _bytesPerSecond == 0 ? 0 : (long)(_position * 1000 / _bytesPerSecond);
                time.sec = (uint)(ms / 1000);
                time.ms = (uint)ms;
                time.hms.hour = (uint)(ms / 3600000);
                time.hms.minute = (uint)(ms / 60000 % 60);
                time.hms.second = (uint)(ms / 1000 % 60);
                time.hms.millisecond = (uint)(ms % 1000);
            }
        }

        public int Seek(TTimeFormat format, ref TStreamTime time, TSeekMethod method)
        {
            lock (_lock)
            {
                double bytes = (format == TTimeFormat.tfSecond ? time.sec : time.ms / 1000.0) * _bytesPerSecond;
                switch (method)
                {
                    case TSeekMethod.smFromBeginning: _position = bytes; break;
                    case TSeekMethod.smFromEnd: _position = Available() - bytes; break;
                    case TSeekMethod.smFromCurrentForward: _position += bytes; break;
                    case TSeekMethod.smFromCurrentBackward: _position -= bytes; break;
                }
                _position = Math.Max(0, Math.Min(_position, Available()));
            }
            return 1;
        }

        public void GetVUData(ref int leftChannel, ref int rightChannel)
        {
            leftChannel = 0;
            rightChannel = 0;
        }

        private void Reset()
        {
            _fileName = null;
            _chunkEnds.Clear();
            _available = 0;
            _endOfStream = false;
            _bytesPerSecond = 0;
            _position = 0;
            _playing = _paused = false;
        }

        private void AddChunk(uint size)
        {
            _available += size;
            _chunkEnds.Enqueue(_available);
        }

        private long Available()
        {
            return _fileName != null ? new FileInfo(_fileName).Length : _available;
        }

        /// <summary>
        /// Plays TickMs of data per tick. A stream asks for more through the callback each time a
        /// pushed chunk has been played; playback ends at the end of the file or of the stream.
        /// </summary>
        private void PlaybackThread()
        {
            while (true)
            {
                int doneChunks = 0;
                lock (_lock)
                {
                    Monitor.Wait(_lock, TickMs);
                    if (_thread != Thread.CurrentThread)
                        return;
                    if (!_playing || _paused)
                        continue;

                    _position += _bytesPerSecond * TickMs / 1000.0;
                    long available = Available();
                    while (_chunkEnds.Count > 0 && _position >= _chunkEnds.Peek())
                    {
                        _chunkEnds.Dequeue();
                        doneChunks++;
                    }
                    if (_position >= available && (_fileName != null || _endOfStream))
                    {
                        _position = available;
                        _playing = false;
                    }
                    else if (_position > available)
                        _position = available;
                }

                for (int i = 0; i < doneChunks; i++)
                    if (_callback != null && (_callbackMessages & TCallbackMessage.MsgStreamBufferDoneAsync) != 0)
                        _callback(0, _userData, TCallbackMessage.MsgStreamBufferDoneAsync, 0, 0);
            }
        }

        /// <summary>
        /// Bytes per second from the first MPEG layer III frame header in the data (skipping an
        /// ID3v2 tag), or 0 when there is none.
        /// </summary>
        private static int BytesPerSecond(byte[] data, int length)
        {
            int i = 0;
            if (length > 10 && data[0] == 'I' && data[1] == 'D' && data[2] == '3')
                i = 10 + ((data[6] & 0x7f) << 21 | (data[7] & 0x7f) << 14 | (data[8] & 0x7f) << 7 | (data[9] & 0x7f));
            for (; i + 3 < length; i++)
            {
                if (data[i] != 0xFF || (data[i + 1] & 0xE6) != 0xE2)   // frame sync, layer III
                    continue;
                bool mpeg1 = (data[i + 1] & 0x18) == 0x18;
                int kbps = (mpeg1 ? Mpeg1Layer3Kbps : Mpeg2Layer3Kbps)[data[i + 2] >> 4];
                if (kbps > 0 && (data[i + 2] & 0x0C) != 0x0C)
                    return kbps * 1000 / 8;
            }
            return 0;
        }
    }
}
