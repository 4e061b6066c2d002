/*
 * Declares IsReadOnlyAttribute, a sealed attribute with no members and no usage limits.
 */
namespace System.Runtime.CompilerServices
{
    sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
