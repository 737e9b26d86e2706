using MySql.Data.MySqlClient;

namespace de.BrileTia.Data.MySQL
{
    /// <summary>
    /// A connection handler for MySQL and MariaDB. The derived class sets its settings after this
    /// constructor, so connections open on first use.
    /// </summary>
    public abstract class MySqlHandler : ConnectionHandler<MySqlConnection, MySqlCommand, MySqlDataReader, MySqlTransaction, MySqlConnectionStringBuilder>
    {
        protected MySqlHandler(bool setCurrent) : base(setCurrent)
        {
        }

        protected override long GetLastInsertedId(MySqlCommand command)
        {
            return command.LastInsertedId;
        }
    }
}
