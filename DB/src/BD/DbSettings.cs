namespace BD
{
    /// <summary>
    /// Configuracion que devuelve LoadSettings
    /// </summary>
    public class DbSettings
    {
    }
}
