using System.Windows;
using System.Windows.Media;

namespace LormeNix.Management.Common.UI.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="DependencyObject"/>.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Recursively searches the logical and visual trees for an ancestral <see cref="DependencyObject"/> that is of the same type as <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the ancestor.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <returns>The ancestor of the specified type if found in the logical or visual tree; Otherwise, null.</returns>
        public static T FindAncestor<T>(this DependencyObject dependencyObject) where T : DependencyObject
        {
            // The starting object itself is never tested; the search begins at its parent.
            var parent = dependencyObject;
            while (parent != null)
            {
                // Parent is reassigned before the test, so a null parent ends the loop on the next
                // check.
                parent = GetParent(parent);
                if (parent is T result)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Recursively searches the logical and visual trees for an ancestral <see cref="DependencyObject"/> that is of the same type as <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of the ancestor.</typeparam>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="ancestor">When this method returns, contains the ancestor of the specified type if found in the logical or visual tree; Otherwise, the default value of <see cref="DependencyObject"/>.</param>
        /// <returns>true if an ancestor of the specified type is found in the logical or visual tree; Otherwise, false.</returns>
        public static bool TryFindAncestor<T>(this DependencyObject dependencyObject, out T ancestor) where T : DependencyObject
        {
            ancestor = dependencyObject.FindAncestor<T>();
            return ancestor != null;
        }

        private static DependencyObject GetParent(DependencyObject dependencyObject)
        {
            // VisualTreeHelper cannot walk content elements, so their content or logical parent is
            // used instead.
            if (dependencyObject is ContentElement contentElement)
            {
                var parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                {
                    return parent;
                }

                // Falls back to the logical parent when there is no content parent; it is null for
                // content elements that are not framework content elements.
                return (dependencyObject as FrameworkContentElement)?.Parent;
            }

            return VisualTreeHelper.GetParent(dependencyObject);
        }
    }
}
