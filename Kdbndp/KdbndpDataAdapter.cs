/*
 * Wraps an Npgsql data adapter built from select text and a connection's inner Npgsql connection.
 * Fill and Update return the driver's row counts and run through KingbaseException.Wrap.
 */
using System.Data;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpDataAdapter
    {
        /// <summary>
        /// Internal so that KdbndpCommandBuilder can attach to it.
        /// </summary>
        internal readonly NpgsqlDataAdapter Inner;

        public KdbndpDataAdapter(string selectCommandText, KdbndpConnection connection)
            => Inner = new NpgsqlDataAdapter(selectCommandText, connection.Inner);

        public MissingSchemaAction MissingSchemaAction
        {
            get => Inner.MissingSchemaAction;
            set => Inner.MissingSchemaAction = value;
        }

        public int Fill(DataTable dataTable) => KingbaseException.Wrap(() => Inner.Fill(dataTable));

        public int Update(DataTable dataTable) => KingbaseException.Wrap(() => Inner.Update(dataTable));
    }
}
