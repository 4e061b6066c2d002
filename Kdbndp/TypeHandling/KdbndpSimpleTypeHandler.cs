using Kdbndp.BackendMessages;

namespace Kdbndp.TypeHandling
{
    /// <summary>
    /// A handler of a data type whose values have a fixed length; T is what a column reads as by default.
    /// </summary>
    public abstract class KdbndpSimpleTypeHandler<T>
    {
        public abstract T Read(KdbndpReadBuffer buf, int len, FieldDescription fieldDescription = null);

        public abstract int ValidateAndGetLength(T value, KdbndpParameter parameter);

        public abstract void Write(T value, KdbndpWriteBuffer buf, KdbndpParameter parameter);
    }
}
