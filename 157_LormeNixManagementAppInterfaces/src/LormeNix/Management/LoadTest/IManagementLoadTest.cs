/*
 * Load-test entry point that takes a settings file path and returns an int result.
 */
namespace LormeNix.Management.LoadTest
{
    public interface IManagementLoadTest
    {
        int SelectAndExecuteTest(string settingsFilePath);
    }
}
