/*
 * Turns function-key presses into CW messages for a contest simulator, using a CSS manager and a
 * Notifier held in static fields that every instance shares. InitializeConnection creates the two
 * shared objects, and must run before any method that uses cssManager. SetEnd clears both objects,
 * while StopContest clears only the manager. Each instance keeps its own zero-based radio number,
 * speed, headphone mask and message texts, which the Set methods fill in. SendKeyDown uses the
 * notifier's lock to coordinate with other radios, and CharFinished passes each sent character on
 * as CharSentEvent.
 */
using DXLog.net.CWKeyers;
using System;
using System.Windows.Forms;

namespace DXLog.net
{
    internal class SuperSimulator : ContestSimulator
    {
        public override Sim SimType => Sim.CSS;

        public event CharSent CharSentEvent;

        public delegate void CharSent(char newChar, int radioNumber);

        private static CSS cssManager;
        /// <summary>
        /// Holds the shared transmit state: pending message, abort flag, transmitting flag and
        /// radio. Instances read and write it under notifier.lockobj.
        /// </summary>
        private static Notifier notifier;

        /// <summary>
        /// Zero-based: the constructor stores RadioNumber - 1, so radio 2 becomes 1, and
        /// CharFinished adds 1 back when raising its event.
        /// </summary>
        private short radioNumber = 0;
        private short speed = 0;
        private short mask = 3;   // both ears
        private string msgCq;
        private string msgTu;
        private string msgNr;
        private string msgCallsign;
        private string msgMyCall;

        public SuperSimulator(int RadioNumber, IntPtr MainWindow)
        {
            radioNumber = (short)(RadioNumber - 1);
        }

        public override bool CheckTXStatus()
        {
            // The flag is shared, so this reports true while any radio is transmitting, not only
            // this one.
            return notifier.transmitting;
        }

        public override bool InitializeConnection()
        {
            // Only the first instance to connect creates the manager. If the CSS constructor
            // throws, false is returned and the field stays null, so a later call tries again.
            if (cssManager == null)
            {
                try
                {
                    cssManager = new CSS();
                }
                catch
                {
                    return false;
                }
            }

            if (notifier == null)
            {
                notifier = new Notifier();
            }

            return true;
        }

        public override void SendKeyDown(Keys desiredKey)
        {
            // Both lookups run before the key is checked, so cssManager must be set even for keys
            // that send nothing.
            Radio sim = cssManager.GetSimulatorForRadio(radioNumber);
            CwSideToneSimulator cs = cssManager.GetCwSidetoneGenerator(notifier);

            // Nothing is queued while this stays empty or null: unmapped keys, Escape, the four
            // numpad keys and message texts never set all leave it so.
            String message = String.Empty;

            switch (desiredKey)
            {
                case Keys.F1: message = msgCq; break;
                case Keys.F2: message = msgNr; break;
                case Keys.F3: message = msgTu; break;
                case Keys.F4: message = msgMyCall; break;
                case Keys.F5: message = msgCallsign; break;
                case Keys.F6: message = "NR?"; break;
                case Keys.F7: message = "?"; break;
                case Keys.Insert:
                    // For example, callsign "K1ABC" and number "123" give "K1ABC 123", and an
                    // empty callsign sends just "123".
                    if (msgCallsign == String.Empty)
                    {
                        message = msgNr;
                    }
                    else
                    {
                        message = msgCallsign + " " + msgNr;
                    }
                    break;
                case Keys.Add: message = msgTu; break;
                case Keys.Escape:
                    // Escape clears the shared pending text and raises the abort flag under the
                    // lock, then stops the generator, whichever radio is sending.
                    lock (notifier.lockobj)
                    {
                        notifier.message = String.Empty;
                        notifier.abort = true;
                    }
                    cs.AbortTransmission();
                    break;
                case Keys.Separator: break;
                case Keys.Subtract: break;
                case Keys.Decimal: break;
                case Keys.Divide: break;
            }

            if (!String.IsNullOrEmpty(message))
            {
                // Speed and mask are written to the shared generator on every send, so the most
                // recent sender's settings apply.
                cs.WPM = speed;
                cs.HeadphoneMask = mask;

                // Stop a transmission in progress if in a different radio.
                bool bTransmitting;
                int iRadioTransmitting;

                // Takes a snapshot under the lock; the decisions below use these copies.
                lock (notifier.lockobj)
                {
                    bTransmitting = notifier.transmitting;
                    iRadioTransmitting = notifier.radioNumber;
                }

                // If another radio is on the air, its transmission is aborted. The loop then polls
                // up to 10 times, 50 ms apart (about half a second), and proceeds as not
                // transmitting even if the flag never dropped.
                if (bTransmitting && iRadioTransmitting != radioNumber)
                {
                    lock (notifier.lockobj)
                    {
                        notifier.message = String.Empty;
                        notifier.abort = true;
                    }
                    cs.AbortTransmission();

                    for (int i = 0; i < 10; i++)
                    {
                        lock (notifier.lockobj)
                        {
                            bTransmitting = notifier.transmitting;
                        }
                        if (!bTransmitting)
                            break;

                        System.Threading.Thread.Sleep(50);
                    }
                    bTransmitting = false;
                }

                // Only still true when this same radio is mid-message, so the new text continues
                // that transmission.
                if (bTransmitting)
                {
                    message = " " + message;    // we will continue sending, so put a space in
                }

                lock (notifier.lockobj)
                {
                    // Appends to the pending text when continuing; otherwise the pending text is
                    // replaced.
                    if (bTransmitting && notifier.message != null)
                    {
                        notifier.message += message;
                    }
                    else
                    {
                        notifier.message = message;
                    }

                    // Only the first message of a transmission registers the radio and subscribes
                    // CharFinished. While the flag stays set, later sends just extend the text.
                    if (!notifier.transmitting)
                    {
                        // Registers the new transmitter
                        notifier.radio = sim;
                        notifier.radioNumber = this.radioNumber;
                        notifier.CharFinishedEvent += CharFinished;
                        notifier.transmitting = true;
                    }
                }

                sim.MessageStartedNow();

                // Only the new part is queued, with its leading space when appended, while
                // notifier.message holds the accumulated text.
                cs.QueueToTransmitText(message);
            }
        }

        public override void SetBandConditions(string bcType, bool bcValue)
        {
            // No simulator parameters set in this manner
        }

        public override void SetBWDown()
        {
            // No simulator parameters set in this manner
        }

        public override void SetBWUp()
        {
            // No simulator parameters set in this manner
        }

        public override void SetContestActivity(int newActivity)
        {
            // No simulator parameters set in this manner
        }

        public override void SetCWSpeed(string newSpeed)
        {
            Int16 sp;
            // Non-numeric or out-of-range text is ignored and the previous speed kept; speed
            // starts at 0.
            if (Int16.TryParse(newSpeed, out sp))
            {
                speed = sp;
            }
        }

        public override void SetDuration(int newDuration)
        {
            // No simulator parameters set in this manner
        }

        public override void SetEnd()
        {
            // This ends the session for every instance, and InitializeConnection must run again
            // before any radio sends or tunes.
            cssManager = null;
            notifier = null;
        }

        public override void SetFrequency(double newFrequency)
        {
            Radio sim = cssManager.GetSimulatorForRadio(radioNumber);
            sim.SetListenFrequency(newFrequency, "CW");
        }

        public override void SetListenMode(int newMode)
        {
            // Mode 0 gives both ears (3), modes 1 and 2 give masks 1 and 2, and mode 3 or any
            // other value gives 0. The mask is kept for later sends and also applied to this
            // radio's simulator at once.
            switch (newMode)
            {
                case 0: mask = (short)3; break;
                case 1: mask = (short)1; break;
                case 2: mask = (short)2; break;
                case 3: mask = (short)0; break;
                default: mask = (short)0; break;
            }

            Radio sim = cssManager.GetSimulatorForRadio(radioNumber);
            sim.HeadphoneMask = mask;
        }

        public override void SetMSGCQ(string cqMsg)
        {
            msgCq = cqMsg;
        }

        public override void SetMSGNR(string nrMsg)
        {
            msgNr = nrMsg;
        }

        public override void SetMSGTU(string tuMsg)
        {
            msgTu = tuMsg;
        }

        public override void SetMyCallsign(string callsign)
        {
            msgMyCall = callsign;
        }

        public override void SetMyCQZone(string cqzone)
        {
            // No simulator parameters set in this manner
        }

        public override void SetPitchDown()
        {
            // No simulator parameters set in this manner
        }

        public override void SetPitchUp()
        {
            // No simulator parameters set in this manner
        }

        public override void SetRITDOWN()
        {
            // No simulator parameters set in this manner
        }

        public override void SetRITUP()
        {
            // No simulator parameters set in this manner
        }

        public override void SetText(string callsign, string rst, string number)
        {
            msgCallsign = callsign;
            // Replaces the text set by SetMSGNR, so F2 and Insert send the latest exchange number.
            msgNr = number;
        }

        public override void SetVolumeDown()
        {
            // No simulator parameters set in this manner
        }

        public override void SetVolumeUp()
        {
            // No simulator parameters set in this manner
        }

        public override void StartARRLSS()
        {
            // Only the first radio sets the contest and call on the shared manager, and exceptions
            // from the manager are discarded.
            if (radioNumber == 0)
            {
                try
                {
                    cssManager.SetContestAndCall("ARRL SS", msgMyCall);
                }
                catch { }
            }
        }

        public override void StartCQWPX()
        {
            // Same rule as StartARRLSS, for the WPX contest.
            if (radioNumber == 0)
            {
                try
                {
                    cssManager.SetContestAndCall("WPX", msgMyCall);
                }
                catch { }
            }
        }

        public override void StartCQWW()
        {
        }

        public override void StartIARUHF()
        {
            // Same rule as StartARRLSS, for the IARU HF contest.
            if (radioNumber == 0)
            {
                try
                {
                    cssManager.SetContestAndCall("IARU HF", msgMyCall);
                }
                catch { }
            }
        }

        public override void StopContest()
        {
            // The notifier stays, so a later InitializeConnection builds a new CSS but keeps the
            // existing transmit state.
            cssManager = null;
        }

        public void CharFinished(char newChar)
        {
            if (CharSentEvent != null)
            {
                // Listeners get the one-based number that the constructor received.
                CharSentEvent(newChar, radioNumber+1);
            }
        }

    }
}
