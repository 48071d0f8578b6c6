using Microsoft.Win32;

namespace CommonUtils.OsRegistry
{
    /// <summary>
    /// Wraps a RegistryKey, which is null when the key that was opened does not exist.
    /// </summary>
    public class RegistryKeyWrapper : RegistryKeyWrapperInterface
    {
        private RegistryKey m_registryKey;

        public RegistryKeyWrapper(RegistryKey registryKey)
        {
            m_registryKey = registryKey;
        }

        public RegistryKeyWrapper OpenLocalMachineSubKey(string keyPath)
        {
            return new RegistryKeyWrapper(Registry.LocalMachine.OpenSubKey(keyPath));
        }

        public RegistryKeyWrapper OpenSubKey(string keyPath)
        {
            return new RegistryKeyWrapper(m_registryKey.OpenSubKey(keyPath));
        }

        public bool IsNull()
        {
            return m_registryKey == null;
        }
    }
}
