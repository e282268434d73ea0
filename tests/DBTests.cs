/*
 * Tests for the stored-procedure base class and its factory, run against subclasses that record
 * each drop and create as a line in a list kept on a fake transaction. Each test reads that list
 * afterwards, so the order of the lines is what it checks. A drop is expected before the create,
 * and a failed drop is expected to stop the create. The factory test counts how many variants were
 * built, to check that each one is made once and then handed out again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Xunit;
using BD;
using DB.Clases;

namespace Tests
{
    public class DBTests
    {
        /// <summary>
        /// Implements the empty IDB so it can be passed where a transaction is expected.
        /// RecordingProcedure casts the transaction back to this type, so no other IDB works with
        /// it.
        /// </summary>
        private class Transaction : IDB
        {
            public List<string> Calls = new List<string>();
        }

        private class RecordingProcedure : DBStoredProcedure
        {
            public bool DropSucceeds = true;
            private string m_script;

            /// <summary>
            /// The name pattern goes to the base constructor. The tests expect {0} to be filled
            /// with the company ID: "7" gives totals_7.
            /// </summary>
            public RecordingProcedure(string script) : base("totals_{0}", 1, false)
            {
                m_script = script;
            }

            /// <summary>
            /// Returns DropSucceeds, so a test can make the drop fail and see whether the create
            /// still runs.
            /// </summary>
            public override bool DropStoredProcedure(IDB transaction, string companyID)
            {
                ((Transaction)transaction).Calls.Add("drop " + GetProcedureName(companyID));
                return DropSucceeds;
            }

            /// <summary>
            /// Records the script text after ReadScript has put the company ID into it. The first
            /// test compares this line with its expected string.
            /// </summary>
            protected override bool CreateStoredProcedure(IDB transaction, string companyID)
            {
                ((Transaction)transaction).Calls.Add("create " + GetProcedureName(companyID) + ": " + ReadScript(m_script, companyID));
                return true;
            }
        }

        private class Factory : DBStoredProcedureFactory
        {
            /// <summary>
            /// Incremented by each Create method below. The factory test reads it to show how many
            /// variants were actually built.
            /// </summary>
            public int Built;

            protected override IStoredProcedure CreatePostgreSQL()
            {
                Built++;
                return new RecordingProcedure("postgresql.sql");
            }

            protected override IStoredProcedure CreateSQLServer()
            {
                Built++;
                return new RecordingProcedure("sqlserver.sql");
            }
        }

        [Fact]
        public void CreateOrUpdate_drops_then_creates_for_the_company()
        {
            string script = Path.GetTempFileName();
            File.WriteAllText(script, "CREATE FUNCTION totals_{0}()");
            Transaction transaction = new Transaction();

            // The script is a temp file holding the pattern. ReadScript is expected to replace {0}
            // with "7", giving "CREATE FUNCTION totals_7()".
            Assert.True(new RecordingProcedure(script).CreateOrUpdateStoredProcedure(transaction, "7"));

            Assert.Equal(new[] { "drop totals_7", "create totals_7: CREATE FUNCTION totals_7()" }, transaction.Calls);
        }

        [Fact]
        public void CreateOrUpdate_skips_the_create_when_the_drop_fails()
        {
            Transaction transaction = new Transaction();

            // "missing.sql" does not exist. Because the drop fails, the create must never read the
            // file, so the drop is the only recorded call.
            Assert.False(new RecordingProcedure("missing.sql") { DropSucceeds = false }.CreateOrUpdateStoredProcedure(transaction, "7"));

            Assert.Equal(new[] { "drop totals_7" }, transaction.Calls);
        }

        [Fact]
        public void Factory_gives_SqlServer_its_variant_and_every_other_server_the_PostgreSQL_one_built_once()
        {
            Factory factory = new Factory();

            IStoredProcedure sqlServer = factory.GetStoredProcedure(ServerType.SqlServer);
            IStoredProcedure postgres = factory.GetStoredProcedure(ServerType.PostgreSQL);

            Assert.NotSame(sqlServer, postgres);
            // Oracle has no variant of its own and is expected to get the very object built for
            // PostgreSQL.
            Assert.Same(postgres, factory.GetStoredProcedure(ServerType.Oracle));
            Assert.Same(sqlServer, factory.GetStoredProcedure(ServerType.SqlServer));
            // Four lookups build only two variants, so a second lookup for a server reuses the
            // first object.
            Assert.Equal(2, factory.Built);
        }
    }
}
