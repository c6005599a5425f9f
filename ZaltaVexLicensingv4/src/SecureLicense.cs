namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// One license of a license file.
    /// </summary>
    public class SecureLicense
    {
        public string SerialNumber { get; set; }
    }
}
