/*
 * Holds the MySQL connection settings in an XML-serializable form. The plain Password is excluded
 * from XML and is kept only as SecurePassword, which is Base64 of the bitwise-complemented UTF-8
 * bytes.
 */
namespace de.BrileTia.PIM.Data
{
	using System;
	using System.Text;
	using System.Xml.Serialization;

	[Serializable]
	public class MySQLConnectionInfo
	{
		public string Database { get; set; }
		[XmlIgnore()]
		public string Password
		{
			get
			{
				// Requires SecurePassword to be set, because Base64 decoding of null throws.
				var data = System.Convert.FromBase64String(SecurePassword);
				FlipBits(data);
				return Encoding.UTF8.GetString(data);
			}
			set
			{
				var data = Encoding.UTF8.GetBytes(value);
				FlipBits(data);
				SecurePassword = System.Convert.ToBase64String(data);
			}
		}
		public uint Port { get; set; }
		public string SecurePassword { get; set; }
		public string Server { get; set; }
		public string Usernane { get; set; }
		public bool UseSSL { get; set; }

		public MySQLConnectionInfo()
		{
		}

		public MySQLConnectionInfo(string mysqlHost, string mysqlUserName, string mysqlPassword, string mysqldatabase, uint mysqlPort, bool mysqlUseSSL)
		{
			Server = mysqlHost;
			Usernane = mysqlUserName;
			// Assigning through Password fills SecurePassword with the encoded form.
			Password = mysqlPassword;
			Database = mysqldatabase;
			Port = mysqlPort;
			UseSSL = mysqlUseSSL;
		}

		/// <summary>
		/// Inverts every bit, for example 0x41 to 0xBE. Doing it twice restores the input, so the
		/// same routine encodes and decodes.
		/// </summary>
		private static void FlipBits(byte[] arr)
		{
			for (int i = 0; i < arr.Length; i++)
			{
				arr[i] = (byte)~arr[i];
			}
		}
	}
}
