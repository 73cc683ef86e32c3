/*
 * Plain record of a mult number with its ID, band and mode strings.
 */
namespace DXLogDAL
{
	public class DALSQLMultPlan
	{
		public int MultNumber;

		public string MultID = string.Empty;

		public string Band = string.Empty;

		public string Mode = string.Empty;
	}
}
