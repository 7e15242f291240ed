// Stand-in for the maker's library TsDotNetLib, which can't be had: reads values under HKEY_LOCAL_MACHINE.

namespace TsDotNetLib
{
    #region Registry class

    /// <summary>
    /// Reads values under HKEY_LOCAL_MACHINE.
    /// </summary>
    public static class Registry
    {
        #region Public methods

        /// <summary>
        /// Whether the value exists under the key at path in HKEY_LOCAL_MACHINE.
        /// </summary>
        public static bool ValueExistsLM(string path, string name)
        {
            return GetValueLM(path, name) != null;
        }

        /// <summary>
        /// The value under the key at path in HKEY_LOCAL_MACHINE as a string, null when there is none.
        /// </summary>
        public static string GetStringLM(string path, string name)
        {
            object value = GetValueLM(path, name);
            return value == null ? null : value.ToString();
        }

        #endregion

        #region Private methods

        private static object GetValueLM(string path, string name)
        {
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path, false))
            {
                return key == null ? null : key.GetValue(name);
            }
        }

        #endregion
    }
    #endregion
}
