/*
 * Holds a flat set of loading values as plain read/write properties: wind numbers, snow loads and
 * flags, ten lists of SnowCs entries, occupancy live-load strings, dead loads, an installation DOL
 * object and an obstructed-wind-flow flag. The constructor calls the virtual Initialize, which
 * sets every value to an empty, zero or false state and creates fresh empty lists and a new DOL.
 * Callers fill the properties afterwards. Nothing here checks a value or ties one value to
 * another.
 */
using System.Collections.Generic;
using LormeNix.Defaults;


namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Mutable container with no logic in its accessors: each setter stores whatever it is given,
    /// including null for the strings, lists and DOL.
    /// </summary>
    public class CountryLoadingConstants
    {
        #region Private Variables

        /// <summary>
        /// Each private field backs exactly one public property of matching name, and only those
        /// accessors and Initialize touch them.
        /// </summary>
        private string trussDefLimit;
        /// <summary>
        /// Integer and double defaults of 0 look the same as an explicitly stored 0, since nothing
        /// records whether a value was ever set.
        /// </summary>
        private int windBuilding;
        private int windZone;
        private double windAltitude;
        private int startWindRoofZone;
        private double windTribAreaMaxCCOnly;
        private double windTribAreaMinMWFRSOnly;
        private double flatRoofSnowLoad;
        private double minFlatRoofSnowLoad;
        private bool minRoofLiveLoadApplied;
        private bool minFlatRoofSnowLoadControls;
        private bool flatRoofSnowLoadRainSurchargeApplied;
        /// <summary>
        /// Initialize gives each of the ten lists its own empty instance, so none of them is null
        /// and none is shared right after construction.
        /// </summary>
        private List<SnowCs> snowCsUnif;
        private List<SnowCs> snowCsUnbal;
        private List<SnowCs> snowCsSlipUnif;
        private List<SnowCs> snowCsUnifCool;
        private List<SnowCs> snowCsSlipUnifCool;
        private List<SnowCs> snowCsUnifCold;
        private List<SnowCs> snowCsSlipUnifCold;
        private List<SnowCs> snowCsSlipUnbal;
        private List<SnowCs> snowCsHUnbal;
        private List<SnowCs> snowCsSlipHUnbal;
        private string occLiveLoadCategory;
        private string occLiveLoadOccupancy;
        private double atticCeilingDeadLoad;
        private double floorDeadLoad;
        /// <summary>
        /// Written with its full namespace path in the field, the property and Initialize, rather
        /// than through a using directive.
        /// </summary>
        private LormeNix.BuildingCode.NorthAmerica.Loading.DOL installationDOL;
        private bool isObstructedWindFlow;

        #endregion

        #region Constructor & Init

        /// <summary>
        /// Initialize is virtual, so an override in a derived class runs from here before the
        /// derived constructor's body, and it sees only that class's field initializers, not values
        /// its constructor sets.
        /// </summary>
        public CountryLoadingConstants()
        {
            this.Initialize();
        }

        /// <summary>
        /// Assigns through the public properties rather than the fields. Calling it again replaces
        /// the lists and the DOL with new objects, so references obtained earlier keep their old
        /// contents and are no longer connected to this instance.
        /// </summary>
        public virtual void Initialize()
        {
            // Strings start as empty rather than null, so code that reads them before any
            // assignment gets "" instead of a null reference.
            TrussDefLimit = "";
            WindBuilding = 0;
            WindZone = 0;
            WindAltitude = 0.0;
            StartWindRoofZone = 0;
            WindTribAreaMaxCCOnly = 0.0;
            WindTribAreaMinMWFRSOnly = 0.0;
            FlatRoofSnowLoad = 0.0;
            MinFlatRoofSnowLoad = 0.0;
            MinRoofLiveLoadApplied = false;
            MinFlatRoofSnowLoadControls = false;
            FlatRoofSnowLoadRainSurchargeApplied = false;
            // A new list is created on every call instead of clearing the existing one, which is
            // why earlier references are detached rather than emptied.
            SnowCsUnif = new List<SnowCs>();
            SnowCsUnbal = new List<SnowCs>();
            SnowCsSlipUnif = new List<SnowCs>();
            SnowCsUnifCool = new List<SnowCs>();
            SnowCsSlipUnifCool = new List<SnowCs>();
            SnowCsUnifCold = new List<SnowCs>();
            SnowCsSlipUnifCold = new List<SnowCs>();
            SnowCsSlipUnbal = new List<SnowCs>();
            SnowCsHUnbal = new List<SnowCs>();
            SnowCsSlipHUnbal = new List<SnowCs>();
            OccLiveLoadCategory = "";
            OccLiveLoadOccupancy = "";
            AtticCeilingDeadLoad = 0.0;
            FloorDeadLoad = 0.0;
            // A fresh DOL is built here, so its own defaults apply after every reset.
            InstallationDOL = new LormeNix.BuildingCode.NorthAmerica.Loading.DOL();
            IsObstructedWindFlow = false;
        }

        #endregion

        #region Public Properties

        public string TrussDefLimit
        {
            get { return trussDefLimit; }
            set { trussDefLimit = value; }
        }

        public int WindBuilding
        {
            get { return windBuilding; }
            set { windBuilding = value; }
        }

        public int WindZone
        {
            get { return windZone; }
            set { windZone = value; }
        }

        public double WindAltitude
        {
            get { return windAltitude; }
            set { windAltitude = value; }
        }

        public int StartWindRoofZone
        {
            get { return startWindRoofZone; }
            set { startWindRoofZone = value; }
        }

        public double WindTribAreaMaxCCOnly
        {
            get { return windTribAreaMaxCCOnly; }
            set { windTribAreaMaxCCOnly = value; }
        }

        public double WindTribAreaMinMWFRSOnly
        {
            get { return windTribAreaMinMWFRSOnly; }
            set { windTribAreaMinMWFRSOnly = value; }
        }

        public double FlatRoofSnowLoad
        {
            get { return flatRoofSnowLoad; }
            set { flatRoofSnowLoad = value; }
        }

        public double MinFlatRoofSnowLoad
        {
            get { return minFlatRoofSnowLoad; }
            set { minFlatRoofSnowLoad = value; }
        }

        public bool MinRoofLiveLoadApplied
        {
            get { return minRoofLiveLoadApplied; }
            set { minRoofLiveLoadApplied = value; }
        }

        public bool MinFlatRoofSnowLoadControls
        {
            get { return minFlatRoofSnowLoadControls; }
            set { minFlatRoofSnowLoadControls = value; }
        }

        public bool FlatRoofSnowLoadRainSurchargeApplied
        {
            get { return flatRoofSnowLoadRainSurchargeApplied; }
            set { flatRoofSnowLoadRainSurchargeApplied = value; }
        }

        /// <summary>
        /// The getter hands out the stored list itself, not a copy. Adding to or removing from the
        /// returned list changes this object's state directly.
        /// </summary>
        public List<SnowCs> SnowCsUnif
        {
            get { return snowCsUnif; }
            set { snowCsUnif = value; }
        }

        public List<SnowCs> SnowCsUnbal
        {
            get { return snowCsUnbal; }
            set { snowCsUnbal = value; }
        }

        public List<SnowCs> SnowCsSlipUnif
        {
            get { return snowCsSlipUnif; }
            set { snowCsSlipUnif = value; }
        }

        public List<SnowCs> SnowCsUnifCool
        {
            get { return snowCsUnifCool; }
            set { snowCsUnifCool = value; }
        }

        public List<SnowCs> SnowCsSlipUnifCool
        {
            get { return snowCsSlipUnifCool; }
            set { snowCsSlipUnifCool = value; }
        }

        public List<SnowCs> SnowCsUnifCold
        {
            get { return snowCsUnifCold; }
            set { snowCsUnifCold = value; }
        }

        public List<SnowCs> SnowCsSlipUnifCold
        {
            get { return snowCsSlipUnifCold; }
            set { snowCsSlipUnifCold = value; }
        }

        public List<SnowCs> SnowCsSlipUnbal
        {
            get { return snowCsSlipUnbal; }
            set { snowCsSlipUnbal = value; }
        }

        public List<SnowCs> SnowCsHUnbal
        {
            get { return snowCsHUnbal; }
            set { snowCsHUnbal = value; }
        }

        /// <summary>
        /// Like the other nine list properties, the setter swaps in the caller's list object as is.
        /// Later edits made through that caller's reference show up here.
        /// </summary>
        public List<SnowCs> SnowCsSlipHUnbal
        {
            get { return snowCsSlipHUnbal; }
            set { snowCsSlipHUnbal = value; }
        }

        public string OccLiveLoadCategory
        {
            get { return occLiveLoadCategory; }
            set { occLiveLoadCategory = value; }
        }

        public string OccLiveLoadOccupancy
        {
            get { return occLiveLoadOccupancy; }
            set { occLiveLoadOccupancy = value; }
        }

        public double AtticCeilingDeadLoad
        {
            get { return atticCeilingDeadLoad; }
            set { atticCeilingDeadLoad = value; }
        }

        public double FloorDeadLoad
        {
            get { return floorDeadLoad; }
            set { floorDeadLoad = value; }
        }  

        /// <summary>
        /// Returns and stores the DOL by reference, so changes made through the returned object
        /// affect this instance, and an assigned object remains shared with the caller.
        /// </summary>
        public LormeNix.BuildingCode.NorthAmerica.Loading.DOL InstallationDOL
        {
            get { return installationDOL; }
            set { installationDOL = value; }
        }

        /// <summary>
        /// Defaults to false after Initialize and changes only when a caller sets it.
        /// </summary>
        public bool IsObstructedWindFlow 
        {
            get { return isObstructedWindFlow; }
            set { isObstructedWindFlow = value; }
        }

        #endregion
    }
}
