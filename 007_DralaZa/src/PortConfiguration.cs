/*
 * Holds the port, sound-card and keying settings as public fields. It loads them from the Config
 * store when constructed and writes them back with SaveConfiguration. Both methods must use the
 * same key strings, including the numbered ones built in loops, or a saved value is never read
 * back. Reading also applies fallbacks that depend on other settings, and it rewrites radio names
 * in the serial-port extras through RadioTranslations. Saving writes every field unconditionally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DralaZa;
using ConfigFile;

namespace DralaZa
{
  public class PortConfiguration
  {
    public bool LPTEnabled;
    public bool LPTCW;
    public bool LPTPTT;
    public bool LPTDVK;
    public bool LPTExtendedDVK;
    public bool LPTDVKStop;
    public bool LPTBandData;
    public bool LPTActiveRadio;
    public bool LPTStereoRX;
    public bool LPTHeadphonesControl;

    public bool SoundCardEnabled;
    public bool SoundCardMute2;
    public bool SoundCardMuteExe;

    public int Radio1PollRate;
    public int Radio2PollRate;
    public int PTTDelay;
    public int PTTTailDelay;
    public int PTTSeqDelay;
    public int MaxCWSpeed;
    public int MinCWSpeed;
    public int CWWeight;
    public int CWKeyComp;

    /// <summary>
    /// These initializers match the defaults passed to Config.Read, and ReadConfiguration replaces
    /// them during construction anyway.
    /// </summary>
    public int LPTAddress = 0x378;
    public int LPTBandDataRadio = 1;
    public int LPTStereoRXPin = 9;

    /// <summary>
    /// Index 0 is the first sound card and index 1 the second. When its key is missing, the second
    /// defaults to the first.
    /// </summary>
    public string[] SoundCardName = new string[] { string.Empty, string.Empty };
    public bool SoundCardMute1 = true;
    public string SoundCardMicName = string.Empty;
    public string SoundCardRecordName = string.Empty;

    /// <summary>
    /// Sixteen entries, one per code 0 to 15, filled by the loops in both methods under keys
    /// LPTCodeBand_n and LPTCodeDesc_n.
    /// </summary>
    public string[] LPTCode_Band = new string[16];
    public string[] LPTCode_Desc = new string[16];

    /// <summary>
    /// Eight ports in parallel arrays. Index 0 holds the values stored under the COMPort1 keys, so
    /// index i belongs to port number i + 1.
    /// </summary>
    public string[] COMPortName = new string[8];
    public string[] COMPortDevice = new string[8];
    /// <summary>
    /// Each entry is whatever Config.ReadXML returns and may be null. Its RadioType value is
    /// rewritten on read.
    /// </summary>
    public Hashtable[] COMPortAdd = new Hashtable[8];
    public bool[] COMPortEnable = new bool[8];

    /// <summary>
    /// Maps radio names as they may be stored to the names used now. Keys are compared
    /// case-sensitively, so spellings that differ only in case, such as "YAESU FT-450" and "Yaesu
    /// FT-450", need their own entries.
    /// </summary>
    private readonly Dictionary<string, string> RadioTranslations = new Dictionary<string, string>
    {
      { "Elecraft KX2/KX3", "Elecraft KX3" },
      { "ELECRAFT K3", "Elecraft K3/K3S" },
      { "Flexradio", "FlexRadio" },
      { "ICOM 7000", "ICOM IC-7000" },
      { "ICOM 706", "ICOM IC-706" },
      { "ICOM 706 MKII", "ICOM IC-706MKII" },
      { "ICOM 706 MKIIG", "ICOM IC-706MKIIG" },
      { "ICOM 7100", "ICOM IC-7100" },
      { "ICOM 7200", "ICOM IC-7200" },
      { "ICOM 7300", "ICOM IC-7300" },
      { "ICOM 735", "ICOM IC-735" },
      { "ICOM 7400", "ICOM IC-7400" },
      { "ICOM 7410", "ICOM IC-7410" },
      { "ICOM 746", "ICOM IC-746" },
      { "ICOM 746 Pro", "ICOM IC-746PRO" },
      { "ICOM 756", "ICOM IC-756" },
      { "ICOM 756 PRO", "ICOM IC-756PRO" },
      { "ICOM 756 PRO II", "ICOM IC-756PROII" },
      { "ICOM 756 PRO III", "ICOM IC-756PROIII" },
      { "ICOM 7600", "ICOM IC-7600" },
      { "ICOM 7610", "ICOM IC-7610" },
      { "ICOM 765", "ICOM IC-765" },
      { "ICOM 7700", "ICOM IC-7700" },
      { "ICOM 7800", "ICOM IC-7800" },
      { "ICOM 781", "ICOM IC-781" },
      { "ICOM 7850", "ICOM IC-7850" },
      { "ICOM 7851", "ICOM IC-7851" },
      { "ICOM 910", "ICOM IC-910H" },
      { "ICOM IC-910", "ICOM IC-910H" },
      { "ICOM 9100", "ICOM IC-9100" },
      { "Kenwood (HF)", "Kenwood" },
      { "TenTec Omni VII", "Ten-Tec Omni VII" },
      { "TEN-TEC OMNI-VII", "Ten-Tec Omni VII" },
      { "TenTec ORION", "Ten-Tec Orion" },
      { "TEN-TEC ORION", "Ten-Tec Orion" },
      { "TEN-TEC EAGLE", "Ten-Tec Eagle" },
      { "YAESU FT-1000", "Yaesu FT-1000" },
      { "YAESU FT-1000D", "Yaesu FT-1000D" },
      { "YAESU FT-1000MKV", "Yaesu FT-1000MKV" },
      { "YAESU FT-1000MP", "Yaesu FT-1000MP" },
      { "YAESU FT-1000 old code", "Yaesu FT-1000 fw < 6.0" },
      { "YAESU FT-2000", "Yaesu FT-2000" },
      { "YAESU FT-3000", "Yaesu FTDX3000" },
      { "YAESU FT-450", "Yaesu FT-450D" },
      { "Yaesu FT-450", "Yaesu FT-450D" },
      { "YAESU FT-5000", "Yaesu FTDX5000" },
      { "YAESU FT-847", "Yaesu FT-847" },
      { "YAESU FT-857D", "Yaesu FT-857D" },
      { "YAESU FT-897", "Yaesu FT-897" },
      { "YAESU FT-900", "Yaesu FT-900" },
      { "YAESU FT-920", "Yaesu FT-920" },
      { "YAESU FT-950", "Yaesu FT-950" },
      { "YAESU FT-990", "Yaesu FT-990" },
      { "YAESU FT-991", "Yaesu FT-991" },
      { "Yaesu FT-991", "Yaesu FT-991/A" },
      { "Yaesu FT-991A", "Yaesu FT-991/A" }
    };

    /// <summary>
    /// Loads every setting immediately, so a new instance reflects the stored configuration without
    /// a separate call.
    /// </summary>
    public PortConfiguration()
    {
      this.ReadConfiguration();
    }

    public void ReadConfiguration()
    {
      LPTEnabled = Config.Read("LPTEnabled", false);
      LPTCW = Config.Read("LPTCWEnabled", true);
      // Without a stored PTT key, PTT follows the CW setting instead of defaulting to true. With
      // CW disabled, PTT also starts disabled.
      if (Config.Exists("LPTPTTEnabled"))
      {
        LPTPTT = Config.Read("LPTPTTEnabled", true);
      }
      else
      {
        LPTPTT = LPTCW;
      }
      // Read with ReadHex to mirror the SaveHex call in SaveConfiguration; the other integers use
      // plain Read and Save.
      LPTAddress = Config.ReadHex("LPTAddress", 0x378);
      LPTDVK = Config.Read("LPTDVKEnabled", false);
      LPTExtendedDVK = Config.Read("LPTExtendedDVKEnabled", false);
      LPTDVKStop = Config.Read("LPTDVKStopEnabled", false);
      LPTBandData = Config.Read("LPTBandDataEnabled", false);
      LPTBandDataRadio = Config.Read("LPTBandDataRadio", 1);
      LPTActiveRadio = Config.Read("LPTActiveRadioEnabled", false);
      LPTStereoRX = Config.Read("LPTStereoRXEnabled", false);
      LPTStereoRXPin = Config.Read("LPTStereoRXPin", 9);
      LPTHeadphonesControl = Config.Read("LPTHeadphonesControlEnabled", false);

      SoundCardEnabled = Config.Read("SoundCardEnabled", false);
      SoundCardName[0] = Config.Read("SoundCardName", "");
      // Defaulting to SoundCardName[0] makes the second card the same as the first when no second
      // name was saved.
      SoundCardName[1] = Config.Read("SoundCardName2", SoundCardName[0]);
      SoundCardMicName = Config.Read("SoundCardMicName", "");
      SoundCardRecordName = Config.Read("SoundCardRecordName", "");
      SoundCardMute1 = Config.Read("SoundCardMute1", true);
      SoundCardMute2 = Config.Read("SoundCardMute2", false);
      SoundCardMuteExe = Config.Read("SoundCardMuteExe", false);

      // The bound 15 matches the 16-element arrays. Changing one without the other either throws
      // IndexOutOfRangeException or leaves entries unread.
      for (int p = 0; p <= 15; p++)
      {
        LPTCode_Band[p] = Config.Read("LPTCodeBand_" + p.ToString(), "");
        LPTCode_Desc[p] = Config.Read("LPTCodeDesc_" + p.ToString(), "");
      }
      // Port numbers in keys run 1 to 8 while array indexes run 0 to 7. For i = 3 the keys are
      // COMPort3Name, COMPort3Device and so on, the default name is "COM3", and the values land at
      // index 2.
      for (int i = 1; i <= 8; i++)
      {
        COMPortName[i - 1] = Config.Read("COMPort" + i.ToString() + "Name", "COM" + i.ToString());
        COMPortDevice[i - 1] = Config.Read("COMPort" + i.ToString() + "Device", "-");
        COMPortAdd[i - 1] = Config.ReadXML("COMPort" + i.ToString() + "Add");
        COMPortEnable[i - 1] = Config.Read("COMPort" + i.ToString() + "Enable", false);

        // Convert incorrect Radio names to their real ones
        if (COMPortAdd[i - 1] != null && COMPortAdd[i - 1].ContainsKey("RadioType"))
        {
          // The cast expects RadioType to hold a string. The lookup happens once per read, so a
          // result that is itself a key, as when "YAESU FT-991" becomes "Yaesu FT-991", is
          // translated further only on a later read.
          string radioName = (string)COMPortAdd[i - 1]["RadioType"];
          if (RadioTranslations.ContainsKey(radioName))
          {
            // Only the in-memory Hashtable changes here. The new name reaches storage when
            // SaveConfiguration writes COMPortAdd back.
            COMPortAdd[i - 1]["RadioType"] = RadioTranslations[radioName];
          }
        }
      }
      // The keys say PoolRate while the fields say PollRate. SaveConfiguration uses the same keys,
      // so the two stay paired.
      Radio1PollRate = Config.Read("Radio1PoolRate", 300);
      Radio2PollRate = Config.Read("Radio2PoolRate", 300);
      PTTDelay = Config.Read("PTTDelay", 20);
      PTTTailDelay = Config.Read("PTTTailDelay", 0);
      PTTSeqDelay = Config.Read("PTTSeqDelay", 20);
      MaxCWSpeed = Config.Read("CWMaximumSpeed", 60);
      MinCWSpeed = Config.Read("CWMinimumSpeed", 10);
      CWWeight = Config.Read("CWWeight", 50);
      CWKeyComp = Config.Read("CWKeyingCompensation", 0);
    }

    /// <summary>
    /// Writes every field, including LPTPTTEnabled even when its value was copied from the CW
    /// setting on read. COMPortAdd entries go through SaveXML and may be null.
    /// </summary>
    public void SaveConfiguration()
    {
      Config.Save("LPTEnabled", LPTEnabled);
      Config.Save("LPTCWEnabled", LPTCW);
      Config.Save("LPTPTTEnabled", LPTPTT);
      Config.SaveHex("LPTAddress", LPTAddress);
      Config.Save("LPTDVKEnabled", LPTDVK);
      Config.Save("LPTExtendedDVKEnabled", LPTExtendedDVK);
      Config.Save("LPTDVKStopEnabled", LPTDVKStop);
      Config.Save("LPTBandDataEnabled", LPTBandData);
      Config.Save("LPTBandDataRadio", LPTBandDataRadio);
      Config.Save("LPTActiveRadioEnabled", LPTActiveRadio);
      Config.Save("LPTStereoRXEnabled", LPTStereoRX);
      Config.Save("LPTStereoRXPin", LPTStereoRXPin);
      Config.Save("LPTHeadphonesControlEnabled", LPTHeadphonesControl);

      Config.Save("SoundCardEnabled", SoundCardEnabled);
      Config.Save("SoundCardName", SoundCardName[0]);
      Config.Save("SoundCardName2", SoundCardName[1]);
      Config.Save("SoundCardMicName", SoundCardMicName);
      Config.Save("SoundCardRecordName", SoundCardRecordName);
      Config.Save("SoundCardMute1", SoundCardMute1);
      Config.Save("SoundCardMute2", SoundCardMute2);
      Config.Save("SoundCardMuteExe", SoundCardMuteExe);

      for (int i = 0; i <= 15; i++)
      {
        Config.Save("LPTCodeBand_" + i.ToString(), LPTCode_Band[i]);
        Config.Save("LPTCodeDesc_" + i.ToString(), LPTCode_Desc[i]);
      }

      for (int i = 1; i <= 8; i++)
      {
        Config.Save("COMPort" + i.ToString() + "Name", COMPortName[i - 1]);
        Config.Save("COMPort" + i.ToString() + "Device", COMPortDevice[i - 1]);
        Config.Save("COMPort" + i.ToString() + "Enable", COMPortEnable[i - 1]);
        Config.SaveXML("COMPort" + i.ToString() + "Add", COMPortAdd[i - 1]);
      }
      Config.Save("Radio1PoolRate", Radio1PollRate);
      Config.Save("Radio2PoolRate", Radio2PollRate);
      Config.Save("PTTDelay", PTTDelay);
      Config.Save("PTTTailDelay", PTTTailDelay);
      Config.Save("PTTSeqDelay", PTTSeqDelay);
      Config.Save("CWMaximumSpeed", MaxCWSpeed);
      Config.Save("CWMinimumSpeed", MinCWSpeed);
      Config.Save("CWWeight", CWWeight);
      Config.Save("CWKeyingCompensation", CWKeyComp);
    }
  }
}
