namespace OpenNETCF.Desktop.Communication
{
    /// <summary>
    /// Provided static access to registry roots
    /// </summary>
    public sealed class CERegistry
    {
        /// <summary>
        /// HKLM
        /// </summary>
        public static readonly CERegistryKey LocalMachine = new CERegistryKey(0x80000002, "\\HKEY_LOCAL_MACHINE", true, true);
        /// <summary>
        /// HKCU
        /// </summary>
        public static readonly CERegistryKey CurrentUser = new CERegistryKey(0x80000001, "\\HKEY_CURRENT_USER", true, true);
        /// <summary>
        /// HKCR
        /// </summary>
        public static readonly CERegistryKey ClassesRoot = new CERegistryKey(0x80000000, "\\HKEY_CLASSES_ROOT", true, true);
        /// <summary>
        /// HKU
        /// </summary>
        public static readonly CERegistryKey Users = new CERegistryKey(0x80000003, "\\HKEY_USERS", true, true);
    }
}
