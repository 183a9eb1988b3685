using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.AuditTracking.Configuration
{
    /// <summary>
    /// Builds the tree of audit configurations from their paths: a group node per shared leading
    /// name, a leaf per configuration, in the order given.
    /// </summary>
    public static class AuditConfigurationTreeBuilder
    {
        /// <summary>
        /// The property configurations' tree, and with includeObjectConfigurations those of added
        /// and deleted objects too.
        /// </summary>
        public static IEnumerable<AuditConfigurationNode> GetAuditConfigurationTree(IEnumerable<AuditConfigurationInfo> configurations, bool includeObjectConfigurations = false)
        {
            var roots = new List<AuditConfigurationNode>();
            var groups = new Dictionary<string, AuditConfigurationNode>();
            foreach (AuditConfigurationInfo info in configurations.Where(c => includeObjectConfigurations || c.PropertyConfiguration != null))
            {
                IReadOnlyList<string> names = info.Path.Names;
                AuditConfigurationNode parent = null;
                for (int level = 0; level < names.Count - 1; level++)
                {
                    string key = string.Join("\n", names.Take(level + 1));
                    if (!groups.TryGetValue(key, out AuditConfigurationNode group))
                    {
                        group = new AuditConfigurationNode(names[level]);
                        groups.Add(key, group);
                        AddTo(parent, roots, group);
                    }

                    parent = group;
                }

                AddTo(parent, roots, new AuditConfigurationNode(names.LastOrDefault(), info));
            }

            return roots;
        }

        private static void AddTo(AuditConfigurationNode parent, List<AuditConfigurationNode> roots, AuditConfigurationNode node)
        {
            if (parent == null)
            {
                roots.Add(node);
            }
            else
            {
                parent.Add(node);
            }
        }
    }
}
