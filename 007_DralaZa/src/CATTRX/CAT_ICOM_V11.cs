/*
 * Defines one class per transceiver model, each configuring a shared CAT base class for that
 * radio. Each constructor sets the model's address or feature flags and then hands the port to
 * Initialization. Every ICOM constructor here skips Initialization when the port is null, so an
 * instance can be built just to carry its settings; the Elecraft K3 constructor always passes the
 * port on. The K3 class also maps voice-message numbers 1 to 4 onto fixed command strings and
 * tracks playback and recording state between calls.
 */
using System.IO.Ports;

namespace DralaZa.CATTRX
{
	public class CAT_ICOM_706MKIIG : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-706MKIIG";
		public static bool IsRadioClass = true;

		public CAT_ICOM_706MKIIG(COMPort comPort)
		{
			// The flags are assigned before Initialization, so they are already set when it runs.
			RadioAddress = 0x58;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ICOM_756PRO3 : CAT_ICOM_v12
	{
		public static string RadioID = "ICOM IC-756PROIII";
		public static bool IsRadioClass = true;

		/// <summary>
		/// Only the address is set here, so every other capability keeps whatever value
		/// CAT_ICOM_v12 gives it.
		/// </summary>
		public CAT_ICOM_756PRO3(COMPort comPort)
		{
			RadioAddress = 0x6E;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ELECRAFT_K3 : CAT_ELECRAFT
	{
		public static string RadioID = "Elecraft K3/K3S";
		public static bool IsRadioClass = true;

		public CAT_ELECRAFT_K3(COMPort comPort)
		{
			HasIfFrequency = true;
			// These two values differ by 5000.
			BaseIfFrequency = 8.21e6;
			IntermediateFrequency = 8.215e6;
			SplitOffCommand = "FR0;";
			VFOSwapCmd = "SWT11;";
			HasDiversityMode = true;
			// Unlike the ICOM constructors, there is no null check, so a null port still reaches
			// Initialization.
			Initialization(comPort);
		}

		public override bool HasDVK()
		{
			return true;
		}

		/// <summary>
		/// Only slots 1 to 4 accept recordings; for example, 0 or 5 returns false.
		/// </summary>
		public override bool HasDVKrecording(int msgID)
		{
			return (msgID >= 1) && (msgID <= 4);
		}

		public override bool HasIFOut()
		{
			return true;
		}

		/// <summary>
		/// Each slot has its own SWT code, and every command is wrapped in the same K31; and K30;
		/// pair. Recording and stopping a recording use these same strings.
		/// </summary>
		public override void PlayVoiceMessage(int msgID)
		{
			switch (msgID)
			{
				case 1 : { SendCommand("K31;SWT21;K30;", false, false); } break;
				case 2 : { SendCommand("K31;SWT31;K30;", false, false); } break;
				case 3 : { SendCommand("K31;SWT35;K30;", false, false); } break;
				case 4 : { SendCommand("K31;SWT39;K30;", false, false); } break;
			}
			MessageIsPlaying = true;
		}

		public override void StopPlayingMessage()
		{
			// Sending RX; ends playback, and the flag is cleared to match.
			SendCommand("RX;", false, false);
			MessageIsPlaying = false;
		}

		public override void RecordVoiceMessage(int msgID)
		{
			if ((msgID < 1) || (msgID > 4))
				return;
			// The record-mode command is sent first, then the slot command below, which picks the
			// message to record.
			SendCommand("K31;SWT37;K30;", false, false);                                                     // Set to Record mode
			switch (msgID)
			{
				case 1 : { SendCommand("K31;SWT21;K30;", false, false); } break;
				case 2 : { SendCommand("K31;SWT31;K30;", false, false); } break;
				case 3 : { SendCommand("K31;SWT35;K30;", false, false); } break;
				case 4 : { SendCommand("K31;SWT39;K30;", false, false); } break;
				// The range check above already returns for these values, so this branch leaves
				// recordingMsgID unchanged.
				default : { return; /* INVALID MESSAGE -- Ignore the command */ }
			}
			// The slot is remembered so StopRecordingMessage can resend the same slot command.
			recordingMsgID = msgID;
		}

		public override void StopRecordingMessage()
		{
			// The stored slot's command is resent; after RecordVoiceMessage(3), for example, SWT35
			// is sent. When recordingMsgID is 0, no case matches and nothing is sent.
			switch (recordingMsgID)
			{
				case 1 : { SendCommand("K31;SWT21;K30;", false, false); } break;
				case 2 : { SendCommand("K31;SWT31;K30;", false, false); } break;
				case 3 : { SendCommand("K31;SWT35;K30;", false, false); } break;
				case 4 : { SendCommand("K31;SWT39;K30;", false, false); } break;
			}
			// Clearing the slot makes a second stop call send nothing.
			recordingMsgID = 0;
		}

		public override bool IsSlowSwitcher()
		{
			return true;
		}
	}

	public class CAT_ICOM_7000 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-7000";
		public static bool IsRadioClass = true;

		public CAT_ICOM_7000(COMPort comPort)
		{
			RadioAddress = 0x70;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ICOM_7200 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-7200";
		public static bool IsRadioClass = true;

		public CAT_ICOM_7200(COMPort comPort)
		{
			RadioAddress = 0x76;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ICOM_735 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-735";
		public static bool IsRadioClass = true;

		public CAT_ICOM_735(COMPort comPort)
		{
			RadioAddress = 0x04;
			// Of the CAT_ICOM_v11 models here, only this one uses 4-byte frequencies and leaves
			// VFO equalizing off. It and the IC-765 are the only ones without CI-V PTT.
			Has4byteFrequency = true;
			HasReverseSidebandCW = false;
			HasEqualizeVFO = false;
			HasSplitMode = true;
			HasCIVPTT = false;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ICOM_765 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-765";
		public static bool IsRadioClass = true;

		public CAT_ICOM_765(COMPort comPort)
		{
			RadioAddress = 0x2C;
			Has4byteFrequency = false;
			HasReverseSidebandCW = false;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = false;
			if (comPort != null)
				Initialization(comPort);
		}
	}

	public class CAT_ICOM_7851 : CAT_ICOM_v20
	{
		public static string RadioID = "ICOM IC-7851";
		public static bool IsRadioClass = true;

		public CAT_ICOM_7851(COMPort comPort)
		{
			// The IC-7850 class below uses the same address and the same flags.
			RadioAddress = 0x8E;
			HasVFOfocus = true;
			HasDiversityMode = true;
			Has2Receivers = true;
			HasDVKPlayback = true;
			// Frequencies above 54e6 are beyond this model's limit.
			MaxFrequency = 54e6;
			if (comPort != null)
				Initialization(comPort);
		}

		public override bool hasUserName()
		{
			return true;
		}

		public override bool hasPassword()
		{
			return true;
		}
	}

	public class CAT_ICOM_7850 : CAT_ICOM_v20
	{
		public static string RadioID = "ICOM IC-7850";
		public static bool IsRadioClass = true;

		public CAT_ICOM_7850(COMPort comPort)
		{
			RadioAddress = 0x8E;
			HasVFOfocus = true;
			HasDiversityMode = true;
			Has2Receivers = true;
			HasDVKPlayback = true;
			MaxFrequency = 54e6;
			if (comPort != null)
				Initialization(comPort);
		}

		public override bool hasUserName()
		{
			return true;
		}

		public override bool hasPassword()
		{
			return true;
		}
	}

	public class CAT_ICOM_9100 : CAT_ICOM_v11
	{
		public static string RadioID = "ICOM IC-9100";
		public static bool IsRadioClass = true;

		public CAT_ICOM_9100(COMPort comPort)
		{
			RadioAddress = 0x7C;
			Has4byteFrequency = false;
			HasReverseSidebandCW = true;
			HasEqualizeVFO = true;
			HasSplitMode = true;
			HasCIVPTT = true;
			if (comPort != null)
				Initialization(comPort);
		}
	}
}
