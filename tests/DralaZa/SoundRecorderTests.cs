using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DralaZa;
using Xunit;

namespace Tests.DralaZa
{
    public class SoundRecorderTests
    {
        // The recorder runs on a window thread as in the program: the capture device hands its
        // buffers back as window messages.
        private static void Pump(int ms)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        private static SoundRecorder Record(string file, int ms, out DateTime start)
        {
            var recorder = new SoundRecorder(new MP3Configuration());
            Assert.True(recorder.InitLibMP3Lame());
            start = recorder.StartRecording("CQWW", "DL1ABC", file);
            Pump(ms);
            Assert.True(recorder.IsRecording);
            recorder.StopRecording();
            return recorder;
        }

        private static void InTempFolder(Action<string> test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                test(dir);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RecordingLeavesTaggedMp3AndCutsSnippet()
        {
            InTempFolder(dir =>
            {
                string file = Path.Combine(dir, "qso.mp3");
                var recorder = Record(file, 1500, out DateTime start);

                Assert.Equal(start, recorder.GetMP3FileStartTime(file));
                // about 1.5 s at 12000 bytes per second, after the tag
                long length = new FileInfo(file).Length;
                Assert.InRange(length, 12000, 40000);

                string snippet = Path.Combine(dir, "snippet.mp3");
                recorder.ExtractSnippet(file, snippet, length - 6000, TimeSpan.Zero, 1, 0);
                byte[] all = File.ReadAllBytes(file);
                byte[] cut = File.ReadAllBytes(snippet);
                Assert.Equal(12000, cut.Length);
                Assert.Equal(all.Skip((int)length - 6000).ToArray(), cut.Take(6000).ToArray());
            });
        }

        [Fact]
        public void PlaysBackToTheEnd()
        {
            InTempFolder(dir =>
            {
                string file = Path.Combine(dir, "qso.mp3");
                var recorder = Record(file, 1500, out DateTime start);
                bool finished = false;
                recorder.PlaybackFinished += () => finished = true;

                // from the start (by time) to the end of the stream, about 1.5 s
                recorder.PlayAudio(file, -1, TimeSpan.Zero);
                Assert.True(recorder.IsPlaying);
                TimeSpan furthest = TimeSpan.Zero;
                var sw = Stopwatch.StartNew();
                while (!finished && sw.ElapsedMilliseconds < 5000)
                {
                    TimeSpan position = recorder.GetCurrentPlayPosition();
                    if (position > furthest)
                        furthest = position;
                    Thread.Sleep(50);
                }

                Assert.True(finished);
                Assert.False(recorder.IsPlaying);
                Assert.Equal(TimeSpan.FromSeconds(1), furthest);
                Assert.InRange(sw.ElapsedMilliseconds, 1200, 3000);
                recorder.StopPlaying();
            });
        }
    }
}
