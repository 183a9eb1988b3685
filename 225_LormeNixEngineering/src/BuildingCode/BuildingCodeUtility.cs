/*
 * Finds building-code factories by loading the assemblies in the application base directory whose
 * names match a fixed pattern, creating every concrete subclass of BuildingCodeFactory found
 * there, and caching that list in a static field. From the list it builds, once, the set of
 * BuildingCodeType values at least one factory supports. GetBuildingCodeTypes then assembles an
 * ordered list for the current configuration from fixed candidate sequences and keeps only
 * supported codes. DefaultType, GetFactory and AddIfSupported all reach these caches, so the first
 * call to any of them triggers discovery. It also detects residential NBCC codes by reflection and
 * supplies bearing-stress slider limits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.IO;

using Settings = LormeNix.Settings;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// This class manages all of the building codes that are available in the system.
    /// </summary>
    public static class BuildingCodeUtility
    {
        #region Member Variables

        /// <summary>
        /// Contains a listing of all of the building code factories available in the system.
        /// </summary>
        private static List<BuildingCodeFactory> factories;
        /// <summary>
        /// Contains a listing of all building codes available in the system.
        /// </summary>
        private static BuildingCodeType[] availableBuildingCodeTypes;

        #endregion

        #region Properties

        /// <summary>
        /// The default is whatever comes first for an Undefined style, so the order of the
        /// candidate sequences decides it; for example, under the New Zealand configuration with
        /// both codes supported, it is NewZealand2021.
        /// </summary>
        internal static BuildingCodeType DefaultType
        {
            get
            {
                List<BuildingCodeType> buildingCodeList = GetBuildingCodeTypes(Settings.JobApplicationStyle.Undefined);
                if (buildingCodeList.Count > 0)
                {
                    return buildingCodeList[0];
                }
                else
                {
                    // Used only when no candidate is supported, without checking whether any
                    // factory supports IBC2000.
                    return BuildingCodeType.IBC2000;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Scans in discovery order and returns the first factory that claims the type, so when two
        /// factories support the same code, file and type order decide which wins; returns null
        /// when none does.
        /// </summary>
        internal static BuildingCodeFactory GetFactory(BuildingCodeType type)
        {
            foreach (BuildingCodeFactory factory in Factories)
            {
                if (factory.DoesFactorySupportBuildingCode(type))
                {
                    return factory;
                }
            }

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method retrieves all available building code factories.
        /// </summary>
        /// <returns>Returns all available building code factories.</returns>
        private static IEnumerable<BuildingCodeFactory> Factories
        {
            get
            {
                // Factories are discovered on first use and, once discovery succeeds, cached for the
                // life of the process.
                if (factories == null)
                {
                    InitializeFactories();
                }

                return factories;
            }
        }

        /// <summary>
        /// This method initializes the building code factories.
        /// </summary>
        private static void InitializeFactories()
        {
            // Built locally and assigned only at the end, so an exception during discovery or
            // construction leaves the cache null and the next access retries.
            List<BuildingCodeFactory> discoveredFactories = new List<BuildingCodeFactory>();

            Type[] buildingCodeFactoryTypes = DiscoverBuildingCodeFactoryTypes();

            foreach (Type buildingCodeFactoryType in buildingCodeFactoryTypes)
            {
                // An empty argument array means each factory type needs a public parameterless
                // constructor; otherwise Activator.CreateInstance throws and discovery fails.
                object[] constructorParameters = new object[0];
                BuildingCodeFactory buildingCodeFactory = Activator.CreateInstance(buildingCodeFactoryType, constructorParameters) as BuildingCodeFactory;

                discoveredFactories.Add(buildingCodeFactory);
            }

            factories = discoveredFactories;
        }

        /// <summary>
        /// This method discovers the building code factory types.
        /// </summary>
        /// <returns>Returns the discovered building code factory types.</returns>
        private static Type[] DiscoverBuildingCodeFactoryTypes()
        {
            Type baseTypeInfo = typeof(BuildingCodeFactory);
            List<Type> parts = new List<Type>();
            List<Assembly> assemblies = new List<Assembly>();

            try
            {
                // The current directory is switched so that "." resolves to the base directory;
                // the finally block restores it even if file enumeration or loading throws.
                string originalDirectory = Environment.CurrentDirectory;
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                try
                {
                    try
                    {
                        DirectoryInfo applicationDirectoryInfo = new DirectoryInfo(".");

                        List<string> files = new List<string>();
                        // Directory.GetFiles with a pattern searches only the top directory, so
                        // factory assemblies in subfolders are not found.
                        files.AddRange(Directory.GetFiles(applicationDirectoryInfo.FullName, "LormeNix.BuildingCode.*.dll"));
                        foreach (string file in files)
                        {
                            try
                            {
                                // A file that is not a valid assembly raises
                                // BadImageFormatException and is skipped; any other load failure
                                // propagates.
                                Assembly applicationAssembly = Assembly.LoadFrom(file);
                                assemblies.Add(applicationAssembly);
                            }
                            catch (BadImageFormatException)
                            {
                            }
                        }
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // The wrapper is a plain Exception, so the outer
                        // ReflectionTypeLoadException handler does not catch it and it reaches the
                        // caller.
                        throw new Exception("ReflectionHelper:\n * Error loading requested components\n\t", ex);
                    }
                }
                finally
                {
                    Environment.CurrentDirectory = originalDirectory;
                }

                try
                {
                    foreach (Assembly applicationAssembly in assemblies)
                    {
                        foreach (Module applicationModule in applicationAssembly.GetModules())
                        {
                            // GetTypes can throw ReflectionTypeLoadException; the exception filter
                            // lets that through to the outer handler, while any other exception
                            // during the scan is swallowed and only the types collected so far are
                            // returned.
                            foreach (Type applicationType in applicationModule.GetTypes())
                            {
                                // IsSubclassOf accepts both direct and indirect subclasses, and
                                // abstract ones are skipped because they cannot be created.
                                if (!applicationType.IsAbstract && baseTypeInfo != null && applicationType.IsSubclassOf(baseTypeInfo))
                                {
                                    parts.Add(applicationType);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) when (!(ex is ReflectionTypeLoadException))
                {
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Surfaces the first loader exception when there is one, otherwise the original;
                // either way, one unloadable type stops discovery for every assembly.
                Exception cause = ex;
                if (ex.LoaderExceptions?.Length > 0 && ex.LoaderExceptions[0] != null)
                {
                    cause = ex.LoaderExceptions[0];
                }

                throw cause;
            }

            // Order is file order, then module and type order within each assembly, and that order
            // later decides GetFactory's choice.
            return parts.ToArray();
        }

        internal static bool ShowIntegratedDesignDisplay(Settings.JobApplicationStyle jobApplicationStyle)
        {
            // For example, with integration supported, an Undefined style and
            // NewJobsUseTrussIntegration off, the result is false; an IntegratedTruss flag would
            // make it true whatever the new-jobs setting.
            return Settings.ApplicationSettings.ApplicationSupportsTrussIntegration && ((jobApplicationStyle == Settings.JobApplicationStyle.Undefined && Settings.ApplicationSettings.NewJobsUseTrussIntegration) || jobApplicationStyle.HasFlag(Settings.JobApplicationStyle.IntegratedTruss));
        }

        ///<summary>
        /// This method returns the available building codes in the system.
        ///</summary>
        /// <param name="includeAll">Value to determine if all building codes are to be shown.</param>
        /// <returns>Returns the available building code types.</returns>
        public static List<BuildingCodeType> GetBuildingCodeTypes(Settings.JobApplicationStyle jobApplicationStyle, bool includeAll = false)
        {
            bool showIntegratedDesignDisplay = ShowIntegratedDesignDisplay(jobApplicationStyle);

            // includeAll cannot take effect unless the application supports truss integration.
            includeAll &= Settings.ApplicationSettings.ApplicationSupportsTrussIntegration;

            List<BuildingCodeType> buildingCodeTypes = new List<BuildingCodeType>();

            // The configuration branches are exclusive and checked in this order; if none matches,
            // the list comes back empty.
            if (Settings.ApplicationSettings.IsEORVertical)
            {
                // The candidate order is fixed: IBC 2024 down to 2012, then IBC2021_FBC2023.
                IEnumerator<BuildingCodeType> licensedBuildingCodes = GetLicensedMeteorBuildingCodes(showIntegratedDesignDisplay, includeAll).GetEnumerator();

                while (licensedBuildingCodes.MoveNext())
                {
                    AddIfSupported(buildingCodeTypes, licensedBuildingCodes.Current);
                }
            }
            else if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.USA))
            {
                // US codes are offered for MiveLor or FrameCAD, when the integrated display is
                // off, or when includeAll is set.
                if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.MiveLor) || Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.FrameCAD) || showIntegratedDesignDisplay == false || includeAll == true)
                {
                    // Candidates come in the iterator's order, so that order becomes the list
                    // order and sets DefaultType.
                    IEnumerator<BuildingCodeType> licensedBuildingCodes = GetLicensedUnitedStatesBuildingCodes(showIntegratedDesignDisplay, includeAll).GetEnumerator();

                    while (licensedBuildingCodes.MoveNext())
                    {
                        AddIfSupported(buildingCodeTypes, licensedBuildingCodes.Current);
                    }
                }

                // NBCC codes, newest first, are appended after any US codes when this condition
                // holds.
                if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.Canada) || showIntegratedDesignDisplay == false || includeAll == true)
                {
                    AddIfSupported(buildingCodeTypes, BuildingCodeType.NBCC2020);
                    AddIfSupported(buildingCodeTypes, BuildingCodeType.NBCC2015);
                    AddIfSupported(buildingCodeTypes, BuildingCodeType.NBCC2010);
                    AddIfSupported(buildingCodeTypes, BuildingCodeType.NBCC2005);
                    AddIfSupported(buildingCodeTypes, BuildingCodeType.NBCC1995);
                }
            }
            else if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.Australia))
            {
                AddIfSupported(buildingCodeTypes, BuildingCodeType.BCA2016);
            }
            else if (Settings.ApplicationConfiguration.IsCurrentConfiguration(Settings.Configuration.NewZealand))
            {
                // 2021 is added before 2022, so it comes first in the list.
                AddIfSupported(buildingCodeTypes, BuildingCodeType.NewZealand2021);
                AddIfSupported(buildingCodeTypes, BuildingCodeType.NewZealand2022);
            }

            return buildingCodeTypes;
        }

        public static bool IsResidentialNBCC(IBuildingCode buildingCode)
        {
            // Matches on a substring of the runtime type's full name, so any type whose name
            // contains that text is checked; a null code returns false.
            if (buildingCode != null && buildingCode.GetType().ToString().Contains("BuildingCode.NBCC"))
            {
                var propInfo = buildingCode.GetType().GetProperty("OccupancyCategory");

                // A code without a readable OccupancyCategory property falls through and returns
                // false.
                if (propInfo != null && propInfo.CanRead)
                {
                    object value = propInfo.GetValue(buildingCode, null);

                    // Returns true only when OccupancyCategory is readable, holds a
                    // Defaults.OccupancyCategory and equals Residential. Any other case,
                    // including null, returns false.
                    return (value is Defaults.OccupancyCategory && (Defaults.OccupancyCategory)value == Defaults.OccupancyCategory.Residential);
                }
            }

            return false;
        }

        private static IEnumerable<BuildingCodeType> GetLicensedMeteorBuildingCodes(bool showIntegratedDesignDisplay, bool includeAll)
        {
            yield return BuildingCodeType.IBC2024;
            yield return BuildingCodeType.IBC2021;
            yield return BuildingCodeType.IBC2018;
            yield return BuildingCodeType.IBC2015;
            yield return BuildingCodeType.IBC2012;
            yield return BuildingCodeType.IBC2021_FBC2023;
        }

        /// <summary>
        /// A lazy iterator; the conditional entries appear only when either flag is true, for
        /// example 19 candidates when both are false and 38 when either is true.
        /// </summary>
        private static IEnumerable<BuildingCodeType> GetLicensedUnitedStatesBuildingCodes(bool showIntegratedDesignDisplay, bool includeAll)
        {
            yield return BuildingCodeType.IBC2024;
            yield return BuildingCodeType.IRC2024;
            yield return BuildingCodeType.HUD2024;
            yield return BuildingCodeType.IBC2021_FBC2023;
            yield return BuildingCodeType.IRC2021_FRC2023;
            yield return BuildingCodeType.IBC2021;
            yield return BuildingCodeType.IRC2021;
            if (showIntegratedDesignDisplay | includeAll)
            {
                yield return BuildingCodeType.IBC2018_FBC2020;
                yield return BuildingCodeType.IRC2018_FRC2020;
            }
            yield return BuildingCodeType.IBC2018;
            yield return BuildingCodeType.IRC2018;
            if (showIntegratedDesignDisplay | includeAll)
            {
                yield return BuildingCodeType.IBC2012_FBC2017;
                yield return BuildingCodeType.IRC2012_FRC2017;
            }
            yield return BuildingCodeType.IBC2015;
            yield return BuildingCodeType.IRC2015;
            if (showIntegratedDesignDisplay | includeAll)
            {
                yield return BuildingCodeType.IRC2012_MNSRC;
                yield return BuildingCodeType.IBC2015_WISC;
                yield return BuildingCodeType.IBC2012_FBC2013;
                yield return BuildingCodeType.IRC2012_FRC2013;
                yield return BuildingCodeType.IBC2009_OBC2013;
                yield return BuildingCodeType.IRC2009_ORC2013;
            }
            yield return BuildingCodeType.IBC2012;
            yield return BuildingCodeType.IRC2012;
            if (showIntegratedDesignDisplay | includeAll)
            {
                yield return BuildingCodeType.IBC2009_OBC2011;
                yield return BuildingCodeType.IRC2009_ORC2011;
                yield return BuildingCodeType.IBC2009_FBC2010;
                yield return BuildingCodeType.IRC2009_FRC2010;
            }
            yield return BuildingCodeType.IBC2009;
            yield return BuildingCodeType.IRC2009;
            if (showIntegratedDesignDisplay | includeAll) { yield return BuildingCodeType.IBC2009_WISC; }
            yield return BuildingCodeType.IBC2006;
            if (showIntegratedDesignDisplay | includeAll)
            {
                yield return BuildingCodeType.IRC2006;
                yield return BuildingCodeType.IBC2006_WISC;
                yield return BuildingCodeType.IRC2006_WISC;
            }
            yield return BuildingCodeType.IBC2003;
            yield return BuildingCodeType.IBC2000;
            if (showIntegratedDesignDisplay | includeAll) { yield return BuildingCodeType.IRC2003_MNSRC; }
            yield return BuildingCodeType.HUD;
        }

        /// <summary>
        /// Adds no duplicate check, and the first call builds both static caches.
        /// </summary>
        internal static void AddIfSupported(List<BuildingCodeType> buildingCodeTypes, BuildingCodeType buildingCodeOption)
        {
            if (AvailableBuildingCodeTypes.Contains(buildingCodeOption))
            {
                buildingCodeTypes.Add(buildingCodeOption);
            }
        }

        private static BuildingCodeType[] AvailableBuildingCodeTypes
        {
            get
            {
                // Built once; each enum value is added at most once because of the break, in the
                // order Enum.GetValues returns them.
                if (availableBuildingCodeTypes == null)
                {
                    List<BuildingCodeType> availableCodes = new List<BuildingCodeType>();
                    foreach (BuildingCodeType type in Enum.GetValues(typeof(BuildingCodeType)))
                    {
                        foreach (BuildingCodeFactory factory in Factories)
                        {
                            if (factory.DoesFactorySupportBuildingCode(type))
                            {
                                availableCodes.Add(type);
                                break;
                            }
                        }
                    }

                    availableBuildingCodeTypes = availableCodes.ToArray();
                }

                return availableBuildingCodeTypes;
            }
        }

        #endregion

        /// <summary>
        /// Limits for the 3D bearing stress sliders, in internal pressure units.
        /// </summary>
        #region 3D Bearing Stress Display Properties

        [Browsable(false)]
        public static float BearingPlateMin
        {
            get { return 0; }
        }

        [Browsable(false)]
        public static float BearingPlateMax
        {
            // Converted from 7000 psi on every read.
            get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7000, PressureMeasurementUnit.PoundPerSquareInch); }
        }

        [Browsable(false)]
        public static float BearingMasonryWallMin
        {
            // Masonry wall limits are converted from 405 and 1015 psi; the plate minimum is a raw
            // 0.
            get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(405, PressureMeasurementUnit.PoundPerSquareInch); }
        }

        [Browsable(false)]
        public static float BearingMasonryWallMax
        {
            get { return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1015, PressureMeasurementUnit.PoundPerSquareInch); }
        }

        #endregion
    }
}
