/*
 * Converts data-transfer options into a template object that can be saved as indented XML, and
 * rebuilds options from such a template. CreateTemplate walks the option filters and writes an
 * organization area, a system area and a user area, each holding providers with data ids and
 * selection rules. LoadOptionsFromTemplate reverses this: it resolves the stored connection
 * strings and organization names to live contexts, then rebuilds the filters through the Load
 * helpers. DeserializeTemplate checks the root SchemaVersion before reading and moves connection
 * strings out of files below version 4. CreateTemplatesFromSyncData builds one transfer template
 * per organization from the sync events recorded since a given time.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Roles;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.MaterialManagement.BusinessEntities.Enums;
using LormeNix.MaterialManagement.Resources;
using Access = LormeNix.Foundation.Utilities.Serialization.InformationAccessAttribute.Access;
using DataTransfer = LormeNix.Materials.Common.DataTransfer;
using SystemConfiguration = LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Common.DataTransferLib
{
    public static class TemplateUtilities
    {
        /// <summary>
        /// These fixed ids are the keys CreateTemplate writes and the load path matches on, so they
        /// must stay equal between writing and reading. If the area ids changed, FindTemplateNode
        /// would return null for saved templates and those areas would be skipped. If the scheme or
        /// settings provider id changed, saved providers would fall through to the custom-provider
        /// branch.
        /// </summary>
        static readonly Guid _orgAreaId = new Guid( "{8CF2699C-ABFD-4731-9EDD-08B03AAE70AE}" );
        static readonly Guid _sysAreaId = new Guid( "{DEDB0063-808A-405C-A075-AD2B0305E03A}" );
        static readonly Guid _userAreaId = new Guid( "{BBD8B8B9-592E-4BB0-9522-3ADFC740EB2B}" );
        static readonly Guid _schemesProviderId = new Guid( "{4CC22806-CE3A-4E4E-B51E-5611DB8229D5}" );
        static readonly Guid _settingsProviderId = new Guid( "{C277E68D-ECE8-49B6-8F13-0A61F6FF7BAE}" );

        /// <summary>
        /// Read-only accessors that expose the same fixed ids to other code in the assembly.
        /// </summary>
        internal static Guid OrgAreaId { get { return _orgAreaId; } }
        internal static Guid SysAreaId { get { return _sysAreaId; } }
        internal static Guid UserAreaId { get { return _userAreaId; } }
        internal static Guid SchemesProviderId { get { return _schemesProviderId; } }
        internal static Guid SettingsProviderId { get { return _settingsProviderId; } }

        #region Template serialization

        #region SerializeTemplate (x2)

        /// <summary>
        /// File.Create truncates an existing file at the path. The file stream is disposed when the
        /// stream overload returns, and also when it throws.
        /// </summary>
        public static void SerializeTemplate( DataMoverTemplate template, string path )
        {
            if ( template == null )
            {
                throw new ArgumentNullException( "template" );
            }
            if ( String.IsNullOrWhiteSpace( path ) )
            {
                throw new ArgumentNullOrWhiteSpaceException( "path" );
            }

            using ( Stream stream = File.Create( path ) )
            {
                SerializeTemplate( template, stream );
            }
        }

        /// <summary>
        /// The XmlWriter is disposed at the end of the using block, which flushes the output.
        /// XmlWriterSettings.CloseOutput defaults to false, so the caller's stream stays open and
        /// remains owned by the caller.
        /// </summary>
        public static void SerializeTemplate( DataMoverTemplate template, Stream stream )
        {
            if ( template == null )
            {
                throw new ArgumentNullException( "template" );
            }
            if ( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }

            XmlSerializer xmlSerializer = new XmlSerializer( typeof( DataMoverTemplate ) );
            var settings = new XmlWriterSettings
                           {
                               Indent = true
                           };

            using ( XmlWriter writer = XmlWriter.Create( stream, settings ) )
            {
                xmlSerializer.Serialize( writer, template );
            }
        }

        #endregion SerializeTemplate (x2)

        #region DeserializeTemplate (x2)

        /// <summary>
        /// No argument check is done here; File.OpenRead throws on a bad path. A file stream is
        /// seekable, which the stream overload requires for its two passes.
        /// </summary>
        public static DataMoverTemplate DeserializeTemplate( string path )
        {
            using ( Stream stream = File.OpenRead( path ) )
            {
                return DeserializeTemplate( stream );
            }
        }

        /// <summary>
        /// Reads the stream twice. The first reader looks only at the root element's SchemaVersion
        /// attribute and accepts values from 1 through CurrentSchemaVersion. The second reader
        /// deserializes the template. XmlReader.Create leaves the stream open by default, so the
        /// rewind between the two passes works.
        /// </summary>
        public static DataMoverTemplate DeserializeTemplate( Stream stream )
        {
            // Check scheme version
            int version = -1;
            using ( XmlReader reader = XmlReader.Create( stream ) )
            {
                // MoveToContent skips the XML declaration and whitespace and stops on the root
                // element, so the indexer reads the root's attribute.
                reader.MoveToContent();
                string str = reader[ "SchemaVersion" ];
                if ( str != null )
                {
                    // When parsing fails, TryParse sets version to 0 and the -1 default is lost.
                    // Both a missing attribute (-1) and a non-numeric one (0) are still rejected
                    // by the range check below.
                    Int32.TryParse( str, out version );
                }

                // For example, SchemaVersion="0", or a value one above CurrentSchemaVersion,
                // throws here before anything is deserialized.
                if ( (version < 1) || (version > DataMoverTemplate.CurrentSchemaVersion) )
                {
                    // Unsupported version of this file format
                    throw new NotSupportedException( "Stream data is not of a supported version" );
                }
            }

            // Version ok, proceed
            stream.Seek( 0, SeekOrigin.Begin );
            // The stream is read twice, once for the version check and once for deserialization,
            // so it must be seekable. A non-seekable stream such as a network stream fails at the
            // Seek call.
            // XmlSerializer leaves [Obsolete] members out, so the connections of the older files
            // are read through overrides that take those two members in again.
            var overrides = new XmlAttributeOverrides();
            overrides.Add( typeof( DataMoverTemplate ), "DBConnFrom", new XmlAttributes() );
            overrides.Add( typeof( DataMoverTemplate ), "DBConnTo", new XmlAttributes() );
            XmlSerializer serializer = new XmlSerializer( typeof( DataMoverTemplate ), overrides );
            DataMoverTemplate template;
            using ( XmlReader reader = XmlReader.Create( stream ) )
            {
                template = (DataMoverTemplate) serializer.Deserialize( reader );
            }

            // Compatibility with older version of this file format
            if ( version < 4 )
            {
                // Files of versions 1 to 3 keep their connection strings in the legacy members.
                // They are copied into FromDB and ToDB, and the legacy members are cleared so the
                // template holds a single copy. For version 4 and later, the legacy members keep
                // whatever was read.
                template.FromDB.SetConnectionString( template.DBConnFrom );
                template.DBConnFrom = null;
                template.ToDB.SetConnectionString( template.DBConnTo );
                template.DBConnTo = null;
            }

            return template;
        }

        #endregion DeserializeTemplate (x2)

        #endregion Template serialization

        #region LoadOptionsFromTemplate

        /// <summary>
        /// Clears the filter selection, then fills the options from the template. Values the caller
        /// has already set on the options take precedence: action, import mode, file name, explicit
        /// contexts, organization name overrides and the user target. Problems do not throw. Each
        /// one is added as a message and, for most, a flag in errors, and loading continues. The
        /// returned list holds every message.
        /// </summary>
        public static IEnumerable<string> LoadOptionsFromTemplate( DataTransferOptions options, DataMoverTemplate template,
                                                                   out TemplateErrors errors )
        {
            if ( options == null )
            {
                throw new ArgumentNullException( "options" );
            }
            if ( template == null )
            {
                throw new ArgumentNullException( "template" );
            }

            // Resetting and turning off select-all means only what the template lists ends up
            // selected. ToUsers is cleared so that a previous user list does not survive when no
            // target users are resolved below.
            options.DataFilter.Reset();
            options.DataFilter.SetFilterSelectAll( false );
            options.ToUsers = null;

            errors = new TemplateErrors();

            // Collects every problem message. The same list is passed to FindDataContext and
            // FindOrg so their reports land here too.
            List<string> errorMessages = new List<string>();

            // Check whether the action in the template matches what we currently have.
            // The template doesn't necessarily have to have the exact same action because we might allow the action to
            // be changed at run time.

            // Check if an action is already specified
            if ( ( options.DoAction != DataTransferOptions.Action.None ) &&
                // if so, see if incoming action is the same as the current one
                 ( options.DoAction != template.Action ) &&
                // if not, check if we are trying to export data to a file
                 ( ( options.DoAction != DataTransferOptions.Action.ExportToFile ) ||
                // if so, allow to export to a file if the incoming template has Action == Transfer
                   ( template.Action != DataTransferOptions.Action.Transfer ) ) )
            {
                // If not, report the error
                errorMessages.Add( String.Format( Properties.Resources.IncompatibleAction, template.Action,
                                                  options.DoAction ) );
                // The condition above rejects any differing action, except an ExportToFile request
                // over a Transfer template. For example, options ExportToFile with template
                // Transfer passes, while options ImportFromFile with template Transfer sets this
                // flag. The caller's action is kept, because DoAction is only replaced later when
                // it is None.
                errors.IncompatibleAction = true;
                // But continue here and specify the action that we have
            }

            // FROM database

            bool notConfigured;
            // Returns null without an error when the template has no source connection string.
            // notConfigured is set only when a string is present, no explicit context is in use,
            // and the string is not among the configured databases.
            IDataContext fromDB = FindDataContext( options.SourceContextInfo, template.FromDB.GetConnectionString(), errorMessages, out notConfigured );
            if ( notConfigured )
            {
                errors.FromDbNotConfigured = true;
            }

            // TO database

            IDataContext toDB = FindDataContext( options.TargetContextInfo, template.ToDB.GetConnectionString(), errorMessages, out notConfigured );
            if ( notConfigured )
            {
                errors.ToDbNotConfigured = true;
            }

            // Organizations

            IOrganization fromOrg = null;
            IOrganization toOrg = null;
            // The organization area's blob is a string array with the source name at index 0 and
            // the target name at index 1, as written by CreateTemplate and
            // CreateTemplatesFromSyncData. An array shorter than two elements fails on the
            // indexing below.
            DataMoverTemplate.Area orgArea = FindTemplateNode( template.Areas, _orgAreaId );
            if ( orgArea != null )
            {
                string[] organizations = orgArea.Blob.ToObject<string[]>();
                // A non-null OrgName on the context info replaces the template's name. An empty
                // override gives a null organization without any error flag.
                fromOrg = FindOrg( fromDB, organizations[ 0 ], options.SourceContextInfo.OrgName, errorMessages, out notConfigured );
                if ( notConfigured )
                {
                    errors.FromOrgNotFound = true;
                }
                toOrg = FindOrg( toDB, organizations[ 1 ], options.TargetContextInfo.OrgName, errorMessages, out notConfigured );
                if ( notConfigured )
                {
                    errors.ToOrgNotFound = true;
                }
            }

            // User-specific data
            DataMoverTemplate.Area userArea = FindTemplateNode( template.Areas, _userAreaId );

            // System-level data
            DataMoverTemplate.Area sysArea = FindTemplateNode( template.Areas, _sysAreaId );

            // The contexts are applied only after both lookups; either may be null when the
            // template has no connection or it could not be resolved.
            options.SourceContextInfo.SetContext( fromDB );
            options.TargetContextInfo.SetContext( toDB );

            // The template's import mode is used only when the caller has not chosen one.
            if ( options.ImportMode == SystemConfiguration.ImportMode.NotSet )
            {
                options.ImportMode = template.ImportMode;
            }
            options.SourceContextInfo.Organization = fromOrg;
            options.TargetContextInfo.Organization = toOrg;

            if ( options.DoAction == DataTransferOptions.Action.None )
            {
                options.DoAction = template.Action;
            }

            if ( String.IsNullOrEmpty( options.FileName ) )
            {
                options.FileName = template.FileName;
            }

            // Unlike action, import mode and file name, the export option ids are always taken
            // from the template.
            options.DataFilter.ExportOptionIds = template.ExportOptions;

            // Org, system and user providers are loaded in that order. Each area is skipped when
            // the template does not contain it.
            if ( orgArea != null )
            {
                LoadOrgTemplateProviders( orgArea.Providers, options.DataFilter );
            }
            if ( sysArea != null )
            {
                LoadSysTemplateProviders( sysArea.Providers, options.DataFilter );
            }
            if ( userArea != null )
            {
                LoadUserTemplateProviders( userArea.Providers, options.DataFilter );

                // Target users are resolved only when a target context exists and exactly one
                // per-user filter was loaded. With zero or several filters, ToUsers stays null.
                if ( ( toDB != null ) && ( options.DataFilter.UserFilters.Count() == 1 ) )
                {
                    var users = new List<User>();

                    var allUsers = Utilities.GetUsers( toDB, true );

                    var userTarget = options.TargetContextInfo.UserTarget;

                    // A user target set by the caller overrides the user ids stored in the
                    // template. The flags combine, and users are appended in a fixed order: the
                    // specific user, then the default-user entry, then all users.
                    if ( userTarget.Type != DataTransferOptions.UserTargetType.NotSpecified )
                    {
                        if ( userTarget.Type.HasFlag( DataTransferOptions.UserTargetType.OneSpecific ) &&
                             !String.IsNullOrEmpty( userTarget.SpecificUser ) )
                        {
                            // Find specific user
                            User user = allUsers.FirstOrDefault( item => String.Equals( item.QualifiedUserName, userTarget.SpecificUser, StringComparison.OrdinalIgnoreCase ) );
                            // User names are compared with OrdinalIgnoreCase against
                            // QualifiedUserName. An unknown name adds a message and sets the flag,
                            // but the other flags still add their users.
                            if ( null == user )
                            {
                                errorMessages.Add( String.Format( Properties.Resources.UserNameNotFound, userTarget.SpecificUser ) );
                                errors.ToUsersNotFound = true;
                            }
                            else
                            {
                                users.Add( user );
                            }
                        }

                        if ( userTarget.Type.HasFlag( DataTransferOptions.UserTargetType.DefaultUser ) )
                        {
                            // A null entry stands for the default user. This matches
                            // CreateTemplate, which writes Guid.Empty for a null user, and the
                            // template branch below, which turns Guid.Empty back into null.
                            users.Add( null );
                        }

                        if ( userTarget.Type.HasFlag( DataTransferOptions.UserTargetType.AllUsers ) )
                        {
                            users.AddRange( allUsers );
                        }
                    }
                    else
                    {
                        // The user ids stored in the template
                        var usersInTemplate = userArea.Blob.ToObject<Guid[]>();

                        // Each stored id is handled on its own. Guid.Empty becomes a null entry
                        // without a lookup. An id missing from the target users is reported and
                        // skipped, and the remaining ids are still resolved.
                        foreach ( Guid userId in usersInTemplate )
                        {
                            User user = null;
                            bool usersFound = true;

                            if ( userId != Guid.Empty )
                            {
                                user = allUsers.FirstOrDefault( item => item.Id == userId );
                                if ( null == user )
                                {
                                    usersFound = false;

                                    errorMessages.Add( String.Format( Properties.Resources.UserIdNotFound, userId ) );
                                    errors.ToUsersNotFound = true;
                                }
                            }

                            if ( usersFound )
                            {
                                users.Add( user );
                            }
                        }
                    }

                    // Assigned even when the list ends up empty, for example when every stored id
                    // was missing.
                    options.ToUsers = users;
                }
            }

            // An empty list means no problem was found; the flags in errors carry the same
            // findings in typed form.
            return errorMessages;
        }

        #endregion LoadOptionsFromTemplate

        #region CreateTemplate

        /// <summary>
        /// Builds a template from the options. Three areas are always added, in the order org,
        /// system, user, even when they hold no providers. A provider is added only when its filter
        /// selects something. Throws NotImplementedException when a schemeset or scheme filter has
        /// selection rules, because the template cannot store them.
        /// </summary>
        public static DataMoverTemplate CreateTemplate( DataTransferOptions options )
        {
            if ( options == null )
            {
                throw new ArgumentNullException( "options" );
            }

            DataMoverTemplate template = new DataMoverTemplate
                                         {
                                             Action = options.DoAction,
                                             ImportMode = options.ImportMode,
                                             FileName = options.FileName
                                         };
            template.ExportOptions.AddRange( options.DataFilter.ExportOptionIds );

            // The source connection is stored only for Transfer and ExportToFile, and the target
            // connection only for Transfer and ImportFromFile. Any other action stores neither
            // connection.
            if ( ( template.Action == DataTransferOptions.Action.Transfer ) ||
                 ( template.Action == DataTransferOptions.Action.ExportToFile ) )
            {
                // For these actions, the source context info must carry a non-null DataContext, or
                // this line throws.
                template.FromDB.SetConnectionString( options.SourceContextInfo.DataContext.ConnectionString );
            }
            if ( ( template.Action == DataTransferOptions.Action.Transfer ) ||
                 ( template.Action == DataTransferOptions.Action.ImportFromFile ) )
            {
                template.ToDB.SetConnectionString( options.TargetContextInfo.DataContext.ConnectionString );
            }

            // Organizations
            DataMoverTemplate.Area area = new DataMoverTemplate.Area { Id = _orgAreaId };
            template.Areas.Add( area );

            string[] organizations = new[]
                                     {
                                         options.SourceContextInfo.Organization == null
                                             ? String.Empty
                                             : options.SourceContextInfo.Organization.Name,
                                         options.TargetContextInfo.Organization == null
                                             ? String.Empty
                                             : options.TargetContextInfo.Organization.Name
                                     };
            // Always two names, with an empty string for a missing organization, in the
            // source-then-target order that LoadOptionsFromTemplate indexes.
            area.Blob = organizations.ToBlob();


            // Each fixed provider id is written only when its filter includes something, or when
            // its flag is true. LoadOrgTemplateProviders maps each id back to the same filter
            // member, so adding a provider here needs a matching branch there.
            AddProviderItems( area, DataTransfer.MaterialListsProviderId,                 options.DataFilter.MaterialLists );
            AddProviderItems( area, DataTransfer.MaterialCategoriesProviderId,            options.DataFilter.MaterialCategories );
            AddProviderItems( area, DataTransfer.ApplicationCategoriesProviderId,         options.DataFilter.ApplicationCategories );
            AddProviderItems( area, DataTransfer.MaterialCostCategoriesProviderId,        options.DataFilter.MaterialCostCategories );
            AddProviderItems( area, DataTransfer.MaterialSubstitutionCategoriesProviderId,options.DataFilter.MaterialSubstitutionCategories );

            AddProviderItems( area, DataTransfer.MaterialRoundingProviderId,              options.DataFilter.RoundingWastageSchemes );
            AddProviderItems( area, DataTransfer.MaterialAccumulationProviderId,          options.DataFilter.AccumulationSchemes );
            AddProviderItems( area, DataTransfer.MaterialCostSchemesProviderId,           options.DataFilter.MaterialCostSchemes );
            AddProviderItems( area, DataTransfer.PartCodesProviderId,                     options.DataFilter.PartCodeLevels );
            AddProviderItems( area, DataTransfer.MaterialDefaultsProviderId,              options.DataFilter.MaterialDefaults );
            AddProviderItems( area, DataTransfer.MaterialAliasesProviderId,               options.DataFilter.IncludeMaterialAliases );
            AddProviderItems( area, DataTransfer.MaterialSymbolDefinitionsProviderId,     options.DataFilter.IncludeSymbolsDefinitions );
            AddProviderItems( area, DataTransfer.MaterialSymbolsProviderId,               options.DataFilter.IncludeMaterialSymbols );
            AddProviderItems( area, DataTransfer.ItemMasterProviderId,                    options.DataFilter.IncludeAllInventory );

            // Configuration schemesets
            if ( options.DataFilter.SchemeSets.IncludeAny )
            {
                // Only explicitly included schemesets and schemes can be saved; any rule aborts
                // the whole template.
                if ( options.DataFilter.SchemeSets.SelectionRules.Any() )
                {
                    throw new NotImplementedException( "Schemesets do not support selection rules" );
                }

                DataMoverTemplate.Provider provider = new DataMoverTemplate.Provider { Id = _schemesProviderId };
                area.Providers.Add( provider );

                foreach ( ISelectedItem<SchemesetFilter> schemesetItem in options.DataFilter.SchemeSets.IncludedItems )
                {
                    SchemesetFilter schemeset = schemesetItem.Item;
                    if ( schemeset.Schemes.SelectionRules.Any() )
                    {
                        throw new NotImplementedException( "Schemes do not support selection rules" );
                    }

                    // The load side parses this first field with new Guid, so it must produce a
                    // Guid string.
                    string id = Convert.ToString( schemeset.Id, CultureInfo.InvariantCulture );

                    foreach ( ISelectedItem<IEnumerable<string>> schemeItem in schemeset.Schemes.IncludedItems )
                    {
                        IEnumerable<string> schemeNames = schemeItem.Item;
                        // Each Data id is the schemeset id followed by tab-separated scheme names.
                        // For example, an id with names A and B becomes id + "\tA\tB". A schemeset
                        // with two included name lists gives two entries with the same id, and the
                        // load side merges them. Scheme names must not contain tabs, since loading
                        // splits on tab.
                        var items = new StringBuilder( id );
                        foreach ( string schemeName in schemeNames )
                        {
                            items.Append( '\t' ).Append( schemeName );
                        }
                        DataMoverTemplate.Data data = new DataMoverTemplate.Data
                                                      {
                                                          Id = items.ToString()
                                                      };
                        provider.DataItems.Add( data );
                    }
                }
            }


            // The organization's settings and custom providers follow the fixed providers in the
            // same area.
            AddProviderItems( area, options.DataFilter.OrgFilter );


            // System-level data

            area = new DataMoverTemplate.Area { Id = _sysAreaId };
            template.Areas.Add( area );

            AddProviderItems( area, options.DataFilter.SysFilter );


            // User-specific data

            area = new DataMoverTemplate.Area { Id = _userAreaId };
            template.Areas.Add( area );

            // Include info about the target users into the template
            List<Guid> users = new List<Guid>();
            // A null user is stored as Guid.Empty. The blob is written even when ToUsers is null,
            // as an empty array.
            if ( options.ToUsers != null )
            {
                foreach ( User user in options.ToUsers )
                {
                    Guid userId = user?.Id ?? Guid.Empty;
                    users.Add( userId );
                }
            }
            Guid[] usersInTemplate = users.ToArray();
            area.Blob = usersInTemplate.ToBlob();

            // Each user filter writes its own set of providers, and each provider's blob carries
            // that user's id. Two users selecting the same provider therefore give two providers
            // with the same id, told apart only by their blobs, which FindOrCreateUserFilter uses
            // to regroup them.
            foreach ( PerUserFilter userFilter in options.DataFilter.UserFilters )
            {
                foreach ( DataMoverTemplate.Provider provider in AddProviderItems( area, userFilter ) )
                {
                    provider.Blob = userFilter.UserId.ToBlob();
                }
            }

            return template;
        }

        #region AddProviderItems (x3)
        #region Applies to DataMoverTemplate

        /// <summary>
        /// Writes the settings provider first, then one provider per included custom provider.
        /// Filters that include nothing are left out. The written providers are returned so the
        /// caller can tag them, which the user area does with the user id.
        /// </summary>
        static List<DataMoverTemplate.Provider> AddProviderItems( DataMoverTemplate.Area area, CommonDataFilter commonFilter )
        {
            var providers = new List<DataMoverTemplate.Provider>();

            DataMoverTemplate.Provider provider = AddProviderItems( area,
                                                                    _settingsProviderId,
                                                                    commonFilter.Settings );
            if ( provider != null )
            {
                providers.Add( provider );
            }

            foreach ( ISelectedItem<ProviderIdFilter> providerItem in commonFilter.Providers.IncludedItems )
            {
                ProviderIdFilter providerIdFilter = providerItem.Item;
                provider = AddProviderItems( area,
                                             providerIdFilter.ProviderId,
                                             providerIdFilter.IncludeDataIds );
                if ( provider != null )
                {
                    providers.Add( provider );
                }
            }

            return providers;
        }

        /// <summary>
        /// Returns null and adds nothing when the filter includes nothing. Otherwise the provider
        /// is attached to the area before it is filled. Rules are stored under their node path with
        /// the rule type as an int. Items are written as invariant-culture strings, which
        /// LoadIdFilter parses back.
        /// </summary>
        static DataMoverTemplate.Provider AddProviderItems<T>( DataMoverTemplate.Area area,
                                                               Guid providerId,
                                                               ItemFilter<T> items )
        {
            DataMoverTemplate.Provider provider = null;

            if ( items.IncludeAny )
            {
                provider = new DataMoverTemplate.Provider { Id = providerId };

                area.Providers.Add( provider );

                foreach ( KeyValuePair<string, SelectionRule> selectionRuleItem in items.SelectionRules )
                {
                    DataMoverTemplate.ActiveSelectionRule sr = new DataMoverTemplate.ActiveSelectionRule
                                                               {
                                                                   NodePath = selectionRuleItem.Key,
                                                                   Type = (int) selectionRuleItem.Value.RuleType
                                                               };
                    // The Data element is optional, so we only create it when it's needed
                    if ( selectionRuleItem.Value.RuleType != SelectionRuleType.SelectAll )
                    {
                        sr.Data = new DataMoverTemplate.SelectionRuleData
                                  {
                                      Substring = selectionRuleItem.Value.Substring
                                  };
                    }
                    provider.SelectionRules.Add( sr );
                }

                foreach ( ISelectedItem<T> selectedItem in items.IncludedItems )
                {
                    T item = selectedItem.Item;
                    DataMoverTemplate.Data data = new DataMoverTemplate.Data
                                                  {
                                                      Id = Convert.ToString( item, CultureInfo.InvariantCulture )
                                                  };
                    provider.DataItems.Add( data );
                }
            }

            return provider;
        }

        /// <summary>
        /// The presence of the provider alone records a true flag; it carries no data items. The
        /// load side sets the matching flag whenever the id appears.
        /// </summary>
        static DataMoverTemplate.Provider AddProviderItems( DataMoverTemplate.Area area,
                                                            Guid providerId, bool includeItems )
        {
            DataMoverTemplate.Provider provider = null;

            if ( includeItems )
            {
                provider = new DataMoverTemplate.Provider { Id = providerId };

                area.Providers.Add( provider );
            }

            return provider;
        }

        #endregion Applies to DataMoverTemplate
        #endregion AddProviderItems (x3)

        #endregion CreateTemplate

        #region CreateTemplatesFromSyncData

        /// <summary>
        /// Reads the sync events since lastSyncTimeUtc from the primary context and returns the
        /// collection's timestamp as nextSyncTimeUtc for the next call. Events are sorted by
        /// organization and then provider, so a single pass can group them. A new template starts
        /// whenever the organization changes, and a new provider entry whenever the provider
        /// changes. Events of an organization missing from the primary database add one message and
        /// are dropped.
        /// </summary>
        public static void CreateTemplatesFromSyncData( DateTime lastSyncTimeUtc,
                                                        out List<DataMoverTemplate> templates, out DateTime nextSyncTimeUtc,
                                                        out IEnumerable<string> errors )
        {
            IDataContext priDB = DataContextBuilder.PrimaryContext;
            IEnumerable<IOrganization> orgs = Utilities.GetOrgs( priDB );

            DataSyncEventCollection eventsCollection = DataSyncEventManager.GetEventsSince( priDB, lastSyncTimeUtc );

            nextSyncTimeUtc = eventsCollection.Timestamp;

            templates = new List<DataMoverTemplate>();

            // Order all events by Org id and then by data provider id

            var eventsToBeExported = eventsCollection.Events.OrderBy(
                                                                      e => e.OrganizationId )
                                                     .ThenBy(
                                                             e => e.DataProviderId );

            Guid? orgIdSoFar = null;
            Guid? providerIdSoFar = null;
            DataMoverTemplate.Area orgArea = null;
            DataMoverTemplate.Provider provider = null;
            var errorMessages = new List<string>();
            // errors is the same list object that is filled below, so messages added later are
            // visible to the caller.
            errors = errorMessages;

            foreach ( DataSyncEvent eventItem in eventsToBeExported )
            {
                // When the organization changes, the provider state is reset so the new
                // organization's first event always opens a new provider. If the organization is
                // not found, orgArea and provider stay null and that organization's events are
                // skipped.
                if ( ( orgIdSoFar == null ) || ( eventItem.OrganizationId != orgIdSoFar.Value ) )
                {
                    orgIdSoFar = eventItem.OrganizationId;
                    providerIdSoFar = null;
                    orgArea = null;
                    provider = null;

                    // Create new template with the org
                    IOrganization org = orgs.FirstOrDefault( o => o.Id == eventItem.OrganizationId );
                    if ( org != null )
                    {
                        // Always a full Transfer from the primary database. The target
                        // organization name is left empty and no target connection is set.
                        DataMoverTemplate template = new DataMoverTemplate
                                                     {
                                                         Action = DataTransferOptions.Action.Transfer,
                                                         ImportMode = SystemConfiguration.ImportMode.Full
                                                     };
                        template.FromDB.SetConnectionString( priDB.ConnectionString );

                        var orgItems = new[] { org.Name, String.Empty };
                        orgArea = new DataMoverTemplate.Area
                                  {
                                      Id = _orgAreaId,
                                      Blob = orgItems.ToBlob()
                                  };
                        template.Areas.Add( orgArea );

                        templates.Add( template );
                    }
                    else
                    {
                        errorMessages.Add( String.Format( Properties.Resources.OrgIdNotFound, eventItem.OrganizationId ) );
                    }
                }

                if ( orgArea != null )
                {
                    // This branch runs only for a known organization. Because the events are
                    // ordered, each provider id appears once per organization area.
                    if ( ( providerIdSoFar == null ) || ( eventItem.DataProviderId != providerIdSoFar.Value ) )
                    {
                        providerIdSoFar = eventItem.DataProviderId;

                        // Create new provider entry

                        provider = new DataMoverTemplate.Provider { Id = eventItem.DataProviderId };
                        orgArea.Providers.Add( provider );
                    }
                }

                if ( provider != null )
                {
                    // Every event becomes one data item, so repeated events for the same data id
                    // give repeated entries.
                    DataMoverTemplate.Data data = new DataMoverTemplate.Data
                                                  {
                                                      Id = eventItem.DataId
                                                  };
                    provider.DataItems.Add( data );
                }
            }
        }

        #endregion CreateTemplatesFromSyncData

        #region Finding areas/providers within the template

        /// <summary>
        /// Returns the first node with a matching id, or null when there is none; later duplicates
        /// are ignored.
        /// </summary>
        static T FindTemplateNode<T>( IEnumerable<T> nodes, Guid nodeId )
            where T : DataMoverTemplate.ITemplateNode
        {
            return nodes.FirstOrDefault( item => item.Id == nodeId );
        }

        #endregion Finding areas/providers within the template

        #region Loading options from the template

        #region LoadXXXTemplateProviders
        /// <summary>
        /// Dispatches each provider by id. The fixed ids fill their typed id filters. The flag
        /// providers set their flag to true regardless of data. The scheme provider is rebuilt from
        /// its tab-joined entries. Any other id, including the settings provider, goes to the
        /// organization's common filter.
        /// </summary>
        static void LoadOrgTemplateProviders( IEnumerable<DataMoverTemplate.Provider> providers, DataFilter filter )
        {
            foreach ( DataMoverTemplate.Provider provider in providers )
            {
                if ( provider.Id == DataTransfer.MaterialListsProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialLists );
                }
                else if ( provider.Id == DataTransfer.MaterialCategoriesProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialCategories );
                }
                else if ( provider.Id == DataTransfer.ApplicationCategoriesProviderId )
                {
                    LoadIdFilter( provider, filter.ApplicationCategories );
                }
                else if ( provider.Id == DataTransfer.MaterialCostCategoriesProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialCostCategories );
                }
                else if ( provider.Id == DataTransfer.MaterialSubstitutionCategoriesProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialSubstitutionCategories );
                }
                else if ( provider.Id == DataTransfer.MaterialRoundingProviderId )
                {
                    LoadIdFilter( provider, filter.RoundingWastageSchemes );
                }
                else if ( provider.Id == DataTransfer.MaterialAccumulationProviderId )
                {
                    LoadIdFilter( provider, filter.AccumulationSchemes );
                }
                else if ( provider.Id == DataTransfer.MaterialCostSchemesProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialCostSchemes );
                }
                else if ( provider.Id == DataTransfer.PartCodesProviderId )
                {
                    LoadIdFilter( provider, filter.PartCodeLevels );
                }
                else if ( provider.Id == DataTransfer.MaterialDefaultsProviderId )
                {
                    LoadIdFilter( provider, filter.MaterialDefaults );
                }
                else if ( provider.Id == DataTransfer.MaterialAliasesProviderId )
                {
                    filter.IncludeMaterialAliases = true;
                }
                else if ( provider.Id == DataTransfer.MaterialSymbolDefinitionsProviderId )
                {
                    filter.IncludeSymbolsDefinitions = true;
                }
                else if ( provider.Id == DataTransfer.MaterialSymbolsProviderId )
                {
                    filter.IncludeMaterialSymbols = true;
                }
                else if ( provider.Id == DataTransfer.ItemMasterProviderId )
                {
                    filter.IncludeAllInventory = true;
                }

                // These providers are part of the export manager but need special care because the info is interpreted
                // by the framework and not by a data access component.
                // Configuration schemesets
                else if ( provider.Id == _schemesProviderId )
                {
                    // This list contains entries of the form:
                    // id, scheme names separated by tabs

                    foreach ( DataMoverTemplate.Data data in provider.DataItems )
                    {
                        // The first field must be a Guid string; new Guid throws FormatException
                        // otherwise.
                        string[] items = data.Id.Split( '\t' );

                        // Is this schemeset already defined
                        Guid schemesetId = new Guid( items[ 0 ] );
                        // Entries that share a schemeset id merge into one filter. A new filter
                        // starts with select-all off, so only the listed names are selected.
                        SchemesetFilter schemesetFilter =
                                filter.SchemeSets.IncludedItems
                                      .FirstOrDefault( inclItem => inclItem.Item.Id == schemesetId )
                                      ?.Item;
                        if ( schemesetFilter == null )
                        {
                            // New schemeset
                            schemesetFilter = new SchemesetFilter
                                              {
                                                  Id = schemesetId
                                              };
                            schemesetFilter.Schemes.IsSelectAll = false;
                            filter.SchemeSets.AddItem( schemesetFilter, true );
                        }

                        // For example, "id\tA\tB" splits into three items and yields ["A","B"]. An
                        // entry holding only the id yields an empty name array, which is still
                        // added.
                        string[] schemeNames = new string[ items.Length - 1 ];
                        Array.Copy( items, 1, schemeNames, 0, schemeNames.Length );

                        schemesetFilter.Schemes.AddItem( schemeNames, true );
                    }
                }
                else
                {
                    LoadCommonDataFilter( provider, filter.OrgFilter );
                }
            }
        }

        /// <summary>
        /// The settings provider id selects the Settings id filter. Every other id becomes a custom
        /// provider filter holding string data ids.
        /// </summary>
        static void LoadCommonDataFilter( DataMoverTemplate.Provider provider, CommonDataFilter filter )
        {
            if ( provider.Id == _settingsProviderId )
            {
                LoadIdFilter( provider, filter.Settings );
            }
            else
            {
                LoadCustomFilter( provider, filter.Providers );
            }
        }

        /// <summary>
        /// Every provider in the system area goes to the system filter; no fixed ids are checked
        /// here.
        /// </summary>
        static void LoadSysTemplateProviders( IEnumerable<DataMoverTemplate.Provider> providers, DataFilter filter )
        {
            foreach ( DataMoverTemplate.Provider provider in providers )
            {
                LoadCommonDataFilter( provider, filter.SysFilter );
            }
        }

        /// <summary>
        /// Rebuilds the per-user filters, grouped by the user id in each provider's blob, and
        /// replaces filter.UserFilters as a whole. The result has one filter per distinct user id,
        /// in the order the ids first appear.
        /// </summary>
        static void LoadUserTemplateProviders( IEnumerable<DataMoverTemplate.Provider> providers, DataFilter filter )
        {
            var userFilters = new List<PerUserFilter>();

            foreach ( DataMoverTemplate.Provider provider in providers )
            {
                PerUserFilter userFilter = FindOrCreateUserFilter( userFilters, provider );

                // Load easy selectors
                LoadCommonDataFilter( provider, userFilter );
            }

            filter.UserFilters = userFilters;
        }

        static PerUserFilter FindOrCreateUserFilter( ICollection<PerUserFilter> userFilters,
                                                     DataMoverTemplate.Provider provider )
        {
            // The provider blob must deserialize as a Guid, as written by CreateTemplate.
            // Providers with the same id merge into one user filter.
            Guid userId = provider.Blob.ToObject<Guid>();

            PerUserFilter userFilter = userFilters.FirstOrDefault( item => item.UserId == userId );
            if ( userFilter == null )
            {
                userFilter = new PerUserFilter { UserId = userId };
                // Select-all is turned off on both parts, so only the items loaded from the
                // template count.
                userFilter.Providers.IsSelectAll = false;
                userFilter.Settings.IsSelectAll = false;
                userFilters.Add( userFilter );
            }

            return userFilter;
        }

        /// <summary>
        /// When T is Guid, each id is parsed with new Guid. Otherwise the string is passed to
        /// Convert.ChangeType; a string T keeps the id as is. Selection rules are loaded after the
        /// items.
        /// </summary>
        static void LoadIdFilter<T>( DataMoverTemplate.Provider provider, ItemFilter<T> idFilter )
        {
            bool isGuidBase = typeof( T ) == typeof( Guid );

            foreach ( DataMoverTemplate.Data data in provider.DataItems )
            {
                object item = isGuidBase ? new Guid( data.Id ) : (object) data.Id;
                idFilter.AddItem( (T) Convert.ChangeType( item, typeof( T ) ), true );
            }

            LoadSelectionRules( provider, idFilter );
        }

        /// <summary>
        /// Rules are stored by NodePath through the indexer, so a later rule with the same path
        /// replaces an earlier one. When Data is absent, as AddProviderItems writes for SelectAll,
        /// Substring keeps its default.
        /// </summary>
        static void LoadSelectionRules<T>( DataMoverTemplate.Provider provider, ItemFilter<T> idFilter )
        {
            foreach ( DataMoverTemplate.ActiveSelectionRule rule in provider.SelectionRules )
            {
                SelectionRule selectionRule = new SelectionRule
                                              {
                                                  RuleType = (SelectionRuleType) rule.Type
                                              };
                if ( rule.Data != null )
                {
                    selectionRule.Substring = rule.Data.Substring;
                }
                idFilter.SelectionRules[ rule.NodePath ] = selectionRule;
            }
        }

        /// <summary>
        /// Finds or creates the custom filter for this provider id, so repeated providers with the
        /// same id add to one filter. A new filter starts with select-all off, and its data ids are
        /// added as plain strings.
        /// </summary>
        static void LoadCustomFilter( DataMoverTemplate.Provider provider, ItemFilter<ProviderIdFilter> filter )
        {
            ProviderIdFilter providerIdFilter =
                filter.IncludedItems.FirstOrDefault( x => x.Item.ProviderId == provider.Id )
                      ?.Item;
            if ( providerIdFilter == null )
            {
                providerIdFilter = new ProviderIdFilter { ProviderId = provider.Id };
                providerIdFilter.IncludeDataIds.IsSelectAll = false;
                filter.AddItem( providerIdFilter, true );
            }

            var stringFilter = providerIdFilter.IncludeDataIds;
            foreach ( DataMoverTemplate.Data data in provider.DataItems )
            {
                stringFilter.AddItem( data.Id, true );
            }

            LoadSelectionRules( provider, stringFilter );
        }

        #endregion LoadXXXTemplateProviders

        #region Data lookups
        /// <summary>
        /// Has three outcomes. An empty connection string gives null with no error, and the
        /// explicit context is then ignored as well. With an explicit context, that context is
        /// returned without checking the string. Otherwise the configured databases are searched,
        /// and a miss is reported and flagged.
        /// </summary>
        private static IDataContext FindDataContext( DataTransferOptions.DataContextInfo dbInfo, string connectionString, List<string> errorMessages, out bool dbNotFound )
        {
            dbNotFound = false;

            IDataContext context;
            if ( String.IsNullOrEmpty( connectionString ) )
            {
                // The template doesn't specify data context
                context = null;
            }
            else if ( dbInfo.UseExplicitContext )
            {
                // The data context been explicitly set, use it
                context = dbInfo.DataContext;
            }
            else
            {
                // Check if we know about this data context
                context = ConfiguredDatabases.FindDataContext( connectionString );

                if ( null == context )
                {
                    // Report error and continue
                    errorMessages.Add( String.Format( Properties.Resources.DatabaseNotConfigured,
                                                      connectionString ) );
                    dbNotFound = true;
                }
            }

            return context;
        }

        /// <summary>
        /// A non-null override always replaces the template's name. A null context or an empty name
        /// returns null without a message, so an organization is not reported separately when its
        /// database was already missing.
        /// </summary>
        private static IOrganization FindOrg( IDataContext context, string orgName, string overrideOrgName,
                                              List<string> errorMessages,
                                              out bool orgNotFound )
        {
            orgNotFound = false;

            if ( overrideOrgName != null )
            {
                orgName = overrideOrgName;
            }

            if ( ( context == null ) || String.IsNullOrEmpty( orgName ) )
            {
                return null;
            }

            var org = Utilities.FindOrg( context, orgName );
            if ( null == org )
            {
                errorMessages.Add( String.Format( Properties.Resources.OrgNameNotFound,
                                                  orgName ) );
                orgNotFound = true;
            }

            return org;
        }
        #endregion Data lookups
        #endregion Loading options from the template
    }
}
