/*
 * Exposes the driver's read buffer to Kdbndp type handlers, passing single-byte reads straight
 * through.
 */
using Npgsql.Internal;

namespace Kdbndp
{
    public sealed class KdbndpReadBuffer
    {
        readonly NpgsqlReadBuffer inner;

        internal KdbndpReadBuffer(NpgsqlReadBuffer inner) => this.inner = inner;

        public sbyte ReadSByte() => inner.ReadSByte();

        public byte ReadByte() => inner.ReadByte();
    }
}
