namespace DB.Enums
{
    /// <summary>
    /// Estados de la aplicacion
    /// </summary>
    public enum ApplicationState
    {
        /// <summary>
        /// Cerrandose
        /// </summary>
        OnClosing,
        /// <summary>
        /// Arrancando
        /// </summary>
        OnStarting,
    }

    /// <summary>
    /// Define un momento del mes
    /// </summary>
    public enum MomentOfTheMonth
    {
        /// <summary>
        /// Implicit values 0, 1, 2 do not follow calendar order, because the end of the month sits
        /// before halfway.
        /// </summary>
        FirstOfTheMonth, //Principio de mes
        EndOfTheMonth, //final de mes
        HalfwayThroughTheMonth, //mediados de mes
    }


    /// <summary>
    /// Frecuencia del volcado de base de datos
    /// </summary>
    public enum BackupFrecuency
    {
        /// <summary>
        /// Daily is 0 and therefore the default value.
        /// </summary>
        Daily,  //Diario
        Weekly, //Semanal
        Monthly, //Mensual
    }
}
