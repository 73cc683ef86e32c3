// Stand-in for the OmniRig COM server's type library (namespace OmniRig), which CAT_OMNIRIG
// drives: OmniRig is a separate host program that owns the radios' ports. Only the members the
// driver calls. A rig here just holds what is written to it; there is no radio behind it.
namespace OmniRig
{
    [System.Flags]
    public enum RigParamX
    {
        PM_UNKNOWN = 1 << 0, PM_FREQ = 1 << 1, PM_FREQA = 1 << 2, PM_FREQB = 1 << 3,
        PM_RITOFFSET = 1 << 5, PM_VFOAA = 1 << 7, PM_VFOAB = 1 << 8, PM_VFOBA = 1 << 9,
        PM_VFOBB = 1 << 10, PM_VFOA = 1 << 11, PM_VFOB = 1 << 12, PM_SPLITON = 1 << 15,
        PM_SPLITOFF = 1 << 16, PM_RITON = 1 << 17, PM_RITOFF = 1 << 18, PM_RX = 1 << 21,
        PM_TX = 1 << 22, PM_CW_U = 1 << 23, PM_CW_L = 1 << 24, PM_SSB_U = 1 << 25,
        PM_SSB_L = 1 << 26, PM_DIG_U = 1 << 27, PM_DIG_L = 1 << 28, PM_AM = 1 << 29, PM_FM = 1 << 30
    }

    public class RigX
    {
        public int ReadableParams = (int)(RigParamX.PM_FREQA | RigParamX.PM_FREQB);
        public int WriteableParams = (int)(RigParamX.PM_FREQA | RigParamX.PM_FREQB);
        public int Freq { get; set; }
        public int FreqA { get; set; }
        public int FreqB { get; set; }
        public int RitOffset { get; set; }
        public RigParamX Mode { get; set; } = RigParamX.PM_CW_U;
        public RigParamX Vfo { get; set; } = RigParamX.PM_VFOAA;
        public RigParamX Split { get; set; } = RigParamX.PM_SPLITOFF;
        public RigParamX Rit { get; set; } = RigParamX.PM_RITOFF;
        public RigParamX Tx { get; set; } = RigParamX.PM_RX;

        public void ClearRit()
        {
            RitOffset = 0;
        }

        public void SendCustomCommand(object command, int replyLength, object replyEnd) { }
    }

    public interface IOmniRigX
    {
        RigX Rig1 { get; }
        RigX Rig2 { get; }
    }

    public class OmniRigX : IOmniRigX
    {
        public RigX Rig1 { get; } = new RigX();
        public RigX Rig2 { get; } = new RigX();
    }
}
