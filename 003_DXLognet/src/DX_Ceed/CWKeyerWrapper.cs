using System;
using CWKeyer;
using DralaZa;

namespace DXLog.net.DX_Ceed
{
    /// <summary>
    /// The keyer the main window drives: CWKey holds the keyer settings and state, BitKey keys
    /// the queued messages on the radios' ports.
    /// </summary>
    public class CWKeyerWrapper
    {
        public readonly CWKey Key;
        public readonly BitKey Keyer;

        public CWKeyerWrapper(COMMain comMain)
        {
            Key = new CWKey(comMain);
            Keyer = new BitKey(comMain, Key);
            Keyer.MessageIDEvent += new CWKey.MessageID(id => MessageID = id);
        }

        /// <summary>
        /// The id (F1, INS ...) of the message being keyed.
        /// </summary>
        public string MessageID { get; private set; } = string.Empty;

        public bool Active => Key.Active;

        public int ActiveRadio
        {
            get { return Key.ActiveRadio; }
            set { Key.ActiveRadio = value; }
        }

        public void AddToQueue(string msgId, string message) => Keyer.AddToQueue(msgId, message);

        public void AddToRunningQueue(string msgId, string message) => Keyer.AddToRunningQueue(msgId, message);

        /// <summary>
        /// Starts keying the queued messages.
        /// </summary>
        public void SendCWText() => Keyer.CWKeyerSendCWTextEvent.Set();

        public void Stop() => Keyer.Stop();

        /// <summary>
        /// Waits, at most a second, until the keyer has stopped.
        /// </summary>
        public void WaitForStop() => Keyer.CWKeyerStopped.WaitOne(1000);

        public int RemoveCW() => Keyer.RemoveCW();

        public void IncreaseSpeed(int radioNumber) => Keyer.IncreaseSpeed(radioNumber);

        public void DecreaseSpeed(int radioNumber) => Keyer.DecreaseSpeed(radioNumber);
    }
}
