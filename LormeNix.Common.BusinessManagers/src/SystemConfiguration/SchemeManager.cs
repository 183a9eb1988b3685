using System;
using System.Collections.Generic;
using LormeNix.Common;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// What a scheme set group is registered with: its display name.
    /// </summary>
    public class RegisteredSchemesetGroupBuilder
    {
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// What a scheme set (a tile of a group) is registered with: its display name, the settings id
    /// its rows are stored under and their kind.
    /// </summary>
    public class RegisteredSchemesetBuilder
    {
        public string DisplayName { get; set; }

        public Guid SettingsId { get; set; }

        public RegisteredSchemesetTypes RegType { get; set; }
    }

    /// <summary>
    /// The scheme set groups and their tiles known to the process. The functional areas (the
    /// materials initializer, part 159) register theirs at start; a group may sit under a parent.
    /// </summary>
    public sealed class SchemeManager
    {
        private readonly List<RegisteredSchemesetGroup> _groups = new List<RegisteredSchemesetGroup>();

        private SchemeManager()
        {
        }

        public static SchemeManager Instance { get; } = new SchemeManager();

        /// <summary>
        /// The organization whose scheme sets were last reloaded (none before the first reload).
        /// </summary>
        public IOrganization Organization { get; private set; }

        /// <summary>
        /// Reads the scheme sets again for the organization. They are registered in this process,
        /// not stored, so the registrations stay and now serve that organization.
        /// </summary>
        public void Reload(IOrganization organization)
        {
            Organization = organization ?? throw new ArgumentNullException(nameof(organization));
        }

        /// <summary>
        /// Registers a group, under the parent when one is given, from the builder's current values.
        /// </summary>
        public IRegisteredSchemesetGroup RegisterGroup(RegisteredSchemesetGroupBuilder builder, IRegisteredSchemesetGroup parentGroup = null)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            var group = new RegisteredSchemesetGroup(builder.DisplayName, parentGroup);
            lock (_groups)
                _groups.Add(group);
            return group;
        }

        /// <summary>
        /// Registers a tile in the group from the builder's current values.
        /// </summary>
        public void RegisterItem(RegisteredSchemesetBuilder builder, IRegisteredSchemesetGroup group)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            var owner = group as RegisteredSchemesetGroup;
            if (owner == null)
                throw new ArgumentException("The group was not registered with the scheme manager.", nameof(group));
            lock (_groups)
                owner.Items.Add(new RegisteredSchemesetBuilder { DisplayName = builder.DisplayName, SettingsId = builder.SettingsId, RegType = builder.RegType });
        }

        private sealed class RegisteredSchemesetGroup : IRegisteredSchemesetGroup
        {
            public RegisteredSchemesetGroup(string displayName, IRegisteredSchemesetGroup parent)
            {
                DisplayName = displayName;
                Parent = parent;
            }

            public string DisplayName { get; }

            public IRegisteredSchemesetGroup Parent { get; }

            public List<RegisteredSchemesetBuilder> Items { get; } = new List<RegisteredSchemesetBuilder>();

            public Guid SettingsId => Guid.Empty;

            public RegisteredSchemesetTypes RegType => RegisteredSchemesetTypes.SystemSettings;
        }
    }
}
