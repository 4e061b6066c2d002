using Kdbndp.BackendMessages;

namespace Kdbndp.TypeHandling
{
    /// <summary>
    /// Reads and writes one CLR type as a value of fixed length.
    /// </summary>
    public interface IKdbndpSimpleTypeHandler<T>
    {
        T Read(KdbndpReadBuffer buf, int len, FieldDescription fieldDescription = null);

        int ValidateAndGetLength(T value, KdbndpParameter parameter);

        void Write(T value, KdbndpWriteBuffer buf, KdbndpParameter parameter);
    }
}
