/*
 * Creates or replaces a per-company PostgreSQL function for every company ID on the command line,
 * then prints the name and source of each one read back from pg_proc. ExampleFactory picks a
 * CompanyTotals set up with the drop statement and script file for the chosen server.
 * CompanyTotals sends both dropping and creating through Execute. Execute runs the SQL on the
 * connection and transaction carried by PostgreSQLTransaction, which is how the library reaches
 * the caller's open connection. Main owns that connection and opens one transaction per company.
 */
using System;
using System.Data.Common;
using System.Linq;
using Npgsql;
using BD;
using DB.Clases;

namespace Example
{
    /// <summary>
    /// La transaccion que el llamador entrega a la libreria
    /// </summary>
    public class PostgreSQLTransaction : IDB
    {
        /// <summary>
        /// Execute uses both fields together, so Transaction must have been started on this
        /// Connection.
        /// </summary>
        public NpgsqlConnection Connection;
        public NpgsqlTransaction Transaction;
    }

    /// <summary>
    /// Funcion de totales de cada compañia, borrada y creada desde un script
    /// </summary>
    public class CompanyTotals : DBStoredProcedure
    {
        /// <summary>
        /// Format string whose {0} receives the procedure name, as in DropStoredProcedure.
        /// </summary>
        private string m_dropScript;
        /// <summary>
        /// Relative script name, appended directly to _appPath with no separator added.
        /// </summary>
        private string m_scriptFile;

        public CompanyTotals(string dropScript, string scriptFile) : base("company_{0}_totals", 1, false)
        {
            m_dropScript = dropScript;
            m_scriptFile = scriptFile;
        }

        /// <summary>
        /// Lets Main turn company IDs into the function names it looks up in pg_proc.
        /// </summary>
        public string Name(string companyID)
        {
            return GetProcedureName(companyID);
        }

        public override bool DropStoredProcedure(IDB transaction, string companyID)
        {
            // With the PostgreSQL setup and a procedure name N, this runs "DROP FUNCTION IF EXISTS
            // N()".
            return Execute(transaction, string.Format(m_dropScript, GetProcedureName(companyID)));
        }

        protected override bool CreateStoredProcedure(IDB transaction, string companyID)
        {
            return Execute(transaction, ReadScript(_appPath + m_scriptFile, companyID));
        }

        private static bool Execute(IDB transaction, string sql)
        {
            // Throws InvalidCastException if the library is handed any other IDB implementation.
            PostgreSQLTransaction db = (PostgreSQLTransaction)transaction;
            try
            {
                // Enlisting in the caller's transaction lets Main roll back everything done for
                // the company when a step fails.
                using (NpgsqlCommand command = new NpgsqlCommand(sql, db.Connection, db.Transaction))
                {
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (DbException e)
            {
                // Only database errors are caught and turned into false; other exceptions reach
                // the caller.
                Console.Error.WriteLine(e.Message);
                return false;
            }
        }
    }

    public class ExampleFactory : DBStoredProcedureFactory
    {
        protected override IStoredProcedure CreatePostgreSQL()
        {
            return new CompanyTotals("DROP FUNCTION IF EXISTS {0}()", "company_totals_postgresql.sql");
        }

        protected override IStoredProcedure CreateSQLServer()
        {
            // Unlike the PostgreSQL form, the SQL Server drop statement has no parentheses after
            // the name.
            return new CompanyTotals("DROP PROCEDURE IF EXISTS {0}", "company_totals_sqlserver.sql");
        }
    }

    public static class Program
    {
        /// <summary>
        /// Example.exe "connection string" companyID [companyID ...]
        /// </summary>
        public static int Main(string[] args)
        {
            ExampleFactory factory = new ExampleFactory();
            // The cast is needed to reach Name; the factory is only asked for the PostgreSQL
            // variant here.
            CompanyTotals procedure = (CompanyTotals)factory.GetStoredProcedure(ServerType.PostgreSQL);
            // args[0] is the connection string, and everything after it is a company ID; with no
            // arguments at all, args[0] below throws.
            string[] companies = args.Skip(1).ToArray();

            using (NpgsqlConnection connection = new NpgsqlConnection(args[0]))
            {
                connection.Open();
                foreach (string companyID in companies)
                {
                    // A separate transaction per company means companies committed before a
                    // failure stay in place.
                    PostgreSQLTransaction db = new PostgreSQLTransaction { Connection = connection, Transaction = connection.BeginTransaction() };
                    if (!procedure.CreateOrUpdateStoredProcedure(db, companyID))
                    {
                        // Only the failing company's work is undone, and the exit code 1 skips the
                        // listing below.
                        db.Transaction.Rollback();
                        return 1;
                    }
                    db.Transaction.Commit();
                }

                // ANY(@names) matches every function whose name is in the array, so a company ID
                // given twice still yields one row per function.
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT proname, prosrc FROM pg_proc WHERE proname = ANY(@names) ORDER BY proname", connection))
                {
                    command.Parameters.AddWithValue("names", companies.Select(procedure.Name).ToArray());
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(reader.GetString(0) + ": " + reader.GetString(1).Trim());
                        }
                    }
                }
            }
            // Reached only after every company was committed.
            return 0;
        }
    }
}
