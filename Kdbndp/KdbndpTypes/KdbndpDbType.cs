/*
 * Identifiers that TypeMappingAttribute records beside a data type name.
 */
namespace KdbndpTypes
{
    public enum KdbndpDbType
    {
        SqlServer_Bit
    }
}
