/*
 * Reads and writes the sqlserver_bit type as one byte, exposing it as sbyte by default and as
 * byte, int, long, float, double, decimal or bool through explicit interface reads. The numeric
 * reads all go through the sbyte Read, so each numeric view comes from one signed byte. The bool
 * read tests a raw byte for nonzero instead. Every Write collapses its value to 0 or 1 before
 * emitting a single byte, and every length check reports 1 to match.
 */
using System;
using System.Data;
using Kdbndp.BackendMessages;
using Kdbndp.TypeHandling;
using Kdbndp.TypeMapping;
using KdbndpTypes;
using JetBrains.Annotations;

// ReSharper disable CheckNamespace
// ReSharper disable RedundantIfElseBlock

namespace Kdbndp.TypeHandlers.NumericHandlers;

[TypeMapping("sqlserver_bit", KdbndpDbType.SqlServer_Bit, DbType.SByte)]
class SqlServerBitHandler : KdbndpSimpleTypeHandler<sbyte>,
    IKdbndpSimpleTypeHandler<byte>, IKdbndpSimpleTypeHandler<sbyte>,
    IKdbndpSimpleTypeHandler<int>,
    IKdbndpSimpleTypeHandler<long>,
    IKdbndpSimpleTypeHandler<float>,
    IKdbndpSimpleTypeHandler<double>,
    IKdbndpSimpleTypeHandler<decimal>,
    IKdbndpSimpleTypeHandler<bool>
{
    public override sbyte Read(KdbndpReadBuffer buf, int len, FieldDescription fieldDescription = null)
        => buf.ReadSByte();

    /// <summary>
    /// The checked cast means a stored negative value such as -1 throws an OverflowException rather
    /// than wrapping to 255.
    /// </summary>
    byte IKdbndpSimpleTypeHandler<byte>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => checked((byte)Read(buf, len, fieldDescription));

    sbyte IKdbndpSimpleTypeHandler<sbyte>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    /// <summary>
    /// The sbyte result widens implicitly, so this read cannot overflow.
    /// </summary>
    int IKdbndpSimpleTypeHandler<int>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    long IKdbndpSimpleTypeHandler<long>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    float IKdbndpSimpleTypeHandler<float>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    double IKdbndpSimpleTypeHandler<double>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    decimal IKdbndpSimpleTypeHandler<decimal>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => Read(buf, len, fieldDescription);

    /// <summary>
    /// Reads the unsigned byte directly, so any nonzero value, for example 2, becomes true.
    /// </summary>
    bool IKdbndpSimpleTypeHandler<bool>.Read(KdbndpReadBuffer buf, int len, [CanBeNull] FieldDescription fieldDescription)
        => buf.ReadByte() != 0;

    /// <summary>
    /// The length is fixed at 1 whatever the value, because Write always emits exactly one byte.
    /// </summary>
    public int ValidateAndGetLength(int value, KdbndpParameter parameter) => 1;

    public int ValidateAndGetLength(long value, KdbndpParameter parameter) => 1;

    public int ValidateAndGetLength(byte value, KdbndpParameter parameter) => 1;

    public int ValidateAndGetLength(float value, KdbndpParameter parameter) => 1;

    public int ValidateAndGetLength(double value, KdbndpParameter parameter) => 1;

    public int ValidateAndGetLength(decimal value, KdbndpParameter parameter) => 1;

    public override int ValidateAndGetLength(sbyte value, KdbndpParameter parameter) => 1;

    int IKdbndpSimpleTypeHandler<bool>.ValidateAndGetLength(bool value, KdbndpParameter parameter) => 1;

    public override void Write(sbyte value, KdbndpWriteBuffer buf, KdbndpParameter parameter)
    {
        // Normalizes the value so the column receives only 0 or 1; for example, -5 is written as
        // 1.
        value = value != 0 ? (sbyte)1 : (sbyte)0;
        buf.WriteSByte(value);
    }

    public void Write(byte value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        value = value != 0 ? (byte)1 : (byte)0;
        buf.WriteByte(value);
    }

    public void Write(int value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        // The value is normalized before the byte cast because a plain cast would truncate: 256
        // would become 0, but here it is written as 1.
        value = value != 0 ? 1 : 0;
        buf.WriteByte((byte)value);
    }

    public void Write(long value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        // As with int, a value such as 512L would truncate to 0 without this step.
        value = value != 0L ? 1L : 0L;
        buf.WriteByte((byte)value);
    }

    public void Write(float value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        // NaN compares unequal to 0, so it is written as 1, while -0.0f equals 0 and is written as
        // 0.
        value = value != 0 ? 1 : 0;
        buf.WriteByte((byte)value);
    }

    public void Write(double value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        value = value != 0 ? 1 : 0;
        buf.WriteByte((byte)value);
    }

    public void Write(decimal value, KdbndpWriteBuffer buf, [CanBeNull] KdbndpParameter parameter)
    {
        // A fraction such as 0.5m becomes decimal.One, so the cast that follows always yields 0 or
        // 1.
        value = value != decimal.Zero ? decimal.One : decimal.Zero;
        buf.WriteByte((byte)value);
    }

    void IKdbndpSimpleTypeHandler<bool>.Write(bool value, KdbndpWriteBuffer buf, KdbndpParameter parameter)
        => buf.WriteByte(value ? (byte)1 : (byte)0);
}
