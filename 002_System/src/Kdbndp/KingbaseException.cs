using System;
using System.Data.Common;
using Npgsql;

namespace Kdbndp
{
    /// <summary>
    /// A server error, with the SQLSTATE code that the server sent.
    /// </summary>
    public sealed class KingbaseException : DbException
    {
        KingbaseException(PostgresException e) : base(e.Message, e) => SqlState = e.SqlState;

        public override string SqlState { get; }

        /// <summary>
        /// Runs a call of the underlying driver, turning its server errors into this exception.
        /// </summary>
        internal static T Wrap<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (PostgresException e)
            {
                throw new KingbaseException(e);
            }
        }
    }
}
