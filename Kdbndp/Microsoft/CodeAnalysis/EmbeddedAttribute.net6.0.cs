/*
 * Declares the sealed attribute EmbeddedAttribute, which carries no data and sets no usage limits.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : Attribute
    {
    }
}
