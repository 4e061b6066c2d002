using System;
using Kdbndp.TypeMapping;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpConnection : IDisposable
    {
        // The type handlers have to be known before the first connection opens.
        static KdbndpConnection() => KdbndpTypeResolverFactory.Register();

        internal readonly NpgsqlConnection Inner;

        public KdbndpConnection(string connectionString) => Inner = new NpgsqlConnection(connectionString);

        public void Open() => KingbaseException.Wrap(() => { Inner.Open(); return 0; });

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();
    }
}
