/*
 * Holds band map options as public fields with starting values: spot lifetimes, per-mode
 * bandwidths, spot-handling switches and thresholds, and three preferred spotter slots.
 */
namespace DXLog.net
{
	// Options mirror fields in BandMapForm
	public class BandMapProperties
	{
		public int SpotsLifetimeDXC = 10;
		public int SpotsLifetimeOP = 30;

		public int Bandwidth_CW = 100;
		public int Bandwidth_SSB = 500;
		public int Bandwidth_RTTY = 200;
		public int Bandwidth_Others = 200;

		public bool SP_wipe_qso = false;
		public bool SP_populate_bandmap = false;
		/// <summary>
		/// The only SP_ switch that starts out enabled.
		/// </summary>
		public bool SP_populate_if_valid = true;
		public int SP_freq_threshold = 200;
		public int ClearLogFieldsWhenSpot = 2;
		public bool SP_sendautospot = false;

		public string[] PreferredSpotter = new string[] { "", "", "" };
	}
}
