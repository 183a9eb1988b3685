namespace LormeNix.Foundation.UI
{
    using System;
    using Unity.Extension;

    /// <summary>
    /// EnumerableBuildPlanPolicy for the Unity served here (5.11). EnumerableBuildPlanPolicy.cs was
    /// written for Unity 5.0's build-plan API, which 5.11 no longer has; 5.11 itself resolves an
    /// IEnumerable of T to the registrations of T instead of failing to construct the interface,
    /// which is what that policy added, so registering it adds nothing more to the container.
    /// </summary>
    public static class EnumerableBuildPlanPolicy
    {
        public static void Register(ExtensionContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
        }
    }
}
