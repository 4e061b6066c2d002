/*
 * Registers a global resolver factory whose resolvers build handlers from the [TypeMapping]
 * classes, which are scanned once from this assembly. A data type name selects a handler class,
 * and that class's generic base argument picks the KdbndpTypeHandler bridge. A DbType selects a
 * data type name for KdbndpParameter. Lookups by CLR type return null.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Kdbndp.TypeHandling;
using Npgsql;
using Npgsql.Internal;
using Npgsql.Internal.TypeHandling;

namespace Kdbndp.TypeMapping
{
    /// <summary>
    /// Gives the driver the handlers of this assembly that carry [TypeMapping].
    /// </summary>
    sealed class KdbndpTypeResolverFactory : TypeHandlerResolverFactory
    {
        /// <summary>
        /// There is one entry per attribute, so a class with two attributes appears twice; every
        /// lookup takes the first match.
        /// </summary>
        static readonly (TypeMappingAttribute Mapping, Type Handler)[] Mappings = typeof(KdbndpTypeResolverFactory).Assembly
            .GetTypes()
            .SelectMany(type => type.GetCustomAttributes<TypeMappingAttribute>().Select(mapping => (mapping, type)))
            .ToArray();

        internal static void Register()
        {
#pragma warning disable CS0618 // obsolete in 7.0, and still the way to add a resolver to every connection
            NpgsqlConnection.GlobalTypeMapper.AddTypeResolverFactory(new KdbndpTypeResolverFactory());
#pragma warning restore CS0618
        }

        internal static string DataTypeNameOf(DbType dbType)
            => Mappings.FirstOrDefault(m => m.Mapping.DbType == dbType).Mapping?.DataTypeName;

        public override TypeHandlerResolver Create(NpgsqlConnector connector) => new Resolver(connector);

        public override string GetDataTypeNameByClrType(Type clrType) => null;

        public override TypeMappingInfo GetMappingByDataTypeName(string dataTypeName) => null;

        sealed class Resolver : TypeHandlerResolver
        {
            readonly NpgsqlConnector connector;

            public Resolver(NpgsqlConnector connector) => this.connector = connector;

            public override NpgsqlTypeHandler ResolveByDataTypeName(string typeName)
            {
                var handler = Mappings.FirstOrDefault(m => m.Mapping.DataTypeName == typeName).Handler;
                if (handler == null)
                    return null;
                // The handler's direct base type must be KdbndpSimpleTypeHandler<T>; its T becomes
                // the bridge's TDefault.
                var bridge = typeof(KdbndpTypeHandler<>).MakeGenericType(handler.BaseType.GetGenericArguments());
                // A new handler instance is built on each resolve through its parameterless
                // constructor.
                return (NpgsqlTypeHandler)Activator.CreateInstance(bridge,
                    connector.DatabaseInfo.GetPostgresTypeByName(typeName), Activator.CreateInstance(handler));
            }

            public override NpgsqlTypeHandler ResolveByClrType(Type type) => null;

            public override TypeMappingInfo GetMappingByDataTypeName(string dataTypeName) => null;
        }
    }
}
