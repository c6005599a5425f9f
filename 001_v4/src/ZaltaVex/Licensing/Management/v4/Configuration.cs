using System.ComponentModel;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace ZaltaVex.Licensing.Management.v4
{
    /// <summary>
    /// Static-only settings holder; it is abstract so it is never instantiated.
    /// </summary>
    public abstract class Configuration
    {
        /// <summary>
        /// Name of the configuration section that is read for management settings.
        /// </summary>
        internal const string ManagementSectionName = "licenseManagement";
        /// <summary>
        /// Registry path under which management settings are stored; it keeps a v3.0 segment even
        /// though this library is v4.
        /// </summary>
        internal const string ManagementRegistryPath = "Software\\ELRORA\\ZaltaVex\\v3.0\\Management";
        internal static LicenseStrings CachedResources;
        /// <summary>
        /// Cached after the first lookup; assigning KeyFolder replaces the cached value.
        /// </summary>
        internal static string CachedKeyFolder;

        private static LicenseStrings Strings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public static string KeyFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string Sponsor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
        public static string DeveloperMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }
    }
}
