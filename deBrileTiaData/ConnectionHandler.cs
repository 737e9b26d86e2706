using System;
using System.Collections.Generic;
using System.Data.Common;
using de.BrileTia.Core.Mapper;
using de.BrileTia.Data.SQL;

namespace de.BrileTia.Data
{
    /// <summary>
    /// Runs SQL on the database of the current handler. The SQL strings come from the builders,
    /// which register the values of their placeholders with the string; those are bound as parameters.
    /// </summary>
    public abstract class ConnectionHandler<TConnection, TCommand, TReader, TTransaction, TBuilder>
        where TConnection : DbConnection, new()
        where TCommand : DbCommand
        where TReader : DbDataReader
        where TTransaction : DbTransaction
        where TBuilder : DbConnectionStringBuilder
    {
        private string connectionString;

        protected ConnectionHandler(bool setCurrent)
        {
            if (setCurrent)
                Current = this;
        }

        public static ConnectionHandler<TConnection, TCommand, TReader, TTransaction, TBuilder> Current { get; set; }

        public abstract int ConnectionCount { get; }

        protected abstract TBuilder GetConnectionStringBuilder();

        /// <summary>The id the last INSERT of the command generated, or 0.</summary>
        protected virtual long GetLastInsertedId(TCommand command)
        {
            return 0;
        }

        /// <summary>A new open connection; the connection string is built on first use.</summary>
        private TConnection OpenConnection()
        {
            if (connectionString == null)
                connectionString = GetConnectionStringBuilder().ConnectionString;
            var connection = new TConnection { ConnectionString = connectionString };
            connection.Open();
            return connection;
        }

        private static TResult Execute<TResult>(string sql, Func<TCommand, TResult> run)
        {
            var handler = Current ?? throw new InvalidOperationException("No current connection handler");
            using (var connection = handler.OpenConnection())
            using (var command = (TCommand)connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (var value in SqlParameters.Get(sql))
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = value.Key;
                    parameter.Value = value.Value ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                return run(command);
            }
        }

        /// <summary>The first row mapped, or null when there is none.</summary>
        public static T SqlExecuteMapSingle<T>(string sql) where T : MappableObject, new()
        {
            return Execute(sql, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    var result = new T();
                    result.Map(reader, MapConversionFlags.None);
                    return result;
                }
            });
        }

        public static TList SqlExecuteMapAll<TList, T>(string sql) where TList : ICollection<T>, new() where T : MappableObject, new()
        {
            return Execute(sql, command =>
            {
                var result = new TList();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        item.Map(reader, MapConversionFlags.None);
                        result.Add(item);
                    }
                }
                return result;
            });
        }

        /// <summary>The first column of the first row, or default when there is none or it is NULL.</summary>
        public static T SqlExecuteScalar<T>(string sql)
        {
            return Execute(sql, command =>
            {
                var value = command.ExecuteScalar();
                if (value == null || value is DBNull)
                    return default(T);
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(value, type);
            });
        }

        /// <summary>The new AUTO_INCREMENT id of an INSERT, otherwise the number of rows affected.</summary>
        public static long SqlExecuteNonQuery(string sql)
        {
            return Execute(sql, command =>
            {
                long affected = command.ExecuteNonQuery();
                var id = Current.GetLastInsertedId(command);
                return id > 0 ? id : affected;
            });
        }
    }
}
