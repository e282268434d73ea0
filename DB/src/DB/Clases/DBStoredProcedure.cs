/*
 * Base class for a stored procedure whose name and script text are both templated on a company id.
 * Subclasses supply the create and drop steps. CreateOrUpdateStoredProcedure runs drop and then
 * create on the caller's transaction. Version and obsolescence values are only carried for
 * callers.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DB.Clases;

namespace DB.Clases
{
    public abstract class DBStoredProcedure : IStoredProcedure
    {
        protected string m_procedureName;
        public double Version { get; set; }
        public bool IsObsolete { get; set; }
        public double ObsoletedInVersion { get; set; }
        /// <summary>
        /// Script folder sits beside the executing assembly and ends in a backslash, so a file name
        /// can be appended directly.
        /// </summary>
        protected string _appPath =
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + @"Scripts\StoredProcedures\";
        protected abstract bool CreateStoredProcedure(BD.IDB transaction, string companyID);
        public abstract bool DropStoredProcedure(BD.IDB transaction, string companyID);


        public DBStoredProcedure(string procedureName, double version, bool isObsolete, double obsoletedInVersion = 0)
        {
            m_procedureName = procedureName;
            Version = version;
            IsObsolete = isObsolete;
            ObsoletedInVersion = obsoletedInVersion;
        }
        protected string GetProcedureName(string companyID)
        {
            // The name is a format pattern: "sp_{0}_Totals" with companyID "01" gives
            // "sp_01_Totals".
            return string.Format(m_procedureName, companyID);
        }
        protected string ReadScript(string file, string companyID)
        {
            // The whole file is formatted, so literal braces in the script must be doubled or
            // string.Format throws.
            return string.Format(System.IO.File.ReadAllText(file), companyID);
        }
        public bool CreateOrUpdateStoredProcedure(BD.IDB transaction, string companyID)
        {
            // Dropping first keeps create from colliding with an existing procedure; create runs
            // only when drop returns true.
            bool resultado = DropStoredProcedure(transaction, companyID);
            if (resultado)
            {
                resultado = CreateStoredProcedure(transaction, companyID);
            }
            return resultado;
        }

    }
}
