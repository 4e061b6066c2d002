/*
 * Wraps an Npgsql command: the text is rewritten as it is set, the connection and transaction
 * reach the driver as their inner Npgsql objects, and every Execute call goes through
 * KingbaseException.Wrap, so server errors arrive as KingbaseException.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpCommand : IDisposable
    {
        // The "into :name, ..." list after RETURNING names output parameters; the server does not
        // take it, and the parameters are filled from the returned row instead.
        static readonly Regex ReturningInto = new Regex(@"(\breturning\b.+?)\s+into\s+:\w+(?:\s*,\s*:\w+)*",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        readonly NpgsqlCommand inner = new NpgsqlCommand();
        KdbndpConnection connection;

        public KdbndpCommand()
        {
        }

        public KdbndpCommand(string commandText, KdbndpConnection connection, KdbndpTransaction transaction = null)
        {
            CommandText = commandText;
            Connection = connection;
            // A null transaction leaves the inner command without one.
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
            // A null text skips the regex. Otherwise "delete from t returning id into :x, :y" is
            // stored as "delete from t returning id", so reading CommandText back shows the
            // rewritten text.
            set => inner.CommandText = value == null ? null : ReturningInto.Replace(value, "$1");
        }

        public CommandType CommandType
        {
            get => inner.CommandType;
            set => inner.CommandType = value;
        }

        public NpgsqlParameterCollection Parameters => inner.Parameters;

        public int ExecuteNonQuery() => KingbaseException.Wrap(inner.ExecuteNonQuery);

        public object ExecuteScalar() => KingbaseException.Wrap(inner.ExecuteScalar);

        /// <summary>
        /// Only execution is wrapped; errors raised later by the reader's Read or GetValue stay
        /// driver exceptions.
        /// </summary>
        public KdbndpDataReader ExecuteReader() => new KdbndpDataReader(KingbaseException.Wrap(() => inner.ExecuteReader()));

        public void Dispose() => inner.Dispose();
    }
}
