/*
 * Creates a test key with a Sub child under HKEY_LOCAL_MACHINE, checks that IsNull is false for
 * opened keys and true for missing ones, and deletes the tree afterwards.
 */
using CommonUtils.OsRegistry;
using Microsoft.Win32;
using Xunit;

namespace BootstrapperUtilityApp.Tests
{
    public class RegistryKeyWrapperTests
    {
        private const string TEST_KEY = @"SOFTWARE\BootstrapperUtilityAppTests";

        [Fact]
        public void OpenKeys_IsNullOnlyForAMissingKey()
        {
            Registry.LocalMachine.CreateSubKey(TEST_KEY + @"\Sub").Close();
            try
            {
                // The wrapped null is never touched, because OpenLocalMachineSubKey reads
                // Registry.LocalMachine rather than the wrapped key.
                RegistryKeyWrapper key = new RegistryKeyWrapper(null).OpenLocalMachineSubKey(TEST_KEY);
                Assert.False(key.IsNull());
                Assert.False(key.OpenSubKey("Sub").IsNull());
                Assert.True(key.OpenSubKey("Missing").IsNull());
                // OpenLocalMachineSubKey works from any wrapper, including one that is already
                // open.
                Assert.True(key.OpenLocalMachineSubKey(TEST_KEY + @"\Missing").IsNull());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(TEST_KEY);
            }
        }
    }
}
