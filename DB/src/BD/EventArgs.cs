using System;
using System.Windows.Forms;
using DB.Enums;


namespace BD
{
    public delegate void UpdateDatabaseProgressHandler(object sender, UpdateDatabaseProgressEventArgs e);
    public delegate void UpdateDatabaseFinishedHandler(object sender, EventArgs e);
    /// <summary>
    /// argumentos del progreso de la actualizacion de la bbdd
    /// </summary>
    public class UpdateDatabaseProgressEventArgs : EventArgs
    {
    }
    /// <summary>
    /// argumentos para los metodos de actualizar campos de la bbdd
    /// </summary>
    public struct UpdateTableArguments
    {
        /// <summary>
        /// Held as a double, like stored-procedure versions, so 2.1 compares above 2.05.
        /// </summary>
        public double CurrentVerion;
        public string CompanyId;
    }
}
