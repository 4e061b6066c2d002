/*
 * Thin wrapper over the driver's data reader; calls pass straight through, so errors here are not
 * converted to KingbaseException.
 */
using System;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpDataReader : IDisposable
    {
        readonly NpgsqlDataReader inner;

        internal KdbndpDataReader(NpgsqlDataReader inner) => this.inner = inner;

        public bool Read() => inner.Read();

        public object GetValue(int ordinal) => inner.GetValue(ordinal);

        public T GetFieldValue<T>(int ordinal) => inner.GetFieldValue<T>(ordinal);

        public void Dispose() => inner.Dispose();
    }
}
