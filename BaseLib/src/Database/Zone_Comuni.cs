/*
 * Holds one comune-to-zone row as plain auto-properties; unlike its sibling classes, its strings
 * start null and accept null.
 */
using SQLite;


namespace BaseLib.Database
{
	public class Zone_Comuni
	{
	

		public string ID_COMUNE { get; set; }

		public string COMUNE { get; set; }

		public string ZONA { get; set; }

		public string ZONA2 { get; set; }

		public string RIFIUTO { get; set; }

		public string RIFIUTI_INTERESSATI { get; set; }

		public int ELIMINATO { get; set; }

	
	}
}
