/*
 * Contract for a per-company stored procedure: drop it, drop and recreate it, and expose its
 * version and obsolescence.
 */
using System;
using System.Data.Common;
using BD;

namespace DB.Clases
{
    public interface IStoredProcedure
    {
        bool DropStoredProcedure(IDB transaction, string companyID);
        bool CreateOrUpdateStoredProcedure(IDB transaction, string companyID);
        bool IsObsolete { get; set; }

        #region Version y vistas obsoletas 
        double Version { get; set; }
        double ObsoletedInVersion { get; set; }
        #endregion


    }
}
