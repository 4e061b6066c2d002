using System.Data;
using Kdbndp.TypeMapping;
using Npgsql;

namespace Kdbndp
{
    public sealed class KdbndpParameter : NpgsqlParameter
    {
        public KdbndpParameter()
        {
        }

        public KdbndpParameter(string parameterName, DbType dbType)
        {
            ParameterName = parameterName;
            DbType = dbType;
        }

        /// <summary>
        /// A DbType that a [TypeMapping] names sends the value as that mapping's data type.
        /// </summary>
        public new DbType DbType
        {
            get => base.DbType;
            set
            {
                var dataTypeName = KdbndpTypeResolverFactory.DataTypeNameOf(value);
                if (dataTypeName == null)
                    base.DbType = value;
                else
                    DataTypeName = dataTypeName;
            }
        }
    }
}
