namespace Kdbndp.BackendMessages
{
    /// <summary>
    /// Describes a result column to a type handler.
    /// </summary>
    public sealed class FieldDescription
    {
    }
}
