/*
 * Declares the contract for driving an external contest simulator. The Sim enumeration, whose only
 * member is CSS, names the supported simulators, and ContestSimulator lists the operations any
 * concrete simulator must supply: connecting, station and message setup, sending keys and exchange
 * text, starting and stopping contests, and receiver adjustments. Every member is abstract, so
 * each subclass decides call order and shared state.
 */
using System.Windows.Forms;

namespace DXLog.net
{
    /// <summary>
    /// The external contest simulators the logger can drive.
    /// </summary>
    public enum Sim
    {
        CSS
    }

    public abstract class ContestSimulator
    {
        /// <summary>
        /// Lets callers identify which Sim value a concrete implementation represents without type
        /// checks.
        /// </summary>
        public abstract Sim SimType { get; }
        public abstract bool InitializeConnection();
        /// <summary>
        /// Keys comes from System.Windows.Forms, which is the only use of that using directive.
        /// </summary>
        public abstract void SendKeyDown(Keys desiredKey);
        /// <summary>
        /// Callsign, report and serial number are passed together in one call rather than through
        /// three separate setters.
        /// </summary>
        public abstract void SetText(string callsign, string rst, string number);
        public abstract void SetMyCallsign(string callsign);
        public abstract void SetMyCQZone(string cqzone);
        public abstract void SetMSGCQ(string cqMsg);
        public abstract void SetMSGNR(string nrMsg);
        public abstract void SetMSGTU(string tuMsg);
        public abstract void SetCWSpeed(string newSpeed);
        public abstract void SetFrequency(double newFrequency);
        public abstract void SetListenMode(int newMode);
        public abstract void SetRITUP();
        public abstract void SetRITDOWN();
        public abstract bool CheckTXStatus();
        public abstract void StartCQWW();
        public abstract void StopContest();
        public abstract void StartCQWPX();
        public abstract void StartARRLSS();
        public abstract void StartIARUHF();
        public abstract void SetBandConditions(string bcType, bool bcValue);
        public abstract void SetContestActivity(int newActivity);
        public abstract void SetDuration(int newDuration);
        public abstract void SetVolumeUp();
        public abstract void SetVolumeDown();
        public abstract void SetBWUp();
        public abstract void SetBWDown();
        public abstract void SetPitchUp();
        public abstract void SetPitchDown();
        public abstract void SetEnd();
    }
}
