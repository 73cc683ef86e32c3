/*
 * Runs one CAT polling loop per radio: each pass first sends any queued commands to the radio,
 * then asks the radio for a rotating set of state, and copies the reported frequency, mode, VFO,
 * split, diversity and sub-receiver values into ContestDataProvider. When the sync menu item is
 * checked, it also mirrors frequency and mode changes onto the other radio. Each radio has its own
 * command queue and three ManualResetEvents: CATProcessQueue wakes the loop to drain the queue,
 * CATPollRequestExit asks it to stop, and CATPollExit is set once it has stopped. These arrays are
 * indexed by radioNumber - 1, so only radio numbers 1 and 2 work. A split-frequency dialog and a
 * set of spectrum helpers forward their work to the frequency, split and per-radio spectrum
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;

using DXLog;
using DXLogDAL;
using System.Linq;
using DralaZa;
using System.IO.Ports;

using System.Runtime;
using Microsoft.Win32;
using CWKeyer;
using System.Security.Cryptography;


using Flee.PublicTypes;
using static DXLog.net.ContestData;
using Newtonsoft.Json;
using DralaZa.SpectrumSource;
using SimpleInjector;

namespace DXLog.net
{
public partial class FrmMain : Form
{
    /// <summary>
    /// Used only to broadcast radio information when a radio's intermediate frequency changes while
    /// its VFO A frequency stays the same.
    /// </summary>
    private BroadcastWorker BCWorker;

        /// <summary>
        /// Its Checked state turns on mirroring of one radio's VFO A frequency and mode onto the
        /// other radio during polling.
        /// </summary>
        private ToolStripMenuItem syncRadio12FreqModeToolStripMenuItem;

        /// <summary>
        /// Its Checked state decides whether an intermediate-frequency change is broadcast through
        /// BCWorker.
        /// </summary>
        private ToolStripMenuItem radioInformationToolStripMenuItem;

        /// <summary>
        /// Keyed by form name plus radio number, for example "FrmMMVARI1" or "FrmBandMap2". The
        /// code only tests whether a key is present to learn whether that window is open, and casts
        /// the stored object to the form type.
        /// </summary>
        private Dictionary<string, object> _activeForms;
    #region polling

    /// <summary>
    /// Last MMVARI frequency correction in kHz seen for each radio, at index radioNumber - 1. It is
    /// never allocated here, so it must hold two elements before PollCat runs, or the comparison at
    /// the end of each pass throws and the pass's remaining work is skipped.
    /// </summary>
    private decimal[] MMVariFreqCorection;
    /// <summary>
    /// Internal DVK playback state for radio 1: 0 means idle, 1 means a play command was sent and
    /// the loop waits for the radio to report playing, and 2 means playing was seen and the loop
    /// waits for it to stop. When it stops, DVKPlayingFinished is called and the state returns to
    /// 0.
    /// </summary>
    private int Radio1InternalDVKPlaying = 0;
    /// <summary>
    /// Same three-state DVK playback tracker as above, for radio 2.
    /// </summary>
    private int Radio2InternalDVKPlaying = 0;

    /// <summary>
    /// Read and written only by radio 2's poller in the MMVARI branch. It is set after that poller
    /// pushes radio 2's mode to radio 1. On the next mismatch it sees, the flag is cleared and no
    /// mode is pushed, so the two radios do not keep pushing modes back and forth.
    /// </summary>
    private bool radio1SynchSent;
    /// <summary>
    /// Counterpart of radio1SynchSent, read and written by radio 1's poller after it pushes radio
    /// 1's mode onto radio 2.
    /// </summary>
    private bool radio2SynchSent;

    /// <summary>
    /// One FIFO command queue per radio. The poller reads Count without locking, but it dequeues
    /// while holding the queue object's lock, so any writer that locks the same object is
    /// serialized with the dequeue.
    /// </summary>
    private Queue<RadioCommand>[] CATQueue = new Queue<RadioCommand>[] { new Queue<RadioCommand>(), new Queue<RadioCommand>() };
    /// <summary>
    /// When set, the poller drains that radio's queue at the start of its next pass. Because the
    /// end-of-pass wait also listens to it, setting it cuts the wait short so commands are handled
    /// at once. The array starts with null entries, which must be filled before PollCat runs.
    /// </summary>
    private ManualResetEvent[] CATProcessQueue = new ManualResetEvent[2];
    /// <summary>
    /// Setting this entry ends the matching poll loop after its current wait. PollCat resets it
    /// both on entry and when it exits.
    /// </summary>
    private ManualResetEvent[] CATPollRequestExit = new ManualResetEvent[2];
    /// <summary>
    /// Set by PollCat as its very last step, so a caller can wait on it to know the loop has fully
    /// finished.
    /// </summary>
    private ManualResetEvent[] CATPollExit = new ManualResetEvent[2];

    /// <summary>
    /// Loops until CATPollRequestExit is set. Each pass drains queued commands, issues status
    /// requests unless the radio is transmitting, copies the radio's readings into
    /// ContestDataProvider, and then waits up to a third of the radio's poll period. Exceptions
    /// within a pass are caught, so a failing pass only skips the rest of that pass.
    /// </summary>
    private void PollCat(int radioNumber)
    {
        // Fetched again on every pass. Its value after a pass also picks the wait timeout: 1000 ms
        // when no radio object exists, otherwise PollPeriod/3.
        CATCommon CATRadio = null;

        // for radio setting
        double frequency = -1;
        // After a FREQ command, the requested frequency is stored here with a counter of 3. During
        // the next three polled changes, readings that differ from the request are ignored. For
        // example, with offset 0 and a request of 14025: a reading of 14000 is skipped and the
        // counter drops to 2; a later reading of 14025 is accepted and the counter is cleared.
        int frequencySameCounter = 0;
        // Filled by FREQ commands for any VFO other than "A". Consulted only when radioNumber is
        // 2.
        double frequency2 = -1;
        int frequency2SameCounter = 0;


        // Clears both events at start so signals left from an earlier run neither end this loop at
        // once nor trigger an empty drain.
        CATPollRequestExit[radioNumber - 1].Reset();
        CATProcessQueue[radioNumber - 1].Reset();
        // Chooses which of three request groups is sent on a pass. It only advances on passes
        // where polling is allowed, so a transmit period pauses the rotation rather than skipping
        // groups.
        int index = 0;
        while (true /* exit signal will be hendled on the end*/)
        {
            // Skips all radio work while either provider is null. In SO2V, radio 2's loop also
            // does nothing except wait and check for exit, because radio 1 is the only radio
            // polled.
            if (COMMainProvider != null && ContestDataProvider != null && (ContestDataProvider.OPTechnique != Technique.SO2V || (ContestDataProvider.OPTechnique == Technique.SO2V && radioNumber == 1))) //poll just one radio for single radio ops in SO2V
            {

                #region CAT polling

                try
                {
                    // Reading the radio object on every pass means a radio object that is replaced
                    // or removed on COMMainProvider is picked up on the next pass.
                    CATRadio = radioNumber == 1 ? COMMainProvider._radio1Object : COMMainProvider._radio2Object;
                    // WaitOne(0) only tests the event and never blocks, so polling goes on whether
                    // or not commands are pending.
                    if (CATProcessQueue[radioNumber - 1].WaitOne(0)) //polling can be interrupted
                    {
                        while (CATQueue[radioNumber - 1].Count > 0)
                        {
                            RadioCommand cmd;
                            // get command from queue preserving insert time
                            lock (CATQueue[radioNumber - 1])
                            {
                                cmd = CATQueue[radioNumber - 1].Dequeue();
                            }
                            // Each command has its own try block. A command that throws, for
                            // example because a parameter does not cast to the expected type, is
                            // dropped silently and the remaining commands still run.
                            try
                            {
                                if (CATRadio != null)
                                {
                                    // Command types not listed here are dequeued and ignored. All
                                    // commands are discarded without effect while CATRadio is
                                    // null.
                                    switch (cmd.CommandType)
                                    {
                                        case "FREQ":
                                            string vfo = (string)cmd.Parameters[0];
                                            double newFreq = (double)cmd.Parameters[1];
                                            // The band comes from the requested frequency before
                                            // the transverter offset is taken off, and the radio
                                            // is then tuned to the frequency minus the offset.
                                            // With a request of 1000 and an offset of 900, the
                                            // band is looked up for 1000 and SetVFOFrequency
                                            // receives 100.
                                            string band = ContestDataProvider.activeContest.GetBandFromFreq((decimal)newFreq);
                                            CATRadio.SetBand(band);
                                            newFreq = newFreq - CATRadio.TransverterOffset;
                                            CATRadio.SetVFOFrequency(vfo, newFreq);
                                            // Requests both VFO frequencies again so the following
                                            // readings show the new setting.
                                            CATRadio.RequestVFOAFrequency();
                                            CATRadio.RequestVFOBFrequency();
                                            // store freq to ingore altered radio values
                                            if (vfo == "A")
                                            {
                                                frequency = newFreq;
                                                frequencySameCounter = 3;
                                            }
                                            else
                                            {
                                                frequency2 = newFreq;
                                                frequency2SameCounter = 3;
                                            }
                                            break;
                                        case "MODE":
                                            CATRadio.SetVFOMode((string)cmd.Parameters[0], (string)cmd.Parameters[1]);
                                            CATRadio.RequestVFOAMode();
                                            CATRadio.RequestVFOBMode();
                                            break;
                                        case "VFO":
                                            CATRadio.SelectVFO((string)cmd.Parameters[0]);
                                            break;
                                        case "VFOFOCUS":
                                            CATRadio.SetSubVfoFocus((string)cmd.Parameters[0] == "B");
                                            break;
                                        case "SPLIT":
                                            CATRadio.SetSplitMode((bool)cmd.Parameters[0]);
                                            break;
                                        // Acts only on radio 1. The sub receiver is on if either
                                        // flag is true, while sub-VFO focus and split both follow
                                        // the first flag.
                                        case "SPLITSO2V":
                                            if (radioNumber == 1)
                                            {
                                                CATRadio.SetSubRxStatus((bool)cmd.Parameters[0] || (bool)cmd.Parameters[1]);
                                                CATRadio.SetSubVfoFocus((bool)cmd.Parameters[0]);
                                                CATRadio.SetSplitMode((bool)cmd.Parameters[0]);
                                            }
                                            break;
                                        case "SUBRX":
                                            CATRadio.SetSubRxStatus((bool)cmd.Parameters[0]);
                                            break;
                                        case "DIVERSITY":
                                            // Diversity commands are ignored for radios that
                                            // report no diversity. Otherwise the sub receiver is
                                            // on if either flag is true.
                                            if (CATRadio.HasDiversity())
                                            {
                                                CATRadio.SetDiversityStatus((bool)cmd.Parameters[0]);
                                                CATRadio.SetSubRxStatus((bool)cmd.Parameters[0] || (bool)cmd.Parameters[1]);
                                            }
                                            break;
                                        case "CLR":
                                            CATRadio.ClearRit();
                                            break;
                                        case "RIT":
                                            CATRadio.SetRit((int)cmd.Parameters[0]);
                                            break;
                                        case "RITSTATUS":
                                            CATRadio.SetRitStatus((bool)cmd.Parameters[0]);
                                            break;
                                        case "DVKP":
                                            CATRadio.PlayVoiceMessage((int)cmd.Parameters[0]);
                                            // Moves this radio's DVK state to 1, so every later
                                            // pass requests player status until playback is seen
                                            // to finish.
                                            if (radioNumber == 1) Radio1InternalDVKPlaying = 1; else Radio2InternalDVKPlaying = 1;
                                            break;
                                        case "DVKS":
                                            CATRadio.StopPlayingMessage();
                                            break;
                                        case "DVKR":
                                            CATRadio.RecordVoiceMessage((int)cmd.Parameters[0]);
                                            break;
                                        case "DVRS":
                                            CATRadio.StopRecordingMessage();
                                            break;
                                        case "FLEXDAX":
                                            CATRadio.SetFlexDAX((bool)cmd.Parameters[0]);
                                            break;
                                    }
                                }
                            }
                            catch { }
                        }
                        // Reset only after the queue is empty, so the next drain waits for a new
                        // signal.
                        CATProcessQueue[radioNumber - 1].Reset();
                    }

                    if (CATRadio != null)
                    {
                        // in case of TX don't poll
                        bool txStatus = true;
                        // radio TXStatus can be manipulated during COMM procedure under MainProvider._RadioX lock, that's the reason why using COMMainProvider at the beginning testing is not valid
                        // in case of radio.TXDontPoll value COMMainPorvider is valid
                        if (CATRadio.TXDontPoll)
                        {
                            // In SO2V, polling is held while either radio entry reports
                            // transmitting. Otherwise only this radio's own TX status counts.
                            // Radios without TXDontPoll are polled even while transmitting.
                            if (ContestDataProvider.OPTechnique == Technique.SO2V)
                                txStatus = !ContestDataProvider.Radios[1].TXStatus && !ContestDataProvider.Radios[2].TXStatus;
                            else
                                txStatus = !ContestDataProvider.Radios[radioNumber].TXStatus;
                        }

                        // The DVK player status is requested on every pass while playback is being
                        // tracked, even during transmit, so the end of the message is noticed.
                        if (radioNumber == 1 && Radio1InternalDVKPlaying > 0) CATRadio.RequestDVKPlayerStatus();
                        if (radioNumber == 2 && Radio2InternalDVKPlaying > 0) CATRadio.RequestDVKPlayerStatus();

                        // Keeps index in the range 0 to 2 before the switch.
                        if (index > 2) index = 0;
                        if (txStatus)
                        {
                            // Each pass sends only one group of requests, so any one value is
                            // refreshed every third allowed pass. With a PollPeriod of 300 and no
                            // early wakeups, each wait is 100 ms and a full cycle takes about 300
                            // ms plus processing time.
                            switch (index)
                            {
                                case 0:
                                    CATRadio.RequestVFOAFrequency();
                                    CATRadio.RequestVFOAMode();
                                    index++;
                                    break;
                                case 1:
                                    // Radios without VFO B request VFO A again in this slot
                                    // instead.
                                    if (CATRadio.IsVFOBSupported())
                                    {
                                        CATRadio.RequestVFOBFrequency();
                                        CATRadio.RequestVFOBMode();
                                    }
                                    else
                                    {
                                        CATRadio.RequestVFOAFrequency();
                                        CATRadio.RequestVFOAMode();

                                    }
                                    index++;
                                    break;
                                case 2:
                                    CATRadio.RequestVFOSelection();
                                    CATRadio.RequestSplitStatus();
                                    CATRadio.RequestRitStatus();
                                    index++;
                                    break;
                            }
                        }

                        // set DVK Radio internat status
                        if (CATRadio.InternalDVK)
                        {
                            switch (radioNumber)
                            {
                                case 1:
                                    switch (Radio1InternalDVKPlaying)
                                    {
                                        case 1:
                                            if (CATRadio.MessageIsPlaying) Radio1InternalDVKPlaying = 2;
                                            break;
                                        case 2:
                                            if (!CATRadio.MessageIsPlaying)
                                            {
                                                Radio1InternalDVKPlaying = 0;
                                                DVKPlayingFinished();
                                            }
                                            break;
                                    }
                                    break;
                                case 2:
                                    switch (Radio2InternalDVKPlaying)
                                    {
                                        case 1:
                                            if (CATRadio.MessageIsPlaying) Radio2InternalDVKPlaying = 2;
                                            break;
                                        case 2:
                                            if (!CATRadio.MessageIsPlaying)
                                            {
                                                Radio2InternalDVKPlaying = 0;
                                                DVKPlayingFinished();
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }

                        // radio information broadcast
                        bool broadcastData = CATRadio.IntermediateFrequency != ContestDataProvider.Radios[radioNumber].IntermediateFreq;
                        ContestDataProvider.Radios[radioNumber].IntermediateFreq = CATRadio.IntermediateFrequency;

                        // The frequency shown to the log is the radio's VFO A reading plus the
                        // transverter offset, the reverse of the subtraction done when setting a
                        // frequency.
                        double freq = CATRadio.VFOAFrequency + CATRadio.TransverterOffset;
                        ContestDataProvider.Radios[radioNumber].FreqTime[0] = CATRadio.VFOAFrequencyTime;

                        if (freq != 0) // sometimes can be 0 in QRPLabs
                        {
                            // A change of VFO A frequency takes precedence: on such a pass the
                            // intermediate-frequency broadcast is skipped even if broadcastData is
                            // true.
                            if ((radioNumber == 1 ? ContestDataProvider.Radio1_FreqA : ContestDataProvider.Radio2_FreqA) != freq)
                            {
                                switch (radioNumber)
                                {
                                    case 1:
                                        // ignore changes caused by command being set
                                        if (frequencySameCounter > 0)
                                        {
                                            frequencySameCounter--;
                                            if (frequency != freq) break;
                                            frequencySameCounter = 0;
                                        }

                                        ContestDataProvider.Radio1_FreqA = freq;
                                        // Pushes the new frequency to radio 2's VFO A only when
                                        // sync is checked and radio 2 does not already hold it.
                                        // This stops radio 2's own poll from sending the same
                                        // value back.
                                        if (ContestDataProvider.Radio2_FreqA != freq && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            SetCATFrequency(2, "A", freq);
                                        }
                                        break;
                                    case 2:
                                        // ignore changes caused by command being set
                                        if (frequency2SameCounter > 0)
                                        {
                                            frequency2SameCounter--;
                                            if (frequency2 != freq) break;
                                            frequency2SameCounter = 0;
                                        }

                                        ContestDataProvider.Radio2_FreqA = freq;
                                        if (ContestDataProvider.Radio1_FreqA != freq && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            SetCATFrequency(1, "A", freq);
                                        }
                                        break;
                                }
                            }
                            else // test if intermediateFrequency was altered and broadcast
                            {
                                if (broadcastData && radioInformationToolStripMenuItem.Checked)
                                {
                                    BCWorker.Handle_RadioInformation(radioNumber, true);
                                }
                            }
                        }

                        // When an MMVARI window is open for this radio, ModeA is taken from that
                        // window whenever the contest allows its mode. The radio's own reported
                        // mode is kept separately in CATModeA.
                        if (_activeForms.Keys.Contains("FrmMMVARI" + radioNumber.ToString()))
                        {
                            FrmMMVARI f = (FrmMMVARI)_activeForms["FrmMMVARI" + radioNumber.ToString()];
                            string mode = f.GetActiveMode();
                            if (ContestDataProvider.activeContest.cdata.Modes.Contains(mode))
                                switch (radioNumber)
                                {
                                    case 1:
                                        ContestDataProvider.Radio1_ModeA = f.GetActiveMode();
                                        break;
                                    case 2:
                                        ContestDataProvider.Radio2_ModeA = f.GetActiveMode();
                                        break;
                                }

                            // An empty VFOAMode reading is ignored. Trace for radio 1 changing to
                            // X while radio 2 holds Y: radio2SynchSent is false, so radio 2 is set
                            // to X and the flag becomes true. The next mismatch this poller sees
                            // only clears the flag, and a match also clears it.
                            if (CATRadio.VFOAMode != string.Empty && (radioNumber == 1 ? ContestDataProvider.Radio1_CATModeA : ContestDataProvider.Radio2_CATModeA) != CATRadio.VFOAMode)
                            {
                                switch (radioNumber)
                                {
                                    case 1:
                                        ContestDataProvider.Radio1_CATModeA = CATRadio.VFOAMode;
                                        if (ContestDataProvider.Radio2_CATModeA != CATRadio.VFOAMode && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            if (radio2SynchSent)
                                            {
                                                // remote change from radio (we know, that's why we are testing the change with the other command)
                                                radio2SynchSent = false;
                                            }
                                            else
                                            {
                                                // local change (other radio will be synchronized)
                                                SetCATMode(2, "A", CATRadio.VFOAMode, ContestDataProvider.IsDigiMode(CATRadio.VFOAMode), false);
                                                ContestDataProvider.Radio2_ModeA = CATRadio.VFOAMode;
                                                if (COMMainProvider._radio2Object != null)
                                                    COMMainProvider._radio2Object.VFOAMode = CATRadio.VFOAMode;
                                                radio2SynchSent = true; // create delay (other application can work with the other radio) and blocking next synchrinization call
                                            }
                                        }
                                        else
                                        {
                                            radio2SynchSent = false;
                                        }
                                        break;
                                    case 2:
                                        ContestDataProvider.Radio2_CATModeA = CATRadio.VFOAMode;
                                        if (ContestDataProvider.Radio1_CATModeA != CATRadio.VFOAMode && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            if (radio1SynchSent)
                                            {
                                                // remote change from radio (we know, that's why we are testing the change with the other command)
                                                radio1SynchSent = false;
                                            }
                                            else
                                            {
                                                // local change (other radio will be synchronized)
                                                SetCATMode(1, "A", CATRadio.VFOAMode, ContestDataProvider.IsDigiMode(CATRadio.VFOAMode), false);
                                                ContestDataProvider.Radio1_ModeA = CATRadio.VFOAMode;
                                                if (COMMainProvider._radio1Object != null)
                                                    COMMainProvider._radio1Object.VFOAMode = CATRadio.VFOAMode;
                                                radio1SynchSent = true; // create delay (other application can work with the other radio) and blocking next synchrinization call
                                            }
                                        }
                                        else
                                        {
                                            radio1SynchSent = false;
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // in the case of MMVARI CATModeA == ModeA

                            // test null VFOAMode (Kenwood CAT doesn't respond fro transmitting in active VFO)
                            // DigiModes not supported for split, they are disallowed in ContestDataProvider == using CATMode for split
                            // NonDigiModes are forced for split
                            if (CATRadio.VFOAMode != string.Empty && (radioNumber == 1 ? ContestDataProvider.Radio1_ModeA : ContestDataProvider.Radio2_ModeA) != CATRadio.VFOAMode &&
                                !ContestDataProvider.IsDigiMode(radioNumber == 1 ? ContestDataProvider.Radio1_ModeA : ContestDataProvider.Radio2_ModeA))
                            {
                                switch (radioNumber)
                                {
                                    case 1:
                                        ContestDataProvider.Radio1_ModeA = CATRadio.VFOAMode;
                                        // Mirrors the mode to radio 2 and also writes it straight
                                        // into radio 2's object. Radio 2's poller then compares
                                        // against the same value and does not send it back.
                                        if (ContestDataProvider.Radio2_ModeA != CATRadio.VFOAMode && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            SetCATMode(2, "A", CATRadio.VFOAMode, ContestDataProvider.IsDigiMode(CATRadio.VFOAMode), false);
                                            ContestDataProvider.Radio2_ModeA = CATRadio.VFOAMode;
                                            if (COMMainProvider._radio2Object != null)
                                                COMMainProvider._radio2Object.VFOAMode = CATRadio.VFOAMode;
                                        }
                                        break;
                                    case 2:
                                        ContestDataProvider.Radio2_ModeA = CATRadio.VFOAMode;
                                        if (ContestDataProvider.Radio1_ModeA != CATRadio.VFOAMode && syncRadio12FreqModeToolStripMenuItem.Checked)
                                        {
                                            SetCATMode(1, "A", CATRadio.VFOAMode, ContestDataProvider.IsDigiMode(CATRadio.VFOAMode), false);
                                            ContestDataProvider.Radio1_ModeA = CATRadio.VFOAMode;
                                            if (COMMainProvider._radio1Object != null)
                                                COMMainProvider._radio1Object.VFOAMode = CATRadio.VFOAMode;
                                        }
                                        break;
                                }
                            }
                        }

                        // VFO B readings, and the VFO B modes, are handled only for radios that
                        // support VFO B.
                        if (CATRadio.IsVFOBSupported())
                        {
                            freq = CATRadio.VFOBFrequency + CATRadio.TransverterOffset;
                            ContestDataProvider.Radios[radioNumber].FreqTime[1] = CATRadio.VFOBFrequencyTime;
                            // test null frequancy (occured at least using auto-split in Kenwood devices)
                            if (freq != 0 && (radioNumber == 1 ? ContestDataProvider.Radio1_FreqB : ContestDataProvider.Radio2_FreqB) != freq)
                            {
                                switch (radioNumber)
                                {
                                    case 1:
                                        ContestDataProvider.Radio1_FreqB = freq;
                                        break;
                                    case 2:
                                        ContestDataProvider.Radio2_FreqB = freq;
                                        break;
                                }
                            }

                            // Selects which radio's MMVARI window decides the VFO B mode.
                            int noteRadioNumber = ContestDataProvider.OPTechnique == Technique.SO2V ? 2 : radioNumber; //B radio controlled by second radio
                            if (_activeForms.Keys.Contains("FrmMMVARI" + noteRadioNumber.ToString()))
                            {
                                // In SO2V, VFO B's digital mode is read from radio 2's MMVARI
                                // window, and the check above tests that same window.
                                FrmMMVARI f = (FrmMMVARI)_activeForms["FrmMMVARI" + noteRadioNumber.ToString()]; // CAT must not change ModeB in SO2V
                                string mode = f.GetActiveMode();
                                // The window's mode is written to ModeB only if the active contest
                                // lists it. The CAT-reported B mode below goes into CATModeB
                                // instead.
                                if (ContestDataProvider.activeContest.cdata.Modes.Contains(mode))
                                    switch (radioNumber)
                                    {
                                        case 1:
                                            ContestDataProvider.Radio1_ModeB = f.GetActiveMode();
                                            break;
                                        case 2:
                                            ContestDataProvider.Radio2_ModeB = f.GetActiveMode();
                                            break;
                                    }

                                if (CATRadio.VFOAMode != string.Empty && (radioNumber == 1 ? ContestDataProvider.Radio1_CATModeB : ContestDataProvider.Radio2_CATModeB) != CATRadio.VFOBMode)
                                {
                                    switch (radioNumber)
                                    {
                                        case 1:
                                            ContestDataProvider.Radio1_CATModeB = CATRadio.VFOBMode;
                                            break;
                                        case 2:
                                            ContestDataProvider.Radio2_CATModeB = CATRadio.VFOBMode;
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Without MMVARI, the stored B mode follows any non-empty reading
                                // that differs from it. Unlike VFO A, there is no check for
                                // digital modes here.
                                if (CATRadio.VFOBMode != string.Empty && (radioNumber == 1 ? ContestDataProvider.Radio1_ModeB : ContestDataProvider.Radio2_ModeB) != CATRadio.VFOBMode)
                                {
                                    switch (radioNumber)
                                    {
                                        case 1:
                                            ContestDataProvider.Radio1_ModeB = CATRadio.VFOBMode;
                                            break;
                                        case 2:
                                            ContestDataProvider.Radio2_ModeB = CATRadio.VFOBMode;
                                            break;
                                    }
                                }
                            }
                        }


                        // The active VFO and sub-receiver status are copied on every pass, while
                        // split and diversity below are assigned only when they differ, so their
                        // setters run only on a real change.
                        switch (radioNumber)
                        {
                            case 1:
                                ContestDataProvider.Radio1_ActiveVFO = CATRadio.ActiveVFO;
                                break;
                            case 2:
                                ContestDataProvider.Radio2_ActiveVFO = CATRadio.ActiveVFO;
                                break;
                        }
                        ContestDataProvider.Radios[radioNumber].Subreceiver = CATRadio.SubRxStatus;

                        if ((radioNumber == 1 ? ContestDataProvider.Radio1_Split : ContestDataProvider.Radio2_Split) != CATRadio.IsSplitMode)
                        {
                            switch (radioNumber)
                            {
                                case 1:
                                    ContestDataProvider.Radio1_Split = CATRadio.IsSplitMode;
                                    break;
                                case 2:
                                    ContestDataProvider.Radio2_Split = CATRadio.IsSplitMode;
                                    break;
                            }
                        }

                        if ((radioNumber == 1 ? ContestDataProvider.Radio1_Diversity : ContestDataProvider.Radio2_Diversity) != CATRadio.DiversityStatus)
                        {
                            switch (radioNumber)
                            {
                                case 1:
                                    ContestDataProvider.Radio1_Diversity = CATRadio.DiversityStatus;
                                    break;
                                case 2:
                                    ContestDataProvider.Radio2_Diversity = CATRadio.DiversityStatus;
                                    break;
                            }
                        }
                    }

                    // test change in MMVARI frequency calculation and refresh the main frequencie
                    if (GetMMVariFreqCorrection_kHz(radioNumber) != MMVariFreqCorection[radioNumber - 1])
                    {
                        MMVariFreqCorection[radioNumber - 1] = GetMMVariFreqCorrection_kHz(radioNumber);
                        switch (radioNumber)
                        {
                            case 1:
                                switch (ContestDataProvider.Radio1_ActiveVFO)
                                {
                                    case "A":
                                        ContestDataProvider.Radio1_FreqA = ContestDataProvider.Radio1_FreqA;
                                        break;
                                    case "B":
                                        ContestDataProvider.Radio1_FreqB = ContestDataProvider.Radio1_FreqB;
                                        break;
                                }
                                break;
                            case 2:
                                switch (ContestDataProvider.Radio2_ActiveVFO)
                                {
                                    case "A":
                                        ContestDataProvider.Radio2_FreqA = ContestDataProvider.Radio2_FreqA;
                                        break;
                                    case "B":
                                        ContestDataProvider.Radio2_FreqB = ContestDataProvider.Radio2_FreqB;
                                        break;
                                }
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    string x = e.Message;
                }

                #endregion
            }

            // this is itreation stop signal, also ensures iteration period and postpones radio polling
            WaitHandle.WaitAny(new WaitHandle[] { CATPollRequestExit[radioNumber - 1], CATProcessQueue[radioNumber - 1] }, CATRadio == null ? 1000 : CATRadio.PollPeriod/3);

            // Exit is checked only after the wait, so a pass already in progress always completes
            // first.
            if (CATPollRequestExit[radioNumber - 1].WaitOne(0))
            {
                // request for exit
                CATPollRequestExit[radioNumber - 1].Reset();
                break;
            }

            // An optional hook run before each following pass. Any exception it throws is ignored
            // so that polling continues.
            if (BeforeRadioPolling != null)
            {
                try
                {
                    BeforeRadioPolling(radioNumber);
                }
                catch { }
            }
        }

        // signal the end
        CATPollExit[radioNumber - 1].Set();
    }

    /// <summary>
    /// Shows the split-frequency dialog for the focused radio. A selected frequency of zero turns
    /// split off and clears the stored split flag. Any other value is sent to the VFO that is not
    /// active, and only then is split turned on.
    /// </summary>
    private void SplitMode()
    {
        FrmSplitFrequency ftf = new FrmSplitFrequency(this);
        if (ftf.ShowDialog() == DialogResult.OK)
        {
            int radio = ContestDataProvider.FocusedRadio;
            if (ftf.SelectedFrequency == 0) // Kenwood CAT is not able to set frequency 0
            {
                SetCATSplitMode(radio, false);
                // Any focused radio number other than 1 is treated as radio 2 when clearing the
                // stored split flag.
                if (radio == 1)
                {
                    ContestDataProvider.Radio1_Split = false;
                }
                else
                {
                    ContestDataProvider.Radio2_Split = false;
                }
            }
            else
            {
                switch (radio)
                {
                    // setting the split frequency
                    case 1:
                        // For example, if radio 1's active VFO is "A", the split frequency goes to
                        // VFO "B". Any active VFO value other than "A" sends it to "A".
                        SetCATFrequency(1, ContestDataProvider.Radio1_ActiveVFO == "A" ? "B" : "A", (double)ftf.SelectedFrequency);
                        break;
                    case 2:
                        SetCATFrequency(2, ContestDataProvider.Radio2_ActiveVFO == "A" ? "B" : "A", (double)ftf.SelectedFrequency);
                        break;
                }
                SetCATSplitMode(radio, true);
            }
        }
    }
    #endregion

    #region SpectrumSourceManager
        /// <summary>
        /// Starts streaming FFT data to fftCallback only when the provider exists, a spectrum
        /// source exists for the radio, and that radio's band map window is still open. In any
        /// other case it returns without doing anything.
        /// </summary>
        public void StartSpectrum(int radioNumber, DralaZa.SpectrumSource.FFTByteSamplesAvailableDelegate fftCallback)
    {
        if (COMMainProvider != null)
        {
            DralaZa.SpectrumSource.ISpectrumSource spectrum = (radioNumber == 1 ? COMMainProvider._spectrum1Object : COMMainProvider._spectrum2Object);
            if (!_activeForms.Keys.Contains(string.Format("FrmBandMap{0}", radioNumber)) || spectrum == null)
            {
                // FrmBandMap was closed during activation phase or no spectrum available
                return;
            }
            spectrum.Start(fftCallback);
        }
    }
        /// <summary>
        /// Unlike StartSpectrum, it does not check whether the band map window is open, so a
        /// spectrum source can be stopped after its window has closed.
        /// </summary>
        public void StopSpectrum(int radioNumber)
        {
            if (COMMainProvider == null) { return; }

            DralaZa.SpectrumSource.ISpectrumSource spectrum = (radioNumber == 1 ? COMMainProvider._spectrum1Object : COMMainProvider._spectrum2Object);
            if (spectrum == null) { return; }

            spectrum.Stop();
        }

        /// <summary>
        /// Passes the band-map request to the radio's spectrum source and does nothing when there
        /// is no provider or source. For a source that listens on the IF, the VFO frequency is
        /// moved by the MMVARI correction converted from kHz to Hz.
        /// </summary>
        public void SpectrumRequest(int radioNumber, int low_Hz, int hi_Hz, int vfo_Hz, int if_Hz, int bins)
        {
            if (COMMainProvider != null)
            {
                DralaZa.SpectrumSource.ISpectrumSource spectrum = (radioNumber == 1 ? COMMainProvider._spectrum1Object : COMMainProvider._spectrum2Object);
                if (spectrum != null)
                {
                    if (spectrum.ListensIF)
                        // transforms VFO to IF if MMVARI is listening
                        vfo_Hz = (int)(vfo_Hz - (GetMMVariFreqCorrection_kHz(radioNumber) * 1000M));

                    spectrum.SpectrumRequest(low_Hz, hi_Hz, vfo_Hz, if_Hz, bins);
                }
            }
        }

        /// <summary>
        /// Returns the spectrum source's device name, or "***" when there is no provider or no
        /// source for that radio.
        /// </summary>
        public string GetSpectrumDeviceName(int radioNumber)
        {
            if (COMMainProvider != null)
            {
                DralaZa.SpectrumSource.ISpectrumSource spectrum = (radioNumber == 1 ? COMMainProvider._spectrum1Object : COMMainProvider._spectrum2Object);
                if (spectrum != null)
                {
                    return spectrum.DeviceName;
                }
            }
            return "***";
        }
    #endregion
}
}
