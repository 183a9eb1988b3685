/*
 * Turns an xbim IFC model into a tree of import-argument objects, starting from whichever project,
 * site, building, storey, space or element the caller passes in. Each public Try method builds the
 * args for one entity: it copies names, converts elevations to internal units and reads property
 * sets, and when createChildrenArgs is true it recurses down the spatial tree to the contained
 * elements. All of them share argsRefCache, keyed by entity label, so each entity is built only
 * once and cyclic links end. The first call also creates a progress helper that counts the tree
 * from that root. The cancellation token is checked between steps.
 */
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.Importing.IFCImportParameters;
using Daldaren.Shared;
using Daldaren.Shared.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Common.XbimExtensions;
using Xbim.Ifc;
using Xbim.Ifc2x3.ElectricalDomain;
using Xbim.Ifc2x3.HVACDomain;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MaterialResource;

namespace IFCAdapter.Import
{
    /// <summary>
    /// An instance carries state for one import run: the cache, the progress helper and the unit
    /// settings live as long as the factory and nothing here clears them, so all calls on one
    /// instance share them.
    /// </summary>
    public class IFCImportArgsFactory
    {
        /// <summary>
        /// Counts the nodes below a root once at construction, then turns each finished entity into
        /// a percentage and a message for the progress delegate.
        /// </summary>
        private class RecursiveProgressHelper
        {
            /// <summary>
            /// Stays 0 when the root is not a project, spatial structure element or element,
            /// because none of the constructor's branches assign it.
            /// </summary>
            private int _totalCount;
            private int _finishedCount;

            /// <summary>
            /// The branches are tested from the broadest root kind down, and each returns after
            /// setting the total, so only one counting overload runs per root.
            /// </summary>
            public RecursiveProgressHelper(IfcStore model, IIfcRoot ifcObject)
            {
                this._finishedCount = 0;
                IIfcProject ifcProject = ifcObject as IIfcProject;
                if (ifcProject != null)
                {
                    this._totalCount = this.CountKids(ifcProject);
                    return;
                }
                IIfcSpatialStructureElement spatialStructureElement = ifcObject as IIfcSpatialStructureElement;
                if (spatialStructureElement != null)
                {
                    this._totalCount = this.CountKids(spatialStructureElement);
                    return;
                }
                IIfcElement element = ifcObject as IIfcElement;
                if (element != null)
                {
                    this._totalCount = this.CountKids(element);
                }
            }

            /// <summary>
            /// Counts the project itself as 1, plus the full subtree of each top-level spatial
            /// structure element it lists.
            /// </summary>
            private int CountKids(IIfcProject project)
            {
                int num = 1;
                
                foreach (IIfcSpatialStructureElement structureElement in project.SpatialStructuralElements)
                {
                    num += this.CountKids(structureElement);
                }
                return num;
            }

            /// <summary>
            /// A spatial node counts 1 for itself, plus the subtrees of spatial nodes aggregated
            /// under it, plus every element contained in it. Related objects that are not spatial
            /// structure elements are skipped in the first loop.
            /// </summary>
            private int CountKids(IIfcSpatialStructureElement spatialElement)
            {
                int num = 1;
                foreach (IIfcRelAggregates relAggregates in spatialElement.IsDecomposedBy)
                {
                    foreach (IIfcObjectDefinition relatedObject in relAggregates.RelatedObjects)
                    {
                        var spel = relatedObject as IIfcSpatialStructureElement;
                        if (spel != null)
                        {
                            num = num + this.CountKids(spel);
                        }
                    }
                }
                foreach (IIfcRelContainedInSpatialStructure inSpatialStructure in spatialElement.ContainsElements)
                {
                    // OfType drops related products that are not IIfcElement, so they add nothing
                    // to the total.
                    foreach (IIfcElement element in inSpatialStructure.RelatedElements.OfType<IIfcElement>())
                    {
                        num += this.CountKids(element);
                    }
                }
                return num;
            }

            /// <summary>
            /// An element counts 1 plus the subtrees of elements aggregated under it. Openings,
            /// fillings and connections, which the factory also walks, are not part of this count.
            /// </summary>
            private int CountKids(IIfcElement element)
            {
                int num = 1;
                foreach (IIfcRelAggregates isDecomposedBy in element.IsDecomposedBy)
                {
                    foreach (var kid in isDecomposedBy.RelatedObjects.OfType<IIfcElement>())
                    {
                        num = num + this.CountKids(kid);
                    }
                }
                return num;
            }

            /// <summary>
            /// Called once per newly built args object. The finished count grows even when the
            /// delegate is null, so the count stays in step with the work done.
            /// </summary>
            public void IncrementAndReport(ProgressReportDelegate progressDelegate, string ifcObjectName)
            {
                this._finishedCount++;
                // Decimal division keeps the ratio exact before rounding, and Math.Round on a
                // decimal rounds halves to even. For example, 3 of 8 gives 37.5, which becomes 38,
                // while 1 of 8 gives 12.5, which becomes 12.
                int report = (int)Math.Round((decimal.Divide((decimal)this._finishedCount, (decimal)this._totalCount) * new decimal(100)));
                string reportString = Strings.Text(Strings.ID.MSG_Importing) + ": " + ifcObjectName + " (" + (object)this._finishedCount + "/" + (object)this._totalCount + ")...";
                if (progressDelegate == null)
                    return;
                progressDelegate(report, reportString);
            }
        }

        /// <summary>
        /// Maps each SI prefix to its power-of-ten exponent, which PrefixToMultiplier uses to scale
        /// raw IFC lengths. For example, MILLI maps to -3, so the factor is 0.001.
        /// </summary>
        private Dictionary<IfcSIPrefix, int> _prefixExponent = new Dictionary<IfcSIPrefix, int>()
        {
            {IfcSIPrefix.EXA, 18 },
            {IfcSIPrefix.PETA, 15 },
            {IfcSIPrefix.TERA, 12 },
            {IfcSIPrefix.GIGA, 9 },
            {IfcSIPrefix.MEGA, 6 },
            {IfcSIPrefix.KILO, 3 },
            {IfcSIPrefix.HECTO, 2 },
            {IfcSIPrefix.DECA, 1 },
            {IfcSIPrefix.DECI, -1 },
            {IfcSIPrefix.CENTI, -2 },
            {IfcSIPrefix.MILLI, -3 },
            {IfcSIPrefix.MICRO, -6 },
            {IfcSIPrefix.NANO, -9 },
            {IfcSIPrefix.PICO, -12 },
            {IfcSIPrefix.FEMTO, -15 },
            {IfcSIPrefix.ATTO, -18 },
        };

        /// <summary>
        /// The constructor always overwrites this default, so the value actually used comes from
        /// the caller.
        /// </summary>
        private Units.LengthUnits _lengthUnits = Units.LengthUnits.Feet;
        private Units _units;
        /// <summary>
        /// Null means raw lengths are taken as they are, with a multiplier of 1, before the unit
        /// conversion.
        /// </summary>
        private IfcSIPrefix? _distancePrefix;
        /// <summary>
        /// Maps an IFC entity label to the args already built for it. Entries are added before
        /// children are visited, so a second visit to an entity, through a shared child, a
        /// connection or a filling, returns the same object instead of recursing again.
        /// </summary>
        private Dictionary<int, IFCImportArgsBase> argsRefCache = new Dictionary<int, IFCImportArgsBase>();
        /// <summary>
        /// Created lazily by the first Try call, and only when a progress delegate was supplied.
        /// The root of that first call fixes the total for the rest of the run.
        /// </summary>
        private IFCImportArgsFactory.RecursiveProgressHelper _progressHelper;
        private ProgressReportDelegate _progressReport;
        /// <summary>
        /// A null token means every ThrowIfCancellationRequested call is skipped and the import
        /// cannot be cancelled.
        /// </summary>
        private CancellationToken? _cancelToken;

        /// <summary>
        /// Stores the unit settings and the optional progress and cancellation hooks. Every length
        /// read later goes through ConvertDistance with the prefix and length unit given here.
        /// </summary>
        public IFCImportArgsFactory(Units units, IfcSIPrefix? distancePrefix, Units.LengthUnits lengthUnits, 
            ProgressReportDelegate progressReport = null, CancellationToken? cancelToken = null)
        {
            this._units = units;
            this._distancePrefix = distancePrefix;
            this._lengthUnits = lengthUnits;
            this._progressReport = progressReport;
            this._cancelToken = cancelToken;
            this.argsRefCache = new Dictionary<int, IFCImportArgsBase>();
        }

        /// <summary>
        /// Builds project args from the project's names, the file header and its property sets,
        /// then optionally the sites and buildings below it. It returns false only when the cache
        /// already holds a different args type under the project's label.
        /// </summary>
        public bool TryCreateProjectArgs(IfcStore model, IIfcProject project, bool createChildrenArgs, out IFCProjectImportArgs projectArgs)
        {
            // If the project is the first root handed to this factory, it becomes the counting
            // root for progress.
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, project);
            }
            bool retVal = true;
            IFCImportArgsBase value;
            // On a cache hit nothing is rebuilt, and the `as` cast decides the result: a cached
            // object of another args type gives null and false.
            if (argsRefCache.TryGetValue(((IPersistEntity)project).EntityLabel, out value))
            {
                projectArgs = value as IFCProjectImportArgs;
                retVal = projectArgs != null;
            }
            else
            {
                // The entity label is both the args identifier and the cache key, so the two
                // always match.
                projectArgs = new IFCProjectImportArgs(((IPersistEntity)project).EntityLabel)
                {
                    EntityName = ((IIfcRoot)project).Name,
                    Description = ((IIfcRoot)project).Description,
                    LongName = ((IIfcContext)project).LongName,
                };
                // The header fields are copied only when a header exists. Without one,
                // OriginatingSystem, TimeStamp and FileSchema keep whatever defaults the args type
                // gives them.
                projectArgs.FileName = model.FileName;

                if (model.Header != null)
                {
                    projectArgs.OriginatingSystem = model.Header.CreatingApplication;
                    projectArgs.TimeStamp = model.Header.TimeStamp;
                    if (model.Header.FileSchema != null)
                    {
                        // Each schema name is followed by a newline, so a header that lists two
                        // schemas yields two lines, the last one also ending in a newline.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < model.Header.FileSchema.Schemas.Count; ++i)
                        {
                            sb.AppendLine(model.Header.FileSchema.Schemas[i]);
                        }
                        projectArgs.FileSchema = sb.ToString();
                    }
                    if (model.Header.FileDescription != null)
                    {
                        // When the header has a file description, it replaces the project's own
                        // Description set just above. Each description entry becomes one line.
                        StringBuilder sb = new StringBuilder();
                        for (int i = 0; i < model.Header.FileDescription.Description.Count; ++i)
                        {
                            sb.AppendLine(model.Header.FileDescription.Description[i]);
                        }
                        projectArgs.Description = sb.ToString();
                    }
                }
                // Only IIfcPropertySet definitions are read. Other property definitions attached
                // through IsDefinedBy are ignored.
                foreach (var relDef in ((IIfcContext)project).IsDefinedBy)
                {
                    IIfcPropertySet propSet = relDef.RelatingPropertyDefinition as IIfcPropertySet;
                    if (propSet != null)
                    {
                        List<IFCPropertyBaseImportArgs> propertyArgs;
                        if (TryCreatePropertyImportArgs(propSet, out propertyArgs))
                        {
                            projectArgs.CustomProperties.AddRange(propertyArgs);
                        }
                        // Checked after every property set, so a cancellation during a long list
                        // of sets is noticed quickly.
                        this._cancelToken?.ThrowIfCancellationRequested();
                    }
                }
                // The project is cached and reported before its children are visited. This gives
                // it progress position 1, and any path that leads back to it hits the cache.
                this.argsRefCache.Add(((IPersistEntity)project).EntityLabel, projectArgs);
                this._progressHelper?.IncrementAndReport(_progressReport, ((IIfcRoot)project).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                // Only sites and buildings directly under the project are followed. Any other kind
                // of spatial element at this level is skipped.
                if (createChildrenArgs)
                {
                    foreach (var spatialElement in project.SpatialStructuralElements)
                    {
                        // A site is tried first. Anything else is cast to a building, and that
                        // branch does nothing when the cast yields null.
                        IIfcSite site = spatialElement as IIfcSite;
                        if (site != null)
                        {
                            IFCSiteImportArgs siteArgs;
                            if (this.TryCreateSiteArgs(model, site, createChildrenArgs, out siteArgs))
                            {
                                projectArgs.Add(siteArgs);
                            }
                        }
                        else
                        {
                            IIfcBuilding building = spatialElement as IIfcBuilding;
                            IFCBuildingImportArgs buildingArgs;
                            if (building != null && this.TryCreateBuildingArgs(model, building, createChildrenArgs, out buildingArgs))
                            {
                                projectArgs.Add(buildingArgs);
                            }
                        }
                    }
                }
            }
            // True for a fresh build and for a cache hit of the right type. Cancellation leaves
            // the method as an OperationCanceledException instead.
            return retVal;
        }

        /// <summary>
        /// Builds site args from names, reference elevation and property sets. With children
        /// enabled, it then adds buildings under the site and elements contained directly in it.
        /// </summary>
        public bool TryCreateSiteArgs(IfcStore model, IIfcSite site, bool createChildrenArgs, out IFCSiteImportArgs siteArgs)
        {
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, site);
            }
            bool retVal = true;
            IFCImportArgsBase value;
            if (this.argsRefCache.TryGetValue(((IPersistEntity)site).EntityLabel, out value))
            {
                siteArgs = value as IFCSiteImportArgs;
                retVal = siteArgs != null;
            }
            else
            {
                siteArgs = new IFCSiteImportArgs(((IPersistEntity)site).EntityLabel)
                {
                    EntityName = ((IIfcRoot)site).Name,
                    Description = ((IIfcRoot)site).Description,
                    LongName = ((IIfcSpatialElement)site).LongName,
                };
                // RefElevation is optional in IFC. When absent, the args keep their default rather
                // than a converted zero.
                if (site.RefElevation.HasValue)
                {
                    siteArgs.RefElevation = this.ConvertDistance((double)site.RefElevation.Value);
                }
                // Here the site is cached and reported before its property sets are read, so a
                // cancellation thrown while reading those sets leaves a partly filled entry in the
                // cache.
                this.argsRefCache.Add(((IPersistEntity)site).EntityLabel, siteArgs);
                this._progressHelper?.IncrementAndReport(this._progressReport, ((IIfcRoot)site).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                foreach (var relDef in ((IIfcObject)site).IsDefinedBy)
                {
                    IIfcPropertySet propSet = relDef.RelatingPropertyDefinition as IIfcPropertySet;
                    if (propSet != null)
                    {
                        List<IFCPropertyBaseImportArgs> propertyArgs;
                        if (TryCreatePropertyImportArgs(propSet, out propertyArgs))
                        {
                            siteArgs.CustomProperties.AddRange(propertyArgs);
                        }
                        this._cancelToken?.ThrowIfCancellationRequested();
                    }
                }
                // Buildings are added before directly contained elements, so the args' child order
                // is buildings first, then elements.
                if (createChildrenArgs)
                {
                    foreach (var building in site.Buildings)
                    {
                        IFCBuildingImportArgs buildingArgs;
                        if (this.TryCreateBuildingArgs(model, building, createChildrenArgs, out buildingArgs))
                        {
                            siteArgs.Add(buildingArgs);
                        }
                    }
                    // Each containment relationship is passed through CreateElementArgs, which
                    // keeps only the elements whose build reports true.
                    foreach (IIfcRelContainedInSpatialStructure containsElements in ((IIfcSpatialElement)site).ContainsElements)
                    {
                        List<IFCElementImportArgs> elemArgs = this.CreateElementArgs(model, containsElements.RelatedElements.OfType<IIfcElement>(), createChildrenArgs);
                        siteArgs.AddRange(elemArgs);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds building args with the two optional elevations converted to internal units. With
        /// children enabled, it adds storeys, then spaces, then directly contained elements, in
        /// that order.
        /// </summary>
        public bool TryCreateBuildingArgs(IfcStore model, IIfcBuilding building, bool createChildrenArgs, out IFCBuildingImportArgs buildingArgs)
        {
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, building);
            }
            bool retVal = true;
            IFCImportArgsBase value;
            if (this.argsRefCache.TryGetValue(((IPersistEntity)building).EntityLabel, out value))
            {
                buildingArgs = value as IFCBuildingImportArgs;
                retVal = buildingArgs != null;
            }
            else
            {
                buildingArgs = new IFCBuildingImportArgs(((IPersistEntity)building).EntityLabel)
                {
                    EntityName = ((IIfcRoot)building).Name,
                    Description = ((IIfcRoot)building).Description,
                    LongName = ((IIfcSpatialElement)building).LongName,
                };
                // Each elevation is converted only when present, using the same prefix and unit
                // settings as every other length.
                if (building.ElevationOfRefHeight.HasValue)
                {
                    buildingArgs.ElevationOfRefHeight = this.ConvertDistance((double)building.ElevationOfRefHeight.Value);
                }
                if (building.ElevationOfTerrain.HasValue)
                {
                    buildingArgs.ElevationOfTerrain = this.ConvertDistance((double)building.ElevationOfTerrain.Value);
                }
                this.argsRefCache.Add(((IPersistEntity)building).EntityLabel, buildingArgs);
                this._progressHelper?.IncrementAndReport(this._progressReport, ((IIfcRoot)building).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                foreach (var relDef in ((IIfcObject)building).IsDefinedBy)
                {
                    IIfcPropertySet propSet = relDef.RelatingPropertyDefinition as IIfcPropertySet;
                    if (propSet != null)
                    {
                        List<IFCPropertyBaseImportArgs> propertyArgs;
                        if (TryCreatePropertyImportArgs(propSet, out propertyArgs))
                        {
                            buildingArgs.CustomProperties.AddRange(propertyArgs);
                        }
                        this._cancelToken?.ThrowIfCancellationRequested();
                    }
                }
                // Storeys recurse through TryCreateBuildingStoreyArgs, and a space also reached
                // from a storey is shared through the cache instead of being built twice.
                if (createChildrenArgs)
                {
                    foreach (var storey in building.BuildingStoreys)
                    {
                        IFCBuildingStoreyImportArgs storeyArgs;
                        if (this.TryCreateBuildingStoreyArgs(model, storey, createChildrenArgs, out storeyArgs))
                        {
                            buildingArgs.Add(storeyArgs);
                        }
                    }
                    foreach (var space in building.Spaces)
                    {
                        IFCSpaceImportArgs spaceArgs;
                        if (this.TryCreateSpaceArgs(model, space, createChildrenArgs, out spaceArgs))
                        {
                            buildingArgs.Add(spaceArgs);
                        }
                    }
                    foreach (var contains in ((IIfcSpatialElement)building).ContainsElements)
                    {
                        List<IFCElementImportArgs> elemArgs = this.CreateElementArgs(model, contains.RelatedElements.OfType<IIfcElement>(), createChildrenArgs);
                        buildingArgs.AddRange(elemArgs);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds storey args with the optional elevation. With children enabled, it follows nested
        /// storeys, spaces and contained elements.
        /// </summary>
        public bool TryCreateBuildingStoreyArgs(IfcStore model, IIfcBuildingStorey storey, bool createChildrenArgs, out IFCBuildingStoreyImportArgs storeyArgs)
        {
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, storey);
            }
            bool retVal = true;
            IFCImportArgsBase value;
            if (this.argsRefCache.TryGetValue(((IPersistEntity)storey).EntityLabel, out value))
            {
                storeyArgs = value as IFCBuildingStoreyImportArgs;
                retVal = storeyArgs != null;
            }
            else
            {
                storeyArgs = new IFCBuildingStoreyImportArgs(((IPersistEntity)storey).EntityLabel)
                {
                    EntityName = ((IIfcRoot)storey).Name,
                    Description = ((IIfcRoot)storey).Description,
                    LongName = ((IIfcSpatialElement)storey).LongName,
                };
                if (storey.Elevation.HasValue)
                {
                    storeyArgs.Elevation = this.ConvertDistance((double)storey.Elevation.Value);
                }
                this.argsRefCache.Add(((IPersistEntity)storey).EntityLabel, storeyArgs);
                this._progressHelper?.IncrementAndReport(this._progressReport, ((IIfcRoot)storey).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                foreach (var relDef in ((IIfcObject)storey).IsDefinedBy)
                {
                    IIfcPropertySet propSet = relDef.RelatingPropertyDefinition as IIfcPropertySet;
                    if (propSet != null)
                    {
                        List<IFCPropertyBaseImportArgs> propertyArgs;
                        if (TryCreatePropertyImportArgs(propSet, out propertyArgs))
                        {
                            storeyArgs.CustomProperties.AddRange(propertyArgs);
                        }
                        this._cancelToken?.ThrowIfCancellationRequested();
                    }
                }
                if (createChildrenArgs)
                {
                    // Storeys may nest, so this recursion can go several levels deep. The cache
                    // stops it from revisiting a storey it has already built.
                    foreach (var nestedStorey in storey.BuildingStoreys)
                    {
                        IFCBuildingStoreyImportArgs nestedStoreyArgs;
                        if (this.TryCreateBuildingStoreyArgs(model, nestedStorey, createChildrenArgs, out nestedStoreyArgs))
                        {
                            storeyArgs.Add(nestedStoreyArgs);
                        }
                    }
                    foreach (var space in storey.Spaces)
                    {
                        IFCSpaceImportArgs spaceArgs;
                        if (this.TryCreateSpaceArgs(model, space, createChildrenArgs, out spaceArgs))
                        {
                            storeyArgs.Add(spaceArgs);
                        }
                    }
                    foreach (var contains in ((IIfcSpatialElement)storey).ContainsElements)
                    {
                        List<IFCElementImportArgs> elemArgs = this.CreateElementArgs(model, contains.RelatedElements.OfType<IIfcElement>(), createChildrenArgs);
                        storeyArgs.AddRange(elemArgs);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds space args with the optional flooring elevation. With children enabled, it
        /// follows nested spaces and contained elements; no property sets are read at this level.
        /// </summary>
        public bool TryCreateSpaceArgs(IfcStore model, IIfcSpace space, bool createChildrenArgs, out IFCSpaceImportArgs spaceArgs)
        {
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, space);
            }
            bool retVal = true;
            IFCImportArgsBase value;
            if (this.argsRefCache.TryGetValue(((IPersistEntity)space).EntityLabel, out value))
            {
                spaceArgs = value as IFCSpaceImportArgs;
                retVal = spaceArgs != null;
            }
            else
            {
                spaceArgs = new IFCSpaceImportArgs(((IPersistEntity)space).EntityLabel)
                {
                    EntityName = ((IIfcRoot)space).Name,
                    Description = ((IIfcRoot)space).Description,
                    LongName = ((IIfcSpatialElement)space).LongName,
                };
                // Converted like every other elevation, so a value of 100 with a MILLI prefix is
                // scaled to 0.1 before the length-unit conversion.
                if (space.ElevationWithFlooring.HasValue)
                {
                    spaceArgs.ElevationWithFlooring = this.ConvertDistance((double)space.ElevationWithFlooring.Value);
                }
                this.argsRefCache.Add(((IPersistEntity)space).EntityLabel, spaceArgs);
                this._progressHelper?.IncrementAndReport(this._progressReport, ((IIfcRoot)space).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                // Spaces can hold spaces, so the recursion continues until a space has no nested
                // spaces, or it meets one that is already cached.
                if (createChildrenArgs)
                {
                    foreach (var nestedSpace in space.Spaces)
                    {
                        IFCSpaceImportArgs nestedSpaceArgs;
                        if (this.TryCreateSpaceArgs(model, nestedSpace, createChildrenArgs, out nestedSpaceArgs))
                        {
                            spaceArgs.Add(nestedSpaceArgs);
                        }
                    }
                    foreach (var contains in ((IIfcSpatialElement)space).ContainsElements)
                    {
                        List<IFCElementImportArgs> elemArgs = this.CreateElementArgs(model, contains.RelatedElements.OfType<IIfcElement>(), createChildrenArgs);
                        spaceArgs.AddRange(elemArgs);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds args for each element in order and keeps only those for which
        /// TryCreateElementArgs reports true. An element without geometry or children still ends up
        /// in the cache but is left out of this list.
        /// </summary>
        private List<IFCElementImportArgs> CreateElementArgs(IfcStore model, IEnumerable<IIfcElement> elements, bool createChildrenArgs)
        {
            List<IFCElementImportArgs> retVal = new List<IFCElementImportArgs>();
            foreach (var element in elements)
            {
                IFCElementImportArgs elemArg;
                if (this.TryCreateElementArgs(model, element, createChildrenArgs, out elemArg))
                {
                    retVal.Add(elemArg);
                }
            }

            return retVal;
        }

        private void Min(ref float? current, float value)
        {
            if (current == null || current < value)
            {
                current = value;
            }
        }

        private void Max(ref float? current, float value)
        {
            if (current == null || current > value)
            {
                current = value;
            }
        }

        /// <summary>
        /// Projects every vertex of every mesh onto three normalized axes, keeps the extreme values
        /// along each axis, and returns the midpoint together with the three spans. It needs at
        /// least one vertex, because otherwise the nullable extremes stay null and reading Value
        /// throws.
        /// </summary>
        private ValueTuple<Daldaren.ServiceInterfaces.Importing.IFCImportParameters.Point3DArgs, float, float, float> GetElementBounds(Point3DArgs rawXAxis,
            Point3DArgs rawYAxis, Point3DArgs rawZAxis, List<Geometry3DImportArgs> geometry)
        {
            float? minAxisX = null, maxAxisX = null, minAxisY = null, maxAxisY = null,
                minAxisZ = null, maxAxisZ = null;

            // The axes are normalized so that each dot product is a true distance along that axis,
            // whatever length the incoming vectors had.
            Vector3DStruct xAxis = new Vector3DStruct(rawXAxis.X, rawXAxis.Y, rawXAxis.Z);
            Vector3DStruct yAxis = new Vector3DStruct(rawYAxis.X, rawYAxis.Y, rawYAxis.Z);
            Vector3DStruct zAxis = new Vector3DStruct(rawZAxis.X, rawZAxis.Y, rawZAxis.Z);
            xAxis.Normalize();
            yAxis.Normalize();
            zAxis.Normalize();

            // Every vertex counts, so the spans describe the box around all meshes of the element
            // together.
            foreach (var geom in geometry)
            {
                foreach (var point in geom.Vertices)
                {
                    Vector3DStruct pointVec = new Vector3DStruct(point.X, point.Y, point.Z);

                    float xValue = xAxis.Dot(pointVec);
                    Min(ref minAxisX, xValue);
                    Max(ref maxAxisX, xValue);
                    
                    float yValue = yAxis.Dot(pointVec);
                    Min(ref minAxisY, yValue);
                    Max(ref maxAxisY, yValue);

                    float zValue = zAxis.Dot(pointVec);
                    Min(ref minAxisZ, zValue);
                    Max(ref maxAxisZ, zValue);
                }
            }

            // The midpoint along each axis is scaled back onto that axis and the three results are
            // summed. For mutually perpendicular axes this gives the box center in the original
            // coordinates.
            Vector3DStruct start = xAxis * (minAxisX.Value + maxAxisX.Value) / 2.0f +
                yAxis * (minAxisY.Value + maxAxisY.Value) / 2.0f +
                zAxis * (minAxisZ.Value + maxAxisZ.Value) / 2.0f;
            
            // Each span is the absolute difference of the two tracked extremes. For example, with
            // the standard axes and vertices (2,0,0) and (6,4,1), the center is (4,2,0.5) and the
            // spans are 4, 4 and 1.
            return new ValueTuple<Point3DArgs, float, float, float>(new Point3DArgs(start.X, start.Y, start.Z),
                Math.Abs(maxAxisX.Value - minAxisX.Value),
                Math.Abs(maxAxisY.Value - minAxisY.Value),
                Math.Abs(maxAxisZ.Value - minAxisZ.Value));
        }

        /// <summary>
        /// Each coordinate is converted separately through ConvertDistance, so the same prefix and
        /// unit settings apply to all three.
        /// </summary>
        private Point3DArgs To3DPointImport(double x, double y, double z)
        {
            return new Point3DArgs(ConvertDistance(x), ConvertDistance(y), ConvertDistance(z));
        }

        /// <summary>
        /// Builds a reference line from the element's local placement. When the element has
        /// geometry, the line also carries the size of the box around that geometry; without
        /// geometry, the three sizes are 0. It returns null when the placement is not a local
        /// placement with a 3D axis placement.
        /// </summary>
        private IFCReferenceLineImportArgs TryCreateElementReferenceLineArgs(IIfcElement element, List<Geometry3DImportArgs> geometry)
        {
            if (geometry.Count > 0)
            {
                //check first for filling void use relfilledbyvoid from IIfcElement to get location of IIfcOpeningElement from IIfcRelVoidsElement
                //   voidsElements.RelatingBuildingElement.ObjectPlacement
                var objPlacementFill = ((IIfcProduct)element).ObjectPlacement;
                // Only the first fills-voids relationship is used, even if the element fills
                // several openings.
                if (element.FillsVoids.Any())
                {
                    IIfcRelFillsElement filledBy = element.FillsVoids.First();
                    IIfcOpeningElement openingElement = filledBy.RelatingOpeningElement;
                    if (openingElement != null)
                    {
                        IIfcRelVoidsElement voidsElements = openingElement.VoidsElements;
                        // The null-conditional chain can leave objPlacementFill null. The pattern
                        // match below then fails, and the method returns null.
                        objPlacementFill = voidsElements?.RelatingBuildingElement?.ObjectPlacement;
                    }
                }

                // Only IIfcLocalPlacement with an IIfcAxis2Placement3D is handled. Grid placements
                // or 2D axis placements fall through to the final null.
                if (objPlacementFill is IIfcLocalPlacement plcmt)
                {
                    if (plcmt.RelativePlacement is IIfcAxis2Placement3D a2p)
                    {
                        Point3DArgs start = To3DPointImport(
                            a2p.P[0].X,
                            a2p.P[0].Y,
                            a2p.P[0].Z);
                        
                        Point3DArgs xAxis = To3DPointImport(
                            a2p.P[1].X,
                            a2p.P[1].Y,
                            a2p.P[1].Z);

                        Point3DArgs yAxis = To3DPointImport(
                            a2p.P[2].X,
                            a2p.P[2].Y,
                            a2p.P[2].Z);

                        // Every mesh passed in here came from TryCreateGeometryImportArgs, which
                        // keeps only meshes that have vertices, so the extremes in
                        // GetElementBounds are always set.
                        var bounds = this.GetElementBounds(start, xAxis, yAxis, geometry);
                        Point3DArgs end = bounds.Item1;
                        float length = bounds.Item2, width = bounds.Item3, height = bounds.Item4;
                        // The first tuple item becomes the placement's first point, and the spans
                        // are passed in the order width, height, length.
                        return new IFCReferenceLineImportArgs(new IFCPlacementImportArgs(end, start, xAxis, yAxis),
                            width, height, length);
                    }
                }
            }
            else
            {
                // Without geometry, the element's own placement is used directly; the fills-voids
                // substitution above applies only when there is geometry.
                if (((IIfcProduct)element).ObjectPlacement is IIfcLocalPlacement plcmt)
                {
                    if (plcmt.RelativePlacement is IIfcAxis2Placement3D a2p)
                    {
                        Point3DArgs start = To3DPointImport(
                            a2p.P[0].X,
                            a2p.P[0].Y,
                            a2p.P[0].Z);

                        Point3DArgs xAxis = To3DPointImport(
                            a2p.P[1].X,
                            a2p.P[1].Y,
                            a2p.P[1].Z);

                        Point3DArgs yAxis = To3DPointImport(
                            a2p.P[2].X,
                            a2p.P[2].Y,
                            a2p.P[2].Z);

                        // The placement's Location, in converted units, takes the place that the
                        // box center takes in the geometry branch.
                        return new IFCReferenceLineImportArgs(
                            new IFCPlacementImportArgs(
                            To3DPointImport(((IIfcPlacement)a2p).Location.X, ((IIfcPlacement)a2p).Location.Y, ((IIfcPlacement)a2p).Location.Z),
                            start, xAxis, yAxis),0,0,0);
                    }
                }
            }

            // Reached when the placement kind is not handled, or when a filled opening's host
            // chain gave no placement.
            return null;
        }

        /// <summary>
        /// Builds a world transform by folding each local axis placement into worldTransform and
        /// then walking up PlacementRelTo, so the innermost placement is applied first and the
        /// outermost last.
        /// </summary>
        private void ConvertLocalToWorldPlacement(IIfcLocalPlacement localPlacement, ref Daldaren.Geometry.Transform worldTransform)
        {
            if (localPlacement.RelativePlacement is IIfcAxis2Placement3D axis)
            {
                Daldaren.Geometry.Transform localTransform = new Daldaren.Geometry.Transform();
                localTransform.Set((float)axis.P[0].X, (float)axis.P[0].Y, (float)axis.P[0].Z,
                    (float)axis.P[1].X, (float)axis.P[1].Y, (float)axis.P[1].Z,
                    (float)axis.P[2].X, (float)axis.P[2].Y, (float)axis.P[2].Z);
                // ApplyTransform's result replaces the ref parameter, so each level of the
                // recursion sees the transform built so far.
                worldTransform = worldTransform.ApplyTransform(localTransform);
            }

            // The walk stops at the first parent that is missing or not an IIfcLocalPlacement.
            if (localPlacement.PlacementRelTo is IIfcLocalPlacement relToPlacement)
            {
                ConvertLocalToWorldPlacement(relToPlacement, ref worldTransform);
            }
        }

        /// <summary>
        /// Builds element args: type-specific flags, name, category, materials, geometry, reference
        /// line, type objects, property sets, openings with fillings, connected elements and, when
        /// enabled, aggregated children. It returns true when the new args have geometry or
        /// children. On a cache hit it returns true whenever the cached entry is element args.
        /// </summary>
        public bool TryCreateElementArgs(IfcStore model, IIfcElement element, bool createChildrenArgs, out IFCElementImportArgs elementArgs)
        {
            if (this._progressHelper == null && this._progressReport != null)
            {
                this._progressHelper = new IFCImportArgsFactory.RecursiveProgressHelper(model, element);
            }
            bool hasGeometry = false;
            IFCImportArgsBase value;
            // A cache hit also ends recursion through connections: two connected elements each
            // reach the other, and the second visit finds the first already cached.
            if (this.argsRefCache.TryGetValue(((IPersistEntity)element).EntityLabel, out value))
            {
                elementArgs = value as IFCElementImportArgs;
                hasGeometry = elementArgs != null;
            }
            else
            {
                // The concrete args subtype depends on the IFC class, and it is created first so
                // that the common fields below apply to every subtype.
                elementArgs = this.GetTypeElementImportArgs(element);
                elementArgs.EntityName = this.GetIFCElementName(element);
                elementArgs.Description = this.GetIFCElementDescription(element);
                elementArgs.Tag = element.Tag;
                elementArgs.IFCCategory = this.GetIFCElementCategory(element);
                // Only a single IIfcMaterial yields a name here. Layer-based materials are handled
                // separately by TryCreateMaterialLayers.
                elementArgs.IFCMaterial = this.GetIFCElementMaterial(element);

                IFCMaterialLayerImportArgsContainer materialLayerContainer;
                if (this.TryCreateMaterialLayers(element, out materialLayerContainer))
                {
                    elementArgs.MaterialLayersContainer = materialLayerContainer;
                }

                // Caching must happen before the connection, void and child walks below. Otherwise
                // an element reachable from its own neighbours would recurse without end.
                this.argsRefCache.Add(((IPersistEntity)element).EntityLabel, elementArgs);
                this._progressHelper?.IncrementAndReport(this._progressReport, ((IIfcRoot)element).Name);
                this._cancelToken?.ThrowIfCancellationRequested();
                List<Geometry3DImportArgs> geomArgs;
                // Elements use the representation with openings not subtracted. Openings, built in
                // TryCreateFillVoids, use the subtracted variant.
                if (this.TryCreateGeometryImportArgs(model, element, Xbim.Common.Geometry.XbimGeometryRepresentationType.OpeningsAndAdditionsIncludedNotSubtracted,
                    out geomArgs))
                {
                    elementArgs.GeomImportArgs.AddRange(geomArgs);
                }

                // Must run after the geometry is added, because the reference line's box is
                // measured from GeomImportArgs. Its result may be null.
                IFCReferenceLineImportArgs refLineArgs = this.TryCreateElementReferenceLineArgs(element, elementArgs.GeomImportArgs);
                elementArgs.RefLineArgs = refLineArgs;

                this._cancelToken?.ThrowIfCancellationRequested();
                List<IFCTypedByImportArgs> listTypedBy;
                if (this.TryCreateTypeByImportArgs(element, out listTypedBy))
                {
                    elementArgs.TypedBy.AddRange(listTypedBy);
                }
                // Element property sets go to Properties. Project, site, building and storey args
                // put theirs in CustomProperties instead.
                foreach (var relDef in ((IIfcObject)element).IsDefinedBy)
                {
                    IIfcPropertySet propSet = relDef.RelatingPropertyDefinition as IIfcPropertySet;
                    if (propSet != null)
                    {
                        List<IFCPropertyBaseImportArgs> propertyArgs;
                        if (TryCreatePropertyImportArgs(propSet, out propertyArgs))
                        {
                            elementArgs.Properties.AddRange(propertyArgs);
                        }
                        this._cancelToken?.ThrowIfCancellationRequested();
                    }
                }
                // Each opening relationship is tried through TryCreateFillVoids. The doors or
                // windows filling an opening come back through TryCreateElementArgs and so share
                // the cache.
                var voids = element.HasOpenings;
                foreach (var voidElement in voids)
                {
                    IFCVoidImportArgs voidArgs;
                    if (this.TryCreateFillVoids(model, voidElement, createChildrenArgs, out voidArgs))
                    {
                        elementArgs.Voids.Add(voidArgs);
                    }
                    this._cancelToken?.ThrowIfCancellationRequested();
                }

                // Each connection relationship names two elements. The one that is not this
                // element is followed, and a relationship naming this element on both sides is
                // skipped because related stays null.
                var connections = element.ConnectedTo;
                foreach (var conToElem in connections)
                {
                    IIfcElement related = null;
                    // Reference comparison is enough here, because the related elements come from
                    // the same model as the element.
                    if (conToElem.RelatedElement != element)
                        related = conToElem.RelatedElement;
                    else if (conToElem.RelatingElement != element)
                        related = conToElem.RelatingElement;
                    IFCElementImportArgs relArgs;
                    if (related != null && this.TryCreateElementArgs(model, related, createChildrenArgs, out relArgs))
                    {
                        elementArgs.ConnectedTo.Add(relArgs);
                    }
                    this._cancelToken?.ThrowIfCancellationRequested();
                }
                // Connections in both directions go into the same ConnectedTo list, so the args do
                // not record which side started the connection.
                var connectedFrom = element.ConnectedFrom;
                foreach (var conFromElem in connectedFrom)
                {
                    IIfcElement related = null;
                    if (conFromElem.RelatedElement != element)
                        related = conFromElem.RelatedElement;
                    else if (conFromElem.RelatingElement != element)
                        related = conFromElem.RelatingElement;
                    IFCElementImportArgs relArgs;
                    if (related != null && this.TryCreateElementArgs(model, related, createChildrenArgs, out relArgs))
                    {
                        elementArgs.ConnectedTo.Add(relArgs);
                    }
                    this._cancelToken?.ThrowIfCancellationRequested();
                }
                // Aggregated parts are only followed when children are requested, and only parts
                // that report true are attached.
                if (createChildrenArgs)
                {
                    foreach (IIfcRelAggregates relAggregates in element.IsDecomposedBy)
                    {
                        foreach (var relatedObject in relAggregates.RelatedObjects.OfType<IIfcElement>())
                        {
                            IFCElementImportArgs child;
                            if (TryCreateElementArgs(model, relatedObject, createChildrenArgs, out child))
                            {
                                elementArgs.Add(child);
                            }
                        }
                    }
                    // Runs after all children are built, so the material map can include
                    // grandchildren gathered by the recursive walk.
                    if (elementArgs.Children.Any())
                    {
                        AddComponentMaterialsToImportArgs(elementArgs);
                    }
                }
                // An element with neither meshes nor children reports false, even though its args
                // are already cached and the out value is set.
                if (elementArgs.GeomImportArgs.Any() || elementArgs.Children.Any())
                {
                    hasGeometry = true;
                }
            }
            return hasGeometry;
        }

        /// <summary>
        /// Gathers a name-to-material map over the whole subtree below the element and stores it on
        /// the element's args, replacing any earlier map.
        /// </summary>
        private void AddComponentMaterialsToImportArgs(IFCElementImportArgs elementArgs)
        {
            Dictionary<string, string> componentMaterials = new Dictionary<string, string>();
            GetComponentMaterials(elementArgs, componentMaterials);
            elementArgs.IFCComponentMaterials = componentMaterials;
        }

        /// <summary>
        /// Depth-first walk over the children: each child is checked, then its own children, before
        /// the next sibling is visited.
        /// </summary>
        private void GetComponentMaterials(IFCElementImportArgs elementArgs, Dictionary<string, string> componentMaterials)
        {
            foreach (IFCElementImportArgs child in elementArgs.Children)
            {
                // The first child seen with a given name keeps its material, and later children
                // with the same name are ignored. Children whose material is null or whitespace
                // add nothing.
                if (!string.IsNullOrWhiteSpace(child.IFCMaterial) && 
                    !componentMaterials.ContainsKey(child.EntityName))
                {
                    componentMaterials.Add(child.EntityName, child.IFCMaterial);
                }
                // The walk continues into children whose material was skipped, so their
                // descendants still contribute.
                GetComponentMaterials(child, componentMaterials);
            }
        }

        /// <summary>
        /// Chooses the args subtype by IFC class, with beams, columns, windows, doors, slabs and
        /// walls tested in that order. For each class it reads the flags that the subtype holds;
        /// any other element gets base IFCElementImportArgs.
        /// </summary>
        private IFCElementImportArgs GetTypeElementImportArgs(IIfcElement element)
        {
            IFCElementImportArgs elementImportArgs;
            if (element is IIfcBeam beam)
            {
                bool? isExternal = null, loadBearing = null;
                foreach (var relDef in beam.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                // Names are compared exactly, including case. A flag found in
                                // several property sets takes the value from the last one read.
                                if (singleProp.Name == "IsExternal")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    // A real boolean is taken as it is. Otherwise the value's text
                                    // is parsed, so "True" or "false" also work, while any other
                                    // text leaves the flag as it was.
                                    if (val is bool iDisExternal)
                                    {
                                        isExternal = iDisExternal;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool isExt))
                                    {
                                        isExternal = isExt;
                                    }
                                }
                                else if (singleProp.Name == "LoadBearing")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool loadb)
                                    {
                                        loadBearing = loadb;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool loadbtmp))
                                    {
                                        loadBearing = loadbtmp;
                                    }
                                }
                            }
                        }
                    }
                }
                // The concrete runtime class name is passed along, so a beam's args record the IFC
                // class it was read from.
                elementImportArgs = new IFCBeamImportArgs(beam.EntityLabel, beam.GetType().Name)
                {
                    IsExternal = isExternal,
                    LoadBearing = loadBearing
                };
            }
            else if (element is IIfcColumn column)
            {
                bool? isExternal = null, loadBearing = null;
                foreach (var relDef in column.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                if (singleProp.Name == "IsExternal")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool iDisExternal)
                                    {
                                        isExternal = iDisExternal;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool isExt))
                                    {
                                        isExternal = isExt;
                                    }
                                }
                                else if (singleProp.Name == "LoadBearing")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool loadb)
                                    {
                                        loadBearing = loadb;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool loadbtmp))
                                    {
                                        loadBearing = loadbtmp;
                                    }
                                }
                            }
                        }
                    }
                }
                elementImportArgs = new IFCColumnImportArgs(column.EntityLabel, column.GetType().Name)
                {
                    IsExternal = isExternal,
                    LoadBearing = loadBearing
                };
            }
            else if (element is IIfcWindow window)
            {
                bool? isExternal = null;
                foreach (var relDef in window.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                if (singleProp.Name == "IsExternal")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool iDisExternal)
                                    {
                                        isExternal = iDisExternal;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool isExt))
                                    {
                                        isExternal = isExt;
                                    }
                                }
                            }
                        }
                    }
                }

                // Only a double underlying value is converted. A value of any other type leaves
                // the width null instead of failing.
                float? overallWidth = null;
                if (window.OverallWidth.HasValue)
                {
                    object val = window.OverallWidth.Value.Value;
                    if (val is double dwidth)
                    {
                        overallWidth = ConvertDistance(dwidth);
                    }
                }

                float? overallHeight = null;
                if (window.OverallHeight.HasValue)
                {
                    object val = window.OverallHeight.Value.Value;
                    if (val is double dheight)
                    {
                        overallHeight = ConvertDistance(dheight);
                    }
                }

                elementImportArgs = new IFCOpeningImportArgs(window.EntityLabel, window.GetType().Name)
                {
                    IsExternal = isExternal,
                    OverallWidth = overallWidth,
                    OverallHeight = overallHeight
                };
            }
            else if (element is IIfcDoor door)
            {
                bool? isExternal = null;
                foreach (var relDef in door.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                if (singleProp.Name == "IsExternal")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool iDisExternal)
                                    {
                                        isExternal = iDisExternal;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool isExt))
                                    {
                                        isExternal = isExt;
                                    }

                                }
                            }
                        }
                    }
                }

                float? overallWidth = null;
                if (door.OverallWidth.HasValue)
                {
                    object val = door.OverallWidth.Value.Value;
                    if (val is double dwidth)
                    {
                        overallWidth = ConvertDistance(dwidth);
                    }
                }

                float? overallHeight = null;
                if (door.OverallHeight.HasValue)
                {
                    object val = door.OverallHeight.Value.Value;
                    if (val is double dheight)
                    {
                        overallHeight = ConvertDistance(dheight);
                    }
                }
                elementImportArgs = new IFCOpeningImportArgs(door.EntityLabel, door.GetType().Name)
                {
                    IsExternal = isExternal,
                    OverallWidth = overallWidth,
                    OverallHeight = overallHeight
                };
            }
            else if (element is IIfcSlab slab)
            {
                // The pitch angle is only cast to float and does not pass through ConvertDistance,
                // because it is an angle and not a length. Non-double values are ignored.
                float? pitchAngle = null;
                foreach (var relDef in slab.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                if (singleProp.Name == "PitchAngle")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is double dpitch)
                                    {
                                        pitchAngle = (float)dpitch;
                                    }
                                }
                            }
                        }
                    }
                }

                elementImportArgs = new IFCSlabImportArgs(slab.EntityLabel, slab.GetType().Name)
                {
                    PitchAngle = pitchAngle
                };
            }
            else if (element is IIfcWall wall)
            {
                // Walls read a third flag, ExtendToStructure, with the same bool-or-text rule as
                // the other two.
                bool? isExternal = null, loadBearing = null, extendToStructure = null;
                foreach (var relDef in wall.IsDefinedBy)
                {
                    if (relDef.RelatingPropertyDefinition is IIfcPropertySet propSet)
                    {
                        foreach (var prop in propSet.HasProperties)
                        {
                            if (prop is IIfcPropertySingleValue singleProp)
                            {
                                if (singleProp.Name == "IsExternal")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool iDisExternal)
                                    {
                                        isExternal = iDisExternal;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool isExt))
                                    {
                                        isExternal = isExt;
                                    }
                                }
                                else if (singleProp.Name == "LoadBearing")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool loadb)
                                    {
                                        loadBearing = loadb;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool loadbtmp))
                                    {
                                        loadBearing = loadbtmp;
                                    }
                                }
                                else if (singleProp.Name == "ExtendToStructure")
                                {
                                    object val = singleProp.NominalValue?.Value;
                                    if (val is bool loadb)
                                    {
                                        extendToStructure = loadb;
                                    }
                                    else if (bool.TryParse(val?.ToString(), out bool loadbtmp))
                                    {
                                        extendToStructure = loadbtmp;
                                    }
                                }
                            }
                        }
                    }
                }
                elementImportArgs = new IFCWallImportArgs(wall.EntityLabel, wall.GetType().Name)
                {
                    IsExternal = isExternal,
                    LoadBearing = loadBearing,
                    ExtendToStructure = extendToStructure
                };
            }
            else
            {
                // Elements of other classes get base args with the runtime class name, and null as
                // the third constructor argument.
                elementImportArgs = new IFCElementImportArgs(element.EntityLabel, element.GetType().Name, null);
            }
            return elementImportArgs;
        }

        /// <summary>
        /// Falls back to the name of the first type object when the element's own name is null or
        /// whitespace. The result can still be null.
        /// </summary>
        private string GetIFCElementName(IIfcElement element)
        {
            string retVal = element.Name;
            if (string.IsNullOrWhiteSpace(retVal))
            {
                // Only the first type relationship is consulted, and the null-conditional chain
                // yields null when there is none.
                retVal = element.IsTypedBy.FirstOrDefault()?.RelatingType?.Name;
            }
            return retVal;
        }

        private string GetIFCElementDescription(IIfcElement element)
        {
            string retVal = element.Description;
            if (string.IsNullOrWhiteSpace(retVal))
            {
                retVal = element.IsTypedBy.FirstOrDefault()?.RelatingType?.Description;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the material name only when the element's material is a single IIfcMaterial.
        /// Layer sets, lists and other material selects give null.
        /// </summary>
        private string GetIFCElementMaterial(IIfcElement element)
        {
            string retVal = null;
            if (element.Material != null)
            {
                if (element.Material is IIfcMaterial material)
                {
                    retVal = material.Name.ToString();
                }
            }
            return retVal;
        }

        /// <summary>
        /// A recognised type object decides first. Otherwise the IFC class of the element picks the
        /// category through a chain of tests in which order matters, ending in Component when
        /// nothing matches.
        /// </summary>
        private ElementTypeCategory GetIFCElementCategory(IIfcElement element)
        {
            ElementTypeCategory category;
            // TryGetTypedByElementCategory returns false for unrecognised types, so control falls
            // through to the class tests instead of accepting Component.
            if (element.IsTypedBy.Any() && TryGetTypedByElementCategory(element.IsTypedBy.First(), out var typedByCategory))
            {
                category = typedByCategory;
            }
            else if (element is IIfcBeam)
            {
                category = ElementTypeCategory.Beam;
            }
            else if (element is IIfcColumn)
            {
                category = ElementTypeCategory.Column;
            }
            else if (element is IIfcDoor || element is IIfcWindow)
            {
                category = ElementTypeCategory.Opening;
            }
            else if (element is IIfcWall || element is IIfcCurtainWall)
            {
                category = ElementTypeCategory.Wall;
            }
            else if (element is IIfcRailing || element is IIfcRamp || element is IIfcStair ||
                     element is IIfcStairFlight || element is IIfcRampFlight)
            {
                category = ElementTypeCategory.Mesh;
            }
            else if (element is IIfcSlab)
            {
                category = ElementTypeCategory.Covering;
            }
            else if (element is IIfcRoof)
            {
                category = ElementTypeCategory.Roof;
            }
            else if (element is IIfcFurnishingElement)
            {
                category = ElementTypeCategory.Furniture;
            }
            else if (element is IIfcDistributionControlElement || element is IIfcElectricGenerator ||
                element is IIfcElectricMotor || element is IIfcEngine || element is IIfcMotorConnection ||
                element is IIfcSolarDevice || element is IIfcTransformer || element is IIfcElectricDistributionBoard ||
                element is IIfcElectricTimeControl || element is IIfcFlowMeter || element is IIfcProtectiveDevice ||
                element is IIfcSwitchingDevice || element is IIfcCableCarrierFitting || element is IIfcCableFitting ||
                element is IIfcJunctionBox || element is IIfcCableCarrierSegment || element is IIfcCableSegment ||
                element is IIfcElectricFlowStorageDevice || element is IIfcAudioVisualAppliance ||
                element is IIfcCommunicationsAppliance || element is IIfcElectricAppliance || element is IIfcLamp ||
                element is IIfcLightFixture || element is IIfcOutlet)
            {
                category = ElementTypeCategory.ElectricalFixture;
            }
            else if (element is IIfcDistributionChamberElement || element is IIfcValve || element is IIfcPipeFitting ||
                element is IIfcPump || element is IIfcPipeSegment || element is IIfcTank ||
                element is IIfcFireSuppressionTerminal || element is IIfcMedicalDevice || element is IIfcSanitaryTerminal ||
                element is IIfcStackTerminal || element is IIfcWasteTerminal)
            {
                category = ElementTypeCategory.PlumbingFixture;
            }
            else if (element is IIfcAirToAirHeatRecovery || element is IIfcBoiler || element is IIfcBurner ||
                element is IIfcChiller || element is IIfcCoil || element is IIfcCondenser || element is IIfcCooledBeam ||
                element is IIfcCoolingTower || element is IIfcEvaporativeCooler || element is IIfcEvaporator ||
                element is IIfcHeatExchanger || element is IIfcHumidifier || element is IIfcTubeBundle ||
                element is IIfcUnitaryEquipment || element is IIfcAirTerminalBox || element is IIfcDamper ||
                element is IIfcDuctFitting || element is IIfcCompressor || element is IIfcFan || element is IIfcDuctSegment ||
                element is IIfcAirTerminal || element is IIfcSpaceHeater || element is IIfcFlowTreatmentDevice)
            {
                category = ElementTypeCategory.MechanicalFixture;
            }
            else if (element is IIfcFlowController || element is IIfcFlowFitting || element is IIfcFlowSegment)
            {
                // Reached only by flow controllers, fittings and segments not matched above. In
                // IFC4 a valve is also a flow controller, but the earlier plumbing test catches it
                // first.
                category = ElementTypeCategory.ElectricalFixture;
            }
            else if (element is IIfcEnergyConversionDevice || element is IIfcFlowMovingDevice)
            {
                // Broad fallbacks for energy conversion and flow moving devices that none of the
                // specific mechanical classes matched.
                category = ElementTypeCategory.MechanicalFixture;
            }
            else if (element is IIfcDistributionFlowElement)
            {
                // Any remaining distribution flow element is treated as plumbing. It is tested
                // after the more specific flow classes so that those keep their own category.
                category = ElementTypeCategory.PlumbingFixture;
            }
            else if (element is IIfcElementAssembly)
            {
                category = ElementTypeCategory.Assembly;
            }
            else if(element is IIfcPlate)
            {
                category = ElementTypeCategory.CurtainWallPanel;
            }
            else
            {
                category = ElementTypeCategory.Component;
            }
            return category;
        }

        /// <summary>
        /// Classifies the first type object of an element with the same groups as the element
        /// tests. It returns false with Component when none match, which lets the caller use the
        /// element's own class.
        /// </summary>
        private bool TryGetTypedByElementCategory(IIfcRelDefinesByType typedBy, out ElementTypeCategory elementcategory)
        {
            bool retVal = true;
            IIfcTypeObject typeObj = typedBy.RelatingType;
            if (typeObj is IIfcDistributionControlElementType || typeObj is IIfcElectricGeneratorType ||
                typeObj is IIfcElectricMotorType || typeObj is IIfcEngineType || typeObj is IIfcMotorConnectionType ||
                typeObj is IIfcSolarDeviceType || typeObj is IIfcTransformerType || typeObj is IIfcElectricDistributionBoardType ||
                typeObj is IIfcElectricTimeControlType || typeObj is IIfcFlowMeterType || typeObj is IIfcProtectiveDeviceType ||
                typeObj is IIfcSwitchingDeviceType || typeObj is IIfcCableCarrierFittingType || typeObj is IIfcCableFittingType ||
                typeObj is IIfcJunctionBoxType || typeObj is IIfcCableCarrierSegmentType || typeObj is IIfcCableSegmentType ||
                typeObj is IIfcElectricFlowStorageDeviceType || typeObj is IIfcAudioVisualApplianceType ||
                typeObj is IIfcCommunicationsApplianceType || typeObj is IIfcElectricApplianceType || typeObj is IIfcLampType ||
                typeObj is IIfcLightFixtureType || typeObj is IIfcOutletType)
            {
                elementcategory = ElementTypeCategory.ElectricalFixture;
            }
            else if (typeObj is IIfcDistributionChamberElementType || typeObj is IIfcValveType || typeObj is IIfcPipeFittingType ||
                typeObj is IIfcPumpType || typeObj is IIfcPipeSegmentType || typeObj is IIfcTankType ||
                typeObj is IIfcFireSuppressionTerminalType || typeObj is IIfcMedicalDeviceType || typeObj is IIfcSanitaryTerminalType ||
                typeObj is IIfcStackTerminalType || typeObj is IIfcWasteTerminalType)
            {
                elementcategory = ElementTypeCategory.PlumbingFixture;
            }
            else if (typeObj is IIfcAirToAirHeatRecoveryType || typeObj is IIfcBoilerType || typeObj is IIfcBurnerType ||
                typeObj is IIfcChillerType || typeObj is IIfcCoilType || typeObj is IIfcCondenserType || typeObj is IIfcCooledBeamType ||
                typeObj is IIfcCoolingTowerType || typeObj is IIfcEvaporativeCoolerType || typeObj is IIfcEvaporatorType ||
                typeObj is IIfcHeatExchangerType || typeObj is IIfcHumidifierType || typeObj is IIfcTubeBundleType ||
                typeObj is IIfcUnitaryEquipmentType || typeObj is IIfcAirTerminalBoxType || typeObj is IIfcDamperType ||
                typeObj is IIfcDuctFittingType || typeObj is IIfcCompressorType || typeObj is IIfcFanType ||
                typeObj is IIfcDuctSegmentType || typeObj is IIfcAirTerminalType || typeObj is IIfcSpaceHeaterType ||
                typeObj is IfcElectricHeaterType || typeObj is IfcGasTerminalType || typeObj is IIfcFlowTreatmentDeviceType)
            {
                // This group also names two concrete IFC2x3 classes, which the ElectricalDomain
                // and HVACDomain imports make available alongside the IFC4 interfaces.
                elementcategory = ElementTypeCategory.MechanicalFixture;
            }
            else if (typeObj is IIfcFlowControllerType || typeObj is IIfcFlowFittingType || typeObj is IIfcFlowSegmentType)
            {
                elementcategory = ElementTypeCategory.ElectricalFixture;
            }
            else if (typeObj is IIfcEnergyConversionDeviceType || typeObj is IIfcFlowMovingDeviceType)
            {
                elementcategory = ElementTypeCategory.MechanicalFixture;
            }
            else if (typeObj is IIfcDistributionFlowElementType)
            {
                elementcategory = ElementTypeCategory.PlumbingFixture;
            }
            else if(typeObj is IIfcPlateType)
            {
                elementcategory = ElementTypeCategory.CurtainWallPanel;
            }
            else
            {
                elementcategory = ElementTypeCategory.Component;
                // Only the fallback returns false. Every recognised group returns true.
                retVal = false;
            }
            return retVal;
        }

        private bool TryCreateMaterialLayers(IIfcElement element, out IFCMaterialLayerImportArgsContainer materialLayerArgsContainer)
        {
            // This flag is true only when the creating application string contains both "Exporter"
            // and "Alternate UI". When it is true, layer sets read their direction from the raw
            // DirectionSense value instead of the schema comparison. A null CreatingApplication
            // leaves the flag false.
            bool weUsedRevitOrGuess = element.Model.Header.CreatingApplication?.Contains("Exporter") == true ? element.Model.Header.CreatingApplication.Contains("Alternate UI") : false;

            //Get material Select from element, otherwise try to get material select from its type.
            if (!this.CreateMaterialLayerArgsFromMatSelect(element.Material, weUsedRevitOrGuess, out materialLayerArgsContainer))
            {
                // Used only when the element's own material gave no layer container, so a material
                // set on the element takes precedence over one on its type.
                IIfcMaterialSelect typeMaterial = element.IsTypedBy.FirstOrDefault()?.RelatingType?.Material;
                if (typeMaterial != null)
                {
                    this.CreateMaterialLayerArgsFromMatSelect(typeMaterial, weUsedRevitOrGuess, out materialLayerArgsContainer);
                }
            }
            
            // The out value is null when neither the element nor its first type carries a layer
            // set or a layer set usage.
            return materialLayerArgsContainer != null;
        }

        /// <summary>
        /// Handles only a layer set usage that has a layer set, and a bare layer set. Any other
        /// material select leaves the container null and returns false.
        /// </summary>
        private bool CreateMaterialLayerArgsFromMatSelect(IIfcMaterialSelect matSelect, bool checkMaterialLayerDirection, 
            out IFCMaterialLayerImportArgsContainer materialLayerArgsContainer)
        {
            materialLayerArgsContainer = null;
            // A usage without ForLayerSet is treated like an unsupported select and returns false.
            if (matSelect is IIfcMaterialLayerSetUsage matUsage && matUsage.ForLayerSet != null)
            {
                materialLayerArgsContainer = this.CreateMaterialLayerArgsFromLayerUsage(matUsage, checkMaterialLayerDirection);
            }
            else if (matSelect is IIfcMaterialLayerSet matSet)
            {
                materialLayerArgsContainer = this.CreateMaterialLayerArgsFromLayerSet(matSet, checkMaterialLayerDirection);
            }

            return materialLayerArgsContainer != null;
        }

        /// <summary>
        /// Builds the container from the usage's layer set, then adds the converted offset and a
        /// direction taken from the usage. The direction set by the layer-set call is always
        /// overwritten here.
        /// </summary>
        private IFCMaterialLayerImportArgsContainer CreateMaterialLayerArgsFromLayerUsage(IIfcMaterialLayerSetUsage matUsage, 
            bool checkMaterialLayerDirection)
        {
            // False is passed so the layer-set call sets a default direction that the branches
            // below then replace.
            IFCMaterialLayerImportArgsContainer matSetArgs = this.CreateMaterialLayerArgsFromLayerSet(matUsage.ForLayerSet, false);
				matSetArgs.OffsetFromReferenceLine = this.ConvertDistance((double)matUsage.OffsetFromReferenceLine);
				// The raw path runs only for AXIS3 usages when the flag is set. In that path any
				// nonzero underlying enum value becomes true, and zero becomes false.
				if (matUsage.LayerSetDirection == IfcLayerSetDirectionEnum.AXIS3 && checkMaterialLayerDirection)
				{
					//Created unchecked because there has been some disregard for the IFC schema when it comes to the DirectionSense enum.
					matSetArgs.PositiveDirection = Convert.ToBoolean((uint)matUsage.DirectionSense);
				}
				else
				{
                    //This is the value mandated by the IFC84 schema.
					matSetArgs.PositiveDirection = matUsage.DirectionSense == IfcDirectionSenseEnum.POSITIVE;
				}

            // The result is never null, since CreateMaterialLayerArgsFromLayerSet always returns a
            // new container.
            return matSetArgs;
        }

        /// <summary>
        /// Copies the set's name, description and converted total thickness, then adds one layer
        /// entry per material layer in the set's order.
        /// </summary>
        private IFCMaterialLayerImportArgsContainer CreateMaterialLayerArgsFromLayerSet(IIfcMaterialLayerSet matSet, 
            bool checkMaterialLayerDirection)
        {
            IFCMaterialLayerImportArgsContainer retVal = new IFCMaterialLayerImportArgsContainer();

            retVal.Name = matSet.LayerSetName;
            retVal.Description = matSet.Description;
            retVal.TotalThickness = this.ConvertDistance((double)matSet.TotalThickness);
            // When the container comes straight from a bare layer set, the flag decides the
            // direction: a set flag gives false and a clear flag gives true.
            retVal.PositiveDirection = !checkMaterialLayerDirection;
            // Layer order is kept as in the IFC set, and each thickness is converted with the same
            // unit settings as the total.
            foreach (var matLayer in matSet.MaterialLayers)
            {
                IFCMaterialLayerImportArgs layerArgs = new IFCMaterialLayerImportArgs()
                {
                    Name = this.GetMaterialLayerName(matLayer),
                    Description = matLayer.Description,
                    LayerThickness = this.ConvertDistance((double)matLayer.LayerThickness)
                };
                retVal.Add(layerArgs);
            }
            return retVal;
        }

        /// <summary>
        /// Falls back to the layer's material name when the layer's own name is null or whitespace,
        /// and returns null when neither is present.
        /// </summary>
        private string GetMaterialLayerName(IIfcMaterialLayer layer)
        {
            string retVal = layer.Name;
            if (string.IsNullOrWhiteSpace(retVal) && layer.Material != null)
            {
                retVal = layer.Material.Name;
            }
            return retVal;
        }

        /// <summary>
        /// Builds void args for one opening relationship: the opening's subtracted geometry, plus
        /// args for every element that fills the opening. It returns true whenever the related
        /// opening is an IIfcOpeningElement, even without geometry or fillings.
        /// </summary>
        private bool TryCreateFillVoids(IfcStore model, IIfcRelVoidsElement voidElement, bool createChildrenArgs, out IFCVoidImportArgs voidArgs)
        {
            voidArgs = null;
            if (voidElement.RelatedOpeningElement is IIfcOpeningElement iOpeningElem)
            {
                voidArgs = new IFCVoidImportArgs(voidElement.EntityLabel);
                List<Geometry3DImportArgs> geomArgs;
                // Geometry that fails or is empty just leaves GeomImportArgs unchanged, and the
                // void is still returned.
                if (this.TryCreateGeometryImportArgs(model, iOpeningElem, XbimGeometryRepresentationType.OpeningsAndAdditionsIncludedSubtracted,
                        out geomArgs))
                {
                    voidArgs.GeomImportArgs.AddRange(geomArgs);
                }

                // Fillings go through TryCreateElementArgs, so a door already built elsewhere is
                // reused from the cache. Only fillings that report true are recorded.
                foreach (var filledElement in iOpeningElem.HasFillings)
                {
                    IIfcElement relatedElem = filledElement.RelatedBuildingElement;
                    IFCElementImportArgs relatedEArgs;
                    if (this.TryCreateElementArgs(model, relatedElem, createChildrenArgs, out relatedEArgs))
                    {
                        voidArgs.ContainedElements.Add(relatedEArgs);
                    }
                }
            }
            // False only when the related opening is not an IIfcOpeningElement, in which case the
            // out value is null.
            return voidArgs != null;
        }

        /// <summary>
        /// Makes one entry per type relationship that has a type object, with its name,
        /// description, runtime class name and property sets. It returns false when no type object
        /// was found.
        /// </summary>
        private bool TryCreateTypeByImportArgs(IIfcElement element, out List<IFCTypedByImportArgs> args)
        {
            args = new List<IFCTypedByImportArgs>();
            foreach (var typeRel in element.IsTypedBy)
            {
                Xbim.Ifc4.Interfaces.IIfcTypeObject relTypeElem = typeRel.RelatingType;
                if (relTypeElem != null)
                {
                    IFCTypedByImportArgs typedByArgs = new IFCTypedByImportArgs(relTypeElem.EntityLabel)
                    {
                        Name = relTypeElem.Name,
                        Description = relTypeElem.Description,
                        TypeName = relTypeElem.GetType().Name
                    };
                    // ElementTypeName is filled only for element types. Other type objects leave
                    // it at its default.
                    if (relTypeElem is Xbim.Ifc4.Interfaces.IIfcElementType iElemType)
                        typedByArgs.ElementTypeName = iElemType.ElementType;
                    // Only IIfcPropertySet definitions on the type are read, and their properties
                    // are appended in order.
                    foreach (var propDef in relTypeElem.HasPropertySets)
                    {
                        if (propDef is IIfcPropertySet propSet)
                        {
                            List<IFCPropertyBaseImportArgs> propArgs;
                            if (this.TryCreatePropertyImportArgs(propSet, out propArgs))
                            {
                                typedByArgs.Properties.AddRange(propArgs);
                            }
                        }
                    }

                    args.Add(typedByArgs);
                }
            }

            // The out list is always a new list, empty when nothing matched, so callers may use it
            // even after a false result.
            return args.Any();
        }

        /// <summary>
        /// Appends the single-value properties of every property set attached to the element. It
        /// does the same work as the property loop inside TryCreateElementArgs.
        /// </summary>
        private void AddPropertyArgsToElementArgs(IIfcElement element, IFCElementImportArgs output)
        {
            foreach (var relDef in element.IsDefinedBy)
            {
                if (relDef.RelatingPropertyDefinition is IIfcPropertySet iPropSet)
                {
                    List<IFCPropertyBaseImportArgs> propertyArgs;
                    if (TryCreatePropertyImportArgs(iPropSet, out propertyArgs))
                    {
                        output.Properties.AddRange(propertyArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Converts each single-value property of a set into args, using the set's name as the
        /// category. It returns true for any non-null set, even when that set adds no entries.
        /// </summary>
        private bool TryCreatePropertyImportArgs(IIfcPropertySet propertySet, out List<IFCPropertyBaseImportArgs> propertyArgs)
        {
            propertyArgs = new List<IFCPropertyBaseImportArgs>();
            if (propertySet != null)
            {
                foreach (var prop in propertySet.HasProperties)
                {
                    // Only single-value properties are converted. Enumerated, bounded, list and
                    // table properties are skipped without notice.
                    if (prop is IIfcPropertySingleValue iSingleProp)
                    {
                        // Value and ValueType stay null when the nominal value is absent. Unit is
                        // null when no unit is attached.
                        var propArgs = new IFCPropertySingleValueImportArgs()
                        {
                            Name = iSingleProp.Name,
                            Description = iSingleProp.Description,
                            Value = iSingleProp.NominalValue?.Value,
                            ValueType = iSingleProp.NominalValue?.UnderlyingSystemType,
                            Unit = iSingleProp.Unit?.FullName,
                            Category = propertySet.Name
                        };
                        propertyArgs.Add(propArgs);
                    }
                }
                // An empty but non-null set still returns true, so callers may append an empty
                // list.
                return true;
            }
            // Reached only for a null set, with the out value left as an empty list.
            return false;
        }

        /// <summary>
        /// Reads every shape instance of the element with the requested representation type from
        /// the model's geometry store, turns each one into a mesh in world coordinates and internal
        /// units, and keeps the non-empty meshes. A shape that fails is reported and skipped while
        /// the rest carry on.
        /// </summary>
        private bool TryCreateGeometryImportArgs(IfcStore model, IIfcElement element, XbimGeometryRepresentationType representationType,
            out List<Geometry3DImportArgs> geomImportArgs)
        {
            geomImportArgs = new List<Geometry3DImportArgs>();

            // The store and its reader are opened and disposed within each call, so nothing stays
            // open between elements.
            using (IGeometryStore context = model.Model.GeometryStore)
            {
                using (var body = context.BeginRead())
                {
                    // Filtering by representation type is what separates an element's full shape
                    // from an opening's subtracted shape in TryCreateFillVoids.
                    var shapeInstances = body.ShapeInstancesOfEntity(element)
                        .Where(x => x.RepresentationType == representationType);
                    foreach (var shapeInstance in shapeInstances)
                    {
                        // The shape data is a binary triangulation blob that
                        // ReadShapeTriangulation decodes from this reader.
                        using (var ms = new MemoryStream(body.ShapeGeometry(shapeInstance.ShapeGeometryLabel).ShapeData))
                        {
                            using (var reader = new BinaryReader(ms))
                            {
                                try
                                {
                                    // The category is worked out again for each shape instance,
                                    // and it decides whether faces are merged.
                                    var category = this.GetIFCElementCategory(element);
                                    var ignoreFaceMerging = this.SkipGeometricFaceMerging(category);
                                    Geometry3DImportArgs mesh = this.GetGeometryDataFromReader(reader, shapeInstance.Transformation, ignoreFaceMerging);
                                    // Meshes without faces or vertices are dropped, so every kept
                                    // mesh can safely be measured by GetElementBounds.
                                    if (mesh.Faces.Any() && mesh.Vertices.Any())
                                    {
                                        geomImportArgs.Add(mesh);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The error goes through the application's message service, so
                                    // the import continues with the next shape instead of
                                    // stopping.
                                    string title = "Error Getting Mesh Data";
                                    string short_message = $"Unable to get mesh data for {shapeInstance.InstanceLabel}{Environment.NewLine}{ex.Message}";
                                    AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Error, title, short_message, null);
                                }
                            }
                        }
                    }
                }
            }
            // True when at least one mesh survived. The out list is always a new list, possibly
            // empty.
            return geomImportArgs.Any();
        }

        /// <summary>
        /// Decodes one triangulation, moves its vertices into world space, merges duplicate points,
        /// rebuilds the triangles from the merged points and groups them into faces.
        /// </summary>
        private Geometry3DImportArgs GetGeometryDataFromReader(BinaryReader reader, XbimMatrix3D localToGlobal, bool ignoreFaceMerging)
        {
            var shapeGeom = reader.ReadShapeTriangulation();
            // The `as` casts rely on Faces and Vertices being List instances. Any other collection
            // type would yield null.
            var geom = shapeGeom.Faces as List<XbimFaceTriangulation>;
            var vertices = shapeGeom.Vertices as List<XbimPoint3D>;
            // Transformed and converted before triangles are built, so all later steps work in
            // world coordinates and internal units.
            List<Vector3DStruct> globalVertices = this.GetGlobalVertices(vertices, localToGlobal);
            // The returned map redirects each raw vertex index to the index of a representative
            // vertex in globalVertices, so triangles that share a point use the same vertex.
            var pointMap = IFCImportUtilities.GetReducedPoints(globalVertices);
            List<IFCImportTriangle> triangles = new List<IFCImportTriangle>();
            foreach (var item in geom)
            {
                // Every three indices form one triangle. For example, indices 0,1,2,2,3,0 give
                // triangles (v0,v1,v2) and (v2,v3,v0), each index first passed through the point
                // map.
                for (int i = 0; i < item.Indices.Count; i += 3) //xbim indices are in trios
                {
                    triangles.Add(new IFCImportTriangle(globalVertices[pointMap[item.Indices[i]]], 
                        globalVertices[pointMap[item.Indices[i + 1]]], globalVertices[pointMap[item.Indices[i + 2]]]));
                }
            }
            List<List<Vector3DStruct>> faces;
            // Categories picked by SkipGeometricFaceMerging keep each triangle group separate
            // instead of being merged into larger planar faces.
            if (ignoreFaceMerging)
            {
                faces = IFCImportUtilities.GetUnmergedFacesFromTriangles(triangles);
            }
            else
            {
                faces = IFCImportUtilities.GetFacesFromTriangles(triangles);
            }
            // The face lists are turned into the final import geometry by IFCImportUtilities.
            return IFCImportUtilities.ConvertGeometryToImport(faces);
        }

        /// <summary>
        /// Applies the shape instance's transformation to each point, then converts the coordinates
        /// with a zero height offset, keeping the vertex order so that raw indices still match.
        /// </summary>
        private List<Vector3DStruct> GetGlobalVertices(List<XbimPoint3D> vertices, XbimMatrix3D localToGlobal)
        {
            List<Vector3DStruct> globalVertices = new List<Vector3DStruct>();
            foreach (var point in vertices)
            {
                var globalPoint = localToGlobal.Transform(point);
                globalVertices.Add(this.CreatePoint(globalPoint.X, globalPoint.Y, globalPoint.Z, 0));
            }
            return globalVertices;
        }
        
        /// <summary>
        /// All three coordinates are converted, and the height offset is subtracted from z after
        /// conversion, so it is in internal units.
        /// </summary>
        private Vector3DStruct CreatePoint(double x, double y, double z, float heightOffset = 0)
        {
            double converted = this.ConvertDistance(x);
            double y2 = this.ConvertDistance(y);
            double z2 = this.ConvertDistance(z) - heightOffset;
            return new Vector3DStruct((float)converted, (float)y2, (float)z2);
        }

        /// <summary>
        /// Returns true for furniture and the three fixture categories, and false for every other
        /// category, which then gets planar face merging.
        /// </summary>
        private bool SkipGeometricFaceMerging(ElementTypeCategory category)
        {
            if (category == ElementTypeCategory.Furniture || 
                category == ElementTypeCategory.MechanicalFixture || 
                category == ElementTypeCategory.ElectricalFixture || 
                category == ElementTypeCategory.PlumbingFixture)
            {
                //We should not try to planarize and merge the faces following MEP equipment curved surfaces
                //or furniture. This elements are supposed to have very distinguishable faces and the
                //curves should not be actual planar fragments but true curved surfaces instead.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the SI prefix first, then the length-unit conversion. For example, 2500 with
        /// MILLI becomes 2.5 before DistanceToInternal converts it from the configured length unit.
        /// </summary>
        private float ConvertDistance(double value)
        {
            double mult = this.PrefixToMultiplier(this._distancePrefix);
            float retVal = (float)(value * mult);
            return _units.DistanceToInternal(retVal, _lengthUnits);
        }

        /// <summary>
        /// A null prefix gives 1.0. A prefix missing from _prefixExponent makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private double PrefixToMultiplier(IfcSIPrefix? prefix)
        {
            return prefix.HasValue ? Math.Pow(10.0, (double)this._prefixExponent[prefix.Value]) : 1.0;
        }
    }
}
