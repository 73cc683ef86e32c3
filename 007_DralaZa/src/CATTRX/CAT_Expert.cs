/*
 * Controls a radio over a serial link with text commands ending in ';', with no command queue:
 * requests and setters write straight to the port, and replies are parsed as they arrive. Received
 * data is buffered and split at each ';', every reply is raised as a command event, and IF, FA, FB
 * and MD replies update split, RIT, TX, frequency and mode properties. A port must be given to the
 * constructor or to Initialization before any Send.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using System.Diagnostics;


namespace DralaZa.CATTRX
{
  public class CAT_EXPERT : CATCommon
  {
    // Class and Radio IDs
    public static Boolean IsRadioClass;
    private int rxBufferOffset;
    private char[] rxBuffer = new char[5000];

    // Constructors
    public CAT_EXPERT() { }
    /// <summary>
    /// The parameterless constructor leaves the port unset until Initialization is called.
    /// </summary>
    public CAT_EXPERT(COMPort comPort) { if (comPort != null) Initialization(comPort); }

    public void Initialization(COMPort comPort)
    {
      _comPort = comPort;
      _comPort.DataReceivedEvent += ReceiveData;
    }
    //ReceiveData
    public override void ReceiveData(byte[] rxData)
    {
      // Appends the new data after the unprocessed tail and cuts each complete reply off the
      // front; any exception, such as overrunning 5000 characters, discards the whole buffer.
      try
      {
        //Put the new bytes at end of buffer.
        Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);
        rxBufferOffset += rxData.Length;

        //Find first command in buffer
        int testPos = Array.IndexOf(rxBuffer, ';');
        while (testPos >= 0)
        {
          //Process the first command and remove it from the array. Then, check for next command
          Process_rx_buffer(0, testPos);
          testPos = Array.IndexOf(rxBuffer, ';');
        }
      }
      catch
      {
        rxBuffer = new char[5000];
        rxBufferOffset = 0;
      }
    }
    //Process_rx_buffer
    private void Process_rx_buffer(int cmdPos, int cmdEnd)
    {
      // Moves the text after the reply to a fresh buffer, raises the raw reply, then parses it.
      try
      {
        //Copy the current command
        char[] currentCommand = new char[cmdEnd - cmdPos + 1];
        Array.Copy(rxBuffer, cmdPos, currentCommand, 0, cmdEnd - cmdPos + 1);

        //Copy the rest of the buffer
        char[] newBuffer = new char[5000];
        Array.Copy(rxBuffer, cmdEnd + 1, newBuffer, 0, rxBufferOffset - (cmdEnd - cmdPos + 1));

        rxBufferOffset = rxBufferOffset - (cmdEnd - cmdPos + 1) - cmdPos;
        rxBuffer = newBuffer;

        if (rxBufferOffset < 0) rxBufferOffset = 0;

        RaiseCommandEvent(new string(currentCommand));

        string cmd = new string(currentCommand).Replace(";", "");

        if (cmd.Length < 3) return;

        switch (cmd.Substring(0, 2))
        {
          case "IF":
            // IF replies need 37 characters: RIT offset in 18 to 22, RIT flag at 23, TX at 28,
            // split at 32. A TX-off report ends MessageIsPlaying at once, with no countdown.
            if (cmd.Length < 37) return;
            IsSplitMode = cmd.Substring(32, 1) == "1";
            RitStatus = cmd.Substring(23, 1) == "1";
            TXStatus = cmd.Substring(28, 1) == "1";
            if (MessageIsPlaying && !TXStatus) MessageIsPlaying = false;
            if (RitStatus && int.TryParse(cmd.Substring(18, 5), out var ritOffset)) RitOffSet = ritOffset; else RitOffSet = 0;

            break;

          case "FA":  // Handle vfoA Frequency
            if (double.TryParse(cmd.Substring(2), out var vfoaFreq)) VFOAFrequency = vfoaFreq / 1000.0;
            break;

          case "FB":  // Handle vfoB Frequency
            if (double.TryParse(cmd.Substring(2), out var vfobFreq)) VFOBFrequency = vfobFreq / 1000.0;
            break;

          case "MD":  // Handle mode - sets both VFO modes!
            string mode;
            // Only codes 1 to 6 are recognised; anything else leaves both modes unchanged.
            switch (cmd.Substring(2))
            {
              case "1": mode = "LSB"; break;
              case "2": mode = "USB"; break;
              case "3": mode = "CW"; break;
              case "4": mode = "FM"; break;
              case "5": mode = "AM"; break;
              case "6": mode = "RTTY"; break;
              default: mode = string.Empty; break;
            }
            if (mode == string.Empty) break;
            VFOAMode = mode;
            VFOBMode = mode;
            break;
        }
      }
      catch
      {
        rxBuffer = new char[5000];
        rxBufferOffset = 0;
      }
    }
    public override void RequestVFOAFrequency() { Send("FA;"); }
    public override void RequestVFOBFrequency() { Send("FB;"); }
    public override void RequestVFOAMode() { Send("MD;"); }
    public override void RequestSplitStatus() { Send("IF;"); }
    public override void SetVFOAFrequency(double fc)
    {
      var freqCmd = $"FA{fc * 1000.0:00000000000};";
      Send(freqCmd);
    }

    public override void SetVFOBFrequency(double fc)
    {
      var freqCmd = $"FB{fc * 1000.0:00000000000};";
      Send(freqCmd);
    }

    public override void SetVFOAMode(string mode)
    {
      // Both local modes are set first, even for an unknown mode, whose empty command Send then
      // skips.
      VFOAMode = mode;
      VFOBMode = mode;
      string modeStr;
      switch (mode)
      {
        case "LSB":
          modeStr = "MD1;";
          break;
        case "USB":
          modeStr = "MD2;";
          break;
        case "CW":
          modeStr = "MD3;";
          break;
        case "FM":
          modeStr = "MD4;";
          break;
        case "AM":
          modeStr = "MD5;";
          break;
        case "RTTY":
          modeStr = "MD6;";
          break;
        default:
          modeStr = string.Empty;
          break;
      }
      var modeCmd = modeStr;
      Send(modeCmd.ToString());
    }

    public override void SetVFOBMode(string mode) { SetVFOAMode(mode); }
    public override void SelectVFO(string vfo)
    {
      // RIT is cleared before switching whenever the requested VFO differs from the current one.
      if (vfo != ActiveVFO) ClearRit();
      Send((vfo == "A") ? "FR0;" : "FR1;");
      ActiveVFO = vfo;

    }
    public override void SetSplitMode(bool splitStatus)
    {
      Send(splitStatus ? "FT1;" : "FT0;");
    }
    public override void ClearRit() { RitOffSet = 0; Send("RC;"); }
    public override void SetTXStatus(bool txStatus) { Send(txStatus ? "TX0;" : "RX;"); }
    public override void SetRitStatus(bool ritStatus)
    {
      RitStatus = ritStatus;
      Send(ritStatus ? "RT1;" : "RT0;");
    }
    public override void SetRit(int offsetChange)
    {
      // Starts from offsetChange when RIT was off, otherwise accumulates. The total is clamped to
      // ±9999 and sent as a five-digit magnitude with direction: -150 gives "RD00150;", 75 gives
      // "RU00075;".
      if (!RitStatus)
      {
        SetRitStatus(true);
        RitOffSet = offsetChange;
      }
      else RitOffSet = RitOffSet + offsetChange;

      if (RitOffSet > 9999) RitOffSet = 9999;
      if (RitOffSet < -9999) RitOffSet = -9999;

      string ritStr;
      if (RitOffSet < 0)
        ritStr = $"RD{-RitOffSet:00000};";
      else
        ritStr = $"RU{RitOffSet:00000};";

      Send(ritStr);
    }

    public override bool HasDVK() { return true; }
    public override void PlayVoiceMessage(int msgID)
    {
      // IDs 1 to 4 send "PB1;" to "PB4;"; the flag is set for any ID.
      if ((msgID > 0) && (msgID < 5)) Send($"PB{msgID};");
      MessageIsPlaying = true;
    }

    public override void StopPlayingMessage()
    {
      MessageIsPlaying = false;
      Send("PB0;");
    }

    public override void SendCustomCommand(string chars)
    {
      Send(chars);
    }

    private void Send(string command)
    {
      // Empty commands and a closed port are skipped.
      if (_comPort.IsOpen && (command != string.Empty)) _comPort.Write(command);
    }
  }
}
