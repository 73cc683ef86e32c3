/*
 * Configures a model on CAT_ICOM_v20 with VFO focus, diversity, two receivers and DVK playback all
 * on, plus a MaxFrequency limit. It attaches the port only when non-null.
 */
namespace DralaZa.CATTRX
{
	public class CAT_ICOM_7760 : CAT_ICOM_v20
	{
		public new static string RadioID = "ICOM IC-7760";

		public new static bool IsRadioClass = true;

		public CAT_ICOM_7760(COMPort comPort)
		{
			RadioAddress = 178;
			HasVFOfocus = true;
			HasDiversityMode = true;
			Has2Receivers = true;
			HasDVKPlayback = true;
			MaxFrequency = 5.4E+07;
			if (comPort != null)
			{
				Initialization(comPort);
			}
		}

		/// <summary>
		/// Both overrides return true, marking this model as taking a user name and a password.
		/// </summary>
		public override bool hasUserName()
		{
			return true;
		}

		public override bool hasPassword()
		{
			return true;
		}
	}
}
