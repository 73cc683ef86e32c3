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

        [Fact]
        public void RecordingLeavesTaggedMp3AndCutsSnippet()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rec" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                string file = Path.Combine(dir, "qso.mp3");
                var recorder = new SoundRecorder(new MP3Configuration());
                Assert.True(recorder.InitLibMP3Lame());

                DateTime start = recorder.StartRecording("CQWW", "DL1ABC", file);
                Pump(1500);
                Assert.True(recorder.IsRecording);
                recorder.StopRecording();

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
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
                Directory.Delete(dir, true);
            }
        }
    }
}
