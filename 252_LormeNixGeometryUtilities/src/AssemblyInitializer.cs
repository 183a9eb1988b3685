/*
 * Provides an empty Initialize entry point; calling it does nothing.
 */
namespace LormeNix.Geometry.Utilities
{
    public static class AssemblyInitializer
    {
        public static void Initialize()
        {
        }
    }
}
