/*
 * Bridges a Kdbndp handler into Npgsql's handler pipeline. The driver calls the typed overrides
 * for the default CLR type and the Custom overrides for other types. Each Custom override tests
 * whether the handler also implements IKdbndpSimpleTypeHandler for that type, and otherwise falls
 * back to the base class. Driver buffers are wrapped in new Kdbndp buffer objects on each call,
 * and a parameter that is not a KdbndpParameter reaches the handler as null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Npgsql;
using Npgsql.Internal;
using Npgsql.Internal.TypeHandling;
using Npgsql.PostgresTypes;

namespace Kdbndp.TypeHandling
{
    /// <summary>
    /// Hands the driver's reads and writes of one data type to a Kdbndp handler: TDefault to its
    /// own members, any other CLR type to its IKdbndpSimpleTypeHandler of that type.
    /// </summary>
    sealed class KdbndpTypeHandler<TDefault> : NpgsqlSimpleTypeHandler<TDefault>
    {
        /// <summary>
        /// The class of this handler may also implement IKdbndpSimpleTypeHandler for further CLR
        /// types, which the type tests below find.
        /// </summary>
        readonly KdbndpSimpleTypeHandler<TDefault> handler;

        public KdbndpTypeHandler(PostgresType postgresType, KdbndpSimpleTypeHandler<TDefault> handler)
            : base(postgresType) => this.handler = handler;

        /// <summary>
        /// The field description is not passed on, so the handler always receives its default of
        /// null.
        /// </summary>
        public override TDefault Read(NpgsqlReadBuffer buf, int len, Npgsql.BackendMessages.FieldDescription fieldDescription = null)
            => handler.Read(new KdbndpReadBuffer(buf), len);

        public override int ValidateAndGetLength(TDefault value, NpgsqlParameter parameter)
            => handler.ValidateAndGetLength(value, parameter as KdbndpParameter);

        public override void Write(TDefault value, NpgsqlWriteBuffer buf, NpgsqlParameter parameter)
            => handler.Write(value, new KdbndpWriteBuffer(buf), parameter as KdbndpParameter);

        protected override async ValueTask<TAny> ReadCustom<TAny>(NpgsqlReadBuffer buf, int len, bool async,
            Npgsql.BackendMessages.FieldDescription fieldDescription)
        {
            // If the handler has no interface for TAny, the base class handles the read of TAny.
            if (handler is not IKdbndpSimpleTypeHandler<TAny> typed)
                return await base.ReadCustom<TAny>(buf, len, async, fieldDescription);
            // The handler reads synchronously, so all len bytes are buffered first, asynchronously
            // when the caller is async.
            await buf.Ensure(len, async);
            return typed.Read(new KdbndpReadBuffer(buf), len);
        }

        protected override int ValidateAndGetLengthCustom<TAny>(TAny value, ref NpgsqlLengthCache lengthCache, NpgsqlParameter parameter)
            => handler is IKdbndpSimpleTypeHandler<TAny> typed
                ? typed.ValidateAndGetLength(value, parameter as KdbndpParameter)
                : base.ValidateAndGetLengthCustom(value, ref lengthCache, parameter);

        protected override async Task WriteWithLengthCustom<TAny>(TAny value, NpgsqlWriteBuffer buf, NpgsqlLengthCache lengthCache,
            NpgsqlParameter parameter, bool async, CancellationToken cancellationToken)
        {
            if (handler is not IKdbndpSimpleTypeHandler<TAny> typed)
            {
                await base.WriteWithLengthCustom(value, buf, lengthCache, parameter, async, cancellationToken);
                return;
            }
            // The length comes from the handler; the length cache is neither read nor filled on
            // this path.
            var len = typed.ValidateAndGetLength(value, parameter as KdbndpParameter);
            // The 4-byte length prefix and the value must both fit. For example, a 1-byte value
            // needs 5 bytes, so with 3 bytes left the buffer is flushed first.
            if (buf.WriteSpaceLeft < 4 + len)
                await buf.Flush(async, cancellationToken);
            // The prefix goes before the value, so Write must then emit exactly len bytes.
            buf.WriteInt32(len);
            typed.Write(value, new KdbndpWriteBuffer(buf), parameter as KdbndpParameter);
        }

        // A plain parameter hands its value on as an object: each CLR type that a handler may take
        // is named here, so that the generic overload reaches the members above.
        public override int ValidateObjectAndGetLength(object value, ref NpgsqlLengthCache lengthCache, NpgsqlParameter parameter)
            => value switch
            {
                sbyte v => ValidateAndGetLength<sbyte>(v, ref lengthCache, parameter),
                byte v => ValidateAndGetLength<byte>(v, ref lengthCache, parameter),
                int v => ValidateAndGetLength<int>(v, ref lengthCache, parameter),
                long v => ValidateAndGetLength<long>(v, ref lengthCache, parameter),
                float v => ValidateAndGetLength<float>(v, ref lengthCache, parameter),
                double v => ValidateAndGetLength<double>(v, ref lengthCache, parameter),
                decimal v => ValidateAndGetLength<decimal>(v, ref lengthCache, parameter),
                bool v => ValidateAndGetLength<bool>(v, ref lengthCache, parameter),
                null or DBNull => 0,
                _ => ValidateAndGetLength<object>(value, ref lengthCache, parameter)
            };

        /// <summary>
        /// Dispatches on the same types as the length method above. A type listed in only one of
        /// the two would be measured and written by different paths. Null and DBNull are written
        /// through WriteWithLength as DBNull.
        /// </summary>
        public override Task WriteObjectWithLength(object value, NpgsqlWriteBuffer buf, NpgsqlLengthCache lengthCache,
            NpgsqlParameter parameter, bool async, CancellationToken cancellationToken = default)
            => value switch
            {
                sbyte v => WriteWithLength<sbyte>(v, buf, lengthCache, parameter, async, cancellationToken),
                byte v => WriteWithLength<byte>(v, buf, lengthCache, parameter, async, cancellationToken),
                int v => WriteWithLength<int>(v, buf, lengthCache, parameter, async, cancellationToken),
                long v => WriteWithLength<long>(v, buf, lengthCache, parameter, async, cancellationToken),
                float v => WriteWithLength<float>(v, buf, lengthCache, parameter, async, cancellationToken),
                double v => WriteWithLength<double>(v, buf, lengthCache, parameter, async, cancellationToken),
                decimal v => WriteWithLength<decimal>(v, buf, lengthCache, parameter, async, cancellationToken),
                bool v => WriteWithLength<bool>(v, buf, lengthCache, parameter, async, cancellationToken),
                null or DBNull => WriteWithLength<DBNull>(DBNull.Value, buf, lengthCache, parameter, async, cancellationToken),
                _ => WriteWithLength<object>(value, buf, lengthCache, parameter, async, cancellationToken)
            };
    }
}
