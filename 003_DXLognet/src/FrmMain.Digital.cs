using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DXLogDAL;

namespace DXLog.net
{
    public partial class FrmMain
    {
        #region Digital modes
        /// <summary>
        /// Sends a message through the modem of a radio's digital-mode window; without an open
        /// window nothing is sent.
        /// </summary>
        public void SendDigiMsg(string msgId, FrmMMVARI mmVariForm, string text, bool addToQueue)
        {
            if (mmVariForm == null || mmVariForm.IsDisposed || text == string.Empty)
                return;
            mmVariForm.ManualRXSwitch = false;
            mmVariForm.SendText(text);
        }

        /// <summary>
        /// The text of a message key (F1-F7, INS, PLUS) for the radio of a digital-mode window:
        /// the run or S&amp;P message of the open log, its conditions and macros resolved. Keys
        /// without a message give an empty string.
        /// </summary>
        public string RequestMMVARIMsgString(FrmMMVARI mmVariForm, string buttonName)
        {
            if (ContestDataProvider == null || mmVariForm == null)
                return string.Empty;
            string text = GetDigiMessage(mmVariForm.RadioNumber, buttonName.ToUpper());
            if (text == string.Empty)
                return string.Empty;
            text = new ConditionalParser(this, ContestDataProvider).Resolve(text);
            return ExpandDigiMacros(text, mmVariForm.RadioNumber);
        }

        private string GetDigiMessage(int radioNumber, string msgId)
        {
            DALHeader h = ContestDataProvider.dalHeader;
            bool run = (radioNumber == 2 ? ContestDataProvider.Radio2RSPMode : ContestDataProvider.Radio1RSPMode) == 0;
            switch (msgId)
            {
                case "F1": return run ? h.CWMessage1 : h.SP_CWMessage1;
                case "F2": return run ? h.CWMessage2 : h.SP_CWMessage2;
                case "F3": return run ? h.CWMessage3 : h.SP_CWMessage3;
                case "F4": return run ? h.CWMessage4 : h.SP_CWMessage4;
                case "F5": return run ? h.CWMessage5 : h.SP_CWMessage5;
                case "F6": return run ? h.CWMessage6 : h.SP_CWMessage6;
                case "F7": return run ? h.CWMessage7 : h.SP_CWMessage7;
                case "INS": return run ? h.CWMessageINS : h.SP_CWMessageINS;
                case "PLUS": return run ? h.CWMessagePLUS : h.SP_CWMessagePLUS;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Replaces the message macros with the station's data and the QSO on the radio's entry
        /// line; $CR and $CORRECT are keyer commands and send nothing. Unknown macros stay as
        /// written.
        /// </summary>
        private string ExpandDigiMacros(string text, int radioNumber)
        {
            DALHeader h = ContestDataProvider.dalHeader;
            DXQSO qso = panelQSO?.GetLogEntryLine(radioNumber == 2 ? 11 : RADIO1_ENTRY_LINE)?.ActualQSO;
            return Regex.Replace(text, @"\$[A-Z0-9]+", m =>
            {
                switch (m.Value)
                {
                    case "$MYCALL": return h.Callsign;
                    case "$LOGGEDCALL": return qso?.Callsign ?? string.Empty;
                    case "$RST": return qso == null || qso.Sent == string.Empty ? "599" : qso.Sent;
                    case "$SERIAL": return qso?.Nr.ToString() ?? string.Empty;
                    case "$EXCHANGE": return h.Exchange;
                    case "$F2": return ExpandDigiMacros(GetDigiMessage(radioNumber, "F2"), radioNumber);
                    case "$CR":
                    case "$CR1":
                    case "$CR2":
                    case "$CORRECT": return string.Empty;
                    default: return m.Value;
                }
            });
        }

        /// <summary>
        /// The message buttons of a radio's digital-mode window, by key (F1 ... Alt12), as saved
        /// with SaveDigiButtons; a button never edited has its default label.
        /// </summary>
        public Dictionary<string, DigiButton> GetDigiButtons(int radioNumber, string[] keys, string[] defaults)
        {
            Dictionary<string, DigiButton> buttons = new Dictionary<string, DigiButton>();
            for (int i = 0; i < keys.Length; i++)
            {
                string prefix = string.Format("MMVARI_Button{0}_{1}_", radioNumber, keys[i]);
                DigiButton b = new DigiButton { LabelName = keys[i] };
                b.LabelText = ConfigFile.Config.Read(prefix + "Label", defaults[i]);
                b.FontSize = ConfigFile.Config.Read(prefix + "FontSize", b.FontSize);
                b.BoldFont = ConfigFile.Config.Read(prefix + "Bold", b.BoldFont);
                b.BackColor = Color.FromArgb(ConfigFile.Config.Read(prefix + "BackColor", b.BackColor.ToArgb()));
                b.TextColor = Color.FromArgb(ConfigFile.Config.Read(prefix + "TextColor", b.TextColor.ToArgb()));
                buttons[keys[i]] = b;
            }
            return buttons;
        }

        public void SaveDigiButtons(int radioNumber, Dictionary<string, DigiButton> buttons)
        {
            foreach (DigiButton b in buttons.Values)
            {
                string prefix = string.Format("MMVARI_Button{0}_{1}_", radioNumber, b.LabelName);
                ConfigFile.Config.Save(prefix + "Label", b.LabelText);
                ConfigFile.Config.Save(prefix + "FontSize", b.FontSize);
                ConfigFile.Config.Save(prefix + "Bold", b.BoldFont);
                ConfigFile.Config.Save(prefix + "BackColor", b.BackColor.ToArgb());
                ConfigFile.Config.Save(prefix + "TextColor", b.TextColor.ToArgb());
            }
        }

        /// <summary>
        /// Gives every button the font size and weight of one button.
        /// </summary>
        public void SetAllDigiButtonsFontAs(DigiButton button, int radioNumber, Dictionary<string, DigiButton> buttons)
        {
            foreach (DigiButton b in buttons.Values)
            {
                b.FontSize = button.FontSize;
                b.BoldFont = button.BoldFont;
            }
        }

        /// <summary>
        /// The decoders of both radios, as the RTTY configuration saved them.
        /// </summary>
        public RTTYConfig ReadRTTYConfig()
        {
            RTTYConfig c = new RTTYConfig();
            c.R1PrimaryType = ConfigFile.Config.Read("RTTY_R1PrimaryType", c.R1PrimaryType);
            c.R1SecondaryType = ConfigFile.Config.Read("RTTY_R1SecondaryType", c.R1SecondaryType);
            c.R2PrimaryType = ConfigFile.Config.Read("RTTY_R2PrimaryType", c.R2PrimaryType);
            c.R2SecondaryType = ConfigFile.Config.Read("RTTY_R2SecondaryType", c.R2SecondaryType);
            c.R1MMTTYPath = ConfigFile.Config.Read("RTTY_R1MMTTYPath", c.R1MMTTYPath);
            c.R2MMTTYPath = ConfigFile.Config.Read("RTTY_R2MMTTYPath", c.R2MMTTYPath);
            c.R1TwoTonePath = ConfigFile.Config.Read("RTTY_R1TwoTonePath", c.R1TwoTonePath);
            c.R2TwoTonePath = ConfigFile.Config.Read("RTTY_R2TwoTonePath", c.R2TwoTonePath);
            c.R1MMVARIEXTFSKdir = ConfigFile.Config.Read("RTTY_R1MMVARIEXTFSKdir", c.R1MMVARIEXTFSKdir);
            c.R2MMVARIEXTFSKdir = ConfigFile.Config.Read("RTTY_R2MMVARIEXTFSKdir", c.R2MMVARIEXTFSKdir);
            c.MMTTYOnTop = ConfigFile.Config.Read("RTTY_MMTTYOnTop", c.MMTTYOnTop);
            c.MMTTYOnlyFFT = ConfigFile.Config.Read("RTTY_MMTTYOnlyFFT", c.MMTTYOnlyFFT);
            c.TwoToneOnTop = ConfigFile.Config.Read("RTTY_TwoToneOnTop", c.TwoToneOnTop);
            c.GRITTY_R1 = ConfigFile.Config.Read("RTTY_GRITTY_R1", c.GRITTY_R1);
            c.GRITTY_R2 = ConfigFile.Config.Read("RTTY_GRITTY_R2", c.GRITTY_R2);
            c.GRITTY1Port = ConfigFile.Config.Read("RTTY_GRITTY1Port", c.GRITTY1Port);
            c.GRITTY2Port = ConfigFile.Config.Read("RTTY_GRITTY2Port", c.GRITTY2Port);
            return c;
        }

        private void SaveRTTYConfig(RTTYConfig c)
        {
            ConfigFile.Config.Save("RTTY_R1PrimaryType", c.R1PrimaryType);
            ConfigFile.Config.Save("RTTY_R1SecondaryType", c.R1SecondaryType);
            ConfigFile.Config.Save("RTTY_R2PrimaryType", c.R2PrimaryType);
            ConfigFile.Config.Save("RTTY_R2SecondaryType", c.R2SecondaryType);
            ConfigFile.Config.Save("RTTY_R1MMTTYPath", c.R1MMTTYPath);
            ConfigFile.Config.Save("RTTY_R2MMTTYPath", c.R2MMTTYPath);
            ConfigFile.Config.Save("RTTY_R1TwoTonePath", c.R1TwoTonePath);
            ConfigFile.Config.Save("RTTY_R2TwoTonePath", c.R2TwoTonePath);
            ConfigFile.Config.Save("RTTY_R1MMVARIEXTFSKdir", c.R1MMVARIEXTFSKdir);
            ConfigFile.Config.Save("RTTY_R2MMVARIEXTFSKdir", c.R2MMVARIEXTFSKdir);
            ConfigFile.Config.Save("RTTY_MMTTYOnTop", c.MMTTYOnTop);
            ConfigFile.Config.Save("RTTY_MMTTYOnlyFFT", c.MMTTYOnlyFFT);
            ConfigFile.Config.Save("RTTY_TwoToneOnTop", c.TwoToneOnTop);
            ConfigFile.Config.Save("RTTY_GRITTY_R1", c.GRITTY_R1);
            ConfigFile.Config.Save("RTTY_GRITTY_R2", c.GRITTY_R2);
            ConfigFile.Config.Save("RTTY_GRITTY1Port", c.GRITTY1Port);
            ConfigFile.Config.Save("RTTY_GRITTY2Port", c.GRITTY2Port);
        }

        private void rttyConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RTTYConfig config = ReadRTTYConfig();
            using (FrmRTTYConfig f = new FrmRTTYConfig(config))
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                    SaveRTTYConfig(config);
            }
        }
        #endregion
    }
}
