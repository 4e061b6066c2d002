using System.Data;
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
    }
}
