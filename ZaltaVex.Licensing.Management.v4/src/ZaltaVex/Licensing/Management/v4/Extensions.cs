/*
 * Defines the contract for converting binary data into a printable license code and back, and the
 * holder for the three cached management settings.
 */
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Principal;
using ZaltaVex.Licensing.Management.v4;
using ZaltaVex.Licensing.v4;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace ZaltaVex.Licensing.Management.v4
{
    public interface ILicenseCodeSupport
    {
        /// <summary>
        /// The symbols a code may use; in the base-N codec classes the first one also stands for
        /// each leading zero byte.
        /// </summary>
        string CharacterSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        byte[] MakeCode(byte[] data);
        [MethodImpl(MethodImplOptions.NoInlining)]
        byte[] ParseCode(byte[] code);
    }

    /// <summary>
    /// Holds the three management settings that Configuration.Strings loads once.
    /// </summary>
    internal class LicenseStrings
    {
        internal string KeyFolder;
        internal string Sponsor;
        internal string DeveloperMode;
    }
}
