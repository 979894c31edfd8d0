/*
 * Holds a data source name paired with its driver name, both fixed at construction.
 */
using System.Data.Odbc;

namespace TorteNor.Db.Odbc
{
	internal class DataSource
	{
		internal readonly string Name;
		internal readonly string DriverName;

		internal DataSource(string name, string driverName)
		{
			Name		= name;
			DriverName	= driverName;
		}
	}
}
