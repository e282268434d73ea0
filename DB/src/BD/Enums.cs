namespace BD
{
    /// <summary>
    /// Tipos de servidores de bbdd
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// Values are implicit and counted from 0 in declaration order, so SqlServer is 0 and
        /// default(ServerType) is SqlServer. Inserting a member renumbers those after it.
        /// </summary>
        SqlServer,
        Oracle,
        MySql,
        Access,
        Xml,
        SQLite,
        /// <summary>
        /// PostgreSQL is 6. The stored-procedure factory treats it like every value other than
        /// SqlServer.
        /// </summary>
        PostgreSQL
    }

    /// <summary>
    /// Tipos de datos de BBDD
    /// </summary>
    public enum DbType
    {
        /// <summary>
        /// cadena de caracteres
        /// </summary>
        Text,
        /// <summary>
        /// cadena de caracteres de tamaño ilimitado
        /// </summary>
        LongText,
        /// <summary>
        /// Members without a summary keep implicit values too: Binary is 2 and Decimal is 9.
        /// </summary>
        Binary,
        TinyInt,
        SmallInt,
        Int,
        BigInt,
        Float,
        Autonumeric,
        Decimal
    }

    /// <summary>
    /// Estados posibles de las filas de los conjuntos cargados
    /// </summary>
    public enum DbRowState
    {
        /// <summary>
        /// Fila marcada como a eliminar
        /// </summary>
        ToDelete,
        /// <summary>
        /// Fila marcada como a actualizar
        /// </summary>
        ToUpdate
    }

    /// <summary>
    /// Tipo de autentificacion del usuario en el servidor
    /// </summary>
    public enum AuthentificationSystem
    {
        /// <summary>
        /// El usuario es autentificado por el propio servidor
        /// </summary>
        DatabaseLogin,
        /// <summary>
        /// El usuario es autentificado con el usuario logeado en windows
        /// </summary>
        TrustedConnection,
        /// <summary>
        /// Se realiza una conexion directa a los ficheros de oracle
        /// </summary>
        NoTNS,
        /// <summary>
        /// Se conecta a un servidor con oracle mediante un tns
        /// </summary>
        TNS
    }

    /// <summary>
    /// Result of checking for a field. DbError keeps a failed check apart from a field that is
    /// absent.
    /// </summary>
    public enum FieldExists
    {
        /// <summary>
        /// This is value 0, so an unassigned FieldExists reads as the field being present.
        /// </summary>
        FieldExits,
        FieldNotExists,
        /// <summary>
        /// Value 2.
        /// </summary>
        DbError
    }


    /// <summary>
    /// Identificar los grupos de bb.dd de Human
    /// </summary>
    public enum DbGroup
    {
        /// <summary>
        /// Grupo Employees
        /// </summary>
        Employees,
        /// <summary>
        /// Grupo Centres
        /// </summary>
        Centre,
        /// <summary>
        /// Grupo Departments
        /// </summary>
        Department,
        /// <summary>
        /// Grupo Attendance punches, marcajes de fichajes
        /// </summary>
        AttenandancePunches,
        /// <summary>
        /// Grupo AccessPunches, marcajes de accesos
        /// </summary>
        AccessPunches,
        /// <summary>
        /// Grupo events
        /// </summary>
        Events,
        /// <summary>
        /// Grupo report templates
        /// </summary>
        ReportTemplates,
        /// <summary>
        /// Grupo terminals
        /// </summary>
        Terminals,
        /// <summary>
        /// Grupo calendars
        /// </summary>
        Calendars,
        /// <summary>
        /// Grupo schedules
        /// </summary>
        Workdays,
        /// <summary>
        /// Grupo Closure
        /// </summary>
        Closure,
        /// <summary>
        /// Grupo petitions
        /// </summary>
        Petitions,
        /// <summary>
        /// Grupo Payroll
        /// </summary>
        Payroll,
        /// <summary>
        /// Grupo Profiles
        /// </summary>
        Profiles,
        /// <summary>
        /// Grupo visitors
        /// </summary>
        Visitors,
        /// <summary>
        /// Grupo logs
        /// </summary>
        Logs,
        /// <summary>
        /// Grupo system
        /// </summary>
        System,
        /// <summary>
        /// Sin grupo
        /// </summary>
        None,
        /// <summary>
        /// Grupo Attendance photos
        /// </summary>
        AttendancePhotos,
        /// <summary>
        /// Grupo Settings
        /// </summary>
        Settings,
        /// <summary>
        /// Grupo errors
        /// </summary>
        Errors,
        /// <summary>
        /// Grupo fundae
        /// </summary>
        Fundae
    }

    /// <summary>
    /// Estados de copia
    /// </summary>
    public enum BackupState
    {
        /// <summary>
        /// Realizando copia de una tabla
        /// </summary>
        Table,
        /// <summary>
        /// Realizando final de copia
        /// </summary>
        Finished,
        /// <summary>
        /// Realizando copia de una compañia
        /// </summary>
        Company,
        /// <summary>
        /// Realizando copia de un grupo
        /// </summary>
        Group
    }
}
