/*
 * Stores chat messages as time, sender and text records, and keeps them in a list that skips any
 * incoming message whose time and sender match one already stored.
 */
using System;
using System.Collections.Generic;


namespace DXLog.net.ON4KST
{
    public class KSTMessage
    {
        public String KSTTime = String.Empty;
        public String KSTSender = String.Empty;
        public String KSTMsg = String.Empty;
        public Boolean IsNew = true;

        public KSTMessage()
        {
        }
    }

    public class KSTTable
    {
        public System.Collections.Generic.List<KSTMessage> MSGList = new List<KSTMessage>();

        public KSTTable()
        {

        }

        public void AddNewMessage(KSTMessage msg)
        {
            foreach (KSTMessage m in MSGList)
            {
                // Duplicates are found by a linear scan on time and sender only, so a message with
                // different text but the same pair is still dropped.
                if (m.KSTTime == msg.KSTTime && m.KSTSender == msg.KSTSender)
                    return;
            }
            MSGList.Add(msg);
        }
    }
}
