/*
 * Defines the fixed list of named server endpoints. Each one pairs a PIM web server address with
 * MySQL connection settings. Endpoints builds the list on first access and caches it as read-only,
 * and Find picks an entry from it by name.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Core;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public sealed class PimServerConnectionpoints
	{
		public const string BackupServerName = "Backup";
		public const string DefaultDevName = "Entwicklung Standart";
		public const string DefaultName = "Standart";
		public const string LocalServerAndDBName = "Entwicklung Lokaler Webserver und DB";
		public const string LocalServerName = "Entwicklung Lokaler Webserver";
		public static readonly string BuildConfigBasedDefaultName;
		private static ReadOnlyCollection<PimServerConnectionpoints> _Endpoints;
		static PimServerConnectionpoints()
		{
			// Set to the production default name, so code that asks for a build-based default gets
			// "Standart".
			BuildConfigBasedDefaultName = DefaultName;
		}

		/// <summary>
		/// Internal, so only this assembly can create entries. The password passes through
		/// MySQLConnectionInfo, which keeps only its encoded form.
		/// </summary>
		internal PimServerConnectionpoints(string name, string pimWebserver, string mysqlHost, string mysqlUserName, string mysqlPassword, string mysqldatabase, uint mysqlPort, bool mysqlUseSSL)
		{
			Name = name;
			PimServerAddress = pimWebserver;
			MySQLSettings = new MySQLConnectionInfo(mysqlHost, mysqlUserName, mysqlPassword, mysqldatabase, mysqlPort, mysqlUseSSL);
		}

		public static ReadOnlyCollection<PimServerConnectionpoints> Endpoints
		{
			get
			{
				// The list is created only once. Later reads return the same cached read-only
				// collection.
				if (_Endpoints == null)
				{
					_Endpoints = new List<PimServerConnectionpoints>()
					{
						new PimServerConnectionpoints(DefaultName, "https://pimserver.example:56443", "pimserver.example", "pim_user", "<DB_PASSWORD>", "lspim", 3456, true),
						new PimServerConnectionpoints( "Testdatenbank", "https://pimserver.example:56443", "pimserver.example", "pim_user", "<DB_PASSWORD>", "lspim_dev", 3456, true ),
						new PimServerConnectionpoints(DefaultDevName, "https://192.168.199.209", "192.168.199.207", "pim_user", "<DB_PASSWORD>", "lspim_dev", 3306, false),
						new PimServerConnectionpoints("Entwicklung Live Datenbank", "https://192.168.199.209", "192.168.199.207", "pim_user", "<DB_PASSWORD>", "lspim", 3306, false),
						new PimServerConnectionpoints(LocalServerName, "https://localhost:44399/", "192.168.199.207", "pim_user", "<DB_PASSWORD>", "lspim_dev", 3306, false),
						new PimServerConnectionpoints(LocalServerAndDBName, "https://localhost:44399/", "127.0.0.1", "pim_user", "<DB_PASSWORD>", "lspim", 3306, false),
						new PimServerConnectionpoints(BackupServerName, "https://203.0.113.10:56443/", "203.0.113.10", "pim_user", "<DB_PASSWORD>", "lspim", 3306, false),
					}.AsReadOnly();
				}
				return _Endpoints;
			}
		}
		/// <summary>
		/// Holds the MySQL connection details that MySqlHandler uses for the connection string.
		/// </summary>
		public MySQLConnectionInfo MySQLSettings { get; }
		/// <summary>
		/// The lookup key for Find. Every entry in the list has a different name.
		/// </summary>
		public string Name { get; }
		public string PimServerAddress { get; }
		/// <summary>
		/// Compares with ==, so the name must match exactly, including case.
		/// </summary>
		public static PimServerConnectionpoints Find(string name)
		{
			return PimServerConnectionpoints.Endpoints.FindItem(i => i.Name == name);
		}
	}
}
