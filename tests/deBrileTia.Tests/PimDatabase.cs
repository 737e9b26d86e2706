/*
 * Sets up a private MariaDB server for the PimDatabase collection. It picks a free loopback port,
 * initializes a fresh data directory and starts mariadbd without grant tables. It then waits until
 * a connection opens and creates the pimtest database from schema.sql found next to the test
 * binaries. The connection info and the PIM's MySqlHandler are built last, after the schema is
 * loaded. Dispose kills the server process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using de.BrileTia.PIM.Data;
using MySql.Data.MySqlClient;
using Xunit;

namespace deBrileTia.Tests
{
    /// <summary>A private MariaDB server with the PIM schema, and the PIM's MySqlHandler on it.</summary>
    public sealed class PimDatabase : IDisposable
    {
        private readonly Process server;
        private readonly string dataDir = TestUtil.NewTempDir();
        private readonly string admin;

        public PimDatabase()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so mariadbd can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = (uint)((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var install = TestUtil.Start("mariadb-install-db", $"--no-defaults --datadir=\"{dataDir}\" --user=root --skip-test-db --auth-root-authentication-method=normal");
            // Waits up to 120000 ms for initialization and requires exit code 0.
            Assert.True(install.WaitForExit(120000) && install.ExitCode == 0, "mariadb-install-db failed");
            // Without grant tables root connects with an empty password, which the connection info
            // below relies on. The process is kept so Dispose can kill it.
            server = TestUtil.Start("mariadbd", $"--no-defaults --datadir=\"{dataDir}\" --socket=\"{Path.Combine(dataDir, "mysqld.sock")}\" --port={Port} --bind-address=127.0.0.1 --skip-log-bin --skip-grant-tables --user=root --old-mode=NO_NULL_COLLATION_IDS");

            admin = $"Server=127.0.0.1;Port={Port};User ID=root;SslMode=None;CharacterSet=utf8mb4";
            // Polls with a limit of 60. A MySqlException means the server does not accept
            // connections yet.
            Assert.True(TestUtil.WaitUntil(() =>
            {
                try
                {
                    using (var connection = new MySqlConnection(admin)) connection.Open();
                    return true;
                }
                catch (MySqlException)
                {
                    return false;
                }
            }, 60), "mariadbd did not start");

            using (var connection = new MySqlConnection(admin))
            {
                connection.Open();
                new MySqlCommand("CREATE DATABASE pimtest CHARACTER SET utf8mb4", connection).ExecuteNonQuery();
                connection.ChangeDatabase("pimtest");
                new MySqlScript(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"))).Execute();
            }
            ConnectionInfo = new MySQLConnectionInfo("127.0.0.1", "root", "", "pimtest", Port, false);
            Handler = new MySqlHandler(ConnectionInfo, 2);
        }

        public uint Port { get; }
        public MySQLConnectionInfo ConnectionInfo { get; }
        public MySqlHandler Handler { get; }

        /// <summary>Runs setup SQL directly on the test database; the values are bound as @p0, @p1, ...</summary>
        public void Execute(string sql, params object[] values)
        {
            // Each call opens its own connection as root, apart from the handler under test. A
            // name such as @p0 may appear several times in the SQL.
            using (var connection = new MySqlConnection(admin + ";Database=pimtest"))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException when the process has already exited, and
                // that case is ignored here.
                server.Kill();
                server.WaitForExit(10000);
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    [CollectionDefinition("PimDatabase")]
    public class PimDatabaseCollection : ICollectionFixture<PimDatabase>
    {
    }
}
