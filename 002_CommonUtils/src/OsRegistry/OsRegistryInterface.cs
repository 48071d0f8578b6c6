/*
 * Registry contract: the entry point opens a local-machine subkey as a wrapper. That wrapper opens
 * further subkeys, returned as the concrete RegistryKeyWrapper, and reports IsNull.
 */
using System.Security.AccessControl;

namespace CommonUtils.OsRegistry
{
    public interface OsRegistryInterface
    {
        RegistryKeyWrapperInterface OpenLocalMachineSubKey(string keyPath);
    }

    public interface RegistryKeyWrapperInterface
    {
        RegistryKeyWrapper OpenLocalMachineSubKey(string keyPath);

        RegistryKeyWrapper OpenSubKey(string keyPath);

        bool IsNull();
    }
}
