using System.Collections.Generic;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// A file that holds licenses.
    /// </summary>
    public class LicenseFile
    {
        public List<SecureLicense> Licenses { get; } = new List<SecureLicense>();
    }
}
