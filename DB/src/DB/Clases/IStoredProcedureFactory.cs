/*
 * Maps a database server type to its stored-procedure implementation.
 */
using System.Data.Common;
using BD;

namespace DB.Clases
{
    public interface IStoredProcedureFactory
    {
        IStoredProcedure GetStoredProcedure(ServerType server);
    }
}
