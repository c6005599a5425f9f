namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// Support details that travel with a license test.
    /// </summary>
    public class SupportInfo
    {
    }
}
