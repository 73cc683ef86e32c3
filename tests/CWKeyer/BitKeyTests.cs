using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using CWKeyer;
using DralaZa;
using Xunit;

namespace Tests.CWKeyer
{
    /// <summary>
    /// The keyer as the program joins it: a COMMain whose radio 1 port keys CW on RTS and PTT on
    /// DTR, a CWKey with the settings and BitKey as the engine. The key line is sampled while a
    /// message goes out, and the marks and gaps are compared in dot lengths (medians, so that a
    /// moment's delay on a busy machine does not count).
    /// </summary>
    public class BitKeyTests : IDisposable
    {
        private readonly COMMain _comMain;
        private readonly CWKey _cwKey;
        private readonly BitKey _keyer;
        private readonly COMPort _port;
        private readonly List<string> _ids = new List<string>();
        private readonly ManualResetEvent _finished = new ManualResetEvent(false);
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);

        public BitKeyTests()
        {
            var config = new PortConfiguration();
            for (int i = 0; i < 8; i++)
                config.COMPortEnable[i] = false;
            // Mono's SerialPort cannot open a pseudo-terminal (no modem lines), so the port stays
            // closed and COMPort keeps the levels asked for on its lines.
            config.COMPortName[0] = "/nonexistent/ttyS99";
            config.COMPortDevice[0] = "Radio 1";
            config.COMPortEnable[0] = true;
            config.COMPortAdd[0] = new Hashtable { { "CW", "RTS" }, { "PTT", "DTR" } };
            config.PTTTailDelay = 0;
            _comMain = new COMMain(config);
            _port = _comMain._com[0];
            _cwKey = new CWKey(_comMain);
            _keyer = new BitKey(_comMain, _cwKey);
            _keyer.MessageIDEvent += id => { lock (_ids) _ids.Add(id); };
            _keyer.MessageFinishedEvent += () => _finished.Set();
            _keyer.MessageStoppedEvent += () => _stopped.Set();
            _keyer.SetCWSpeed(1, 40);
        }

        public void Dispose()
        {
            _keyer.CWKeyerRequestExit.Set();
            _cwKey.CWKeyerRequestExit.Set();
            _keyer.CWKeyerExit.WaitOne(2000);
            _comMain.ClosePorts();
        }

        /// <summary>
        /// A busy machine can hold up the keyer or the sampler for a moment: a timing check gets
        /// three sends.
        /// </summary>
        private static void Timed(Action send)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    send();
                    return;
                }
                catch (Xunit.Sdk.XunitException) when (attempt < 3)
                {
                }
            }
        }

        /// <summary>
        /// Sends the queued messages and returns the key-line changes as (ms, key down).
        /// </summary>
        private List<Tuple<double, bool>> Send(int waitMs = 10000, Action whileSending = null)
        {
            _finished.Reset();
            _stopped.Reset();
            var changes = new List<Tuple<double, bool>>();
            bool sampling = true;
            var sw = Stopwatch.StartNew();
            var sampler = new Thread(() =>
            {
                bool last = false;
                while (sampling)
                {
                    bool now = _port.RTS;
                    if (now != last)
                    {
                        changes.Add(Tuple.Create(sw.Elapsed.TotalMilliseconds, now));
                        last = now;
                    }
                    Thread.SpinWait(20);
                }
            }) { Priority = ThreadPriority.Highest };
            sampler.Start();
            _keyer.CWKeyerSendCWTextEvent.Set();
            whileSending?.Invoke();
            WaitHandle.WaitAny(new WaitHandle[] { _finished, _stopped }, waitMs);
            sampling = false;
            sampler.Join();
            return changes;
        }

        private static List<double> Marks(List<Tuple<double, bool>> c)
        {
            var marks = new List<double>();
            for (int i = 0; i + 1 < c.Count; i += 2)
                marks.Add(c[i + 1].Item1 - c[i].Item1);
            return marks;
        }

        private static List<double> Gaps(List<Tuple<double, bool>> c)
        {
            var gaps = new List<double>();
            for (int i = 1; i + 1 < c.Count; i += 2)
                gaps.Add(c[i + 1].Item1 - c[i].Item1);
            return gaps;
        }

        // Dots as 0, dashes as 1: a dash is three dots and a mark is never cut short.
        private static string Pattern(List<double> marks, double dot)
        {
            return new string(marks.Select(m => m > 2.8 * dot ? '1' : '0').ToArray());
        }

        private static IEnumerable<double> Every(List<double> values, string pattern, char element)
        {
            return values.Where((v, i) => pattern[i] == element);
        }

        private static double Median(IEnumerable<double> values)
        {
            var sorted = values.OrderBy(v => v).ToList();
            return sorted[sorted.Count / 2];
        }

        [Fact]
        public void SendsMessageAsMorseAtTheConfiguredRatios()
        {
            Timed(() =>
            {
                _keyer.AddToQueue("F1", "CQ TEST");
                var changes = Send();

                Assert.Equal("F1", _ids.Last());
                Assert.False(_cwKey.Active);
                Assert.False(_port.RTS);
                Assert.False(_port.DTR);
                var marks = Marks(changes);
                // C Q T E S T at 40 wpm (30 ms dots)
                string pattern = Pattern(marks, 30);
                Assert.Equal("1010" + "1101" + "1" + "0" + "000" + "1", pattern);
                double dot = Median(Every(marks, pattern, '0'));
                Assert.InRange(Median(Every(marks, pattern, '1')) / dot, 2.5, 3.5);
                // one dot inside a letter, three between letters, six between words (CT spaces)
                var gaps = Gaps(changes);
                Assert.InRange(Median(new[] { 0, 1, 2, 4, 5, 6, 10, 11 }.Select(i => gaps[i])) / dot, 0.75, 1.3);
                Assert.InRange(Median(new[] { 3, 8, 9, 12 }.Select(i => gaps[i])) / dot, 2.5, 3.5);
                Assert.InRange(gaps[7] / dot, 5.3, 6.8);
            });
        }

        [Theory]
        [InlineData(true, 6)]
        [InlineData(false, 7)]
        public void WordGapFollowsCTSpaces(bool ctSpaces, double dots)
        {
            _cwKey.CTSpaces = ctSpaces;
            Timed(() =>
            {
                _keyer.AddToQueue("1", "E E E E");
                var changes = Send();

                double dot = Median(Marks(changes));
                // the letter gap plus the word space
                Assert.InRange(Median(Gaps(changes)) / dot, dots - 0.4, dots + 0.4);
            });
        }

        [Theory]
        [InlineData(30)]
        [InlineData(50)]
        [InlineData(70)]
        public void WeightMovesTimeFromGapToMark(int weight)
        {
            _cwKey.CWWeight = weight;
            Timed(() =>
            {
                _keyer.AddToQueue("1", "SSS");
                var changes = Send();

                // a dot and its gap stay two dots; the dot takes weight/100 of them
                double mark = Median(Marks(changes));
                double gap = Median(Gaps(changes).Where((g, i) => i % 3 != 2));
                Assert.InRange(mark / (mark + gap), weight / 100.0 - 0.05, weight / 100.0 + 0.05);
            });
        }

        [Fact]
        public void InlinePlusAndMinusChangeSpeedOnlyInsideTheMessage()
        {
            Timed(() =>
            {
                _keyer.AddToQueue("1", "EEEEE+++++EEEEE");
                _keyer.AddToQueue("2", "EEEEE");
                var marks = Marks(Send());

                // 40 wpm, then 40 + 5 * 4 = 60, then the next message back at 40
                Assert.Equal(15, marks.Count);
                double start = Median(marks.Take(5));
                Assert.InRange(Median(marks.Skip(5).Take(5)) / start, 0.6, 0.73);
                Assert.InRange(Median(marks.Skip(10)) / start, 0.9, 1.1);
            });
        }

        [Fact]
        public void SpeedUpAndDownStepClampAndApplyAtOnce()
        {
            _keyer.IncreaseSpeed(1);
            Assert.Equal(42, _keyer.CWSpeed(1));
            _keyer.DecreaseSpeed(1);
            _keyer.DecreaseSpeed(1);
            Assert.Equal(38, _keyer.CWSpeed(1));
            _keyer.SetCWSpeed(1, _cwKey.CWMaximumSpeed);
            _keyer.IncreaseSpeed(1);
            Assert.Equal(_cwKey.CWMaximumSpeed, _keyer.CWSpeed(1));
            _keyer.SetCWSpeed(2, _cwKey.CWMinimumSpeed);
            _keyer.DecreaseSpeed(2);
            Assert.Equal(_cwKey.CWMinimumSpeed, _keyer.CWSpeed(2));

            // 40 wpm, raised to 60 in steps of 2 while the message goes out
            Timed(() =>
            {
                _keyer.SetCWSpeed(1, 40);
                _keyer.AddToQueue("1", "EEEEEEEEEEEE");
                var marks = Marks(Send(10000, () =>
                {
                    Thread.Sleep(600);
                    for (int i = 0; i < 10; i++)
                        _keyer.IncreaseSpeed(1);
                }));

                Assert.Equal(12, marks.Count);
                Assert.InRange(Median(marks.Skip(9)) / Median(marks.Take(3)), 0.6, 0.73);
            });
        }

        [Fact]
        public void StopEndsTheMessageAndDropsTheQueue()
        {
            Timed(() =>
            {
                _keyer.AddToQueue("1", "TEST TEST TEST TEST TEST");
                _keyer.AddToQueue("2", "TEST");
                var changes = Send(5000, () =>
                {
                    Thread.Sleep(400);
                    _keyer.Stop();
                });

                Assert.True(_stopped.WaitOne(0));
                Assert.True(_keyer.CWKeyerStopped.WaitOne(0));
                Assert.False(_cwKey.Active);
                Assert.False(_port.RTS);
                Assert.False(_port.DTR);
                Assert.InRange(changes.Last().Item1, 350, 600);
                Assert.Equal(0, _keyer.RemoveCW());
                Assert.Equal("1", _ids.Last());
            });
        }

        [Fact]
        public void QueueAddsRemovesAndAppendsToARunningMessage()
        {
            // idle: the running queue drops, the queue keeps; RemoveCW takes the last one
            _keyer.AddToRunningQueue("0", "TEST");
            _keyer.AddToQueue("1", "EE");
            _keyer.AddToQueue("2", "TTT");
            Assert.Equal(3, _keyer.RemoveCW());
            Assert.Equal(2, _keyer.RemoveCW());
            Assert.Equal(0, _keyer.RemoveCW());

            _keyer.AddToQueue("1", "EEEEEEEE");
            var marks = Marks(Send(10000, () =>
            {
                Thread.Sleep(100);
                _keyer.AddToRunningQueue("2", "T");
            }));

            Assert.Equal(new[] { "1", "2" }, _ids);
            Assert.Equal("000000001", Pattern(marks, 30));
        }

        [Theory]
        [InlineData("$MC E", "TE", "100")]
        [InlineData("$NO E", "", "0")]
        [InlineData("$Q E", "<QSOB4>", "1")]
        public void MacrosExpandOneCharacterAtATime(string message, string expansion, string pattern)
        {
            _cwKey.QSOB4Macro = "T";
            _keyer.RequestMacroEvent += (macro, pos, full) =>
                expansion.StartsWith("<") ? expansion : pos < expansion.Length ? expansion[pos].ToString() : "";
            Timed(() =>
            {
                _keyer.AddToQueue("1", message);
                _keyer.AddToQueue("2", "E");
                var marks = Marks(Send());

                // <QSOB4> replaces the text and drops what is queued behind it
                Assert.Equal(expansion == "<QSOB4>" ? pattern : pattern + "0", Pattern(marks, 30));
            });
        }

        [Theory]
        [InlineData("$Q E")]
        [InlineData("E\u20ACE")]
        public void AnEmptyQSOB4OrACharacterWithoutMorseStillEndsTheMessage(string message)
        {
            // an empty QSOB4 text replaces the message; the euro sign has no Morse
            _cwKey.QSOB4Macro = "";
            _keyer.RequestMacroEvent += (macro, pos, full) => "<QSOB4>";
            _keyer.AddToQueue("1", message);
            Send(5000);

            Assert.True(_finished.WaitOne(0) || _stopped.WaitOne(0));
            Assert.False(_cwKey.Active);
            Assert.False(_port.DTR);
        }
    }
}
