/*
 * Records a stereo input device to an MP3 file and plays MP3 audio back. Each 50 ms chunk from
 * NAudio's WaveIn goes through waveIn_DataAvailable, which feeds two SampleAggregator level meters
 * and the libmp3lame encoder, writes the result and tags the file once via TagLib. Playback uses
 * libZPlay, either streaming 12000-byte chunks through MyCallbackFunc, with 12000 bytes counted as
 * one second, or opening the recording file directly. During playback, recorded audio is held in
 * tempStream and appended afterwards. InitLibMP3Lame must run before StartRecording, which
 * configures the encoder handle it creates.
 */
using System;
using NAudio.Wave;
using System.IO;
using System.Runtime.InteropServices;
using Utilities;

namespace DralaZa
{
    public class SoundRecorder
    {
        private MP3Configuration mp3Config;
        private WaveIn waveInDevice;
        private System.IO.FileStream outStream;
        /// <summary>
        /// Set while playback runs and cleared by StopPlaying or when GetCurrentPlayPosition
        /// detects the end. Several methods treat null as "nothing playing".
        /// </summary>
        private libZPlay.ZPlay player;
        private WaveFormat waveInFormat;
        /// <summary>
        /// Encoder handle from InitLibMP3Lame, IntPtr.Zero until then. Every StartRecording
        /// reconfigures this same handle.
        /// </summary>
        private IntPtr _mp3LameHandle = IntPtr.Zero;
        private DateTime recStart;
        /// <summary>
        /// False until the first recorded chunk has been written and the file tagged. Each
        /// StartRecording resets it.
        /// </summary>
        private bool fileTagged = false;

        public bool IsRecording = false;
        public bool IsPlaying = false;

        /// <summary>
        /// Encoded audio held while playback runs, so the file is not written during playback. Null
        /// when nothing is held.
        /// </summary>
        private MemoryStream tempStream = null;

        /// <summary>
        /// True while the recording file is played through OpenFile. Position queries and moves
        /// then use the player's own time instead of inputStream byte offsets.
        /// </summary>
        private bool PlayFromRecording = false;

        public delegate void NewVolomeLevelCB(int channel, float newVolumeLevel);
        public event NewVolomeLevelCB NewVolumeLevelEvent;

        public delegate void PlaybackFinishedCB();
        public event PlaybackFinishedCB PlaybackFinished;

        /// <summary>
        /// Kept in a field so the delegate handed to libZPlay stays reachable for as long as the
        /// native side may call it.
        /// </summary>
        private libZPlay.TCallbackFunc CallbackFunc;   /* callback function pointer */

        /// <summary>
        /// Holds the first 12000-byte chunk handed to OpenStream. MyCallbackFunc reads the later
        /// chunks through inputBr.
        /// </summary>
        private byte[] stream_data = null;
        private FileStream inputStream;
        private BinaryReader inputBr;

        /// <summary>
        /// A missing or unloadable libmp3lame.dll surfaces as an exception on this first native
        /// call. Catching it gives the caller false instead.
        /// </summary>
        public bool InitLibMP3Lame()
        {
          try
          {
            _mp3LameHandle = LameLib.lame_init();
            return (true);
          }
          catch
          {
            return (false);
          }
        }

        /// <summary>
        /// Thin P/Invoke layer over libmp3lame using the Cdecl convention. Encode and EncodeFlush
        /// pin managed arrays so the native code receives stable pointers.
        /// </summary>
        public class LameLib
        {
            private const string LibMp3Lame = "libmp3lame.dll";

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern IntPtr lame_init();

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_set_num_channels(IntPtr handle, int channels);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_set_brate(IntPtr handle, int brate);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_set_in_samplerate(IntPtr handle, int samplerrate);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_set_VBR(IntPtr handle, vbr_mode_e mode);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_init_params(IntPtr handle);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_close(IntPtr handle);

            [DllImport(LibMp3Lame, 
                       CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_encode_flush(IntPtr handle,
                                                       IntPtr mp3_buffer,
                                                       int size);

            [DllImport(LibMp3Lame, CallingConvention = CallingConvention.Cdecl)]
            public static extern int lame_encode_buffer_interleaved(IntPtr handle,
                                                                  IntPtr pcm /*short*/,
                                                                  int num_samples,
                                                                  IntPtr mp3_buf,
                                                                  int mp3buf_size);

            /// <summary>
            /// count is in bytes of interleaved 16-bit stereo, so dividing by 4 gives sample
            /// frames. For example, 8820 bytes, a 50 ms buffer at 44100 Hz, is 2205 frames. Returns
            /// the number of MP3 bytes placed in output, which can be 0 while the encoder is still
            /// collecting input.
            /// </summary>
            public static unsafe int Encode(IntPtr p, byte[] input, int count, byte[] output)
            {
                int result = 0;
                // fixed pins both arrays during the native call so the garbage collector cannot
                // move them.
                fixed (byte *pinput = input)
                {
                    fixed (byte* poutput = output)
                    {
                        result = lame_encode_buffer_interleaved(p, 
                                                                new IntPtr(pinput),
                                                                count / 4,
                                                                new IntPtr(poutput), 
                                                                output.Length);
                    }
                }

                return result;
            }

            /// <summary>
            /// Asks the encoder to emit the frames it still buffers into output and returns the
            /// number of bytes written.
            /// </summary>
            public static unsafe int EncodeFlush(IntPtr p, byte[] output)
            {
                int result = 0;
                fixed (byte* poutput = output)
                {
                    result = lame_encode_flush(p,
                                               new IntPtr(poutput),
                                               output.Length);
                }

                return result;
            }

            /// <summary>
            /// The members are numbered to mirror the encoder's own mode values, so their order
            /// must not change. StartRecording uses vbr_off for a constant bitrate.
            /// </summary>
            public enum vbr_mode_e
            {
                vbr_off = 0,
                vbr_mt,
                vbr_rh,
                vbr_abr,
                vbr_mtrh,
                vbr_max_indicator,
                vbr_default = vbr_mtrh
            }
        }

        /// <summary>
        /// Tracks the minimum and maximum of the values added since the last report. After
        /// NotificationCount values it raises MaximumCalculated and starts again from zero. With
        /// 1600 and 44100 Hz input, each channel reports about 27 times a second. A count of 0 or
        /// less never reports.
        /// </summary>
        public class SampleAggregator
        {
          // volume
          public event EventHandler<MaxSampleEventArgs> MaximumCalculated;
          public float maxValue;
          public float minValue;
          int count;

          public int NotificationCount { get; set; }

          public void Add(float value)
          {
            // Min and max restart at 0, not at the first value, so a window of only positive
            // values reports 0 as its minimum.
            maxValue = Math.Max(maxValue, value);
            minValue = Math.Min(minValue, value);
            count++;
            if (count >= NotificationCount && NotificationCount > 0)
            {
              if (MaximumCalculated != null)
                MaximumCalculated(this, new MaxSampleEventArgs(minValue, maxValue));
              Reset();
            }
          }

          private void Reset()
          {
            count = 0;
            maxValue = minValue = 0;
          }
          /// <summary>
          /// Initialized with an empty delegate so RaiseRestart can invoke it without a null check.
          /// </summary>
          public event EventHandler Restart = delegate { };

          public void RaiseRestart()
          {
            Restart(this, EventArgs.Empty);
          }
        }

        public class MaxSampleEventArgs : EventArgs
        {
          /// <summary>
          /// The minimum comes first here, matching how Add constructs the arguments.
          /// </summary>
          public MaxSampleEventArgs(float minValue, float maxValue)
          {
            MaxSample = maxValue;
            MinSample = minValue;
          }

          public float MaxSample { get; private set; }
          public float MinSample { get; private set; }
        }

        string currentFileName = string.Empty;
        string currentContest = string.Empty;
        string currentCallsign = string.Empty;
        /// <summary>
        /// One aggregator per channel, index 0 left and index 1 right. Each StartRecording replaces
        /// both.
        /// </summary>
        SampleAggregator [] sampleAggregator = new SampleAggregator[2];

        public SoundRecorder(MP3Configuration config)
        {
          this.mp3Config = config;

          // The delegate is created once, so every stream playback registers the same instance.
          this.CallbackFunc = new libZPlay.TCallbackFunc(this.MyCallbackFunc);
        }

        /// <summary>
        /// Opens the device and output file and prepares the meters and encoder before capture
        /// starts, so DataAvailable never finds them half set up. The format is 16-bit stereo at
        /// the configured rate. FileMode.Create empties any existing file of that name. Returns the
        /// UTC start time, which is also written into the tag.
        /// </summary>
        public DateTime StartRecording(string contest, string callsign, string fileName)
        {
          waveInFormat = new WaveFormat(mp3Config.SampleRateHz, 2);

          waveInDevice = new WaveIn
          {
            DeviceNumber = DVK.GetLegacyDeviceIdByInputDeviceName(mp3Config.Recorder),
            BufferMilliseconds = 50,
            WaveFormat = waveInFormat
          };
          waveInDevice.DataAvailable += waveIn_DataAvailable;
          fileTagged = false;

          outStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);

          currentFileName = fileName;
          currentContest = contest;
          currentCallsign = callsign;
          recStart = DateTime.UtcNow;

          sampleAggregator[0] = new SampleAggregator();
          sampleAggregator[0].NotificationCount = 1600;
          sampleAggregator[0].MaximumCalculated += sampleAggregator0_MaximumCalculated;

          sampleAggregator[1] = new SampleAggregator();
          sampleAggregator[1].NotificationCount = 1600;
          sampleAggregator[1].MaximumCalculated += sampleAggregator1_MaximumCalculated;

          // Encoder settings must match the capture format: two channels at the same sample rate,
          // at the configured constant bitrate. lame_init_params applies them for this recording.
          LameLib.lame_set_num_channels(_mp3LameHandle, 2);
          LameLib.lame_set_in_samplerate(_mp3LameHandle, mp3Config.SampleRateHz);
          LameLib.lame_set_brate(_mp3LameHandle, mp3Config.CodingRatekbps);
          LameLib.lame_set_VBR(_mp3LameHandle, LameLib.vbr_mode_e.vbr_off);
          LameLib.lame_init_params(_mp3LameHandle);

          waveInDevice.StartRecording();

          IsRecording = true;

          return recStart;
        }

        /// <summary>
        /// Only the peak maximum is passed on, as the level of channel 0. Listeners also receive -1
        /// for both channels from StopPlaying.
        /// </summary>
        void sampleAggregator0_MaximumCalculated(object sender, MaxSampleEventArgs e)
        {
          if (NewVolumeLevelEvent != null)
          {
            NewVolumeLevelEvent(0, e.MaxSample);
          }
        }

        void sampleAggregator1_MaximumCalculated(object sender, MaxSampleEventArgs e)
        {
          if (NewVolumeLevelEvent != null)
          {
            NewVolumeLevelEvent(1, e.MaxSample);
          }
        }

        /// <summary>
        /// Capture is stopped and the device released before held audio is appended and the file
        /// closed. Afterwards waveInDevice is null, and PlayAudioFromCurrentFile locks on it.
        /// </summary>
        public void StopRecording()
        {
            waveInDevice.StopRecording();
            waveInDevice.Dispose();
            waveInDevice = null;

            WriteHeldAudio();
            outStream.Close();

            IsRecording = false;
        }

        /// <summary>
        /// Appends the audio held in memory while a playback ran to the end of the file.
        /// </summary>
        private void WriteHeldAudio()
        {
            if (tempStream != null)
            {
                // Appending at the end keeps held audio after everything already written.
                // GetBuffer can be longer than the data, so only Length bytes are copied.
                outStream.Position = outStream.Length;
                outStream.Write(tempStream.GetBuffer(), 0, (int)tempStream.Length);
                tempStream.Dispose();
                tempStream = null;
            }
        }

        /// <summary>
        /// Returns -1 unless a stream-fed playback is running.
        /// </summary>
        public long GetCurrentBinaryPosition()
        {
          if (IsPlaying == false)
            return (-1);

          if (player == null)
            return (-1);
          
          // A byte offset into the file being played; passing it back as filePosition to PlayAudio
          // or ExtractSnippet resumes or cuts from that point; -1 while the file being recorded plays.
          if (PlayFromRecording == true || inputStream == null)
            return (-1);
          return (inputStream.Position);
        }

        /// <summary>
        /// Polling this method is how the end of playback is noticed. Once the player neither plays
        /// nor pauses and a PlaybackFinished handler is attached, the player is closed, IsPlaying
        /// is cleared, the event is raised and zero is returned. Without a handler the finished
        /// player stays open. Positions are whole seconds built from the player's hour, minute and
        /// second fields.
        /// </summary>
        public TimeSpan GetCurrentPlayPosition()
        {
            if (IsPlaying == false)
                return new TimeSpan();

            libZPlay.TStreamTime stime = new libZPlay.TStreamTime();
            
            if (player != null)
            {
              libZPlay.TStreamStatus status = new libZPlay.TStreamStatus();
              player.GetStatus(ref status);
              if ((status.fPlay == false) && (status.fPause == false))
              {
                if (PlaybackFinished != null)
                {
                  player.Close();
                  IsPlaying = false;
                  player = null;
                  PlaybackFinished();
                  return (new TimeSpan());
                }
              }
            }

            if (PlayFromRecording == true)
            {
                if (player != null)
                    player.GetPosition(ref stime);
                return (new TimeSpan((int)stime.hms.hour, (int)stime.hms.minute, (int)stime.hms.second));
            }

            if (player != null)
                player.GetPosition(ref stime);

            return (new TimeSpan((int)stime.hms.hour, (int)stime.hms.minute, (int)stime.hms.second));
        }

        /// <summary>
        /// Locking the device object keeps this handler and PlayAudioFromCurrentFile from running
        /// at the same time. During playback a chunk is only encoded into tempStream, with no meter
        /// update. Otherwise held audio is appended first, keeping the file in recording order, and
        /// then the chunk is metered, encoded and written.
        /// </summary>
        private void waveIn_DataAvailable(object sender, WaveInEventArgs e)
        {
          lock (waveInDevice)
          {
            if (IsPlaying == true)
            {
              if (tempStream == null)
              {
                tempStream = new MemoryStream();
              }

              byte[] mp3output = new byte[e.BytesRecorded * 2];
              int count = LameLib.Encode(_mp3LameHandle, e.Buffer, e.BytesRecorded, mp3output);

              if (count != 0)
                tempStream.Write(mp3output, 0, count);
            }
            else
            {
              WriteHeldAudio();

              short[] channelLeftShort = new short[e.BytesRecorded / 4];
              short[] channelRightShort = new short[e.BytesRecorded / 4];
              // Each stereo frame takes 4 bytes: a 16-bit left sample followed by a 16-bit right
              // one.
              for (int index = 0; index < e.BytesRecorded - sizeof(Int16) * 2; index += sizeof(Int16) * 2)
              {
                short leftSample = BitConverter.ToInt16(e.Buffer, index);
                // Dividing by 32768 maps a sample into the range -1 to just under 1. For example,
                // 16384 becomes 0.5 and -32768 becomes -1.
                var leftSampleFloat = (float)leftSample / 32768f;
                if (leftSampleFloat > 1) leftSampleFloat = 1;
                if (leftSampleFloat < -1) leftSampleFloat = -1;
                sampleAggregator[0].Add(leftSampleFloat);

                short rightSample = BitConverter.ToInt16(e.Buffer, index + sizeof(Int16));
                var rightSampleFloat = (float)rightSample / 32768f;
                if (rightSampleFloat > 1) rightSampleFloat = 1;
                if (rightSampleFloat < -1) rightSampleFloat = -1;
                sampleAggregator[1].Add(rightSampleFloat);

                channelLeftShort[index / sizeof(Int16) / 2] = leftSample;
                channelRightShort[index / sizeof(Int16) / 2] = rightSample;
              }
              byte[] mp3output = new byte[e.BytesRecorded * 2];
              // The encoder takes the interleaved buffer directly, with its length in bytes.
              int count = LameLib.Encode(_mp3LameHandle, e.Buffer, e.BytesRecorded, mp3output);

              if (count != 0)
              {
                outStream.Write(mp3output, 0, count);
              }
              // Tagging happens once, after the first chunk is written. The stream is closed so
              // TagLib can open the file, then album, performer and a comment made of a fixed
              // prefix plus recStart.ToBinary() are set. The file is reopened at its end so later
              // chunks append after the tag.
              if (fileTagged == false)
              {
                outStream.Close();

                var f = TagLib.File.Create(currentFileName);
                f.Tag.Album = currentContest;
                f.Tag.Performers = new string[] { currentCallsign };
                f.Tag.Comment = string.Format("DXLog.net - {0}", recStart.ToBinary());
                f.Save();
                fileTagged = true;

                outStream = new FileStream(currentFileName, FileMode.Open, FileAccess.ReadWrite);
                outStream.Position = outStream.Length;
              }
            }
          }
        }

        /// <summary>
        /// Estimates duration from file size alone at 12000 bytes per second, using integer
        /// division. A 125000-byte file gives 10 seconds, and the remainder is dropped.
        /// </summary>
        public TimeSpan GetMP3FileLength(string filePath)
        {
          FileInfo fi = new FileInfo(filePath);
          return (TimeSpan.FromSeconds(fi.Length / (1000 * 12)));
        }

        /// <summary>
        /// Reverses the comment written during tagging: the prefix is removed and the rest is
        /// parsed as a DateTime.ToBinary value. A file whose comment is missing or in another form
        /// throws.
        /// </summary>
        public DateTime GetMP3FileStartTime(string filePath)
        {
          var f = TagLib.File.Create(filePath);
          return DateTime.FromBinary(long.Parse(f.Tag.Comment.Replace("DXLog.net - ", "")));
        }

        /// <summary>
        /// Size in mebibytes, so 3145728 bytes gives 3.0. Returns 0 when not recording.
        /// </summary>
        public double GetMP3RecordedFileSize()
        {
          if (IsRecording == false)
            return (0);

          return ((double)outStream.Length / 1024.0 / 1024.0);
        }

        public long GetMP3RecordedFileBytesLength()
        {
          if (IsRecording == false)
            return (0);

          return (outStream.Length);
        }

        /// <summary>
        /// Two entries, left and right, filled by the player. Both stay -1 when nothing is playing.
        /// </summary>
        public int [] GetVUMeter()
        {
          int[] leftRight = new int[] { -1, -1 };

          if (player != null)
            player.GetVUData(ref leftRight[0], ref leftRight[1]);

          return (leftRight);
        }

        /// <summary>
        /// Does nothing while already playing. A missing file raises PlaybackFinished right away.
        /// Otherwise the start is filePosition, unless that is -1. In that case it is ts in whole
        /// seconds times 12000, so 90.7 seconds starts at byte 1080000. The first 12000 bytes open
        /// the stream, and MyCallbackFunc supplies the rest.
        /// </summary>
        public void PlayAudio(string fileName, long filePosition, TimeSpan ts)
        {
          int result;

          if (IsPlaying == true)
            return;

          if (File.Exists(fileName) == false)
          {
            if (PlaybackFinished != null)
              PlaybackFinished();
            return;
          }

          player = new libZPlay.ZPlay();

          uint deviceId = (uint)DVK.GetLegacyDeviceIdByOutputDeviceName(mp3Config.Player);

          player.SetWaveOutDevice(deviceId);
          inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);

          inputBr = new BinaryReader(inputStream);
          if (filePosition == -1)
          {
            if (ts.TotalSeconds > 0)
              inputStream.Position = ((int)ts.TotalSeconds * 12000);
          }
          else
            inputStream.Position = filePosition;
          stream_data = inputBr.ReadBytes(12000);

          result = player.OpenStream(true, true, ref stream_data, (uint)12000, libZPlay.TStreamFormat.sfMp3);
          result = player.SetCallbackFunc(this.CallbackFunc, libZPlay.TCallbackMessage.MsgStreamBufferDoneAsync, 0);
          result = player.StartPlayback();

          IsPlaying = true;
        }

        /// <summary>
        /// Reads at inputStream's current position, so a MovePosition between buffers changes what
        /// is pushed next. Once the file is exhausted, an empty push marks the end of the stream,
        /// the player stops, and GetCurrentPlayPosition detects it. Other messages are ignored, and
        /// the return value is always 0.
        /// </summary>
        public int MyCallbackFunc(uint objptr, int user_data, libZPlay.TCallbackMessage msg, uint param1, uint param2)
        {
          if (msg == libZPlay.TCallbackMessage.MsgStreamBufferDoneAsync)
          {
            /* read next data chunk from data file */
            const int nBytesToRead = 12000;
            byte[] audio_bytes;
            audio_bytes = inputBr.ReadBytes(nBytesToRead);
            if (audio_bytes.Length > 0)
            {
              /* if file still contains any audio data, push it into the player's stream */
              player.PushDataToStream(ref audio_bytes, System.Convert.ToUInt32(audio_bytes.Length));
            }
            else
            {
              /* if file don't contains any audio data anymore, push empty data array */
              audio_bytes = null;
              player.PushDataToStream(ref audio_bytes, 0); // send end of stream
            }
          }

          return 0;
        }

        /// <summary>
        /// Plays the recording file directly from disk with accurate seeking, starting ts whole
        /// seconds in. It locks waveInDevice, so a recording must be running. New chunks are then
        /// held in tempStream until playback stops.
        /// </summary>
        public void PlayAudioFromCurrentFile(TimeSpan ts)
        {
          if (IsPlaying == true)
            return;

          lock (waveInDevice)
          {
            player = new libZPlay.ZPlay();

            uint deviceId = (uint)DVK.GetLegacyDeviceIdByOutputDeviceName(mp3Config.Player);

            player.SetWaveOutDevice(deviceId);
            player.SetSettings(libZPlay.TSettingID.sidAccurateSeek, 1);
            player.OpenFile(currentFileName, libZPlay.TStreamFormat.sfAutodetect);
            if (ts.TotalSeconds > 0)
            {
              libZPlay.TStreamTime t = new libZPlay.TStreamTime();
              t.sec = (uint)ts.TotalSeconds;
              player.Seek(libZPlay.TTimeFormat.tfSecond, ref t, libZPlay.TSeekMethod.smFromBeginning);
            }

            player.StartPlayback();

            PlayFromRecording = true;
            IsPlaying = true;
          }
        }

        /// <summary>
        /// Pause and resume do nothing unless IsPlaying is set.
        /// </summary>
        public void PauseAudio()
        {
          if (IsPlaying == false)
            return;

          player.PausePlayback();
        }

        public void ResumeAudio()
        {
          if (IsPlaying == false)
            return;

          player.ResumePlayback();
        }

        /// <summary>
        /// Does nothing when player is null. Otherwise it closes the player and any file reader,
        /// sends -1 for both channels so level meters reset, and clears both playback flags. It
        /// does not raise PlaybackFinished.
        /// </summary>
        public void StopPlaying()
        {
          if (player != null)
          {
            lock (player)
            {
              player.StopPlayback();
              player.Close();
              player = null;
              if (inputBr != null)
              {
                inputBr.Close();
                inputBr = null;
              }
              if (inputStream != null)
              {
                inputStream.Close();
                inputStream = null;
              }

              if (NewVolumeLevelEvent != null)
              {
                NewVolumeLevelEvent(0, -1);
                NewVolumeLevelEvent(1, -1);
              }

              IsPlaying = false;
              PlayFromRecording = false;
            }
          }
        }

        /// <summary>
        /// Moves the read position of the file stream, so the jump is heard only after data already
        /// pushed to the player has played. A result of 0 or less leaves the position unchanged.
        /// While the file being recorded plays, the player seeks directly.
        /// </summary>
        public void MovePosition(int seconds)
        {
          if (player == null)
            return;

          if (PlayFromRecording == true)
          {
            libZPlay.TStreamTime t = new libZPlay.TStreamTime();
            player.GetPosition(ref t);
            // Seconds may be negative. From 5 seconds in, a move of -10 gives -5, which is not
            // above 0, so no seek happens.
            long newSec = (long)t.sec + seconds;
            if (newSec > 0)
            {
              t.sec = (uint)newSec;
              player.Seek(libZPlay.TTimeFormat.tfSecond, ref t, libZPlay.TSeekMethod.smFromBeginning);
            }
            return;
          }

          long newPosition = inputStream.Position;
          // At 12000 bytes per second, a position of 240000 moved by -30 gives -120000, so the
          // position stays. A position past the end makes the next callback read nothing and end
          // the stream.
          newPosition += seconds * 12000;
          if (newPosition > 0)
          {
            inputStream.Position = newPosition;
          }
        }

        /// <summary>
        /// Copies raw bytes, 12000 per second, into a new file, and does nothing while recording.
        /// With fileposition -1 the copy starts ts whole seconds in and secondsbefore is ignored.
        /// Otherwise it starts secondsbefore seconds earlier than fileposition, clamped at 0. For
        /// example, fileposition 600000 with secondsbefore 10 starts at 480000, and seconds 30
        /// copies 360000 bytes. If fewer bytes remain, the buffer's unread tail stays zero and is
        /// still written.
        /// </summary>
        public void ExtractSnippet(string fileName, string outFileName, long fileposition, TimeSpan ts, int seconds, int secondsbefore)
        {
          if (IsRecording == true)
            return;

          if (IsPlaying == true)
          {
            StopPlaying();
          }

          try
          {
            byte [] newFile = null;
            if (fileposition == -1)
            {
              // This is a local stream, separate from the playback field of the same name.
              FileStream inputStream = File.Open(fileName, FileMode.Open);
              inputStream.Position = ((int)ts.TotalSeconds * 12000);
              newFile = new byte[12000 * seconds];
              inputStream.Read(newFile, 0, newFile.Length);
              inputStream.Close();
            }
            else
            {
              long position = fileposition - (secondsbefore * 12000);
              if (position < 0)
                position = 0;

              FileStream inputStream = File.Open(fileName, FileMode.Open);
              inputStream.Position = position;
              newFile = new byte[12000 * seconds];
              inputStream.Read(newFile, 0, newFile.Length);
              inputStream.Close();
            }

            // Any existing output file is replaced.
            if (File.Exists(outFileName))
              File.Delete(outFileName);
            FileStream outputStream = File.Create(outFileName);
            outputStream.Write(newFile, 0, newFile.Length);
            outputStream.Close();
          }
          catch (Exception exc)
          {
            throw exc;
          }
        }
   }
}
