/*
 * Configures a model on CAT_ICOM_v20 with only DVK playback on, VFO focus, diversity and two
 * receivers off, and its own MaxFrequency. It attaches the port only when non-null.
 */
namespace DralaZa.CATTRX
{
	public class CAT_ICOM_905 : CAT_ICOM_v20
	{
		public new static string RadioID = "ICOM IC-905";

		public new static bool IsRadioClass = true;

		public CAT_ICOM_905(COMPort comPort)
		{
			RadioAddress = 172;
			HasVFOfocus = false;
			HasDiversityMode = false;
			Has2Receivers = false;
			HasDVKPlayback = true;
			MaxFrequency = 1.1E+10;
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
