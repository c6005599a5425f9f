using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ZaltaVex.Licensing.v4
{
    /// <summary>
    /// String resources of one assembly, looked up by key in its embedded resource table.
    /// </summary>
    public class StaticResources
    {
        internal readonly ResourceManager Manager;

        public StaticResources(string baseName, Assembly assembly)
        {
            Manager = new ResourceManager(baseName, assembly);
        }

        /// <summary>
        /// Returns the message stored under the key for the current UI culture, or null when the
        /// table has no such key.
        /// </summary>
        public string GetString(string key)
        {
            return Manager.GetString(key, CultureInfo.CurrentUICulture);
        }
    }
}
