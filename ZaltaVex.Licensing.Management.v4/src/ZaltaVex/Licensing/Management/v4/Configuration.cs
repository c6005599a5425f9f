/*
 * Loads three management settings, KeyFolder, Sponsor and DeveloperMode, and serves them through
 * static properties. On first use the Strings getter reads the licenseManagement section of the
 * application configuration and a registry key under the current user. For each setting it takes
 * the section's value first and the registry's only when the section has none. The filled
 * LicenseStrings is cached in CachedStrings, so later edits to either source go unseen while that
 * field is set. KeyFolder adds its own cache on top, and its setter can override it without
 * touching CachedStrings.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using ZaltaVex.Licensing.v4;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace ZaltaVex.Licensing.Management.v4
{
    public abstract class Configuration
    {
        /// <summary>
        /// The section is ignored unless GetSection returns it as a NameValueCollection, because
        /// the as cast then gives null.
        /// </summary>
        internal const string ManagementSectionName = "licenseManagement";
        /// <summary>
        /// Opened under the current user's hive, so each Windows user has separate fallback values.
        /// </summary>
        internal const string ManagementRegistryPath = "Software\\ELRORA\\ZaltaVex\\v3.0\\Management";
        internal static LicenseStrings CachedStrings;
        /// <summary>
        /// Null means not yet read, so KeyFolder fills it from Strings on its next get.
        /// </summary>
        internal static string CachedKeyFolder;

        private static LicenseStrings Strings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Once CachedStrings is set, later calls return that same instance without reading
                // configuration or registry again.
                if (CachedStrings == null)
                {
                    NameValueCollection section = ConfigurationManager.GetSection(ManagementSectionName) as NameValueCollection;
                    // OpenSubKey returns null when the key is absent; ReadSetting accepts a null
                    // key, and using skips Dispose for null.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ManagementRegistryPath))
                    {
                        LicenseStrings strings = new LicenseStrings();
                        strings.KeyFolder = ReadSetting(section, key, "KeyFolder");
                        strings.Sponsor = ReadSetting(section, key, "Sponsor");
                        strings.DeveloperMode = ReadSetting(section, key, "DeveloperMode");
                        CachedStrings = strings;
                    }
                }
                return CachedStrings;
            }
        }

        /// <summary>
        /// Reads a setting from the configuration section, or from the registry key when the
        /// section does not give it.
        /// </summary>
        private static string ReadSetting(NameValueCollection section, RegistryKey key, string name)
        {
            // A null section or a name missing from it yields null, and only null falls through to
            // the registry.
            string value = section == null ? null : section[name];
            if (value == null && key != null)
            {
                object stored = key.GetValue(name);
                // Any stored registry type is turned into text with ToString, so a DWORD value of
                // 1 comes back as the string 1.
                value = stored == null ? null : stored.ToString();
            }
            return value;
        }

        public static string KeyFolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Setting KeyFolder to null makes the next get reload it from the cached Strings.
                if (CachedKeyFolder == null)
                {
                    CachedKeyFolder = Strings.KeyFolder;
                }
                return CachedKeyFolder;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { CachedKeyFolder = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string Sponsor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Strings.Sponsor; }
        }
        /// <summary>
        /// Returned as the raw setting text, and nothing here parses it as a boolean.
        /// </summary>
        public static string DeveloperMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Strings.DeveloperMode; }
        }
    }
}
