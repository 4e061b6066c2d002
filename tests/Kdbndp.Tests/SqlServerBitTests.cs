/*
 * Sends five values of different CLR types as DbType.SByte parameters and checks that each reads
 * back as 0 or 1 in the requested type.
 */
using System.Data;
using Xunit;

namespace Kdbndp.Tests
{
    public class SqlServerBitTests
    {
        [Fact]
        public void SByteParametersGoThroughTheHandlerAsZeroOrOneAndReadBackAsEachType()
        {
            using var conn = new KdbndpConnection(ProgramTests.StandIn);
            conn.Open();
            using var cmd = new KdbndpCommand("select @a, @b, @c, @d, @e", conn);
            // The test expects 255, -3, 0.5 and 300 to come back as one and false as zero.
            var values = new object[] { 255, (sbyte)-3, 0.5, 300m, false };
            for (var i = 0; i < values.Length; i++)
                cmd.Parameters.Add(new KdbndpParameter(((char)('a' + i)).ToString(), DbType.SByte) { Value = values[i] });

            using var reader = cmd.ExecuteReader();
            Assert.True(reader.Read());
            // GetValue yields the default sbyte, while the other reads go through the handler's
            // other CLR types.
            Assert.Equal((sbyte)1, reader.GetValue(0));
            Assert.True(reader.GetFieldValue<bool>(1));
            Assert.Equal((byte)1, reader.GetFieldValue<byte>(2));
            Assert.Equal(1, reader.GetFieldValue<int>(3));
            Assert.Equal(0m, reader.GetFieldValue<decimal>(4));
        }
    }
}
