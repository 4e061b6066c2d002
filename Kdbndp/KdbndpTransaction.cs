/*
 * Holds the driver's transaction so that KdbndpCommand can hand it on.
 */
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpTransaction
    {
        internal readonly NpgsqlTransaction Inner;

        internal KdbndpTransaction(NpgsqlTransaction inner) => Inner = inner;
    }
}
