/*
 * Provides a static Initialize method whose body runs no code.
 */
namespace LormeNix.Utilities.Analogs
{
    public static class AssemblyInitializer
    {
        public static void Initialize()
        {
        }
    }
}
