/*
 * Exposes the driver's write buffer to Kdbndp type handlers; each single-byte write goes straight
 * to it.
 */
using Npgsql.Internal;

namespace Kdbndp
{
    public sealed class KdbndpWriteBuffer
    {
        readonly NpgsqlWriteBuffer inner;

        internal KdbndpWriteBuffer(NpgsqlWriteBuffer inner) => this.inner = inner;

        public void WriteSByte(sbyte value) => inner.WriteSByte(value);

        public void WriteByte(byte value) => inner.WriteByte(value);
    }
}
