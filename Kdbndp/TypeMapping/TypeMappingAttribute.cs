using System;
using System.Data;
using KdbndpTypes;

namespace Kdbndp.TypeMapping
{
    /// <summary>
    /// Marks a type handler as the one for a data type, which parameters of the given DbType take.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TypeMappingAttribute : Attribute
    {
        public TypeMappingAttribute(string dataTypeName, KdbndpDbType kdbndpDbType, DbType dbType)
        {
            DataTypeName = dataTypeName;
            KdbndpDbType = kdbndpDbType;
            DbType = dbType;
        }

        public string DataTypeName { get; }

        public KdbndpDbType KdbndpDbType { get; }

        public DbType DbType { get; }
    }
}
