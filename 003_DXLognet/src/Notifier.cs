/**
 This module contains implementation of a class that is used to enable
 DXLog to know when a CW message is completed successfully, or if
 an error occurred. It also handles (if possible) notification as 
 given glyphs are transmitted, and when the transmission is complete.
*/

using System;
using System.Runtime.InteropServices;
using DXLog.net.CWKeyers;

namespace DXLog.net
{
    [ComVisible(true)]
    public class Notifier
    {
        public string message;   //Used to carry text to be transmitted to radio class instance
        public Radio radio;      // radio class instance told of completion of message
        public int radioNumber;
        public int queued = 0;   // next to queue
        public int sent = 0;     // next to be sent
        public bool transmitting = false;
        public bool abort = false;
        public delegate void CharFinished(char newChar);
        public event CharFinished CharFinishedEvent;
        private event CharFinished _charFinishedEvent;
        public object lockobj = new Object();

        /// <summary>
        /// COM clients call these by dispatch ID, so IDs 1 and 2 must stay fixed.
        /// </summary>
        [ComVisible(true), DispId(1)]
        public void CwQueued(int MessageId)
        {
            queued = MessageId;
        }

        [ComVisible(true), DispId(2)]
        public void CwFinished(int MessageId, string TextSent)
        {
            bool abortLocal;
            sent = MessageId;
            // Event and abort flag are taken under the lock so handlers run on a consistent
            // snapshot and outside the lock.
            lock (lockobj)
            {
                abortLocal = abort;
                _charFinishedEvent = CharFinishedEvent;
            }
            // Completion is reported once the last finished message ID has caught up with the last
            // queued one, or at once on abort.
            if (queued <= sent |  abortLocal)
            {
                radio.MessageCompletedNow("CW", message);
            }
            if ((_charFinishedEvent != null) && (TextSent != string.Empty) && !abortLocal)
            {
                // Only the first character of the finished text is passed on.
                _charFinishedEvent(TextSent[0]);
            }
            lock (lockobj)
            {
                transmitting = ((queued > sent) && !abortLocal);
                // When sending ends, subscribers, message text and abort flag are reset so the
                // next message starts clean.
                if (transmitting == false)
                {
                    CharFinishedEvent = null;
                    message = null;
                    abort = false;
                }
            }
        }
    }
}
