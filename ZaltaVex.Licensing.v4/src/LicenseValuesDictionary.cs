using System;
using System.Collections.Generic;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// Named values of a license request.
    /// </summary>
    public class LicenseValuesDictionary : Dictionary<string, string>
    {
    }
}
