/*
 * Runs program assemblies' Main methods and checks what they print. RunMain puts the connection
 * string in KDBNDP_CONNECTION_STRING, captures the console into one writer, gives it empty input
 * and invokes the entry point with no arguments. The update test seeds a row through Kdbndp itself
 * before comparing output. The error cases check the printed explanation and that an exception
 * escapes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Kdbndp.Tests
{
    /// <summary>
    /// Runs the programs' Main against the stand-in that stubs/start-server.sh starts. The tests share
    /// the console and the environment, so they stay in one class, which xunit runs one at a time.
    /// </summary>
    public class ProgramTests
    {
        internal const string StandIn = "Server=127.0.0.1;User ID=system;Password=standin;Database=test;Port=54322";

        // The second host answers after the first, where nothing listens, refuses.
        static readonly string TwoHosts = "Server=127.0.0.2,127.0.0.1" + StandIn.Substring(StandIn.IndexOf(';'));

        /// <summary>
        /// xunit makes a new instance for each test, so this output starts empty in each one.
        /// </summary>
        readonly StringWriter output = new StringWriter();

        string RunMain(string program, string connectionString)
        {
            Environment.SetEnvironmentVariable("KDBNDP_CONNECTION_STRING", connectionString);
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            // DoNotWrapExceptions lets an exception from Main surface as itself rather than as a
            // TargetInvocationException.
            Assembly.Load(program).EntryPoint.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { new string[0] }, null);
            return output.ToString();
        }

        [Fact]
        public void Blobtest_RoundTripsTheBlobAndPrintsTheProcedureResult()
        {
            Assert.Equal("64" + Environment.NewLine, RunMain("Blobtest", StandIn));
        }

        [Fact]
        public void Kdbndptest_UpdatesTheDataTableReturnsIntoParametersAndPrintsTheAlarmLog()
        {
            var recovertime = new DateTime(2026, 1, 2, 3, 4, 5);
            long rowsBefore;
            using (var conn = new KdbndpConnection(StandIn))
            {
                conn.Open();
                using var cmd = new KdbndpCommand("insert into atsalarm.alarmlog values (@t)", conn);
                cmd.Parameters.Add(new KdbndpParameter("t", DbType.DateTime2) { Value = recovertime });
                cmd.ExecuteNonQuery();
                // Counted before Main runs, so the expected listing can repeat the row once per
                // existing row and once more after its insert.
                rowsBefore = (long)new KdbndpCommand("select count(*) from test_null", conn).ExecuteScalar();
            }

            var printed = RunMain("Kdbndptest", TwoHosts);

            var row = new[] { "10", "jejejje", "jejejje" };
            // Rows print three fields, one per line. For example, with 2 rows before, 6 field
            // lines precede the insert banner and 9 follow the after banner.
            var expected = new[] { "************  插入数据之前 ***************************" }
                .Concat(Enumerable.Repeat(row, (int)rowsBefore).SelectMany(r => r))
                .Append("************  插入数据 id:10  name=jejejje name1=jejejje ***************************")
                .Append("************  插入数据之后 ***************************")
                .Concat(Enumerable.Repeat(row, (int)rowsBefore + 1).SelectMany(r => r))
                .Concat(new[] { "returning into", "1100", "name234", "1100", "name234", "1100" });
            // StartsWith allows further output after the returning-into values, where the inserted
            // time is searched for with Contains.
            Assert.StartsWith(string.Join(Environment.NewLine, expected) + Environment.NewLine, printed);
            Assert.Contains(Environment.NewLine + recovertime + Environment.NewLine, printed);
        }

        [Theory]
        [InlineData("Blobtest", "Database=test", "Database=kdbndp_missing", "Please create a database kdbndp_tests, owned by user kdbndp_tests")]
        [InlineData("Kdbndptest", "Password=standin", "Password=wrong", "Please create a user kdbndp_tests as follows: create user kdbndp_tests with password 'kdbndp_tests'")]
        public void OpenConnection_ExplainsAServerErrorAndRethrowsIt(string program, string setting, string replacement, string explanation)
        {
            // Blobtest gets the single-host string and Kdbndptest the two-host one, each with one
            // setting swapped.
            var connectionString = (program == "Blobtest" ? StandIn : TwoHosts).Replace(setting, replacement);
            Assert.NotNull(Record.Exception(() => RunMain(program, connectionString)));
            // The explanation must be the only line printed before the exception escapes.
            Assert.Equal(explanation + Environment.NewLine, output.ToString());
        }
    }
}
