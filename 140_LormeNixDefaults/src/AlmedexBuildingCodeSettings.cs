/*
 * Holds the building code, design code, design standard, deflection-limit grid, title and the two
 * typed loading objects that make up one code configuration. Derived classes pick the concrete
 * loading types through the generic parameters, and the new() constraints let Initialize create
 * both objects. The constructor calls Initialize, and Clone builds a fresh instance of the runtime
 * type and fills it through Copy. Copy rebuilds the deflection grid cell by cell, so no
 * DeflectionLimits is shared between the two objects.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable()]
    public abstract class AlmedexBuildingCodeSettings<TLoadingOptions, TLoadingStandardSettings> : IBuildingCodeSettings, System.ICloneable where TLoadingOptions : IAlmedexLoadingOptions, new()
        where TLoadingStandardSettings : ILoadingStandardSettings, new()
    {



        #region Member Variables
        private BuildingCode _buildingCode;
        private DesignCode _designCode;
        private LormeNix.EngineeringInterfaces.DesignStandard _designStandard;
        /// <summary>
        /// Two-dimensional grid that Initialize sets to null; Copy gives each instance its own
        /// array of the same shape as the source.
        /// </summary>
        private DeflectionLimits[,] _deflectionLimits;
        private string _buildingCodeTitle;
        private TLoadingOptions _loadingOptions;
        private TLoadingStandardSettings _loadingStandardSettings;
        #endregion Member Variables

        #region Properties
        public virtual BuildingCode BuildingCode
        {
            get { return _buildingCode; }
            set { _buildingCode = value; }
        }

        public DesignCode DesignCode
        {
            get { return _designCode; }
            set { _designCode = value; }
        }

        public LormeNix.EngineeringInterfaces.DesignStandard DesignStandard
        {
            get { return _designStandard; }
            set { _designStandard = value; }
        }

        public DeflectionLimits[,] DeflnLimits
        {
            get { return _deflectionLimits; }
            set { _deflectionLimits = value; }
        }

        public string BuildingCodeTitle
        {
            get { return _buildingCodeTitle; }
            set { _buildingCodeTitle = value; }
        }

        public TLoadingOptions LoadingOptions
        {
            get { return _loadingOptions; }
            set { _loadingOptions = value; }
        }

        public TLoadingStandardSettings LoadingStandard
        {
            get { return _loadingStandardSettings; }
            set { _loadingStandardSettings = value; }
        }

        /// <summary>
        /// These explicit interface members return the typed properties, so callers holding only
        /// IBuildingCodeSettings see the same objects as callers of this class.
        /// </summary>
        ILoadingOptions IBuildingCodeSettings.LoadingOptions => LoadingOptions;

        ILoadingStandardSettings IBuildingCodeSettings.LoadingStandard => LoadingStandard;

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initialize is virtual, so an override runs here before the derived class's own
        /// constructor body.
        /// </summary>
        public AlmedexBuildingCodeSettings()
        {
            Initialize();
        }
        #endregion Constructors


        #region Methods:Public
        /// <summary>
        /// BuildingCode, DesignCode and DesignStandard are not set here and keep their default
        /// values on construction.
        /// </summary>
        public virtual void Initialize()
        {
            DeflnLimits = null;
            BuildingCodeTitle = String.Empty;
            LoadingOptions = new TLoadingOptions();
            LoadingStandard = new TLoadingStandardSettings();

        }

        /// <summary>
        /// A null source or the object itself returns at once; the code, standard and title values
        /// are assigned directly.
        /// </summary>
        public virtual void Copy(AlmedexBuildingCodeSettings<TLoadingOptions, TLoadingStandardSettings> from)
        {
            if (from == null || this == from) return;
            BuildingCode = from.BuildingCode;
            DesignCode = from.DesignCode;
            DesignStandard = from.DesignStandard;
            BuildingCodeTitle = from.BuildingCodeTitle;
            // The new array has the source's dimensions, for example 2 by 3 from a 2 by 3 grid,
            // and all its cells start null.
            DeflnLimits = from.DeflnLimits == null ? null : new DeflectionLimits[from.DeflnLimits.GetLength(0), from.DeflnLimits.GetLength(1)];
            if (DeflnLimits != null)
            {
                for (int i = 0; i < DeflnLimits.GetLength(0); i++)
                {
                    for (int j = 0; j < DeflnLimits.GetLength(1); j++)
                    {
                        // A null source cell stays null, and a filled one gets a new
                        // DeflectionLimits filled through its Copy, so both grids keep the same
                        // null pattern.
                        if (from.DeflnLimits[i, j] == null)
                            DeflnLimits[i, j] = null;
                        else
                        {
                            if (DeflnLimits[i, j] == null)
                                DeflnLimits[i, j] = new DeflectionLimits();
                            DeflnLimits[i, j].Copy(from.DeflnLimits[i, j]);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// A new settings object of this same type, given this one's values through Copy, so its
        /// loading objects and deflection grid are its own.
        /// </summary>
        public virtual object Clone()
        {
            // The runtime type must have a public parameterless constructor; that constructor runs
            // Initialize, and Copy then overwrites the result.
            var clone = (AlmedexBuildingCodeSettings<TLoadingOptions, TLoadingStandardSettings>)Activator.CreateInstance(GetType());
            clone.Copy(this);
            return clone;
        }

        #endregion Methods:Public
    }
}
