/*
 * Declares three delegates for displaying a model, saving changes and checking whether a model is
 * open, plus the nested helper types of ModelExtractor. ModelInfo and MultiModelInfo are
 * serializable holders that pair framing models with dynamic property calculators and broken
 * rules; the multi-model one also carries a tract option list. ModelSiteSpecificOptionsInfo copies
 * the site specific models it is given and keeps the job portal only as an object reference.
 * FramingModelCreationInfo bundles the inputs for building a framing model and builds a truss
 * library lookup from the job settings when that lookup is first read. SaveContent is a save
 * payload that carries one truss list and a file name.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Integration.FramingModel;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using static Daldaren.Serialization.SerializeHelper;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using Daldaren.ServiceManager.TrussDesignEngine.Properties;
using Daldaren.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Structure.Integration
{
    /// <summary>
    /// The structure id, view type and entity id are nullable, so a caller can open a model without
    /// picking a structure, a view or an entity to show.
    /// </summary>
    public delegate void DisplayModelDelegate(Guid modelID, Guid? structureId, string modelFilePath, string engineeringJobFile, ViewType? viewToOpen, Guid? idOfEntToView);
    public delegate bool SaveChangesDelegate(string modelFilePath);
    public delegate bool IsModelOpenDelegate(string modelFilePath, bool checkHasChanges);

    public partial class ModelExtractor : IModelManager
    {
        /// <summary>
        /// Handles only seven fixed property ids by passing through its first argument, so no value
        /// is computed here; every other id gets null.
        /// </summary>
        private sealed class ModelSearchDynamicPropertyCalculator : IDynamicPropertyCalculator
        {
            #region IDynamicPropertyCalculator Members

            /// <summary>
            /// For a listed id the first argument comes back unchanged, so arguments must hold at
            /// least one item or First throws; for example, NumOfHipsId with arguments [r1, r2]
            /// returns r1 and ignores r2.
            /// </summary>
            public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
            {
                if (propertyId == CachingDynamicPropertyCalculator.JobClassId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfAtticRoomsId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfValleysId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfRidgeLinesId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfHipsId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfTraysId ||
                    propertyId == CachingDynamicPropertyCalculator.NumOfFramingSetsId)
                {
                    // these properties can be simply set by firing the all frames changed event. That will update the old structure data cache.
                    return arguments.First();
                }

                // An unlisted property id yields null rather than a Result.
                return null;
            }

            #endregion
        }

        /// <summary>
        /// The fields are set only in the constructor and read through getter-only properties; the
        /// references are stored as given, with no null checks or copies.
        /// </summary>
        [Serializable]
        internal class ModelInfo : IModelInfo
        {
            private IFramingModel framingModel;
            private IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators;
            private IEnumerable<BrokenRule> brokenRules;

            public IFramingModel FramingModel
            {
                get { return framingModel; }
            }

            public IEnumerable<IDynamicPropertyCalculator> DynamicPropertyCalculators
            {
                get { return dynamicPropertyCalculators; }
            }

            public IEnumerable<BrokenRule> BrokenRules
            {
                get { return brokenRules; }
            }

            public ModelInfo(IFramingModel framingModel, IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators, IEnumerable<BrokenRule> brokenRules)
            {
                this.framingModel = framingModel;
                this.dynamicPropertyCalculators = dynamicPropertyCalculators;
                this.brokenRules = brokenRules;
            }
        }

        /// <summary>
        /// Same shape as ModelInfo, but it holds one framing model per string key and an option
        /// list that maps each tract option to a list of options.
        /// </summary>
        [Serializable]
        internal class MultiModelInfo : IMultiModelInfo
        {
            #region Fields

            private IDictionary<string, IFramingModel> _framingModels;
            private IEnumerable<IDynamicPropertyCalculator> _dynamicPropertyCalculators;
            private IEnumerable<BrokenRule> _brokenRules;
            private IDictionary<ITractOptionData, IList<ITractOptionData>> _optionList;

            #endregion

            #region Constructors

            public MultiModelInfo(IDictionary<string, IFramingModel> framingModels,
                                  IEnumerable<IDynamicPropertyCalculator> dynamicPropertyCalculators,
                                  IEnumerable<BrokenRule> brokenRules,
                                  IDictionary<ITractOptionData, IList<ITractOptionData>> optionList)
            {
                this._framingModels = framingModels;
                this._dynamicPropertyCalculators = dynamicPropertyCalculators;
                this._brokenRules = brokenRules;
                this._optionList = optionList;
            }

            #endregion

            #region IMultiModelInfo Members

            public IDictionary<string, IFramingModel> FramingModels
            {
                get { return _framingModels; }
            }

            public IEnumerable<IDynamicPropertyCalculator> DynamicPropertyCalculators
            {
                get { return _dynamicPropertyCalculators; }
            }

            public IEnumerable<BrokenRule> BrokenRules
            {
                get { return _brokenRules; }
            }

            #endregion

            #region ITractOptionModelInfo Members

            public IDictionary<ITractOptionData, IList<ITractOptionData>> OptionList
            {
                get { return _optionList; }
            }

            #endregion
        }

        [Serializable]
        internal class ModelSiteSpecificOptionsInfo : IModelSiteSpecificOptionsInfo
        {
            #region Variables

            private IEnumerable<ISiteSpecificOptionsModel> _siteSpecifics;
            private object _jobReference;

            #endregion

            #region Properties

            public IEnumerable<ISiteSpecificOptionsModel> SiteSpecifics => _siteSpecifics;

            public object JobReference => _jobReference;

            #endregion

            #region Constructors

            /// <summary>
            /// ToList builds the list at construction, so later changes to a lazily evaluated
            /// source do not show through SiteSpecifics; a null siteSpecifics makes ToList throw
            /// ArgumentNullException here.
            /// </summary>
            public ModelSiteSpecificOptionsInfo(IEnumerable<ISiteSpecificOptionsModel> siteSpecifics, IJobPortalEx jobPortal)
            {
                _siteSpecifics = siteSpecifics.ToList();
                // The portal is kept and exposed only as object, so readers of JobReference must
                // cast it back to IJobPortalEx to use it.
                _jobReference = jobPortal;
            }

            #endregion
        }

        private class FramingModelCreationInfo
        {
            /// <summary>
            /// Backing field for the lazily built map; null means either not built yet or no
            /// library is in use.
            /// </summary>
            private Dictionary<Guid, ITruss> trussLibraryMap;

            // required parameters
            public IJob Job { get; set; }

            public IJobPortalEx JobPortal { get; set; }

            public IOptionGroup OptionGroup { get; set; }

            // optional parameters
            public IDictionary<Guid, ITruss> TrussDesignLookup { get; set; }

            public IList<BrokenRule> BrokenRules { get; set; }

            public FramingModelCreationArgs CreationArgs { get; set; }

            /// <summary>
            /// When CreateTrussLibraryMap returns null because libraries are off, nothing is cached
            /// and the build runs again on each later read; the setter lets a caller supply or
            /// clear the map directly.
            /// </summary>
            public Dictionary<Guid, ITruss> TrussLibraryMap
            {
                get
                {
                    // check to see if the library map has been created yet
                    if (trussLibraryMap == null)
                    {
                        // create the truss library map
                        trussLibraryMap = CreateTrussLibraryMap();
                    }
                    return trussLibraryMap;
                }
                set { trussLibraryMap = value; }
            }

            /// <summary>
            /// Get-only list of pairs, each a ModelTruss and its modelled truss; it starts empty
            /// with the object, and callers add to it but cannot replace it.
            /// </summary>
            public IList<(ModelTruss posttruss, IExposesMemberProblemTruss modeledtruss)> PostProcessModelTrusses { get; } = 
                new List<(ModelTruss posttruss, IExposesMemberProblemTruss modeledtruss)>();

            /// <summary>
            /// Returns null when Job is null, the settings cannot be read, or UseLibraries is
            /// false; otherwise it loads the selected library's dictionary through a utility
            /// created for the job's facility.
            /// </summary>
            private Dictionary<Guid, ITruss> CreateTrussLibraryMap()
            {
                Dictionary<Guid, ITruss> dictionary = null;

                // get the design engine settings
                TrussLibrariesJobSettings settings = Job?.CreatePropertiesType<Daldaren.ServiceManager.TrussDesignEngine.Properties.DisplayTrussLibrariesJobSettings>()?.ContainedProperties;

                // check to see if library trusses are enabled
                if (settings != null && settings.UseLibraries)
                {
                    // get the truss library name
                    var libraryName = settings.SelectedTrussLibrary;

                    // create the truss library utility
                    var utility = new Daldaren.ServiceManager.TrussLibraries.TrussLibraryUtility(this.Job.FacilityID);

                    // get the truss dictionary from the library
                    dictionary = utility.GetTrussDictionaryFromLibrary(libraryName);
                }

                return dictionary;
            }

            /// <summary>
            /// Reading TrussLibraryMap here triggers the lazy build; a null map or an absent id
            /// gives false with truss null, so with libraries disabled every id gives false.
            /// </summary>
            public bool TryGetLibraryTruss(Guid libraryTrussID, out ITruss truss)
            {
                truss = null;
                return TrussLibraryMap?.TryGetValue(libraryTrussID, out truss) ?? false;
            }

            /// <summary>
            /// A null CreationArgs counts as not production.
            /// </summary>
            public bool IsProduction => CreationArgs != null && CreationArgs.IsProduction;
        }

        /// <summary>
        /// Only Trusses, OriginalFileName, AutoSaving and PersistType are assigned; the other
        /// get-only properties keep their defaults, which are null for the references and
        /// Guid.Empty for ModelID.
        /// </summary>
        private class SaveContent : IStructureJobSaveContent
        {
            public Guid ModelID { get; }
            public IModel Model { get; }
            public IEnumerable<ITrussList> Trusses { get; }
            public IEnumerable<IModelImage> Images { get; }
            public IEnumerable<IAnnotation> Annotations { get; }
            public ISettingsContainer<ICommonJobSettings> Defaults { get; }
            public IModelTemplate CreationData { get; }
            public IBCCModelData BCCSection { get; }
            public IUserEngineeringSettings UserEngineeringSettings { get; }
            public ITrussDesignsResults DesignsResults { get; }
            public IJob Job { get; }
            public PersistType PersistType { get; }
            public string OriginalFileName
            {
                get;
            }
            public bool AutoSaving { get; }

            public SaveContent(ITrussList trussList, string originalFileName)
            {
                // The single list is wrapped in a one-element array to fit the
                // IEnumerable<ITrussList> contract.
                Trusses = new ITrussList[] { trussList };
                OriginalFileName = originalFileName;
                AutoSaving = false; //set to false, as this class is only used when autosaving an export of trusses.
                PersistType = PersistType.File;
            }

        }
    }
}
