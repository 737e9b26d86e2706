/*
 * Configures the shared MySQL handler from a MySQLConnectionInfo and a connection count. The
 * connection info comes either directly or from a Settings object's chosen connection point.
 */
namespace de.BrileTia.PIM.Data
{
	using de.BrileTia.Data.Entities;
	using de.BrileTia.Data.MySQL;
	using de.BrileTia.Infoman.DBA;
	using MySql.Data.MySqlClient;

	public class MySqlHandler : de.BrileTia.Data.MySQL.MySqlHandler
	{
		public MySqlHandler(MySQLConnectionInfo dbsettings, int count, bool setCurrent = true) : base(setCurrent)
		{
			DBSettings = dbsettings;
			ConnectionCount = count;
		}

		/// <summary>
		/// Always passes true to the base constructor. Settings stays null when the other
		/// constructor is used.
		/// </summary>
		public MySqlHandler(Settings settings) : base(true)
		{

			this.Settings = settings;
			DBSettings = settings.ConnectionPoint.MySQLSettings;
			ConnectionCount = settings.DBConnectionCount;
		}

		public override int ConnectionCount { get; }

		public MySQLConnectionInfo DBSettings { get; }

		public Settings Settings { get; }

		/// <summary>
		/// Decodes the password on each call. The UseSSL flag chooses between SSL required and SSL
		/// off. utf8mb4 allows the full four-byte UTF-8 range.
		/// </summary>
		protected override MySqlConnectionStringBuilder GetConnectionStringBuilder()
		{
			return new MySqlConnectionStringBuilder
			{
				Server = DBSettings.Server,
				Port = DBSettings.Port,
				Database = DBSettings.Database,
				UserID = DBSettings.Usernane,
				Password = DBSettings.Password,
				SslMode = DBSettings.UseSSL ? MySqlSslMode.Required : MySqlSslMode.None,
				CharacterSet = "utf8mb4",
			};
		}
	}
}
