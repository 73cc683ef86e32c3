/*
 * Drives transceivers over a serial CAT link using text commands that end in ';'. CAT_ELECRAFT is
 * a shared base class. Incoming data collects in a character buffer. Each complete reply is cut
 * off, raised as a command event and parsed into the inherited VFO, mode, RIT, split and TX
 * properties. Outgoing commands pass through a queue so that at most one reply-awaited query is
 * outstanding, and a 100 ms watchdog releases the queue when a reply never comes. The K4, KX2 and
 * KX3 subclasses set the swap and split-off strings and flags, call Initialization and add
 * voice-message keying, while CAT_ELECRAFT_K2 reuses the buffering but writes every command
 * straight to the port.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Timers;
using System.Diagnostics;
using System.Collections.Generic;

namespace DralaZa.CATTRX
{
  /// <summary>
  /// Subclasses must assign VFOSwapCmd, SplitOffCommand and the capability flags; SelectVFO and
  /// SetSplitMode send those strings exactly as set.
  /// </summary>
  public class CAT_ELECRAFT : CATCommon
  {
    /// <summary>
    /// Holds received characters not yet consumed; it is fixed at 5000, so data that would run past
    /// the end makes Array.Copy throw and the catch in ReceiveData discards everything buffered.
    /// </summary>
    private char[] rxBuffer;
    /// <summary>
    /// Number of valid characters at the start of rxBuffer; new data is appended at this index.
    /// </summary>
    private int rxBufferOffset;
    protected string VFOSwapCmd;
    protected string SplitOffCommand;
    protected bool HasIfFrequency;     // Support for FI cmd
    protected bool HasDiversityMode;
    protected double BaseIfFrequency;  // Base IF Frequency in KHz
    protected bool IsKX;               // either KX2 or KX3, true
    /// <summary>
    /// Counter that lets RequestVFOAMode send its queries on only every third call.
    /// </summary>
    private int Cycle;

    //---------

    private struct QueEntry
    {
      /// <summary>
      /// True for queries: once one is written, later commands are held in the queue until a reply
      /// arrives or the watchdog gives up.
      /// </summary>
      public bool waitForResponse;
      /// <summary>
      /// Marks a setting change; while such entries wait in the queue, ignoreQueries is above zero
      /// and replies are not parsed.
      /// </summary>
      public bool frequencyChange;
      public string command;
    }

    /// <summary>
    /// Commands held while a reply is awaited; also the lock object for queue, parser and watchdog
    /// state, since the timer raises Elapsed on a thread-pool thread.
    /// </summary>
    private Queue<QueEntry> cmdQueue;
    /// <summary>
    /// True while a written query awaits its reply; cleared by any processed reply or by the
    /// watchdog timeout.
    /// </summary>
    private bool inProgress;
    /// <summary>
    /// Count of setting-change commands queued but not yet written; it rises in SendCommand and
    /// falls as each one is written.
    /// </summary>
    private int ignoreQueries;
    private System.Timers.Timer watchdog;
    private int ticks;
    /// <summary>
    /// 12 ticks of the 100 ms watchdog, so an unanswered query is abandoned after about 1.2
    /// seconds.
    /// </summary>
    private const int MAX_TICKS = 12;
    /// <summary>
    /// True after VFO B was selected by swapping; the parser and setters then exchange the A and B
    /// commands and properties.
    /// </summary>
    private bool vfoIsSwapped;
    /// <summary>
    /// Number of consecutive TX-off replies needed during message playback before MessageIsPlaying
    /// is cleared; countTXoff holds how many remain.
    /// </summary>
    private const int TXoffCountdown = 2;
    private int countTXoff;

    // Constructor
    public CAT_ELECRAFT()
    {}

    //Initialize
    public void Initialization(COMPort comPort)
    {
      // With a null port no buffer, queue or timer is created.
      if (comPort == null) return;

      rxBuffer = new char[5000];
      cmdQueue = new Queue<QueEntry>();

      _comPort = comPort;
      _comPort.DataReceivedEvent += ReceiveData;

      // To handle command responses that didn't arrive
      watchdog = new System.Timers.Timer {Interval = 100};
      // The timer runs from here until CloseComObjects disables it.
      watchdog.Elapsed += OnWatchdogEvent;
      watchdog.Enabled = true;

      countTXoff = TXoffCountdown;
    }

    //ReceiveData
    public override void ReceiveData(byte[] rxData)
    {
      // Appends the new data after the unprocessed tail, then cuts every complete reply off the
      // front. For example, with "FB00014070000;TQ0;" buffered (offset 18), the first ';' is at
      // 13, so Process_rx_buffer takes "FB00014070000;" and leaves "TQ0;" with offset 4 for the
      // next pass. A trailing partial reply stays until more data completes it.
      try
      {
        //Put the new bytes at end of buffer.
        Array.Copy(rxData, 0, rxBuffer, rxBufferOffset, rxData.Length);  
        rxBufferOffset += rxData.Length;

        //Find first command in buffer
        int testPos = Array.IndexOf(rxBuffer, ';');
        
        // The search spans the whole array, but cells past the offset hold '\0', because every
        // buffer is freshly allocated and only the remaining text is copied in.
        while (testPos >= 0)
        {
          //Process the first command and remove it from the array. Then, check for next command
          Process_rx_buffer(0, testPos);
          testPos = Array.IndexOf(rxBuffer, ';');
        }
      }
      catch
      {
        // Any exception drops all buffered text, including a partial reply.
        rxBuffer = new char[5000];
        rxBufferOffset = 0;
      }
    }

    //Process_rx_buffer
    private void Process_rx_buffer(int cmdPos, int cmdEnd)
    {
      // Removes characters cmdPos..cmdEnd, raises them as an event, and parses them unless setting
      // changes are pending. Then, since a reply has arrived, it writes queued commands. Callers
      // pass cmdPos 0, so the remaining text moves to the start of a fresh buffer.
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

        // The event receives the raw reply, ';' included, whether or not it is parsed below.
        RaiseCommandEvent(new string(currentCommand));

        //Radio returns old frequencies after changing frequency
        //Fix by not handling responses while frequency changes are pending

        lock(cmdQueue)
        {
          // ignoreQueries drops only as queued setting changes are written, by the drain below or
          // by the watchdog; replies skipped here have still been raised as events.
          if (ignoreQueries == 0)
          {
            string cmd = new string(currentCommand).Replace(";", "");
            // Replies with nothing after the two-letter code are not parsed.
            if (cmd.Length <= 2) return;

            switch (cmd.Substring(0, 2))
            {
              // The value is scaled by 1/1000, matching the ×1000 in the setters, so
              // "FB00014070000" gives 14070.0; with vfoIsSwapped set it is stored as VFOAFrequency
              // instead.
              case "FB":
                double vfobFreq;
                if (double.TryParse(cmd.Substring(2), out vfobFreq))
                  if (vfoIsSwapped) VFOAFrequency = vfobFreq / 1000.0;
                  else VFOBFrequency = vfobFreq / 1000.0;
                  break;

              // The reply value is added to BaseIfFrequency; FI is only requested when
              // HasIfFrequency is set.
              case "FI":
                double intFreq;
                if (double.TryParse(cmd.Substring(2), out intFreq))
                  IntermediateFrequency = BaseIfFrequency + intFreq;
                break;

              // "MD$" replies carry the code after three characters, plain "MD" after two. Plain
              // MD maps to VFOAMode and MD$ to VFOBMode, reversed when vfoIsSwapped; unknown codes
              // leave both unchanged.
              case "MD":
                bool useA = !cmd.StartsWith("MD$");
                var mode = CodeToMode(cmd.Substring(useA ? 2 : 3));
                if (mode != string.Empty)
                  if (vfoIsSwapped != useA) VFOAMode = mode;
                  else VFOBMode = mode;
                  break;

              case "DV":
                DiversityStatus = cmd == "DV1";
                break;

              // During message playback TQ1 resets the countdown to 2. The first TQ0 lowers it to
              // 1, and the second clears MessageIsPlaying and restores 2, so a single TX-off reply
              // does not end playback.
              case "TQ":
                TXStatus = cmd == "TQ1";

                if (MessageIsPlaying)
                  if (TXStatus)
                    countTXoff = TXoffCountdown;
                  else
                    if (countTXoff > 1)
                      countTXoff--;
                    else
                    {
                      MessageIsPlaying = false;
                      countTXoff = TXoffCountdown;
                    }
                  break;

              // Uses the RitStatus from the last RT reply; RequestRitStatus sends RO before RT, so
              // this is the previous cycle's status. With RIT off the offset reads 0.
              case "RO":
                RitOffSet = (RitStatus && int.TryParse(cmd.Substring(2), out var ritOffset)) ? ritOffset : 0;
                break;

              case "RT":
                RitStatus = cmd == "RT1";
                break;

              case "SB":
                SubRxStatus = cmd == "SB1";
                break;

              // IF replies need 33 characters once ';' is removed: 11 frequency digits from index
              // 2, TX flag at 28, mode code at 29, split flag at 32. Frequency and mode go to VFO
              // A, or to B when swapped; split and TX are set even when the mode code is unknown.
              case "IF":
                if (cmd.Length < 33) return;
                if (double.TryParse(cmd.Substring(2, 11), out vfobFreq))
                  if (vfoIsSwapped) VFOBFrequency = vfobFreq / 1000.0;
                  else VFOAFrequency = vfobFreq / 1000.0;
                mode = CodeToMode(cmd.Substring(29, 1));
                if (mode != string.Empty)
                  if (vfoIsSwapped) VFOBMode = mode;
                  else VFOAMode = mode;
                  IsSplitMode = cmd.Substring(32, 1) == "1";
                  TXStatus = cmd.Substring(28, 1) == "1";
                  break;
            }
          }
        }
      }
      catch
      {
        // A failure while cutting or parsing discards all buffered text; the queue step below
        // still runs.
        rxBuffer = new char[5000];
        rxBufferOffset = 0;
      }

      //Send the next queued commands
      lock(cmdQueue)
      {
        // Any processed reply ends the wait, whether or not it answers the outstanding query.
        inProgress = false;
        bool cmdSent = false;

        // Writes queued commands until a query is written. While ignoreQueries is above zero,
        // queries at the head are dequeued and discarded until something has been written.
        // Example: queue [FB; query, FA00014070000; set, IF; query] with ignoreQueries 1: FB; is
        // dropped, the set is written and lowers ignoreQueries to 0, then IF; is written and the
        // loop stops to wait for its reply.
        while ((cmdQueue.Count != 0) && (!inProgress))
        {
          QueEntry que = cmdQueue.Dequeue();
          if ((ignoreQueries == 0) || (cmdSent) || (!que.waitForResponse))
          {
            _comPort.Write(que.command);

            inProgress = que.waitForResponse;
            if (inProgress) ticks = MAX_TICKS;

            if (que.frequencyChange) ignoreQueries -= 1;

            cmdSent = true;
          }
        }
      }
    }

    /// <summary>
    /// Maps a one-character mode code from a reply to a mode name; codes outside 1 to 7, or longer
    /// strings, give an empty string, which callers treat as no change.
    /// </summary>
    private string CodeToMode(string code)
    {
      switch (code)
      {
        case "1": return "LSB";
        case "2": return "USB";
        case "3": return "CW";
        case "7": return "CWR";
        case "4": return "FM";
        case "5": return "AM";
        case "6": return "RTTY";
        default:  return string.Empty;
      }
    }

    // Commands to send to the radio

    public override void RequestVFOAFrequency()
    {
      // The IF reply carries frequency, mode, TX and split together, so this one query refreshes
      // all of them.
      SendCommand("IF;", true, false);
    }

    public override void RequestVFOAMode()
    {
      if (IsKX) return; // KX2, KX3 don't have queries for these.

      Cycle = (Cycle + 1) % 3; // Drop to every third call
      if (Cycle != 0) return;

      // Replies to all three are raised as command events, but of these only DV is parsed into a
      // property here.
      SendCommand("FA;", true, false);
      SendCommand("DV;", true, false);
      SendCommand("DT;", true, false);
    }

    public override void RequestVFOBFrequency() 
    { 
      SendCommand("FB;", true, false); 
    }

    public override void RequestVFOBMode() 
    { 
      // Per the MD parser, the MD$ reply updates VFOBMode, or VFOAMode while swapped.
      SendCommand("MD$;", true, false); 
    }

    public override void RequestSplitStatus()
    {
      SendCommand("SB;", true, false);
      // FI is requested only when a subclass sets HasIfFrequency.
      if (HasIfFrequency) SendCommand("FI;", true, false);
    }

    public override void RequestRitStatus()
    {
      SendCommand("RO;", true, false);
      SendCommand("RT;", true, false);
    }

    public override void RequestDVKPlayerStatus()
    {
      SendCommand("TQ;", true, false);
    }

    /// <summary>
    /// Writes the frequency scaled by 1000 as 11 digits, e.g. 14070.0 becomes "FA00014070000;",
    /// using FB instead when swapped. The local value is set at once rather than from a reply, and
    /// a non-zero RIT is cleared first only when VFO A is not swapped.
    /// </summary>
    public override void SetVFOAFrequency(double frequency)
    {
      if ((RitOffSet != 0) && !vfoIsSwapped) ClearRit(); 
      string freqStr = (frequency * 1000.0).ToString("00000000000");
      // Holding the lock across the send and the assignment keeps the reply parser, which takes
      // the same lock, from running between them; Monitor locks are re-entrant, so SendCommand's
      // own lock does not block.
      lock(cmdQueue)
      {
        SendCommand((vfoIsSwapped ? "FB" : "FA") + freqStr + ";", false, true);
        VFOAFrequency = frequency;
      }
    }

    /// <summary>
    /// Mirror of SetVFOAFrequency: FB normally, FA when swapped, and RIT cleared only when swapped.
    /// </summary>
    public override void SetVFOBFrequency(double frequency)
    {
      if ((RitOffSet != 0) && vfoIsSwapped) ClearRit();
      string freqStr = (frequency * 1000.0).ToString("00000000000");
      lock(cmdQueue)
      {
        SendCommand((vfoIsSwapped ? "FA" : "FB") + freqStr + ";", false, true);
        VFOBFrequency = frequency;
      }
    }

    public override bool HasReverseCW() 
    { 
      return true; 
    }

    /// <summary>
    /// Inverse of CodeToMode: appends the mode digit and ';' to the prefix, e.g. ("MD$", "CW")
    /// gives "MD$3;"; unknown modes give an empty string.
    /// </summary>
    private string ModeCommand(string modecommand, string mode)
    {
      switch (mode)
      {
        case "LSB":  return modecommand + "1;";
        case "USB":  return modecommand + "2;";
        case "CW":   return modecommand + "3;";
        case "FM":   return modecommand + "4;";
        case "AM":   return modecommand + "5;";
        case "RTTY": return modecommand + "6;";
        case "CWR":  return modecommand + "7;";
        default:     return string.Empty;
      }
    }

    /// <summary>
    /// Uses MD for VFO A, or MD$ when swapped; an unknown mode sends nothing and keeps the local
    /// mode.
    /// </summary>
    public override void SetVFOAMode(string mode)
    {
      var modecommand = ModeCommand((vfoIsSwapped ? "MD$" : "MD"), mode);
      if (modecommand == string.Empty) return; // valid mode?
      lock(cmdQueue)
      {
        SendCommand(modecommand, false, true);
        VFOAMode = mode;
      }
    }

    public override void SetVFOBMode(string mode)
    {
      var modecommand = ModeCommand((vfoIsSwapped ? "MD" : "MD$"), mode);
      if (modecommand == string.Empty) return; // valid mode?
      lock(cmdQueue)
      {
        SendCommand(modecommand, false, true);
        VFOBMode = mode;
      }
    }

    /// <summary>
    /// Swaps only when the requested VFO differs from the current swap state, so selecting B twice
    /// swaps once. Any value other than "B" counts as A. The split-off command goes out every time,
    /// so selecting a VFO also ends split.
    /// </summary>
    public override void SelectVFO(string newVFO)
    {
      ActiveVFO = newVFO;

      var useB = (newVFO == "B");
      if (useB != vfoIsSwapped) 
      { 
        SendCommand(VFOSwapCmd, false, true);
        vfoIsSwapped = useB;
        // A swap also clears a non-zero RIT offset.
        if (RitOffSet != 0) ClearRit();
      }
      SendCommand(SplitOffCommand, false, true);
    }

    public override void SetSplitMode(bool splitStatus)
    {
      lock(cmdQueue)
      {
        // Turning split on always sends FT1;, while turning it off uses the subclass's
        // SplitOffCommand.
        SendCommand(splitStatus ? "FT1;" : SplitOffCommand, false, true);
        IsSplitMode = splitStatus;
      }
    }

    public override bool HasDiversity()
    {
      return HasDiversityMode;
    }

    /// <summary>
    /// Does nothing on KX models. Turning diversity off sends DV0; before SetSubRxStatus(false),
    /// which sends SB0; only if the sub receiver is recorded as on.
    /// </summary>
    public override void SetDiversityStatus(bool diversityStatus)
    {      
      if (IsKX) return;
      if (diversityStatus) SendCommand("DV1;", false, true); // Turn on diversity first
      else
      {
        SendCommand("DV0;", false, true); // Diversity off before turning off subrx
        SetSubRxStatus(false);
      }
    }

    public override void ClearRit()
    {
      // The local offset is zeroed at once, before any reply confirms it.
      RitOffSet = 0;
      SendCommand("RC;", false, true);
    }

    public override void SetRitStatus(bool ritStatus)
    {
      RitStatus = ritStatus;
      SendCommand(ritStatus ? "RT1;" : "RT0;", false, true);
    }

    /// <summary>
    /// Adds the step to the current offset, treating it as 0 when RIT is off; e.g. RIT off with a
    /// stored 200 and a step of +50 sends +50.
    /// </summary>
    public override void SetRit(int offsetChange)
    {
      if (!RitStatus) RitOffSet = 0;
      SetRitAbsolute(RitOffSet + offsetChange);
    }

    public override void SetRitAbsolute(int rit)
    {
      // Clamps to ±9999 and formats with a two-section pattern: 50 gives "RO+0050;", -120 gives
      // "RO-0120;", and 0 gives "RO+0000;". If RIT was off, it is switched on after the offset is
      // sent.
      rit = Math.Max(rit, -9999);
      rit = Math.Min(rit, +9999);

      RitOffSet = rit;
      string cmd = "RO" + rit.ToString("+0000;-0000") + ";";
      SendCommand(cmd, false, true);

      if (!RitStatus) SetRitStatus(true);
    }

    public override bool hasRitAbsolute()
    {
      return true;
    }

    public override void SetSubRxStatus(bool subRxStatus)
    {
      // Sends SB only when the recorded state changes; the command neither waits for a reply nor
      // suspends reply parsing.
      if (subRxStatus != SubRxStatus)
        SendCommand(subRxStatus ? "SB1;" : "SB0;", false, false);
      SubRxStatus = subRxStatus;
    }

    public override void SetTXStatus(bool txStatus)
    {
      SendCommand(txStatus ? "TX;" : "RX;", false, true);
    }

    public override void SendCustomCommand(string chars)
    {
      // Custom commands count as setting changes, so if they are queued they suspend reply parsing
      // until written; SendSpectrumCommand's commands do not.
      SendCommand(chars, false, true);
    }

    public override void SendSpectrumCommand(string chars)
    {
      SendCommand(chars, false, false);
    }


    //=============
    protected void SendCommand(string cmd, bool wait, bool freq)
    {
      // wait marks a query that needs a reply and freq marks a setting change. With nothing
      // outstanding the command is written at once, and a query starts the wait and the tick
      // countdown. Otherwise it is queued: a setting change raises ignoreQueries, and a query is
      // skipped if an identical one is already queued with no setting change after it. A closed
      // port drops the command.
      lock(cmdQueue)
      {
        if (!_comPort.IsOpen) return;

        if (inProgress)
        {
          // Ignore query responses until the frequency change is sent
          if (freq) ignoreQueries++;

          if (wait)
          {
            // If already in queue, don't send query
            var found = false;
            // found is reset by each later setting change, so a duplicate query is still queued
            // when a setting change sits after the earlier copy.
            foreach (QueEntry q in cmdQueue)
              if (q.frequencyChange) found = false;
              else
                if (q.command == cmd) found = true;

            if (found) return;
          }

          QueEntry queEntry = new QueEntry { command = cmd, waitForResponse = wait, frequencyChange = freq };
          cmdQueue.Enqueue(queEntry);
        }
        else
        {
          inProgress = wait;
          if (inProgress) ticks = MAX_TICKS;
          _comPort.Write(cmd);
        }
      }
    }

    // Watchdog event handler. Sends next command in queue,
    //  if response for last command didn't come in.

    private void OnWatchdogEvent(object source, ElapsedEventArgs e)
    {
      // Runs every 100 ms. After MAX_TICKS ticks without a reply it abandons the outstanding query
      // and writes queued commands as the reply path does, except that no query is discarded here;
      // ignoreQueries still falls by one per setting change written.
      lock(cmdQueue)
      {
        if (inProgress)
        {
          ticks--;
          if (ticks <= 0)
          {
            inProgress = false;

            while ((cmdQueue.Count != 0) && (!inProgress))
            {
              QueEntry que = cmdQueue.Dequeue();

              _comPort.Write(que.command);

              inProgress = que.waitForResponse;
              if (inProgress) ticks = MAX_TICKS;

              if (que.frequencyChange) ignoreQueries -= 1;
            }
          }
        }
      }
    }

    /// <summary>
    /// Stops the watchdog and drops queued commands; the port subscription made in Initialization
    /// stays in place.
    /// </summary>
    public override void CloseComObjects()
    {
      if (watchdog != null)
      {
        watchdog.Enabled = false;
        watchdog.Close();
      }
      if (cmdQueue != null) lock(cmdQueue) { cmdQueue.Clear(); }
    }
  }

  // ======================================================================================
  //K2

  public class CAT_ELECRAFT_K2 : CATCommon
  {
    // Class and base Radio IDs
    public static string RadioID = "Elecraft K2";
    public static Boolean IsRadioClass = true;

    /// <summary>
    /// Same receive buffering as CAT_ELECRAFT, but this class has no queue, and Send writes
    /// straight to the port.
    /// </summary>
    private int rxBufferOffset;
    private char[] rxBuffer = new char[5000];
    /// <summary>
    /// Active VFO from the previous IF reply, used to clear RIT when it changes.
    /// </summary>
    private string lastActiveVFO = "A";

    public CAT_ELECRAFT_K2(COMPort comPort)
    {
      if (comPort != null)
      {
        _comPort = comPort;
        _comPort.DataReceivedEvent += ReceiveData;
      }
    }

    /// <summary>
    /// Splits replies ending in ';' off the buffer exactly as CAT_ELECRAFT.ReceiveData does.
    /// </summary>
    public override void ReceiveData(byte[] rxData)
    {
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

    private void Process_rx_buffer(int cmdPos, int cmdEnd)
    {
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
        // Replies shorter than three characters once ';' is removed are ignored.
        if (cmd.Length < 3) return;

        switch (cmd.Substring(0, 2))
        {
          case "FA":  // Handle vfoA Frequency
            if (double.TryParse(cmd.Substring(2), out var vfoaFreq)) VFOAFrequency = vfoaFreq / 1000.0;
            break;

          case "FB":  // Handle vfoB Frequency
            if (double.TryParse(cmd.Substring(2), out var vfobFreq)) VFOBFrequency = vfobFreq / 1000.0;
            break;

          case "IF":  // Parse mode, splitstatus and active vfo
            // IF replies need 37 characters: RIT offset in 18 to 22, RIT flag at 23, TX at 28,
            // mode at 29, active VFO at 30, split at 32. The mode applies to both VFOs, and only
            // codes 1, 2, 3, 6 and 7 are recognised.
            if (cmd.Length < 37) return;
            var mode = cmd.Substring(29, 1) switch
            {
              "1" => "LSB",
              "2" => "USB",
              "3" => "CW",
              "7" => "CWR",
              "6" => "RTTY",
              _ => string.Empty
            };
            if (mode != string.Empty) { VFOAMode = mode; VFOBMode = mode; }
            ActiveVFO = cmd.Substring(30, 1) == "0" ? "A" : "B";
            // When the reported active VFO differs from the last one, ClearRit sends RC; from
            // inside the parser.
            if (ActiveVFO != lastActiveVFO) ClearRit();
            lastActiveVFO = ActiveVFO;
            IsSplitMode = cmd.Substring(32, 1) != "0";
            // RIT counts as on only while VFO A is active, and the offset is read only then,
            // otherwise 0.
            RitStatus = (cmd.Substring(23, 1) != "0") && (ActiveVFO == "A");
            TXStatus = cmd.Substring(28, 1) != "0";
            RitOffSet = (RitStatus && int.TryParse(cmd.Substring(18, 5), out var offs)) ? offs : 0;
            break;
        }
      }
      catch
      {
        rxBuffer = new char[5000];
        rxBufferOffset = 0;
      }
    }

    // Commands to send to the radio

    public override void RequestVFOAFrequency() { Send("FA;"); }
    public override void RequestVFOBFrequency() { Send("FB;"); }
    /// <summary>
    /// The IF reply also carries mode, split, RIT and TX, so this query refreshes all of them.
    /// </summary>
    public override void RequestVFOSelection() { Send("IF;"); }

    /// <summary>
    /// Sets the local value before sending; e.g. 7025.5 goes out as "FA00007025500;". A non-zero
    /// RIT is cleared when A is active.
    /// </summary>
    public override void SetVFOAFrequency(double frequency)
    {
      VFOAFrequency = frequency;
      if ((RitOffSet != 0) && (ActiveVFO == "A")) ClearRit();
      Send($"FA{frequency * 1000.0:00000000000};");
    }

    public override void SetVFOBFrequency(double frequency)
    {
      VFOBFrequency = frequency;
      if ((RitOffSet != 0) && (ActiveVFO == "B")) ClearRit();
      Send($"FB{frequency * 1000.0:00000000000};");
    }

    public override bool HasReverseCW() { return true; }

    /// <summary>
    /// Sets both local modes, as the IF parser does; an unknown mode yields an empty command, which
    /// Send skips, though the local modes still change.
    /// </summary>
    public override void SetVFOAMode(string mode)
    {
      VFOAMode = mode;
      VFOBMode = mode;
      Send(mode switch
      {
        "LSB" => "MD1;",
        "USB" => "MD2;",
        "CW" => "MD3;",
        "CWR" => "MD7;",
        "RTTY" => "MD6;",
        _ => string.Empty
      });
    }

    public override void SetVFOBMode(string mode) { SetVFOAMode(mode); }

    public override void SelectVFO(string newVFO) // also turns off splitmode
    {
      // Any value other than "A" sends FR1;. RIT is cleared only when the VFO actually changes,
      // judged before ActiveVFO is updated.
      Send((newVFO == "A") ? "FR0;" : "FR1;");
      if ((RitOffSet != 0) && (newVFO != ActiveVFO)) ClearRit();
      ActiveVFO = newVFO;
    }

    public override void SetSplitMode(bool splitStatus)
    {
      // Both paths select VFO A first; FT1; is appended only when turning split on.
      Send(splitStatus ? "FR0;FT1;" : "FR0;");
    }

    public override void ClearRit() { RitOffSet = 0; Send("RC;"); }

    public override void SetRitStatus(bool ritStatus) { Send(ritStatus ? "RT1;" : "RT0;"); }

    /// <summary>
    /// Only the sign of offsetChange matters: each call moves the local offset by 10 and sends RD;
    /// or RU;. If RIT was off, it is switched on and ClearRit zeroes the local offset and sends RC;
    /// before the step goes out.
    /// </summary>
    public override void SetRit(int offsetChange)
    {
      RitOffSet += offsetChange < 0 ? -10 : 10;
      if (!RitStatus)
      {
        SetRitStatus(true);
        ClearRit();
      }
      Send(offsetChange < 0 ? "RD;" : "RU;");
    }

    public override void SetTXStatus(bool txStatus) { Send(txStatus ? "TX;" : "RX;"); }

    public override bool IsSlowSwitcher() { return true; }

    public override void SendCustomCommand(string k2command) { Send(k2command); }

    private void Send(string k2command)
    {
      // Empty strings and a closed port are skipped; nothing is queued or retried.
      if (_comPort.IsOpen && (k2command != string.Empty)) _comPort.Write(k2command);
    }
  }

  // ======================================================================================
  //K4
  
  public class CAT_ELECRAFT_K4 : CAT_ELECRAFT
  {
    // Class and base Radio IDs
    public static string RadioID = "Elecraft K4";
    public static Boolean IsRadioClass = true;

    // Constructor
    public CAT_ELECRAFT_K4(COMPort comPort)
    {
      // These strings are what SelectVFO and SetSplitMode send; HasIfFrequency stays false, so FI
      // is never requested.
      VFOSwapCmd = "AB5;";
      SplitOffCommand = "FT0;";
      HasDiversityMode = true;
      Initialization(comPort);
    }

    //DVK section
    public override bool HasDVK() { return true; }

    public override bool HasDVKrecording(int msgID)
    {
      // Recording accepts slots 1 to 8, while playback sends commands only for 1 to 4.
      return ((msgID >= 1) && (msgID <= 8));
    }

    public override void PlayVoiceMessage(int msgID)
    {
      // Slots 1 to 4 each map to one switch command; other IDs send nothing, yet MessageIsPlaying
      // is still set. It is later cleared by the TQ reply countdown or by StopPlayingMessage.
      if ((msgID >= 1) && (msgID <= 4))
      {
        var cmd = msgID switch
        {
          1 => "SW17;",
          2 => "SW51;",
          3 => "SW18;",
          _ => "SW52;"
        };

        SendCommand(cmd, false, false);
      }
      MessageIsPlaying = true;
    }

    public override void StopPlayingMessage()
    {
      SendCommand("RX;", false, false);
      MessageIsPlaying = false;
    }

    public override void RecordVoiceMessage(int msgID)
    {
      if ((msgID >= 1) && (msgID <= 8))
      {
        // Remembers the slot so StopRecordingMessage can name it; IDs outside 1 to 8 are ignored.
        SendCommand("DARM;", false, false);
        recordingMsgID = msgID;
      }
    }

    public override void StopRecordingMessage()
    {
      if (recordingMsgID != 0)
      {
        // For slot 3 this sends "DA0;DAMS3;"; the slot is then reset to 0, so a second stop sends
        // nothing.
        SendCommand("DA0;DAMS" + recordingMsgID + ";", false, false);
        recordingMsgID = 0;
      }
    }
  }

  // ======================================================================================
  //KX2

  public class CAT_ELECRAFT_KX2 : CAT_ELECRAFT
  {
    // Class and base Radio IDs
    public static string RadioID = "Elecraft KX2";
    public static Boolean IsRadioClass = true;

    public CAT_ELECRAFT_KX2(COMPort comPort)
    {
      VFOSwapCmd = "SWT44;";
      SplitOffCommand = "FR0;";
      // IsKX makes RequestVFOAMode and SetDiversityStatus return without sending.
      IsKX = true;
      Initialization(comPort);
    }

    public override bool HasDVK()  { return true; }
    public override bool HasDVKrecording(int msgID) { return ((msgID == 1) || (msgID == 2)); }

    /// <summary>
    /// Only slots 1 and 2 send a key sequence; any other ID still sets MessageIsPlaying.
    /// </summary>
    public override void PlayVoiceMessage(int msgID)
    {
      switch (msgID)
      {
        case 1: SendCommand("SWT11;SWT19;", false, false); break;
        case 2: SendCommand("SWT11;SWT27;", false, false); break;
      }
      MessageIsPlaying = true;
    }

    public override void StopPlayingMessage()
    {
      SendCommand("RX;", false, false);
      MessageIsPlaying = false;
    }

    public override void RecordVoiceMessage(int msgID)
    {
      // Unlike playback, unknown slots return before recordingMsgID is changed.
      switch (msgID)
      {
        case 1: SendCommand("SWH11;SWT19;", false, false); break;  // hold memory 1 to record
        case 2: SendCommand("SWH11;SWT27;", false, false); break; // hold memory 2 to record
        default: return;
      }
      recordingMsgID = msgID;
    }

    public override void StopRecordingMessage()
    {
      // Sent whether or not a recording was started; recordingMsgID becomes 0 either way.
      SendCommand("SWT16;", false, false);
      recordingMsgID = 0;
    }

    public override bool IsSlowSwitcher() { return true; }
  }

  // ======================================================================================
  //KX3

  public class CAT_ELECRAFT_KX3 : CAT_ELECRAFT
  {
    // Class and  Radio IDs
    public static string RadioID = "Elecraft KX3";
    public static Boolean IsRadioClass = true;

    public CAT_ELECRAFT_KX3(COMPort comPort)
    {
      // Differs from the KX2 class only in this swap command.
      VFOSwapCmd = "SWT24;";
      SplitOffCommand = "FR0;";
      IsKX = true;
      Initialization(comPort);
    }

    public override bool HasDVK() { return true; }
    public override bool HasDVKrecording(int msgID) { return ((msgID == 1) || (msgID == 2)); }

    public override void PlayVoiceMessage(int msgID)
    {
      switch (msgID)
      {
        case 1: SendCommand("SWT11;SWT19;", false, false); break;
        case 2: SendCommand("SWT11;SWT27;", false, false); break;
      }
      MessageIsPlaying = true;
    }

    public override void StopPlayingMessage()
    {
      SendCommand("RX;", false, false);
      MessageIsPlaying = false;
    }

    public override void RecordVoiceMessage(int msgID)
    {
      switch (msgID)
      {
        case 1: SendCommand("SWH11;SWT19;", false, false); break;  // hold memory 1 to record
        case 2: SendCommand("SWH11;SWT27;", false, false); break; // hold memory 2 to record
        default: return;
      }
      recordingMsgID = msgID;
    }

    public override void StopRecordingMessage()
    {
      SendCommand("SWT16;", false, false);
      recordingMsgID = 0;
    }

    public override bool IsSlowSwitcher() { return true; }
  }
}
