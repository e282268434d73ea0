namespace BD
{
    /// <summary>
    /// Transaccion que el llamador entrega a los procedimientos almacenados y a los delegados
    /// </summary>
    public interface IDB
    {
    }

    /// <summary>
    /// Transaccion que el llamador entrega a los delegados NS
    /// </summary>
    public interface NSIDB
    {
    }
}
