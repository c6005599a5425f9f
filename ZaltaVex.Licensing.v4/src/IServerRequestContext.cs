namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// The state of one client request that license server handlers share.
    /// </summary>
    public interface IServerRequestContext
    {
    }
}
