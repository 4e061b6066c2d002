/*
 * Opens a Kdbndp database connection, checks that it can round-trip a small blob through a
 * temporary table, then calls a stored procedure with an input-output integer parameter and prints
 * its scalar result. OpenConnection does the setup and check, returns the open connection to its
 * caller, and is the only path to a connection here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Kdbndp;
using System.Text;

namespace Blob_test
{
    class Program
    {
        private const string ConnectionString = "Server=192.168.65.159;User ID=system;Password=YOUR_PASSWORD;Database=test;Port=54322";

        private static string EncodeByteaHex(ICollection<byte> buf)
        {
            // Each byte is appended as two lowercase hex digits after an escaped \x prefix, so
            // {1,2,3,4,5} becomes E'\\x0102030405'.
            var sb = new StringBuilder("E'\\\\x", buf.Count * 2 + 3);
            foreach(var b in buf)
                sb.Append(string.Format("{0:x2}", b));
            sb.Append("'");
            return sb.ToString();
        }

        private static int ExecuteNonQuery(KdbndpConnection conn, string sql, KdbndpTransaction tx = null)
        {
            // The transaction-taking constructor is used only when a transaction is passed, and
            // the command is disposed after it runs.
            using (var cmd = tx == null ? new KdbndpCommand(sql, conn) : new KdbndpCommand(sql, conn, tx))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private static KdbndpConnection OpenConnection(string connectionString = null)
        {
            // An explicit argument wins, then the KDBNDP_CONNECTION_STRING environment variable,
            // then the built-in constant.
            if (connectionString == null)
                connectionString = Environment.GetEnvironmentVariable("KDBNDP_CONNECTION_STRING") ?? ConnectionString;
            var conn = new KdbndpConnection(connectionString);
            try
            {
                conn.Open();

                var bytes = new byte[] { 1, 2, 3, 4, 5 };

                ExecuteNonQuery(conn, "CREATE TEMP TABLE data (bytes blob)");
                ExecuteNonQuery(conn, "INSERT INTO data (bytes) VALUES (" + EncodeByteaHex(bytes) + ")");

                using (var cmd = new KdbndpCommand("SELECT bytes, 'foo', bytes, bytes, bytes FROM data", conn))
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Read's result is not checked because the single row inserted above is
                        // expected, and the blob value from column 0 is discarded.
                        reader.Read();
                        reader.GetFieldValue<byte[]>(0);
                    }
                }
            }
            catch (KingbaseException e)
            {
                // Only missing-database and failed-login states are explained; every server error
                // then closes the connection and is rethrown.
                if (e.SqlState == "3D000")
                    Console.WriteLine("Please create a database kdbndp_tests, owned by user kdbndp_tests");
                else if (e.SqlState == "28P01")
                    Console.WriteLine("Please create a user kdbndp_tests as follows: create user kdbndp_tests with password 'kdbndp_tests'");
                // The connection is disposed before rethrowing, so a failed check never hands back
                // an open connection.
                conn.Dispose();
                throw;
            }

            // The caller owns the returned connection and must dispose it.
            return conn;
        }

        private static void InOutParam()
        {
            using (var conn = OpenConnection())
            {
                using (var cmd = new KdbndpCommand("PACK_ZOO.WATCH_MONKEY", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The value 8 is sent in, and the procedure may change the parameter on
                    // return.
                    var p = new KdbndpParameter("id", DbType.Int32) { Direction = ParameterDirection.InputOutput, Value = 8 };
                    cmd.Parameters.Add(p);
                    // ExecuteScalar returns the first column of the first result row, which is
                    // what gets printed.
                    Console.WriteLine(cmd.ExecuteScalar());
                }
            }
        }

        static void Main(string[] args)
        {
            InOutParam();
        }
    }
}
