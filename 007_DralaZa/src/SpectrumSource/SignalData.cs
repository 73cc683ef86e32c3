/*
 * Tracks detected signals across a frequency band and maps frequencies to pixel rows of a display
 * that is Displen rows tall. Callers set Lo_Hz, Hi_Hz and Displen first, because every mapping and
 * the match distance come from them. HandleSignal either merges a new peak into the nearer
 * neighbour in the frequency-ordered sigs list or inserts it between those neighbours.
 * ThinoutSignals prunes that list, and the Paint methods draw markers at the mapped rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DralaZa.SpectrumSource
{
    public class SignalData
    {
        bool _showInverse = false;
        public bool ShowInverse { get => _showInverse; set => _showInverse = value; }

        public float[] data;

        public float[] prevdata;

        internal int _displen = 0;
        public long Lo_Hz { get => _loHz; set { _prevloHz = _loHz; _loHz = value; } }
        public long Hi_Hz { get => _hiHz; set { _prevhiHz = _hiHz; _hiHz = value; } }
        /// <summary>
        /// Example: Displen 500 over 0 to 1000 Hz gives 0.5 pixels per Hz, 2 Hz per pixel, and a
        /// MinFreqDist of 10 Hz.
        /// </summary>
        public float PixelsPerHz => (float)_displen / (_hiHz - _loHz);

        public float HzPerPixel => 1.0f / PixelsPerHz;

        // empirically !
        public float MinFreqDist => (HzPerPixel * 5);

        public LinkedList<Signal> sigs = new LinkedList<Signal>();

        internal int _prevdisplen;
        internal float _threshold;
        public float Threshold { get => _threshold; set => _threshold = value; }
        public int Displen { get => _displen; set { _prevdisplen = _displen; _displen = value; } }

        internal long _loHz;
        internal long _prevloHz;
        internal long _hiHz;
        internal long _prevhiHz;

        public void Resize(int datalength)
        {
            data = new float[datalength];
            prevdata = new float[datalength];
        }
        public void Clear()
        {
            sigs.Clear();
        }

        /// <summary>
        /// The mapping is linear: with Lo 0, Hi 1000 and Displen 500, a frequency of 200 Hz gives
        /// row 100, or row 399 when ShowInverse puts Hi_Hz at the top.
        /// </summary>
        public float FreqHzToY(long freq)
        {
            float result = ((float)(freq - _loHz) / (_hiHz - _loHz)) * _displen;
            if (!_showInverse) return result;

            return _displen - result - 1;
        }

        public long YToFreqHz(float y)
        {
            float result = (y / _displen * (_hiHz - _loHz));
            if (!_showInverse)
                return _loHz + (long)result;
            else 
                return _hiHz - (long)result;
        }

        /// <summary>
        /// nextnode is the entry that f would sit before, or null to place f after the last entry.
        /// The nearer of the two neighbours is the match candidate, and on equal distance the next
        /// node wins.
        /// </summary>
        public void HandleSignal(LinkedListNode<Signal> nextnode, float sigval, long f, ulong timestamp)
        {
            var prevnode = nextnode == null ? sigs.Last : nextnode.Previous;

            LinkedListNode<Signal> foundnode = null;
            if (nextnode == null)
            {
                foundnode = prevnode;
            }
            else if (prevnode == null)
            {
                foundnode = nextnode;
            }
            else
            {
                long absdif = Math.Abs(prevnode.Value.FreqDiff(f));
                long difa = Math.Abs(nextnode.Value.FreqDiff(f));

                foundnode = absdif < difa ? prevnode : nextnode;
            }

            // Within MinFreqDist the peak counts as the same signal, and its frequency moves 30%
            // toward f: 1000 Hz and an f of 1010 give 1003.
            if (foundnode != null && Math.Abs(foundnode.Value.FreqDiff(f)) <= MinFreqDist)
            {
                // assume to be the same signal, blend freq slightly
                foundnode.Value.freq_Hz = (long)((0.7 * foundnode.Value.Freq_Hz) + (0.3 * f));
                foundnode.Value.Update(sigval, timestamp, Threshold);

            }
            else
            {
                // An unmatched peak creates an entry only at or above Threshold, inserted between
                // prevnode and nextnode.
                if (sigval >= Threshold)
                {
                    LinkedListNode<Signal> newnode = new LinkedListNode<Signal>(new Signal(f, sigval, timestamp));

                    if (prevnode != null)
                        sigs.AddAfter(prevnode, newnode);
                    else if (nextnode != null)
                        sigs.AddBefore(nextnode, newnode);
                    else
                        sigs.AddFirst(newnode);
                }
            }
        }

        public void ThinoutSignals(Func<Signal, IComparable> selector, double fraction)
        {
            // Sorting a copy lets entries be removed from sigs while the ordered sequence is still
            // being enumerated.
            var arr = sigs.ToArray();
            var orderedarr = arr.OrderBy(selector);

            // Removes the lowest-ranked fraction, truncated: 10 signals at 0.25 remove the first 2
            // in selector order.
            int sz = (int)(arr.Length * fraction);

            int count = 0;
            foreach (var v in orderedarr)
            {
                if (count++ >= sz) break;

                sigs.Remove(v);
            }
        }

        public void PaintSignals(Graphics g, Image img)
        {
            foreach (var s in sigs)
            {
                var y = FreqHzToY(s.Freq_Hz);
                g.DrawImage(img, 0, y - (img.Height/2));
            }
        }
        public void PaintAvailables(Graphics g, Image img)
        {
            var node = sigs.First;
            while (node != null)
            {
                float y;
                var s = node.Value;
                long freq;
                // A zero frequency is treated as none; the upper neighbour is drawn only for the
                // first entry, and the lower one for every entry.
                if (node.Previous == null && (freq = s.NextUpperAvailable_Hz) != 0)
                {
                    y = FreqHzToY(freq);
                    g.DrawImage(img, 0, y - (img.Height / 2));
                }
                if ((freq = s.NextLowerAvailable_Hz) != 0)
                {
                    y = FreqHzToY(freq);
                    g.DrawImage(img, 0, y - (img.Height / 2));
                }
                node = node.Next;
            }
        }
    }
}
