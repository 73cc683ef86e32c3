/*
 * Handles part of the main form's CW and voice message work: rewriting digits for CW, editing
 * stored CW messages, recording voice messages, and keying CW on one of two radios. Two background
 * loops wait on wait handles. One takes a single queued request from cwRequestQueue and hands it
 * to SendCW. The other stops keying and may send F1 when the entry line has no callsign. SendCW is
 * where every send path ends. It checks in order: whether transmit is allowed, the simulator, a
 * keyer that is already running, DVK playback, PTT on the other radio, the same-band rule, the
 * network interlock, and antenna switching, before it gives text to _cwKeyer. Cross-thread calls
 * to menu items and connection setup are marshalled to the UI thread through Invoke.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.Resources;

using AxMMVARILib;
using CWKeyer;
using Flee.PublicTypes;
using Flee.CalcEngine.PublicTypes;
using log4net;
using Newtonsoft.Json;
using DXLog.net.DVKPlayer;
using System.Runtime;
using DralaZa;

namespace DXLog.net
{
    public partial class FrmMain : System.Windows.Forms.Form
    {
        #region DisableEnableDXC
        /// <summary>
        /// Signature used to re-enter AutoConnectDXC through Control.Invoke.
        /// </summary>
        delegate void AutoConnectDXCCB(object init);
        /// <summary>
        /// The parameter is an object rather than a bool, so the method fits a one-argument
        /// thread-start style. A true value waits 500 ms before connecting. The Invoke re-entry
        /// passes false so the UI thread does not wait a second time.
        /// </summary>
        private void AutoConnectDXC(object init)
        {
            // Unboxes the argument. A true value is the only case that delays.
            if ((bool)init)
                Thread.Sleep(500);

            if (this.InvokeRequired == true)
            {
                AutoConnectDXCCB d = new AutoConnectDXCCB(AutoConnectDXC);
                // Invoke blocks the calling thread until ConnectDefaultDXC has run on the UI
                // thread.
                this.Invoke(d, new object[] { false } );
            }
            else
                ConnectDefaultDXC(false);
        }
        #endregion

        #region DisableEnableDXCTalkSpot
        delegate void DisableEnableDXCTalkSpotCB(bool status);
        /// <summary>
        /// Sets the Enabled state of the three DX cluster talk, spot and self-spot menu items
        /// together, from any thread. Off the UI thread it calls itself again through Invoke with
        /// the same status.
        /// </summary>
        private void DisableEnableDXCTalkSpot(bool status)
        {
            if (this.InvokeRequired == true)
            {
                DisableEnableDXCTalkSpotCB d = new DisableEnableDXCTalkSpotCB(DisableEnableDXCTalkSpot);
                this.Invoke(d, new object[] { status });
            }
            else
            {
                dxcTalkToolStripMenuItem.Enabled = status;
                dxcSpotToolStripMenuItem.Enabled = status;
                selfspotToolStripMenuItem.Enabled = status;
            }
        }
        #endregion
        /// <summary>
        /// Returns text unchanged unless the transmit mode is exactly "CW". The menu items are
        /// checked in a fixed order and the first checked one decides the result, so half
        /// abbreviation wins over all others.
        /// </summary>
        public string CWAbbrev(string text)
        {
            if (ContestDataProvider.TXMode != "CW")
                return text;

            string CWText;
            int i = 0;
            // The letter that stands in for zero in the half and plain modes follows the O/T menu
            // choice. Pro mode always uses T.
            string spaceOMsg = useOInsteadTForZeroToolStripMenuItem.Checked ? "O" : "T";
            if (cwhalfAbbreviatedToolStripMenuItem.Checked)
            {
                CWText = String.Empty;
                // Half mode replaces only leading zeros and stops at the first other character.
                // With T chosen, "001" becomes "TT1" and "100" stays "100". An all-zero text such
                // as "00" becomes "TT".
                for (; i < text.Length; i++)
                {
                    if (text.ToCharArray()[i] != '0')
                        break;
                    CWText += spaceOMsg;
                }
                if (i < text.Length)
                    CWText += text.Substring(i);
            }
            else if (cwabbreviatedToolStripMenuItem.Checked)
            {
                // Replaces every zero and nine. With O chosen, "5990" becomes "5NNO".
                CWText = text.Replace("0", spaceOMsg).Replace("9", "N");
            }
            else if (cwproabbreviatedToolStripMenuItem.Checked)
            {
                // Fixed mapping that ignores the O/T choice. "1590" becomes "AENT".
                CWText = text.Replace("0", "T").Replace("1", "A").Replace("5", "E").Replace("9", "N");
            }
            else if (cwCustomabbreviatedToolStripMenuItem.Checked)
            {
                CWText = text;
                // Applies each table entry in turn to the result of the previous one. A later key
                // can therefore match text that an earlier replacement produced, and the
                // enumeration order of the table affects the output.
                foreach (string key in customAbbreviationTable.Keys)
                {
                    string replaceWith = customAbbreviationTable[key];
                    CWText = CWText.Replace(key, replaceWith);
                }
            }
            else
            {
                CWText = text;
            }

            return CWText;
        }

        /// <summary>
        /// One queued CW send request, read by CWRequestDoWork. TXOnRadio is passed to SendCW,
        /// where -1 means the current transmitting radio.
        /// </summary>
        public class cwRequestClass
        {
            public string msgID;
            public string msgText;
            public int TXOnRadio;
        }

        #region Message Editing
        /// <summary>
        /// Opens an editor for the CW message tied to a function key and saves the edited text.
        /// Does nothing while no log file is active (_activeFileName is null).
        /// </summary>
        private void EditCWMessage(Keys msgKey)
        {
            if (_activeFileName == null)
                return;

            string strMessageID = string.Empty;
            string strMessageText = String.Empty;
            // The RSP mode of the focused radio picks which set of messages is edited: 0 selects
            // the CWMessageN fields, and any other value selects the SP_CWMessageN fields. The
            // later save uses the same choice.
            int radio = ContestDataProvider.FocusedRadio == 1 ? ContestDataProvider.Radio1RSPMode : ContestDataProvider.Radio2RSPMode;

            switch (msgKey)
            {
                case Keys.F1:
                    strMessageID = "F1";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage1 : ContestDataProvider.dalHeader.SP_CWMessage1;
                    break;
                case Keys.F2:
                    strMessageID = "F2";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage2 : ContestDataProvider.dalHeader.SP_CWMessage2;
                    break;
                case Keys.F3:
                    strMessageID = "F3";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage3 : ContestDataProvider.dalHeader.SP_CWMessage3;
                    break;
                case Keys.F4:
                    strMessageID = "F4";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage4 : ContestDataProvider.dalHeader.SP_CWMessage4;
                    break;
                case Keys.F5:
                    strMessageID = "F5";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage5 : ContestDataProvider.dalHeader.SP_CWMessage5;
                    break;
                case Keys.F6:
                    strMessageID = "F6";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage6 : ContestDataProvider.dalHeader.SP_CWMessage6;
                    break;
                case Keys.F7:
                    strMessageID = "F7";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessage7 : ContestDataProvider.dalHeader.SP_CWMessage7;
                    break;
                case Keys.Insert:
                    strMessageID = "INS";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessageINS : ContestDataProvider.dalHeader.SP_CWMessageINS;
                    break;
                // Both the main-keyboard plus key and the keypad Add key map to the PLUS message.
                case Keys.Oemplus:
                case Keys.Add:
                    strMessageID = "PLUS";
                    strMessageText = radio == 0 ? ContestDataProvider.dalHeader.CWMessagePLUS : ContestDataProvider.dalHeader.SP_CWMessagePLUS;
                    break;
                case Keys.Separator:
                    break;
                case Keys.Subtract:
                    break;
                case Keys.Decimal:
                    break;
                case Keys.Divide:
                    break;
                default:
                    break;
            }

            // The scenario editor is used only when its menu option is checked and the technique
            // is SO2R_ADV. In every other case the simple editor below is used.
            if (enableSO2RScenarioOnTheFlyEditorToolStripMenuItem.Checked && ContestDataProvider.OPTechnique == ContestData.Technique.SO2R_ADV)
            {
                // Takes the scenario at activeSO2RScenario. If that slot is null, the method ends
                // without opening any editor.
                SO2RScenario scenario = so2rScenarios[activeSO2RScenario];
                if (scenario == null)
                    return;

                string P_messageText = String.Empty;
                string S_messageText = String.Empty;

                // Loads the P_ and S_ scenario lines paired with the chosen key. Each stays empty
                // if the ID matched none of the cases.
                switch (strMessageID)
                {
                    case "F1":
                        P_messageText = scenario.P_F1;
                        S_messageText = scenario.S_F1;
                        break;
                    case "F2":
                        P_messageText = scenario.P_F2;
                        S_messageText = scenario.S_F2;
                        break;
                    case "F3":
                        P_messageText = scenario.P_F3;
                        S_messageText = scenario.S_F3;
                        break;
                    case "F4":
                        P_messageText = scenario.P_F4;
                        S_messageText = scenario.S_F4;
                        break;
                    case "F5":
                        P_messageText = scenario.P_F5;
                        S_messageText = scenario.S_F5;
                        break;
                    case "F6":
                        P_messageText = scenario.P_F6;
                        S_messageText = scenario.S_F6;
                        break;
                    case "F7":
                        P_messageText = scenario.P_F7;
                        S_messageText = scenario.S_F7;
                        break;
                    case "INS":
                        P_messageText = scenario.P_FINSERT;
                        S_messageText = scenario.S_FINSERT;
                        break;
                    case "PLUS":
                        P_messageText = scenario.P_FPLUS;
                        S_messageText = scenario.S_FPLUS;
                        break;
                }

                // The advanced dialog edits three texts at once: the header message, plus the P_
                // and S_ scenario lines. The focused radio and the focus-on-scenario-line option
                // are passed through to it.
                FrmAdvancedCWMessage frm = new FrmAdvancedCWMessage(strMessageID, strMessageText, P_messageText, S_messageText, ContestDataProvider.FocusedRadio, onTheFlyEditorFocusOnScenarioLineToolStripMenuItem.Checked);
                // Nothing changes unless the dialog returns OK. Cancel leaves the header, the
                // scenarios and the message database untouched.
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    switch (strMessageID)
                    {
                        case "F1":
                            // MessageText1 goes to the header field chosen by radio.
                            // MessageTextSC1 and MessageTextSC2 go to the scenario's P_ and S_
                            // lines.
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage1 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage1 = frm.MessageText1;
                            scenario.P_F1 = frm.MessageTextSC1;
                            scenario.S_F1 = frm.MessageTextSC2;
                            break;
                        case "F2":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage2 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage2 = frm.MessageText1;
                            scenario.P_F2 = frm.MessageTextSC1;
                            scenario.S_F2 = frm.MessageTextSC2;
                            break;
                        case "F3":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage3 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage3 = frm.MessageText1;
                            scenario.P_F3 = frm.MessageTextSC1;
                            scenario.S_F3 = frm.MessageTextSC2;
                            break;
                        case "F4":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage4 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage4 = frm.MessageText1;
                            scenario.P_F4 = frm.MessageTextSC1;
                            scenario.S_F4 = frm.MessageTextSC2;
                            break;
                        case "F5":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage5 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage5 = frm.MessageText1;
                            scenario.P_F5 = frm.MessageTextSC1;
                            scenario.S_F5 = frm.MessageTextSC2;
                            break;
                        case "F6":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage6 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage6 = frm.MessageText1;
                            scenario.P_F6 = frm.MessageTextSC1;
                            scenario.S_F6 = frm.MessageTextSC2;
                            break;
                        case "F7":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage7 = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessage7 = frm.MessageText1;
                            scenario.P_F7 = frm.MessageTextSC1;
                            scenario.S_F7 = frm.MessageTextSC2;
                            break;
                        case "INS":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessageINS = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessageINS = frm.MessageText1;
                            scenario.P_FINSERT = frm.MessageTextSC1;
                            scenario.S_FINSERT = frm.MessageTextSC2;
                            break;
                        case "PLUS":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessagePLUS = frm.MessageText1; else ContestDataProvider.dalHeader.SP_CWMessagePLUS = frm.MessageText1;
                            scenario.P_FPLUS = frm.MessageTextSC1;
                            scenario.S_FPLUS = frm.MessageTextSC2;
                            break;
                    }

                    // Saves in three places: the header through _dalMain, the scenario set, and a
                    // per-contest entry in the message database.
                    _dalMain.WriteHeader(ContestDataProvider.dalHeader);
                    SaveSO2Scenarios();
                    // Strips the F from function-key IDs so the stored key is short. "F3" becomes
                    // "MSG_3", or "MSG_SP_3" when radio is not 0, while "INS" gives "MSG_INS".
                    string msgId = strMessageID.StartsWith("F") ? strMessageID.Replace("F", "") : strMessageID;
                    _dalSQLMsgDB.SaveMSG(_dalHeader.ContestName, $"MSG_{(radio==0?"":"SP_")}{msgId}", frm.MessageText1);
                }
            }
            else
            {
                // Plain editor used when the SO2R scenario editor is off. It edits only the header
                // message.
                FrmCWMessage frm = new FrmCWMessage(strMessageID, strMessageText);
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    switch (strMessageID)
                    {
                        case "F1":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage1 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage1 = frm.MessageText;
                            break;
                        case "F2":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage2 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage2 = frm.MessageText;
                            break;
                        case "F3":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage3 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage3 = frm.MessageText;
                            break;
                        case "F4":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage4 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage4 = frm.MessageText;
                            break;
                        case "F5":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage5 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage5 = frm.MessageText;
                            break;
                        case "F6":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage6 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage6 = frm.MessageText;
                            break;
                        case "F7":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessage7 = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessage7 = frm.MessageText;
                            break;
                        case "INS":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessageINS = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessageINS = frm.MessageText;
                            break;
                        case "PLUS":
                            if (radio == 0) ContestDataProvider.dalHeader.CWMessagePLUS = frm.MessageText; else ContestDataProvider.dalHeader.SP_CWMessagePLUS = frm.MessageText;
                            break;
                    }

                    // Saves the header and the message database entry just as the scenario path
                    // does, but saves no scenarios.
                    _dalMain.WriteHeader(ContestDataProvider.dalHeader);
                    
                    string msgId = strMessageID.StartsWith("F") ? strMessageID.Replace("F", "") : strMessageID;
                    _dalSQLMsgDB.SaveMSG(_dalHeader.ContestName, $"MSG_{(radio==0?"":"SP_")}{msgId}", frm.MessageText);
                }
            }
        }

        /// <summary>
        /// Starts recording a voice message for a function key. The recorder is picked in this
        /// order: the radio's internal DVK over CAT, the sound-card DVK player, or the DVK built
        /// into any keying device on a COM port.
        /// </summary>
        private void EditSSBMessage(Keys msgKey)
        {
            // Without COMMainProvider there is no port configuration to decide the recorder, so
            // the method does nothing.
            if (COMMainProvider == null)
                return;

            string strMessageID = string.Empty;
            // Stays 0 for INS and PLUS. The CAT DVK check below is then made with ID 0.
            int iMsgID = 0;

            switch (msgKey)
            {
                case Keys.F1:
                    strMessageID = "F1";
                    iMsgID = 1;
                    break;
                case Keys.F2:
                    strMessageID = "F2";
                    iMsgID = 2;
                    break;
                case Keys.F3:
                    strMessageID = "F3";
                    iMsgID = 3;
                    break;
                case Keys.F4:
                    strMessageID = "F4";
                    iMsgID = 4;
                    break;
                case Keys.F5:
                    strMessageID = "F5";
                    iMsgID = 5;
                    break;
                case Keys.F6:
                    strMessageID = "F6";
                    iMsgID = 6;
                    break;
                case Keys.F7:
                    strMessageID = "F7";
                    iMsgID = 7;
                    break;
                case Keys.Insert:
                    strMessageID = "INS";
                    break;
                case Keys.Oemplus:
                case Keys.Add:
                    strMessageID = "PLUS";
                    break;
                case Keys.Separator:
                    break;
                case Keys.Subtract:
                    break;
                case Keys.Decimal:
                    break;
                case Keys.Divide:
                    break;
                default:
                    break;
            }

            // The message name is stored before any recorder is chosen, so it is set even when no
            // recording starts.
            _recordingMessageName = strMessageID;

            // CAT DVK recording is tried only without a sound card, and only for the focused
            // radio. That radio's object must report InternalDVK and HasDVKrecording for this ID.
            // On success the method returns and no COM-port device records.
            if (!COMMainProvider._portConfig.SoundCardEnabled)
            {
                if (COMMainProvider._radio1Object != null && COMMainProvider._radio1Object.InternalDVK && ContestDataProvider.FocusedRadio == 1 && COMMainProvider._radio1Object.HasDVKrecording(iMsgID))
                {
                    StartCATDVKMessageRecording(1, iMsgID);
                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                    return;
                }
                else if (COMMainProvider._radio2Object != null && COMMainProvider._radio2Object.InternalDVK && ContestDataProvider.FocusedRadio == 2 && COMMainProvider._radio2Object.HasDVKrecording(iMsgID))
                {
                    StartCATDVKMessageRecording(2, iMsgID);
                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                    return;
                }
            }

            // With a sound card, recording goes only through _dvkPlayer. It is skipped when there
            // is no player or a recording is already running, so a second key press does not
            // restart it.
            if (COMMainProvider._portConfig.SoundCardEnabled)
            {
                if (_dvkPlayer == null)
                    return;

                if (_dvkPlayer.IsRecording)
                    return;

                // The file is tied to the message ID and the active operator. The status line is
                // updated only when RecordAudioFile reports success.
                if (_dvkPlayer.RecordAudioFile(strMessageID, ContestDataProvider.ActiveOperator))
                {
                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                }
            }
            else
            {
                // Each non-null port is checked by its device name, so every EZMaster, microHAM or
                // OTRSP port in the list is told to record. A matching port with a null device
                // object ends the whole method, and ports after it are skipped.
                foreach (DralaZa.COMPort port in COMMainProvider._com)
                {
                    if (port != null)
                    {
                        switch (port._portDeviceName)
                        {
                            case "EZMaster":
                                if (port._ezMaster == null) return;
                                // EZMaster recording takes only F1 to F7 as bytes 1 to 7. INS and
                                // PLUS stay 0 and nothing is recorded.
                                byte byMessageID = 0;
                                switch (msgKey)
                                {
                                    case Keys.F1:
                                        byMessageID = 1;
                                        break;
                                    case Keys.F2:
                                        byMessageID = 2;
                                        break;
                                    case Keys.F3:
                                        byMessageID = 3;
                                        break;
                                    case Keys.F4:
                                        byMessageID = 4;
                                        break;
                                    case Keys.F5:
                                        byMessageID = 5;
                                        break;
                                    case Keys.F6:
                                        byMessageID = 6;
                                        break;
                                    case Keys.F7:
                                        byMessageID = 7;
                                        break;
                                    default:
                                        break;
                                }
                                if (byMessageID != 0)
                                {
                                    port._ezMaster.EZMDVKRec(byMessageID);
                                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                                }

                                break;
                            case "microHAM":
                                if (port._microham == null) return;
                                // microHAM adds INS as 8 and PLUS as 9 to F1 to F7. 0 means no
                                // recordable key was pressed.
                                int imicroHAMMessageID = 0;
                                switch (msgKey)
                                {
                                    case Keys.F1:
                                        imicroHAMMessageID = 1;
                                        break;
                                    case Keys.F2:
                                        imicroHAMMessageID = 2;
                                        break;
                                    case Keys.F3:
                                        imicroHAMMessageID = 3;
                                        break;
                                    case Keys.F4:
                                        imicroHAMMessageID = 4;
                                        break;
                                    case Keys.F5:
                                        imicroHAMMessageID = 5;
                                        break;
                                    case Keys.F6:
                                        imicroHAMMessageID = 6;
                                        break;
                                    case Keys.F7:
                                        imicroHAMMessageID = 7;
                                        break;
                                    case Keys.Insert:
                                        imicroHAMMessageID = 8;
                                        break;
                                    case Keys.Oemplus:
                                    case Keys.Add:
                                        imicroHAMMessageID = 9;
                                        break;
                                    case Keys.Separator:
                                        break;
                                    case Keys.Subtract:
                                        break;
                                    case Keys.Decimal:
                                        break;
                                    case Keys.Divide:
                                        break;
                                    default:
                                        break;
                                }
                                if (imicroHAMMessageID != 0)
                                {
                                    port._microham.RecordMessage(imicroHAMMessageID);
                                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                                }
                                break;
                            case "OTRSP":
                                if (port._otrsp == null) return;
                                // Same mapping as microHAM: F1 to F7 are 1 to 7, INS is 8 and PLUS
                                // is 9.
                                int iOTRSPMessageID = 0;
                                switch (msgKey)
                                {
                                    case Keys.F1:
                                        iOTRSPMessageID = 1;
                                        break;
                                    case Keys.F2:
                                        iOTRSPMessageID = 2;
                                        break;
                                    case Keys.F3:
                                        iOTRSPMessageID = 3;
                                        break;
                                    case Keys.F4:
                                        iOTRSPMessageID = 4;
                                        break;
                                    case Keys.F5:
                                        iOTRSPMessageID = 5;
                                        break;
                                    case Keys.F6:
                                        iOTRSPMessageID = 6;
                                        break;
                                    case Keys.F7:
                                        iOTRSPMessageID = 7;
                                        break;
                                    case Keys.Insert:
                                        iOTRSPMessageID = 8;
                                        break;
                                    case Keys.Oemplus:
                                    case Keys.Add:
                                        iOTRSPMessageID = 9;
                                        break;
                                    case Keys.Separator:
                                        break;
                                    case Keys.Subtract:
                                        break;
                                    case Keys.Decimal:
                                        break;
                                    case Keys.Divide:
                                        break;
                                    default:
                                        break;
                                }
                                if (iOTRSPMessageID != 0)
                                {
                                    port._otrsp.RecordMessage(iOTRSPMessageID);
                                    panelQSO.SetMessage1(String.Format(resourceManager.GetString("RECORD_VOICE_MESSAGE"), strMessageID));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Background loop that sends queued CW requests through SendCW. It runs until
        /// cwRequestThreadStop is set, then sets cwRequestThreadStopped and clears cwRequestThread.
        /// </summary>
        private void CWRequestDoWork()
        {
            // All three events are reset at start, so leftover signals from an earlier run do not
            // cause a false stop or an empty wake-up.
            cwRequestThreadStop.Reset();
            cwRequestThreadStopped.Reset();
            cwRequestThreadNeeded.Reset();

            while (true)
            {
                try
                {
                    // Blocks until stop or work is signalled. Stop is tested first, so when both
                    // are set the loop exits rather than sending.
                    System.Threading.WaitHandle.WaitAny(new WaitHandle[] { cwRequestThreadStop, cwRequestThreadNeeded });
                    if (cwRequestThreadStop.WaitOne(0))
                    {
                        break;
                    }

                    if (cwRequestThreadNeeded.WaitOne(0))
                    {
                        cwRequestClass cw = null;

                        lock (cwRequestQueue)
                        {
                            // An empty queue clears the work signal and goes back to waiting.
                            if (cwRequestQueue.Count == 0)
                            {
                                cwRequestThreadNeeded.Reset();
                                continue;
                            }

                            // Dequeue takes the oldest request. Clear then drops any others still
                            // waiting, so at most one request is sent for each pass.
                            cw = cwRequestQueue.Dequeue();
                            cwRequestQueue.Clear();
                            cwRequestThreadNeeded.Reset();
                        }

                        if (cw == null)
                            return;

                        // While the keyer is sending, an F1 or TR request interrupts it and waits
                        // for it to stop, unless the option that keeps F1 from overriding is
                        // checked. Other messages go to SendCW as they are, which appends them
                        // when the radio matches.
                        if (_cwKeyer != null && _cwKeyer.Active)
                        {
                            if ((cw.msgID == "F1" || cw.msgID == "TR") && !f1KeyDoesNotOverrideMessageToolStripMenuItem.Checked)
                            {
                                _cwKeyer.Stop();
                                _cwKeyer.WaitForStop();
                            }
                        }

                        // The work signal was cleared under the lock, so a request queued while
                        // sending keeps its signal and is picked up on the next loop.
                        SendCW(cw.msgID, cw.msgText, cw.TXOnRadio, true);
                    }
                }
                catch (Exception) { }
            }

            // Signals whoever waits on cwRequestThreadStopped that the loop has left.
            cwRequestThreadStopped.Set();
            cwRequestThread = null;
        }

        /// <summary>
        /// Background loop triggered through acqNeeded. Each trigger stops any CW in progress and,
        /// when the transmitting radio's entry line has no callsign, sends the F1 message. It ends
        /// when acqStop is set, then sets acqStopped and clears acqThread.
        /// </summary>
        private void ACQDoWork()
        {
            // Resets its events before waiting, so stale signals from an earlier run are ignored.
            acqNeeded.Reset();
            acqStop.Reset();
            acqStopped.Reset();

            while (true)
            {
                System.Threading.WaitHandle.WaitAny(new WaitHandle[] { acqNeeded, acqStop });
                if (acqStop.WaitOne(0))
                {
                    break;
                }

                if (acqNeeded.WaitOne(0))
                {
                    // The trigger is cleared before the work runs. A new trigger during the work
                    // starts one more pass.
                    acqNeeded.Reset();

                    try
                    {                        
                        // Picks the entry line of the current transmitting radio; radio 2 uses
                        // line 11, any other value RADIO1_ENTRY_LINE.
                        UCQSO qsoLine = panelQSO.GetLogEntryLine(ContestDataProvider.TXOnRadio == 2 ? 11 : RADIO1_ENTRY_LINE);

                        // acqKeyerDone is set before keying is stopped. The bounded wait on it
                        // below returns at once unless the stop steps reset it.
                        acqKeyerDone.Set();

                        // In the simulator, pending QSO wipe flags are cleared and any running
                        // processing thread is stopped and waited for. Outside the simulator,
                        // EscStopKeying stops the real keying instead.
                        if (SimulatorActive)
                        {
                            SignalQSOWipe = false;
                            SignalQSOWipeRetrieve = false;
                            if (mrProcessingThread != null)
                            {
                                mrProcessingStop.Set();
                                mrProcessingStopped.WaitOne();
                            }
                        }
                        else
                        {
                            EscStopKeying();
                        }

                        if (_cwKeyer.Active)
                        {
                            // Waits until the keyer has finished stopping, so the F1 message below
                            // starts on a free keyer rather than being appended to the old text.
                            _cwKeyer.WaitForStop();
                        }

                        acqKeyerDone.WaitOne(100);                        

                        // F1 is sent only when the line and its QSO exist and the callsign is
                        // exactly empty. Exceptions in the pass are swallowed and the loop keeps
                        // waiting.
                        if (qsoLine != null && qsoLine.ActualQSO != null && qsoLine.ActualQSO.Callsign == string.Empty)
                            SendMessage("F1", false, null);
                            
                    }
                    catch (Exception) { }
                }
            }

            acqStopped.Set();
            acqThread = null;
        }

        /// <summary>
        /// Central CW send path. It keys message on TXOnRadio after a series of checks, any of
        /// which can end the call without keying. Text for a radio whose keyer is already running
        /// is appended instead of restarted. Steps must stay in this order: the other radio's PTT
        /// is dropped and TXOnRadio is set before the interlock and antenna checks.
        /// </summary>
        public void SendCW(string msgId, string message, int TXOnRadio, bool addSpaceWhenStacking)
        {
            if (COMMainProvider == null)
                return;

            // -1 means the current transmitting radio. For example, SendCW(id, text, -1, true)
            // with TXOnRadio 2 keys radio 2.
            if (TXOnRadio == -1)
                TXOnRadio = ContestDataProvider.TXOnRadio;
            if (!TransmitAllowed(TXOnRadio))
                return;
            // The expanded text in _cwMessageText comes from the message before any "$CR" removal.
            // The keyer itself is given the raw, unexpanded message.
            _interlockMsgId = msgId;
            _cwMessageText = ExpandMacros(message, false);

            // A leading "$CR" is taken out of the message, with every occurrence removed and the
            // rest trimmed. A per-radio macro command is queued instead, so on radio 2 the command
            // is "$CR2".
            if (message.StartsWith("$CR"))
            {
                message = message.Replace("$CR", "").Trim();
                MacroCommandAdd($"$CR{TXOnRadio}");
            }

            // In the simulator no hardware is keyed. Any running processing thread is stopped and
            // awaited, and then a new background thread processes the message for TXOnRadio.
            if (SimulatorActive)
            {
                if (mrProcessingThread != null)
                {
                    mrProcessingStop.Set();
                    mrProcessingStopped.WaitOne();
                }

                ContestDataProvider.TXOnRadio = TXOnRadio;
                mrProcessingThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(MorseRunnerProcessor));
                mrProcessingThread.IsBackground = true;
                mrProcessingThread.Name = "MorseRunner processing thread";
                mrProcessingThread.Priority = System.Threading.ThreadPriority.Normal;
                mrProcessingThread.Start(message);
            }
            else
            {
                // A keyer already running on the same radio only gets the text appended, with a
                // leading space when addSpaceWhenStacking is true. That path skips the DVK, PTT,
                // interlock and antenna steps.
                if (_cwKeyer.Active)
                {
                    if (_cwKeyer.ActiveRadio == TXOnRadio)
                    {
                        _cwKeyer.AddToRunningQueue(msgId, (addSpaceWhenStacking ? " " : "") + message);
                        return;
                    }

                    // For a different radio, keying is stopped and the method polls, sleeping
                    // RADIO1_ENTRY_LINE milliseconds each pass, until the other radio no longer
                    // reports TX status.
                    _cwKeyer.Stop();

                    while (TXOnRadio == 1 ? ContestDataProvider.Radio2_TXStatus : ContestDataProvider.Radio1_TXStatus)
                    {
                        System.Threading.Thread.Sleep(RADIO1_ENTRY_LINE);
                    }
                }

                // Any playing voice message is stopped before CW starts. This uses the sound-card
                // player, or each COM device's DVK.
                if (COMMainProvider._portConfig.SoundCardEnabled)
                {
                    if (_dvkPlayer != null && _dvkPlayer.IsPlaying)
                        _dvkPlayer.StopPlaying();
                }
                else
                {
                    foreach (DralaZa.COMPort port in COMMainProvider._com)
                    {
                        if (port != null)
                        {
                            switch (port._portDeviceName)
                            {
                                // A null EZMaster object ends SendCW with nothing keyed, while a
                                // null OTRSP object only skips that port.
                                case "EZMaster":
                                    EZMaster ezm = port._ezMaster;
                                    if (ezm == null)
                                        return;
                                    ezm.EZMDVKStop();
                                    break;
                                case "microHAM":
                                    microHAM mh = port._microham;
                                    if (mh == null)
                                        return;
                                    bool useInternalMicroHAM1 = false;
                                    // microHAM and OTRSP DVK playback is stopped only when their
                                    // pin configuration holds "UseInternalDVK" equal to "1". A
                                    // missing config or key counts as off.
                                    if (_microhamPinConfig != null && _microhamPinConfig.ContainsKey("UseInternalDVK"))
                                        useInternalMicroHAM1 = (string)_microhamPinConfig["UseInternalDVK"] == "1";
                                    if (useInternalMicroHAM1)
                                        mh.StopPlayingMessage();
                                    break;
                                case "OTRSP":
                                    OTRSP otr = port._otrsp;
                                    if (otr == null)
                                        continue;
                                    bool useInternalOTRSP1 = false;
                                    if (_otrspPinConfig != null && _otrspPinConfig.ContainsKey("UseInternalDVK"))
                                        useInternalOTRSP1 = (string)_otrspPinConfig["UseInternalDVK"] == "1";
                                    if (useInternalOTRSP1)
                                        otr.StopPlayingMessage();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                // TXOnRadio is set here, after the DVK stop and before the PTT and interlock
                // checks, which read it.
                ContestDataProvider.TXOnRadio = TXOnRadio;

                // When the other radio is still transmitting, its PTT is dropped and the method
                // waits RADIO1_ENTRY_LINE milliseconds before keying this one.
                if (ContestDataProvider.TXOnRadio == 1)
                {
                    if (ContestDataProvider.Radio2_TXStatus)
                    {
                        COMMainProvider.SetPTTOff(2);
                        System.Threading.Thread.Sleep(RADIO1_ENTRY_LINE);
                    }
                }
                if (ContestDataProvider.TXOnRadio == 2)
                {
                    if (ContestDataProvider.Radio1_TXStatus)
                    {
                        COMMainProvider.SetPTTOff(1);
                        System.Threading.Thread.Sleep(RADIO1_ENTRY_LINE);
                    }
                }

                // With the same-band rule on, CheckRadioSameBand returning true blocks the send.
                if (PreventTXIfSameBand)
                    if (CheckRadioSameBand(TXOnRadio))
                        return;

                // The interlock applies only when networking is enabled and the software interlock
                // option is checked. In both branches that return, the text is handed to an
                // interlock request instead of the keyer.
                if (networkEnabled && softwareInterlockEnabledToolStripMenuItem.Checked)
                {
                    //my key has been blocked, so other op wants to key
                    if (_interlock_MeBlocked)
                    {
                        SetInterlockRequested();

                        // The three win-rule options are tested in order. The first rule that
                        // refuses ends the call. When none refuses, an unblock is requested with
                        // this message.
                        if (interlockfirstOneWinsToolStripMenuItem.Checked)
                            return;

                        if (interlocklastOneWinsIfNotMsgSelectionToolStripMenuItem.Checked)
                        {
                            if (!CheckInterlockNotIfMsg())
                                return;
                        }

                        if (interlocklastOneWinsIfMsgIsSelectionToolStripMenuItem.Checked)
                        {
                            if (CheckInterlockNotIfMsg())
                                return;
                        }

                        RequestCWUnblockKeyboard(message, TXOnRadio, addSpaceWhenStacking);
                        return;
                    }
                    else if (!_interlock_OtherBlocked) //i am the one keying, so request new block
                    {
                        SetInterlockRequested();
                        RequestCWInterlockKeyboard(message, TXOnRadio, addSpaceWhenStacking);
                        return;
                    }
                }

                // RadioMap turns the transmitting radio number into physical radio 1 or 2. When an
                // antenna-switch client exists for it, a failed switch to TX cancels the send.
                switch (COMMainProvider.RadioMap[TXOnRadio])
                {
                    case 1:
                        if (ASClient1 != null)
                        {
                            if (!(ASClient1.SwitchTXRXAntenna("TX", AS_R1ID, AS_ILOCK_PIN, true)))
                                return;
                        }
                        break;
                    case 2:
                        if (ASClient2 != null)
                        {
                            if (!(ASClient2.SwitchTXRXAntenna("TX", AS_R2ID, AS_ILOCK_PIN, true)))
                                return;
                        }
                        break;
                }

                // The message is queued before ActiveRadio is set and SendCWText starts.
                // ActiveKeyingOn is updated afterwards to record which radio is keying.
                _cwKeyer.AddToQueue(msgId, message);
                _cwKeyer.ActiveRadio = ContestDataProvider.TXOnRadio;
                _cwKeyer.SendCWText();

                ContestDataProvider.ActiveKeyingOn = ContestDataProvider.TXOnRadio;
            }
        }

        /// <summary>
        /// Passes straight through to the keyer and returns its result unchanged.
        /// </summary>
        public int RemoveCW()
        {
            return _cwKeyer.RemoveCW();
        }
    }
}
