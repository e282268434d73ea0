using DB.Clases;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;

namespace BD
{
    #region Delegados
    /// <summary>
    /// Delegado para actualizar tablas y modificar bases de datos
    /// </summary>
    public delegate bool UpdateMethod(string companyId, IDB transaction);


    /// <summary>
    /// Unlike the update and insert delegates, it receives no company ID or transaction, so nothing
    /// in its signature ties the settings to one company.
    /// </summary>
    public delegate IEnumerable<DbSettings> LoadSettings();
    /// <summary>
    /// Delegado para actualizar tablas y modificar bases de datos
    /// </summary>
    public delegate bool NSUpdateMethod(string companyId, NSIDB transaction);


    /// <summary>
    /// Delegado para realizar la insercion de registros por defecto de una compañia
    /// </summary>
    public delegate bool InsertDefaults(string companyId, IDB transaction);


    /// <summary>
    /// Delegado para realizar la insercion de registros por defecto de una compañia
    /// </summary>
    public delegate bool NSInsertDefaults(string companyId, NSIDB transaction);
    #endregion
}
