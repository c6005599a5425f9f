using System;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// Handles an event about a license.
    /// </summary>
    public delegate void LicenseEventHandler(object sender, EventArgs e);
}
