/*
 * A console program that runs five checks in turn against a Kingbase database through the Kdbndp
 * driver, and each check opens its own connection through OpenConnection. The first loads table
 * test_null into a DataTable, adds one row and saves it back through a data adapter. The next
 * three run an insert, an update and a delete on row 1100 of table test, and read the returned
 * columns through output parameters. Main runs the insert before the update and the delete, which
 * both target the row that the insert creates. The last check prints every value of one column.
 */
using System;
using System.Data;
using System.Linq;
using Kdbndp;
using System.Threading;

namespace Kdbndp_test
{
    internal class Program
    {
        /// <summary>
        /// Fallback connection settings, used only when no string is passed in and
        /// KDBNDP_CONNECTION_STRING is unset; the Server key lists two hosts.
        /// </summary>
        const string ConnectionString = "Server=192.168.180.130,192.168.180.131;User ID=system;Password=<password>;Database=test;Port=54322;Timeout=1000";
        const int threadnum = 5;
        const int insertNum = 1000;
        private static KdbndpConnection OpenConnection(string connectionString = null)
        {
            // The lookup order is the argument, then the environment variable, then the constant.
            if (connectionString == null)
                connectionString = Environment.GetEnvironmentVariable("KDBNDP_CONNECTION_STRING") ?? ConnectionString;

            // The caller receives an open connection and must dispose it, which every caller here
            // does with using.
            var conn = new KdbndpConnection(connectionString);
            try
            {
                conn.Open();
            }
            catch (KingbaseException e)
            {
                // Only a missing database (3D000) or a failed password (28P01) is explained; every
                // server error is then rethrown.
                if (e.SqlState == "3D000")
                    Console.WriteLine("Please create a database kdbndp_tests, owned by user kdbndp_tests");
                else if (e.SqlState == "28P01")
                    Console.WriteLine("Please create a user kdbndp_tests as follows: create user kdbndp_tests with password 'kdbndp_tests'");
                throw;
            }
            return conn;
        }

        /// <summary>
        /// 测试DataTable update 
        /// </summary>
        private static void Update_DataTable()
        {
            using (KdbndpConnection conn = OpenConnection())
            {

                DataTable table = new DataTable();
                // The select lists all columns, so the adapter learns the full table shape, and
                // the command builder later uses this same query to build its insert.
                KdbndpDataAdapter sda = new KdbndpDataAdapter("select * from test_null", conn);
                sda.MissingSchemaAction = MissingSchemaAction.Add; //自动生成schems

                // Fill creates the columns and then loads every row, so the columns id, name and
                // name1 must exist in test_null for the lookups below to work.
                sda.Fill(table);

                Console.WriteLine("************  插入数据之前 ***************************");
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    Console.WriteLine(table.Rows[i]["id"]);
                    Console.WriteLine(table.Rows[i]["name"]);
                    Console.WriteLine(table.Rows[i]["name1"]);
                }
                Console.WriteLine("************  插入数据 id:10  name=jejejje name1=jejejje ***************************");
                // NewRow gives a row with the table's columns, and after Rows.Add the row has the
                // Added state, which Update turns into an INSERT.
                DataRow row = table.NewRow();
                row.BeginEdit();
                row["id"] = 10;
                row["name"] = "jejejje";
                row["name1"] = "jejejje";
                row.EndEdit();
                table.Rows.Add(row);

                // Creating the builder attaches it to sda; without it, the adapter has no
                // InsertCommand, and Update throws on the added row.
                KdbndpCommandBuilder custCB = new KdbndpCommandBuilder(sda);
                // Only rows with pending changes are sent, which here is the single new row, and
                // afterwards its changes are accepted.
                sda.Update(table);

                Console.WriteLine("************  插入数据之后 ***************************");

                // This loop prints the rows held in memory, including the new row; it does not
                // query the table again.
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    Console.WriteLine(table.Rows[i]["id"]);
                    Console.WriteLine(table.Rows[i]["name"]);
                    Console.WriteLine(table.Rows[i]["name1"]);
                }
            }
        }
        private static void Test_Returning()
        {
            using (KdbndpConnection conn = OpenConnection())
            {
                KdbndpCommand cmd = new KdbndpCommand();
                cmd.Connection = conn;
                // The returning ... into clause writes the returned name and id into the
                // placeholders :namex and :idx, so the parameter names below must match them,
                // colon included.
                cmd.CommandText = @"insert into test(id,name) values(1100,'returning into') returning name,id into :namex,:idx";
                KdbndpParameter outPutParameter1 = new KdbndpParameter();
                outPutParameter1.Direction = ParameterDirection.Output;
                outPutParameter1.ParameterName = ":namex";
                outPutParameter1.DbType = DbType.String;
                cmd.Parameters.Add(outPutParameter1);
                KdbndpParameter outPutParameter2 = new KdbndpParameter();
                outPutParameter2.Direction = ParameterDirection.Output;
                outPutParameter2.ParameterName = ":idx";
                outPutParameter2.DbType = DbType.Int32;
                cmd.Parameters.Add(outPutParameter2);
                // After the call, the Value properties hold the returned row, for example
                // 'returning into' and 1100.
                cmd.ExecuteNonQuery();
                Console.WriteLine(outPutParameter1.Value);
                Console.WriteLine(outPutParameter2.Value.ToString());
                // Dispose at the end of using would also close the connection, so this call only
                // closes it earlier.
                conn.Close();

            }
        }   

        private static void Test_Returning_Update()
        {
            using (KdbndpConnection conn = OpenConnection())
            {
                KdbndpCommand cmd = new KdbndpCommand();
                cmd.Connection = conn;
                // This changes the name of row 1100, so on success the output values are name234
                // and 1100.
                cmd.CommandText = @"update test set name='name234' where id=1100 returning name,id into :namex,:idx";
                KdbndpParameter outPutParameter1 = new KdbndpParameter();
                outPutParameter1.Direction = ParameterDirection.Output;
                outPutParameter1.ParameterName = ":namex";
                outPutParameter1.DbType = DbType.String;
                cmd.Parameters.Add(outPutParameter1);
                KdbndpParameter outPutParameter2 = new KdbndpParameter();
                outPutParameter2.Direction = ParameterDirection.Output;
                outPutParameter2.ParameterName = ":idx";
                outPutParameter2.DbType = DbType.Int32;
                cmd.Parameters.Add(outPutParameter2);
                cmd.ExecuteNonQuery();
                Console.WriteLine(outPutParameter1.Value);
                Console.WriteLine(outPutParameter2.Value.ToString());
                conn.Close();

            }
        }

        private static void Test_Returning_Delete()
        {
            using (KdbndpConnection conn = OpenConnection())
            {
                KdbndpCommand cmd = new KdbndpCommand();
                cmd.Connection = conn;
                // Delete with returning reports the values of the row as they were just before it
                // was removed.
                cmd.CommandText = @"delete from test where id =1100 returning name,id into :namex,:idx";
                KdbndpParameter outPutParameter1 = new KdbndpParameter();
                outPutParameter1.Direction = ParameterDirection.Output;
                outPutParameter1.ParameterName = ":namex";
                outPutParameter1.DbType = DbType.String;
                cmd.Parameters.Add(outPutParameter1);
                KdbndpParameter outPutParameter2 = new KdbndpParameter();
                outPutParameter2.Direction = ParameterDirection.Output;
                outPutParameter2.ParameterName = ":idx";
                outPutParameter2.DbType = DbType.Int32;
                cmd.Parameters.Add(outPutParameter2);
                cmd.ExecuteNonQuery();
                Console.WriteLine(outPutParameter1.Value);
                Console.WriteLine(outPutParameter2.Value.ToString());
                conn.Close();

            }
        }

        private static void JKTest_date()
        {
            using (KdbndpConnection conn = OpenConnection())
            {
                KdbndpCommand cmd = new KdbndpCommand();
                cmd.Connection = conn;
                // The schema-qualified name reads the table alarmlog in schema atsalarm.
                cmd.CommandText = @"select recovertime from atsalarm.alarmlog";

                using (KdbndpDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetValue returns the value as the driver's CLR type, and WriteLine
                        // prints it with that type's default formatting.
                        Console.WriteLine(reader.GetValue(0));
                    }
                }
                conn.Close();

            }
        }

        static void Main(string[] args)
        {
            Update_DataTable();
            Test_Returning();
            Test_Returning_Update();
            Test_Returning_Delete();
            JKTest_date();


            // This waits for Enter so the console output stays visible.
            Console.ReadLine();
        }
    }
}
