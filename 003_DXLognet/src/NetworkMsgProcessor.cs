/*
 * Converts between byte arrays and typed network message objects in both directions.
 * ProcessMessage unwraps a received buffer: it picks the envelope class by msgSize, parses that
 * envelope, then picks a payload class by the envelope's MsgType string and has it parse MsgData.
 * PrepareMessage reverses this: it fills an envelope with type, sender, destination and ID, has
 * the payload object build its structure and bytes as MsgData, then serializes the envelope. Apart
 * from XXX, both methods know the same type strings and map any other string to NetworkMsgTxt. The
 * class keeps no state between calls, so one instance can serve any number of messages.
 */
using DXLComm;
using System;

namespace DXLog.net
{
    public class NetworkMsgProcessor
    {
        public const int ProtocolVersion = 1;

        /// <summary>
        /// For a caller without contest data (the DX cluster client), which reads no QSO messages.
        /// </summary>
        public object ProcessMessage(byte[] rxData, int msgSize) => ProcessMessage(rxData, null, msgSize);

        /// <summary>
        /// Returns the decoded payload as object, so callers must test or cast its runtime class.
        /// msgSize only chooses the envelope: 0 means the small envelope, and any other value,
        /// negative ones included, means the full one. It is never used as a length. cdata is read
        /// only in the QSO case, where cdata.activeContest goes to the DXQSO constructor, so cdata
        /// must be non-null whenever a QSO message can arrive; the two-argument overload passes
        /// null.
        /// </summary>
        public object ProcessMessage(byte[] rxData, ContestData cdata, int msgSize)
        {
            switch (msgSize)
            {
                // The small envelope is parsed and its MsgType read, but no payload object is
                // built, so every small message yields null to the caller.
                case 0:
                    NetworkSmallMessage networkSmallMessage = new NetworkSmallMessage();
                    networkSmallMessage.GetMessageFromStructure(rxData);
                    string msgType = networkSmallMessage.MsgType;
                    return null;
                default:
                    // In the full envelope MsgData carries the payload bytes; the envelope itself,
                    // with its sender, destination and ID, is not returned, so anything a caller
                    // needs must come from the payload object.
                    NetworkMessage networkMessage = new NetworkMessage();
                    networkMessage.GetMessageFromStructure(rxData);

                    // MsgType is matched as an exact, case-sensitive string, so a type differing
                    // only in case falls to the default case.
                    switch(networkMessage.MsgType)
                    {
                        case "QSO":
                        {
                            // The DXQSO is created with the active contest before its header is
                            // parsed from the payload bytes.
                            DXQSO drxQso = new DXQSO(cdata.activeContest);
                            drxQso.GetHeaderFromStructure(networkMessage.MsgData);
                            return drxQso;
                        }
                        case "QTC":
                        {
                            NetworkQTC rxQTC = new NetworkQTC();
                            rxQTC.GetHeaderFromStructure(networkMessage.MsgData);
                            return rxQTC;
                        }
                        case "SRQ":
                        {
                            NetworkMsgSynchReq s = new NetworkMsgSynchReq();
                            s.GetHeaderFromStructure(networkMessage.MsgData);
                            return s;
                        }
                        case "SRQQ":
                        {
                            NetworkMsgSynchQTCReq sq = new NetworkMsgSynchQTCReq();
                            sq.GetHeaderFromStructure(networkMessage.MsgData);
                            return sq;
                        }
                        // Both strings produce the same NetworkMsgSynch class, so the returned
                        // object's class alone cannot tell SRP from SSQ.
                        case "SRP":
                        case "SSQ":
                        {
                            NetworkMsgSynch s = new NetworkMsgSynch();
                            s.GetHeaderFromStructure(networkMessage.MsgData);
                            return s;
                        }
                        // As above, SRPQ and SSQQ both come back as NetworkMsgSynchQTC.
                        case "SRPQ":
                        case "SSQQ":
                        {
                            NetworkMsgSynchQTC sq = new NetworkMsgSynchQTC();
                            sq.GetHeaderFromStructure(networkMessage.MsgData);
                            return sq;
                        }
                        case "STI":
                        {
                            NetworkMsgStatusInfo si = new NetworkMsgStatusInfo();
                            si.GetHeaderFromStructure(networkMessage.MsgData);
                            return si;
                        }
                        case "TXS":
                        {
                            NetworkMsgTXStatus si = new NetworkMsgTXStatus();
                            si.GetHeaderFromStructure(networkMessage.MsgData);
                            return si;
                        }
                        case "ABT":
                        {
                            NetworkMsgAbort ab = new NetworkMsgAbort();
                            ab.GetHeaderFromStructure(networkMessage.MsgData);
                            return ab;
                        }
                        case "INF":
                        {
                            NetworkMsgInfo ab = new NetworkMsgInfo();
                            ab.GetHeaderFromStructure(networkMessage.MsgData);
                            return ab;
                        }
                        case "SKD":
                        {
                            NetworkMsgSked sk = new NetworkMsgSked();
                            sk.GetHeaderFromStructure(networkMessage.MsgData);
                            return sk;
                        }
                        // These five strings all come back as NetworkMsgTXReq; the distinction
                        // between them is not kept in the returned object's class.
                        case "BRQ":
                        case "BOK":
                        case "BNA":
                        case "BUN":
                        case "BST":
                        {
                            NetworkMsgTXReq sk = new NetworkMsgTXReq();
                            sk.GetHeaderFromStructure(networkMessage.MsgData);
                            return sk;
                        }
                        // NRQ and NRC share the NetworkMsgNRReq class.
                        case "NRQ":
                        case "NRC":
                        {
                                NetworkMsgNRReq nrReq = new NetworkMsgNRReq();
                                nrReq.GetHeaderFromStructure(networkMessage.MsgData);
                                return nrReq;
                        }
                        case "PAR":
                        {
                                NetworkPartnerMsg partner = new NetworkPartnerMsg();
                                partner.GetHeaderFromStructure(networkMessage.MsgData);
                                return partner;
                        }
                        // Any type string not listed above is parsed as NetworkMsgTxt, so a new
                        // message type needs its own case here and in PrepareMessage, or it is
                        // decoded through NetworkMsgTxt.
                        default:
                        {
                            
                            NetworkMsgTxt s = new NetworkMsgTxt();
                            s.GetHeaderFromStructure(networkMessage.MsgData);
                            return s;
                        }
                    }
            }
        }

        /// <summary>
        /// msgType chooses both the envelope and the payload class, and msgData must be an instance
        /// of that class: each direct cast below throws InvalidCastException otherwise. newMsgID is
        /// stored as its decimal string, so 42 becomes "42". The result is the serialized envelope
        /// bytes, ready to send.
        /// </summary>
        public byte[] PrepareMessage(string msgType, int newMsgID, string msgSender, string msgDestination, Object msgData)
        {
            switch (msgType)
            {
                // XXX is the only type that uses the small envelope; its payload is a
                // NetworkPartnerMsg, the same class PAR sends inside a full envelope.
                case "XXX":
                    NetworkSmallMessage ksMsg = new NetworkSmallMessage()
                    {
                        MsgType = msgType,
                        MsgSender = msgSender,
                        MsgDestination = msgDestination,
                        MsgID = newMsgID.ToString()
                    };
                    switch(msgType)
                    {
                        case "XXX":
                        {
                            NetworkPartnerMsg pm = (NetworkPartnerMsg)msgData;
                            // CreateStruct runs before its struct field is handed to
                            // StructToByteArray, and the envelope's CreateStruct runs only after
                            // MsgData is assigned; every branch below keeps this order of payload
                            // first, envelope last.
                            pm.CreateStruct();
                            ksMsg.MsgData = pm.StructToByteArray(pm._structPartnerMsg);
                            ksMsg.CreateStruct();
                            return ksMsg.StructToByteArray(ksMsg._structNetworkMsg);
                        }
                    }
                    break;
                default:
                    // All types other than XXX go in the full envelope, filled with the same four
                    // header values.
                    NetworkMessage qsoMsg = new NetworkMessage()
                    {
                        MsgType = msgType,
                        MsgSender = msgSender,
                        MsgDestination = msgDestination,
                        MsgID = newMsgID.ToString()
                    };
                    switch(msgType)
                    {
                        case "QSO":
                        {
                            DXQSO msg = (DXQSO)msgData;
                            // The QSO payload is turned into bytes by DXQSO.ToByteArray, not
                            // through CreateStruct and a struct field as in the other cases.
                            qsoMsg.MsgData = msg.ToByteArray(500);
                            qsoMsg.CreateStruct();

                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "QTC":
                        {
                            NetworkQTC messageQTC = (NetworkQTC)msgData;

                            messageQTC.CreateStruct();
                            qsoMsg.MsgData = messageQTC.StructToByteArray(messageQTC._structQTC);
                            qsoMsg.CreateStruct();

                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        // From here on each case casts msgData, builds the payload structure,
                        // stores its bytes as MsgData and serializes the envelope.
                        case "SRQ":
                        {
                            NetworkMsgSynchReq msg = (NetworkMsgSynchReq)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structSynchReq);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "SRQQ":
                        {
                            NetworkMsgSynchQTCReq msg = (NetworkMsgSynchQTCReq)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structSynchQTCReq);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        // SRP and SSQ send the same NetworkMsgSynch class; only the envelope's
                        // MsgType tells the receiver which one it is.
                        case "SRP":
                        case "SSQ":
                        {
                            NetworkMsgSynch msg = (NetworkMsgSynch)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structSynch);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "SRPQ":
                        case "SSQQ":
                        {
                            NetworkMsgSynchQTC msg = (NetworkMsgSynchQTC)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structSynch);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "INF":
                        {
                            NetworkMsgInfo msg = (NetworkMsgInfo)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structInfo);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "STI":
                        {
                            NetworkMsgStatusInfo msg = (NetworkMsgStatusInfo)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structStatusInfo);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "TXS":
                        {
                            NetworkMsgTXStatus msg = (NetworkMsgTXStatus)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structStatusInfo);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "ABT":
                        {
                            NetworkMsgAbort msg = (NetworkMsgAbort)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structAbort);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "SKD":
                        {
                            NetworkMsgSked msg = (NetworkMsgSked)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structSked);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        // These five type strings all expect a NetworkMsgTXReq; the chosen string
                        // travels in the envelope's MsgType.
                        case "BRQ":
                        case "BOK":
                        case "BNA":
                        case "BUN":
                        case "BST":
                        {
                            NetworkMsgTXReq msg = (NetworkMsgTXReq)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structTXReq);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "NRQ":
                        case "NRC":
                        {
                            NetworkMsgNRReq msg = (NetworkMsgNRReq)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structNRReq);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        case "PAR":
                        {
                            NetworkPartnerMsg msg = (NetworkPartnerMsg)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structPartnerMsg);
                            qsoMsg.CreateStruct();
                            return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                        // Any other type string is sent with a NetworkMsgTxt payload, which
                        // matches the receiving side's default case.
                        default:
                        {
                            NetworkMsgTxt msg = (NetworkMsgTxt)msgData;
                            msg.CreateStruct();
                            qsoMsg.MsgData = msg.StructToByteArray(msg._structTxt);
                            qsoMsg.CreateStruct();
                                return qsoMsg.StructToByteArray(qsoMsg._structNetworkMsg);
                        }
                    }
            }
            return null;
        }
    }
}
