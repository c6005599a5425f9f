namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// A file that holds licenses.
    /// </summary>
    public class LicenseFile
    {
    }
}
