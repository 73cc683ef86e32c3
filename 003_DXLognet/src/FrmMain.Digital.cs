using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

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
        /// The text of a message key (F1-F7, INS, PLUS, ALT1-ALT12) for a digital-mode window:
        /// the message of the open log with its conditions and macros expanded for the
        /// transmitting radio. Keys without a message give an empty string.
        /// </summary>
        public string RequestMMVARIMsgString(FrmMMVARI mmVariForm, string buttonName)
        {
            if (ContestDataProvider == null || mmVariForm == null)
                return string.Empty;
            return ExpandMacro("$" + buttonName.ToUpper(), false, 0);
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
