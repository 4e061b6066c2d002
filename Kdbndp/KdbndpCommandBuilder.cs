using Npgsql;

namespace Kdbndp
{
    /// <summary>
    /// Attaches itself to the adapter, which then generates the commands that Update needs.
    /// </summary>
    public sealed class KdbndpCommandBuilder
    {
        readonly NpgsqlCommandBuilder inner;

        public KdbndpCommandBuilder(KdbndpDataAdapter adapter) => inner = new NpgsqlCommandBuilder(adapter.Inner);
    }
}
