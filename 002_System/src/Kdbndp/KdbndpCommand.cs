using System;
using System.Data;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpCommand : IDisposable
    {
        readonly NpgsqlCommand inner = new NpgsqlCommand();
        KdbndpConnection connection;

        public KdbndpCommand()
        {
        }

        public KdbndpCommand(string commandText, KdbndpConnection connection, KdbndpTransaction transaction = null)
        {
            CommandText = commandText;
            Connection = connection;
            inner.Transaction = transaction?.Inner;
        }

        public KdbndpConnection Connection
        {
            get => connection;
            set
            {
                connection = value;
                inner.Connection = value?.Inner;
            }
        }

        public string CommandText
        {
            get => inner.CommandText;
            set => inner.CommandText = value;
        }

        public CommandType CommandType
        {
            get => inner.CommandType;
            set => inner.CommandType = value;
        }

        public NpgsqlParameterCollection Parameters => inner.Parameters;

        public int ExecuteNonQuery() => KingbaseException.Wrap(inner.ExecuteNonQuery);

        public object ExecuteScalar() => KingbaseException.Wrap(inner.ExecuteScalar);

        public KdbndpDataReader ExecuteReader() => new KdbndpDataReader(KingbaseException.Wrap(() => inner.ExecuteReader()));

        public void Dispose() => inner.Dispose();
    }
}
