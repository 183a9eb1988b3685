using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shortcuts;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.Shortcuts;

namespace LormeNix.ProjectManagement.BusinessManagers.Shortcuts
{
    /// <summary>
    /// A token a shortcut's command line may hold: its stored form and the form the user reads
    /// and types.
    /// </summary>
    public sealed class ShortcutToken
    {
        public ShortcutToken(string systemValue, string localizedValue)
        {
            SystemValue = systemValue;
            LocalizedValue = localizedValue;
        }

        public string SystemValue { get; }

        public string LocalizedValue { get; }
    }

    /// <summary>
    /// A shortcut's command line that can't be worked out for the selection: the message says what
    /// is missing.
    /// </summary>
    [Serializable]
    public class ResolveShortcutCommandLineException : Exception
    {
        public ResolveShortcutCommandLineException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The manager controller of the users' shortcuts (programs started from the projects shell
    /// with a command line made from the selection): reads through the shortcut DAC's stored
    /// procedures, and works out a command line's tokens and metadata fields
    /// (<c>&lt;m&gt;property id.dynamic id[.dynamic data type]&lt;/m&gt;</c>) from the selected
    /// entity and the tree nodes above it.
    /// </summary>
    public class ShortcutEntityManagerBC : RootEntityManagerBC<ShortcutEntity, ShortcutEntityManagerBC>
    {
        private static readonly Regex MetadataRegex = new Regex(Regex.Escape(ShortcutEntity.MetadataStartTag) +
            "(?<BusinessPropertyId>[0-9a-f]{32})\\." +
            "(?<BusinessPropertyDynamicId>.*?)" +
            "(\\.(?<DynamicDataBusinessObjectTypeName>.*?))?" +
            Regex.Escape(ShortcutEntity.MetadataEndTag));

        protected override bool Realize(ShortcutEntity entity)
        {
            return true;
        }

        /// <summary>
        /// The tokens, each with its stored form and the form the user reads.
        /// </summary>
        public static IEnumerable<ShortcutToken> Tokens
        {
            get
            {
                return new[]
                {
                    new ShortcutToken(ShortcutEntity.CurrentDateToken, Resource.ShortcutToken_CurrentDate),
                    new ShortcutToken(ShortcutEntity.CurrentUserNameToken, Resource.ShortcutToken_CurrentUserName),
                    new ShortcutToken(ShortcutEntity.CurrentUserFolderPathToken, Resource.ShortcutToken_CurrentUserFolderPath),
                    new ShortcutToken(ShortcutEntity.ProgramPathToken, Resource.ShortcutToken_ProgramPath),
                    new ShortcutToken(ShortcutEntity.HomeFacilityNameToken, Resource.ShortcutToken_HomeFacilityName),
                    new ShortcutToken(ShortcutEntity.HomeFacilityRootPathToken, Resource.ShortcutToken_HomeFacilityRootPath),
                    new ShortcutToken(ShortcutEntity.StructureExportPathToken, Resource.ShortcutToken_StructureExportPath),
                    new ShortcutToken(ShortcutEntity.StructureModelPathToken, Resource.ShortcutToken_StructureModelPath),
                    new ShortcutToken(ShortcutEntity.StructureAttachmentPathToken, Resource.ShortcutToken_StructureAttachmentPath),
                    new ShortcutToken(ShortcutEntity.OrderTransactionAttachmentPathToken, Resource.ShortcutToken_OrderTransactionAttachmentPath),
                    new ShortcutToken(ShortcutEntity.ProjectAttachmentPathToken, Resource.ShortcutToken_ProjectAttachmentPath)
                };
            }
        }

        /// <summary>
        /// The shortcuts the user may see.
        /// </summary>
        public IList<ShortcutEntity> GetAllShortcuts(Guid currentUserId)
        {
            return ((ShortcutEntityDAC)DAC).GetAllShortcuts(currentUserId);
        }

        /// <summary>
        /// The shortcuts the user has put on the shell's bar, each with its place.
        /// </summary>
        public IList<ShortcutEntity> GetSelectedShortcuts(Guid currentUserId)
        {
            return ((ShortcutEntityDAC)DAC).GetSelectedShortcuts(currentUserId);
        }

        /// <summary>
        /// The command line with each token and metadata field replaced by its value for the selection.
        /// </summary>
        public static string ResolveCommandLine(string commandLine, TreeViewModel selectedTreeViewModel, BaseEntity selectedEntity, Guid? businessObjectMetadataId)
        {
            Dictionary<string, string> resolvedTokens;
            return ResolveTokensAndMetadata(commandLine, selectedTreeViewModel, selectedEntity, businessObjectMetadataId, out resolvedTokens);
        }

        /// <summary>
        /// Works out each token and metadata field the command line holds, giving each one found
        /// (in its stored form) with its value, and the command line with the values in place. A
        /// value that needs an entity the selection doesn't reach throws
        /// <see cref="ResolveShortcutCommandLineException"/>.
        /// </summary>
        public static string ResolveTokensAndMetadata(string commandLine, TreeViewModel selectedTreeViewModel, BaseEntity selectedEntity,
            Guid? businessObjectMetadataId, out Dictionary<string, string> resolvedTokens)
        {
            resolvedTokens = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(commandLine))
            {
                return commandLine ?? string.Empty;
            }

            List<BaseEntity> context = GetContext(selectedTreeViewModel, selectedEntity);
            string resolved = commandLine;

            foreach (ShortcutToken token in Tokens.Where(t => commandLine.Contains(t.SystemValue)))
            {
                string value = ResolveToken(token, context);
                resolvedTokens[token.SystemValue] = value;
                resolved = resolved.Replace(token.SystemValue, value);
            }

            foreach (Match match in MetadataRegex.Matches(commandLine))
            {
                if (resolvedTokens.ContainsKey(match.Value))
                {
                    continue;
                }

                Guid propertyId = Guid.ParseExact(match.Groups["BusinessPropertyId"].Value, "N");
                BusinessPropertyMetadata property = GetBusinessPropertyMetadataById(propertyId,
                    match.Groups["BusinessPropertyDynamicId"].Value, match.Groups["DynamicDataBusinessObjectTypeName"].Value);
                if (property == null)
                {
                    throw new ResolveShortcutCommandLineException(string.Format(CultureInfo.CurrentCulture, "The field {0} is not known.", match.Value));
                }

                string value = ResolveProperty(property, context);
                resolvedTokens[match.Value] = value;
                resolved = resolved.Replace(match.Value, value);
            }

            return resolved;
        }

        /// <summary>
        /// The property with the id; a dynamic property (one of dynamic data, such as a user
        /// defined field) is the one with the dynamic id given, of the dynamic data type given where
        /// one is.
        /// </summary>
        public static BusinessPropertyMetadata GetBusinessPropertyMetadataById(Guid businessPropertyId, string businessPropertyDynamicId, string dynamicDataBusinessObjectTypeName)
        {
            if (string.IsNullOrEmpty(businessPropertyDynamicId))
            {
                return MetadataHelper.GetBusinessPropertyMetadata(businessPropertyId);
            }

            return MetadataHelper.GetAllBusinessObjectMetadata().Cast<BusinessObjectMetadata>()
                .SelectMany(bo => bo.Properties)
                .FirstOrDefault(p => p.Id == businessPropertyId &&
                                     string.Equals(p.DynamicId, businessPropertyDynamicId, StringComparison.OrdinalIgnoreCase) &&
                                     (string.IsNullOrEmpty(dynamicDataBusinessObjectTypeName) ||
                                      string.Equals(p.DynamicDataBusinessObjectType?.ToString(), dynamicDataBusinessObjectTypeName, StringComparison.Ordinal)))
                ?? MetadataHelper.GetBusinessPropertyMetadata(businessPropertyId);
        }

        /// <summary>
        /// The property of the business object (any, where none is given) whose long name the user
        /// reads is the one given.
        /// </summary>
        public static BusinessPropertyMetadata GetBusinessPropertyMetadataByLocalizedLongName(string localizedLongName, Guid? businessObjectMetadataId)
        {
            IEnumerable<BusinessObjectMetadata> businessObjects = MetadataHelper.GetAllBusinessObjectMetadata().Cast<BusinessObjectMetadata>();
            if (businessObjectMetadataId.HasValue)
            {
                businessObjects = businessObjects.Where(bo => bo.Id == businessObjectMetadataId.Value);
            }

            return businessObjects.SelectMany(bo => bo.Properties)
                .FirstOrDefault(p => string.Equals(MetadataHelper.GetBusinessPropertyLocalizedLongName(p), localizedLongName, StringComparison.CurrentCulture));
        }

        /// <summary>
        /// The selected entity, then the models of the tree nodes from the selected one up.
        /// </summary>
        private static List<BaseEntity> GetContext(TreeViewModel selectedTreeViewModel, BaseEntity selectedEntity)
        {
            var context = new List<BaseEntity>();
            if (selectedEntity != null)
            {
                context.Add(selectedEntity);
            }

            for (TreeViewModel node = selectedTreeViewModel; node != null; node = node.Parent)
            {
                if (node.GetModel() is BaseEntity model && !context.Contains(model))
                {
                    context.Add(model);
                }
            }

            return context;
        }

        private static T Find<T>(IEnumerable<BaseEntity> context, string tokenName) where T : BaseEntity
        {
            T entity = context.OfType<T>().FirstOrDefault();
            if (entity == null)
            {
                throw new ResolveShortcutCommandLineException(string.Format(CultureInfo.CurrentCulture, "{0} needs a {1} in the selection.", tokenName, typeof(T).Name));
            }

            return entity;
        }

        private static string ResolveToken(ShortcutToken token, List<BaseEntity> context)
        {
            string name = token.LocalizedValue;
            switch (token.SystemValue)
            {
                case var t when t == ShortcutEntity.CurrentDateToken:
                    return DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case var t when t == ShortcutEntity.CurrentUserNameToken:
                    // The logon component keeps only the user's id; the name is the session's.
                    return Environment.UserName;
                case var t when t == ShortcutEntity.CurrentUserFolderPathToken:
                    return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                case var t when t == ShortcutEntity.ProgramPathToken:
                    return AppDomain.CurrentDomain.BaseDirectory;
                case var t when t == ShortcutEntity.HomeFacilityNameToken:
                    return GetHomeFacility(name).Name;
                case var t when t == ShortcutEntity.HomeFacilityRootPathToken:
                    return GetHomeFacility(name).SharedRootPath;
                case var t when t == ShortcutEntity.StructureExportPathToken:
                    return Find<Structure>(context, name).ExportPath?.FullPath ?? string.Empty;
                case var t when t == ShortcutEntity.StructureModelPathToken:
                    return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetModelPath(Find<Structure>(context, name)) ?? string.Empty;
                case var t when t == ShortcutEntity.StructureAttachmentPathToken:
                    return Find<Structure>(context, name).AttachmentPath?.FullPath ?? string.Empty;
                case var t when t == ShortcutEntity.OrderTransactionAttachmentPathToken:
                    return Find<OrderTransaction>(context, name).AttachmentPath?.FullPath ?? string.Empty;
                case var t when t == ShortcutEntity.ProjectAttachmentPathToken:
                    return Find<Project>(context, name).AttachmentPath?.FullPath ?? string.Empty;
                default:
                    return token.SystemValue;
            }
        }

        private static Facility GetHomeFacility(string tokenName)
        {
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetHomeFacility();
            if (facility == null)
            {
                throw new ResolveShortcutCommandLineException(string.Format(CultureInfo.CurrentCulture, "{0} needs a home facility.", tokenName));
            }

            return facility;
        }

        /// <summary>
        /// The value of the property on the first entity of the selection that is of the property's
        /// business object: a dynamic property's is the entity's user defined value of that field,
        /// else the property the metadata names.
        /// </summary>
        private static string ResolveProperty(BusinessPropertyMetadata property, IEnumerable<BaseEntity> context)
        {
            BusinessObjectMetadata businessObject = Metadata.GetBusinessObjectMetadata(property.BusinessObjectMetadataId);
            string objectName = businessObject?.Name;
            string longName = MetadataHelper.GetBusinessPropertyLocalizedLongName(property);

            foreach (BaseEntity entity in context)
            {
                if (objectName != null && !string.Equals(entity.GetType().Name, objectName, StringComparison.OrdinalIgnoreCase) &&
                    !(entity is IUserDefinedValuesAccessible && !string.IsNullOrEmpty(property.DynamicId)))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(property.DynamicId) && entity is IUserDefinedValuesAccessible owner &&
                    Guid.TryParse(property.DynamicId, out Guid fieldId))
                {
                    UserDefinedValue value = owner.UserDefinedValues.FirstOrDefault(v => v.UserDefinedFieldId == fieldId);
                    if (value != null)
                    {
                        return value.FieldValue ?? string.Empty;
                    }

                    continue;
                }

                PropertyInfo info = entity.GetType().GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);
                if (info != null)
                {
                    return Convert.ToString(info.GetValue(entity), CultureInfo.CurrentCulture) ?? string.Empty;
                }
            }

            throw new ResolveShortcutCommandLineException(string.Format(CultureInfo.CurrentCulture, "{0} has no value in the selection.", longName));
        }
    }
}
