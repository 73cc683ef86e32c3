/*
 * One row of dxc_stats: the spot count and last spot time for a mult on a band and mode.
 */
using System;

namespace DXLogDAL
{
	public class DALSQLMultStat
	{
		public int MultNumber;

		public int SpotCount;

		public DateTime LastSpotTime;

		public string MultID = string.Empty;

		public string Band = string.Empty;

		public string Mode = string.Empty;
	}
}
