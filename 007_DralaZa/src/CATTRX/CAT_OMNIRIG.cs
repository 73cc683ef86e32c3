/*
 * Controls a radio through the OmniRig COM server instead of a serial port. Initialization
 * attaches to a running OmniRigX object, or creates one. Every later call reads or writes
 * properties of Rig1 or Rig2, chosen by the port's RadioNumber. Request methods copy a rig
 * property into the shared CATCommon state, such as VFOAFrequency, VFOAMode, ActiveVFO,
 * IsSplitMode or RitStatus. Set methods write values to the rig, converting between the kHz used
 * here and the Hz used by OmniRig. The rig calls first test the COM object for null, so before a
 * successful Initialization they do nothing, and CloseComObjects releases the COM reference.
 */
using System;
using System.Runtime.InteropServices;
using OmniRig;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DralaZa.CATTRX
{
    public class CAT_OMNIRIG : CATCommon
    {
        public static string RadioID = "OmniRig";
        public static bool IsRadioClass = true;

        /// <summary>
        /// Shared by all rig methods; its Rig1 and Rig2 properties stand for the two radios OmniRig
        /// can drive, and RadioNumber 1 or 2 picks between them.
        /// </summary>
        OmniRig.IOmniRigX omniRigObject;

        /// <summary>
        /// Supplies the bind context that IMoniker.GetDisplayName needs in PrintRot.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern void CreateBindCtx(int reserved, out IBindCtx ppbc);

        // GetRunningObjectTable returns zero (0) upon success, or an error
        // code upon failure.
        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(int reserved,out IRunningObjectTable prot);

        /// <summary>
        /// Writes the display name of every object registered in the COM Running Object Table to
        /// the console, which can show whether a server is present for GetActiveObject to find.
        /// </summary>
        public static void PrintRot()
        {
            IRunningObjectTable rot;
            // A nonzero return means the table could not be obtained, and nothing is printed.
            if (GetRunningObjectTable(0, out rot) == 0)
            {
                IEnumMoniker monikers;
                rot.EnumRunning(out monikers);
                // Passing IntPtr.Zero tells Next not to report a fetched count; the loop instead
                // relies on the return value, which is zero only while a moniker was delivered.
                IntPtr fetched = IntPtr.Zero;
                IMoniker[] moniker = new IMoniker[1];
                while (monikers.Next(1, moniker, fetched) == 0)
                {
                    IBindCtx bindCtx;
                    // Now that there is an IBindCtx to pass,   
                    // we can retrieve the display name.   
                    CreateBindCtx(0, out bindCtx);
                    string displayName;
                    moniker[0].GetDisplayName(bindCtx, null, out displayName);
                    Console.WriteLine("Display Name: {0}", displayName);
                }
            }
        }

        /// <summary>
        /// Leaves the object unconnected; Initialization must be called before any rig method has
        /// an effect.
        /// </summary>
        public CAT_OMNIRIG()
        {

        }

        /// <summary>
        /// With a null port the object is built but not connected, and the rig methods return early
        /// until Initialization runs.
        /// </summary>
        public CAT_OMNIRIG(COMPort comPort)
        {
            IsDummyPort = true; // OmniRig never requires com port access

            if (comPort != null)
                Initialization(comPort);
        }

        /// <summary>
        /// The port is kept only for its RadioNumber. The first attempt looks up a running server
        /// by the OmniRig.OmniRigX ProgID.
        /// </summary>
        public void Initialization(COMPort comPort)
        {
            _comPort = comPort;

            try
            {
                omniRigObject = (OmniRig.IOmniRigX)Marshal.GetActiveObject("OmniRig.OmniRigX");
            }
            catch (Exception)
            {
                // A new server instance is created whenever attaching to a running one fails. If
                // that fails too, omniRigObject stays null and every method returns early.
                try
                {
                    // Fallback path: resolves the server class by CLSID and starts a new instance.
                    Type omniRig = Marshal.GetTypeFromCLSID(new Guid("0839E8C6-ED30-4950-8087-966F970F0CAE"));
                    object omniRigInstance = Activator.CreateInstance(omniRig);
                    omniRigObject = (OmniRigX)omniRigInstance;
                }
                catch (Exception) { }
                // Runs after the fallback path whether or not creation succeeded, pausing the
                // calling thread for half a second.
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Any exception from the release, such as when no object was ever obtained, is swallowed.
        /// </summary>
        public override void CloseComObjects()
        { 
            try
            {
              Marshal.ReleaseComObject(omniRigObject);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts OmniRig's Hz reading to kHz, e.g. FreqA 7030000 gives 7030.0. Rigs whose
        /// ReadableParams lack the PM_FREQA flag are read through the generic Freq property. A
        /// RadioNumber other than 1 or 2, or a missing rig object, leaves VFOAFrequency unchanged.
        /// </summary>
        public override void RequestVFOAFrequency()
        {
            if (omniRigObject == null) return;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
            {
                if ((omniRigObject.Rig1.ReadableParams & (int)RigParamX.PM_FREQA) == (int)RigParamX.PM_FREQA)
                    VFOAFrequency = omniRigObject.Rig1.FreqA / 1000.0;
                else
                    VFOAFrequency = omniRigObject.Rig1.Freq / 1000.0;
            }
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
            {
                if ((omniRigObject.Rig2.ReadableParams & (int)RigParamX.PM_FREQA) == (int)RigParamX.PM_FREQA)
                    VFOAFrequency = omniRigObject.Rig2.FreqA / 1000.0;
                else
                    VFOAFrequency = omniRigObject.Rig2.Freq / 1000.0;
            }
        }

        /// <summary>
        /// Reads FreqB without consulting ReadableParams and scales it to kHz the same way; other
        /// RadioNumber values change nothing.
        /// </summary>
        public override void RequestVFOBFrequency()
        {
            if (omniRigObject == null) return;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
                VFOBFrequency = omniRigObject.Rig1.FreqB / 1000.0;
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
                VFOBFrequency = omniRigObject.Rig2.FreqB / 1000.0;
        }

        public override void RequestVFOAMode()
        {
            if (omniRigObject == null) return;

            // PM_CW_L is only a starting value; with a RadioNumber other than 1 or 2 it is mapped
            // to "CWR" and stored.
            OmniRig.RigParamX currentMode = OmniRig.RigParamX.PM_CW_L;

            // A missing rig object returns before any mode is stored.
            switch (_comPort.RadioNumber)
            {
                case 1:
                    if (omniRigObject.Rig1 == null) return;
                    currentMode = omniRigObject.Rig1.Mode;
                    break;
                case 2:
                    if (omniRigObject.Rig2 == null) return;
                    currentMode = omniRigObject.Rig2.Mode;
                    break;
            }

            // OmniRig's upper-sideband CW is reported as "CW" and lower-sideband CW as "CWR".
            // Unknown modes give an empty string and leave the stored mode as it is.
            string mode = currentMode switch
            {
                RigParamX.PM_CW_U => "CW",
                RigParamX.PM_CW_L => "CWR",
                RigParamX.PM_SSB_L => "LSB",
                RigParamX.PM_SSB_U => "USB",
                RigParamX.PM_AM => "AM",
                RigParamX.PM_FM => "FM",
                _ => "",
            };

            if (mode != "")
                VFOAMode = mode;
        }

        /// <summary>
        /// Reads the same single Mode property as RequestVFOAMode, so both VFOs report the rig's
        /// current mode. Only VFOBMode is written here, with the same mapping and the same starting
        /// value.
        /// </summary>
        public override void RequestVFOBMode()
        {
            if (omniRigObject == null) return;

            OmniRig.RigParamX currentMode = OmniRig.RigParamX.PM_CW_L;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    if (omniRigObject.Rig1 == null) return;
                    currentMode = omniRigObject.Rig1.Mode;
                    break;
                case 2:
                    if (omniRigObject.Rig2 == null) return;
                    currentMode = omniRigObject.Rig2.Mode;
                    break;
            }

            string mode = currentMode switch
            {
                RigParamX.PM_CW_U => "CW",
                RigParamX.PM_CW_L => "CWR",
                RigParamX.PM_SSB_L => "LSB",
                RigParamX.PM_SSB_U => "USB",
                RigParamX.PM_AM => "AM",
                RigParamX.PM_FM => "FM",
                _ => "",
            };

            if (mode != "")
                VFOBMode = mode;
        }

        /// <summary>
        /// Stores the kHz value locally before writing, then sends Hz cast to int, so 7030.5 kHz
        /// becomes 7030500 and any fraction of a hertz is dropped. The value goes to FreqA when
        /// WriteableParams has PM_FREQA, otherwise to Freq.
        /// </summary>
        public override void SetVFOAFrequency(double frequency)
        {
            if (omniRigObject == null) return;

            VFOAFrequency = frequency;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
            {
                if ((omniRigObject.Rig1.WriteableParams & (int)RigParamX.PM_FREQA) == (int)RigParamX.PM_FREQA)
                    omniRigObject.Rig1.FreqA = (int)(frequency * 1000);
                else
                    omniRigObject.Rig1.Freq = (int)(frequency * 1000);
            }
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
            {
                if ((omniRigObject.Rig2.WriteableParams & (int)RigParamX.PM_FREQA) == (int)RigParamX.PM_FREQA)
                    omniRigObject.Rig2.FreqA = (int)(frequency * 1000);
                else
                    omniRigObject.Rig2.Freq = (int)(frequency * 1000);
            }
        }

        /// <summary>
        /// Only rigs that report PM_FREQB as writeable receive the value; on others just the local
        /// VFOBFrequency changes.
        /// </summary>
        public override void SetVFOBFrequency(double frequency)
        {
            if (omniRigObject == null) return;

            VFOBFrequency = frequency;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
            {
                if ((omniRigObject.Rig1.WriteableParams & (int)RigParamX.PM_FREQB) == (int)RigParamX.PM_FREQB)
                    omniRigObject.Rig1.FreqB = (int)(frequency * 1000);
            }
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
            {
                if ((omniRigObject.Rig2.WriteableParams & (int)RigParamX.PM_FREQB) == (int)RigParamX.PM_FREQB)
                    omniRigObject.Rig2.FreqB = (int)(frequency * 1000);
            }
        }

        /// <summary>
        /// True because both CW sidebands can be read and set through PM_CW_U and PM_CW_L.
        /// </summary>
        public override bool HasReverseCW()
        {
            return true;
        }
        /// <summary>
        /// Mapped as in reading: "CW" is sent as upper-sideband CW and "CWR" as lower.
        /// "RTTY" goes out as lower digital. Any other name returns without touching the rig,
        /// though VFOAMode has already been updated.
        /// </summary>
        public override void SetVFOAMode(string mode)
        {
            if (omniRigObject == null) return;

            VFOAMode = mode;

            RigParamX cwMode;

            switch (mode)
            {
                case "LSB":
                    cwMode = RigParamX.PM_SSB_L;
                    break;
                case "USB":
                    cwMode = RigParamX.PM_SSB_U;
                    break;
                case "CW":
                    cwMode = RigParamX.PM_CW_U;
                    break;
                case "CWR":
                    cwMode = RigParamX.PM_CW_L;
                    break;
                case "FM":
                    cwMode = RigParamX.PM_FM;
                    break;
                case "AM":
                    cwMode = RigParamX.PM_AM;
                    break;
                case "RTTY":
                    cwMode = RigParamX.PM_DIG_L;
                    break;
                default:
                    return;
            }

            // The mapped mode goes to whichever rig RadioNumber selects; nothing is sent for other
            // numbers.
            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
                omniRigObject.Rig1.Mode = cwMode;
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
                omniRigObject.Rig2.Mode = cwMode;
        }

        /// <summary>
        /// OmniRig exposes one Mode per rig, so VFO B's mode goes through the VFO A path, which
        /// updates VFOAMode rather than VFOBMode.
        /// </summary>
        public override void SetVFOBMode(string mode)
        {
            SetVFOAMode(mode);
        }

        /// <summary>
        /// Any value other than "A" selects the B pairing; the A case uses PM_VFOAA and the other
        /// PM_VFOBB.
        /// </summary>
        public override void SelectVFO(string vfo)
        {
            if (omniRigObject == null) return;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
                omniRigObject.Rig1.Vfo = (vfo == "A" ? OmniRig.RigParamX.PM_VFOAA : OmniRig.RigParamX.PM_VFOBB);
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
                omniRigObject.Rig2.Vfo = (vfo == "A" ? OmniRig.RigParamX.PM_VFOAA : OmniRig.RigParamX.PM_VFOBB);
        }

        /// <summary>
        /// The three OmniRig VFO values whose names begin with A map to "A", and the three
        /// beginning with B map to "B". Any other value leaves ActiveVFO unchanged.
        /// </summary>
        public override void RequestVFOSelection()
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    if (omniRigObject.Rig1 == null) return;

                    switch (omniRigObject.Rig1.Vfo)
                    {
                        case RigParamX.PM_VFOAA:
                        case RigParamX.PM_VFOAB:
                        case RigParamX.PM_VFOA:
                            ActiveVFO = "A";
                            break;
                        case RigParamX.PM_VFOBA:
                        case RigParamX.PM_VFOBB:
                        case RigParamX.PM_VFOB:
                            ActiveVFO = "B";
                            break;
                    }
                    break;
                case 2:
                    if (omniRigObject.Rig2 == null) return;

                    switch (omniRigObject.Rig2.Vfo)
                    {
                        case RigParamX.PM_VFOAA:
                        case RigParamX.PM_VFOAB:
                        case RigParamX.PM_VFOA:
                            ActiveVFO = "A";
                            break;
                        case RigParamX.PM_VFOBA:
                        case RigParamX.PM_VFOBB:
                        case RigParamX.PM_VFOB:
                            ActiveVFO = "B";
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps the flag to PM_SPLITON or PM_SPLITOFF but does not touch IsSplitMode, which is set
        /// only by RequestSplitStatus.
        /// </summary>
        public override void SetSplitMode(bool splitStatus)
        {
            if (omniRigObject == null) return;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
                omniRigObject.Rig1.Split = (splitStatus ? RigParamX.PM_SPLITON : RigParamX.PM_SPLITOFF);
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
                omniRigObject.Rig2.Split = (splitStatus ? RigParamX.PM_SPLITON : RigParamX.PM_SPLITOFF);
        }

        /// <summary>
        /// Any Split value other than PM_SPLITON reads as not split.
        /// </summary>
        public override void RequestSplitStatus()
        {
            if (omniRigObject == null) return;

            if (_comPort.RadioNumber == 1 && omniRigObject.Rig1 != null)
                IsSplitMode = (omniRigObject.Rig1.Split == RigParamX.PM_SPLITON);
            else if (_comPort.RadioNumber == 2 && omniRigObject.Rig2 != null)
                IsSplitMode = (omniRigObject.Rig2.Split == RigParamX.PM_SPLITON);
        }

        /// <summary>
        /// Only PM_RITON counts as on; this is the RitStatus that SetRit consults before writing an
        /// offset.
        /// </summary>
        public override void RequestRitStatus()
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    RitStatus = (omniRigObject.Rig1.Rit == RigParamX.PM_RITON);
                    break;
                case 2:
                    RitStatus = (omniRigObject.Rig2.Rit == RigParamX.PM_RITON);
                    break;
            }
        }

        /// <summary>
        /// Zeroes the running total that SetRit accumulates and asks the rig to clear its own
        /// offset.
        /// </summary>
        public override void ClearRit()
        {
            if (omniRigObject == null) return;
            RitOffSet = 0;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    omniRigObject.Rig1.ClearRit();
                    break;
                case 2:
                    omniRigObject.Rig2.ClearRit();
                    break;
            }
        }

        /// <summary>
        /// Switches RIT on the rig only; RitStatus is not changed, so SetRit re-sends the enable
        /// until RequestRitStatus reads the state back.
        /// </summary>
        public override void SetRitStatus(bool ritStatus)
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    omniRigObject.Rig1.Rit = (ritStatus ? RigParamX.PM_RITON : RigParamX.PM_RITOFF);
                    break;
                case 2:
                    omniRigObject.Rig2.Rit = (ritStatus ? RigParamX.PM_RITON : RigParamX.PM_RITOFF);
                    break;
            }
        }

        /// <summary>
        /// Adds each change to RitOffSet. For example, +50 then +20 leaves 70 and sends 70; a later
        /// -70 brings the total to 0.
        /// </summary>
        public override void SetRit(int offsetChange)
        {
            if (omniRigObject == null) return;

            RitOffSet += offsetChange;

            // RIT is switched on before the zero check, so it is enabled even when the total then
            // turns out to be zero.
            if (RitStatus == false)
                SetRitStatus(true);

            // A zero total goes through ClearRit, which resets RitOffSet and clears the rig's
            // offset instead of writing 0.
            if (RitOffSet == 0)
            {
                ClearRit();
                return;
            }

            // The rig is given the accumulated total, not this call's change.
            switch (_comPort.RadioNumber)
            {
                case 1:
                    omniRigObject.Rig1.RitOffset = RitOffSet;
                    break;
                case 2:
                    omniRigObject.Rig2.RitOffset = RitOffSet;
                    break;
            }
        }

        /// <summary>
        /// Passes the text unchanged to OmniRig with 0 and null for the reply arguments; no reply
        /// is read back here.
        /// </summary>
        public override void SendCustomCommand(string chars)
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    if (omniRigObject.Rig1 == null) return;

                    omniRigObject.Rig1.SendCustomCommand(chars, 0, null);
                    break;
                case 2:
                    if (omniRigObject.Rig2 == null) return;

                    omniRigObject.Rig2.SendCustomCommand(chars, 0, null);
                    break;
            }
        }

        /// <summary>
        /// Byte-array form of the same call, for commands that are not text.
        /// </summary>
        public override void SendCustomCommand(byte[] bytes)
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    if (omniRigObject.Rig1 == null) return;

                    omniRigObject.Rig1.SendCustomCommand(bytes, 0, null);
                    break;
                case 2:
                    if (omniRigObject.Rig2 == null) return;

                    omniRigObject.Rig2.SendCustomCommand(bytes, 0, null);
                    break;
            }
        }

        /// <summary>
        /// Keys the transmitter with PM_TX or returns to receive with PM_RX; TXStatus is not
        /// updated here.
        /// </summary>
        public override void SetTXStatus(bool txStatus)
        {
            if (omniRigObject == null) return;

            switch (_comPort.RadioNumber)
            {
                case 1:
                    omniRigObject.Rig1.Tx = (txStatus ? RigParamX.PM_TX : RigParamX.PM_RX);
                    break;
                case 2:
                    omniRigObject.Rig2.Tx = (txStatus ? RigParamX.PM_TX : RigParamX.PM_RX);
                    break;
            }
        }
    }
}
