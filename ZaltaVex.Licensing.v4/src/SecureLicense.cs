namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// One license of a license file.
    /// </summary>
    public class SecureLicense
    {
        public string SerialNumber { get; set; }

        /// <summary>
        /// The license key's signature over the license; null for an unsigned license.
        /// </summary>
        public byte[] Signature { get; set; }
    }
}
