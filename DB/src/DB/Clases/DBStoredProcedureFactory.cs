/*
 * Chooses a stored-procedure implementation by server type and caches one instance per server kind
 * inside each factory object. SqlServer gets the SQL Server variant; every other ServerType falls
 * to PostgreSQL.
 */
using System.Data.Common;
using BD;

namespace DB.Clases
{
    public abstract class DBStoredProcedureFactory : IStoredProcedureFactory
    {
        private IStoredProcedure _postgres;
        private IStoredProcedure _sqlServer;

        public IStoredProcedure GetStoredProcedure(ServerType server)
        {
            switch (server)
            {
                case ServerType.SqlServer:
                {
                    return GetSQLServer();
                }
                // Oracle, MySql, Access, Xml and SQLite all land here and receive the PostgreSQL
                // implementation.
                default:
                {
                    return GetPostgres();
                }
            }
        }

        protected abstract IStoredProcedure CreatePostgreSQL();

        protected abstract IStoredProcedure CreateSQLServer();

        private IStoredProcedure GetPostgres()
        {
            // Built on first request, then the same instance is returned on later calls.
            if (_postgres == null)
            {
                _postgres = CreatePostgreSQL();
            }

            return _postgres;
        }

        private IStoredProcedure GetSQLServer()
        {
            if (_sqlServer == null)
            {
                _sqlServer = CreateSQLServer();
            }

            return _sqlServer;
        }
    }
}
