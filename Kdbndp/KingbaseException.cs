using System;
using System.Data.Common;
using System.Linq;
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
            catch (NpgsqlException e) when (ServerError(e) is { } serverError)
            {
                throw new KingbaseException(serverError);
            }
        }

        // With several hosts the driver gathers each host's error; the last server error is that of
        // the last host that answered.
        static PostgresException ServerError(NpgsqlException e)
            => e as PostgresException
               ?? (e.InnerException as AggregateException)?.InnerExceptions.OfType<PostgresException>().LastOrDefault();
    }
}
