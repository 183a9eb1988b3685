using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The kinds of settings groups the settings plug-ins register.
    /// </summary>
    public enum RegisteredSchemesetTypes
    {
        SystemSettings,
        OrganizationSetting,
        UserSetting,
    }

    /// <summary>
    /// A registered settings group: the settings id its rows are stored under and its kind.
    /// </summary>
    public interface IRegisteredSchemesetGroup
    {
        Guid SettingsId { get; }

        RegisteredSchemesetTypes RegType { get; }
    }

    /// <summary>
    /// The settings groups known to the process, by kind. The settings plug-ins register theirs
    /// at start (parts 292 and 159, not in the build yet); the data mover reads them to know which
    /// settings to move.
    /// </summary>
    public sealed class SettingsRegistrar
    {
        private readonly List<IRegisteredSchemesetGroup> _groups = new List<IRegisteredSchemesetGroup>();

        private SettingsRegistrar()
        {
        }

        public static SettingsRegistrar Instance { get; } = new SettingsRegistrar();

        /// <summary>
        /// A group that holds registered settings under a display name; only its items are listed.
        /// </summary>
        public IRegisteredSchemesetGroup RegisterGroup(RegisteredSchemesetGroupBuilder builder, IRegisteredSchemesetGroup parentGroup = null)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            return new RegisteredSettings(Guid.Empty, RegisteredSchemesetTypes.SystemSettings);
        }

        /// <summary>
        /// Registers the builder's settings id under its kind.
        /// </summary>
        public void RegisterItem(RegisteredSchemesetBuilder builder, IRegisteredSchemesetGroup group)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            lock (_groups)
                _groups.Add(new RegisteredSettings(builder.SettingsId, builder.RegType));
        }

        public IEnumerable<IRegisteredSchemesetGroup> GetRegisteredGroups(RegisteredSchemesetTypes type)
        {
            lock (_groups)
            {
                return _groups.Where(group => group.RegType == type).ToList();
            }
        }

        public IEnumerable<Guid> GetRegisteredSettingsIds(RegisteredSchemesetTypes type)
        {
            return GetRegisteredGroups(type).Select(group => group.SettingsId).Distinct().ToList();
        }
    
        private sealed class RegisteredSettings : IRegisteredSchemesetGroup
        {
            public RegisteredSettings(Guid settingsId, RegisteredSchemesetTypes regType)
            {
                SettingsId = settingsId;
                RegType = regType;
            }

            public Guid SettingsId { get; }

            public RegisteredSchemesetTypes RegType { get; }
        }
    }
}
