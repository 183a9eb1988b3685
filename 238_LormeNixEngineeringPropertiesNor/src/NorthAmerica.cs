/*
 * Turns plate rows from a spreadsheet-backed DataSet into serialized engineering-property records,
 * and supplies the value types and the lookup used to read them back. PlatePropertiesBuilder needs
 * GetDataSet to run before FillEngineeringProperties on the same instance, because GetDataSet
 * fills the selected-series set that decides which plate rows produce a record. For each selected
 * row, the builder gathers grip rows, steel rows and material ids, builds a PlateProperties, and
 * stores it as XML. It then saves the plate types in reference-number order to a settings entry.
 * PlatePropertiesProvider reads PlateProperties per material and, in snapshot mode, caches them by
 * plate type until RefreshSnapShot clears the cache. PlateSteelProperties, PosiAllowableForces and
 * PosiProperties carry values with deep-copying constructors, and PosiProperties routes its
 * dictionary through a list proxy for XML.
 */
using System;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;
using System.Linq.Expressions;
using LormeNix.Infrastructure.UI;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.Builder.Interfaces;
using LormeNix.OfficeHelpers.ExcelHelper;
using LormeNix.Infrastructure.ManagerBC;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    [SupportsMaterialClassTypes(MaterialClassType.Plate)]
    public sealed class PlatePropertiesBuilder : SimpleEngineeringPropertiesBuilderFromSpreadsheet, IBlobBuilderFromMultiReferencePlugin<IEngineeringPropertiesData>
    {
        public override MaterialClassType? PropertyType
        {
            get { return MaterialClassType.Plate; }
        }

        public override string SourceString
        {
            get { return "PlatePropertiesNA.xlsm"; }
        }

        public override string Description
        {
            get { return "North America Plate Properties"; }
        }

        /// <summary>
        /// FillEngineeringProperties uses this tab to collect the material rows that are matched to
        /// plates by series.
        /// </summary>
        public override string MaterialsTabName
        {
            get { return ExcelReaderPlates.PlatesTabName; }
        }

        /// <summary>
        /// Throws ArgumentNullException for a null importer. It reads the workbook with
        /// ExcelReaderPlates and replaces the builder's selected-series set with the reader's, so
        /// the DataSet and the series filter always come from the same workbook.
        /// </summary>
        public override DataSet GetDataSet(ExcelWorkbookImporter importer)
        {
            if (importer == null)
            {
                throw new ArgumentNullException("importer");
            }
            var reader = new ExcelReaderPlates(importer);
            DataSet returnValue = reader.ReadExcel();
            // Clearing before the union stops series selected by an earlier workbook from letting
            // rows of this one through.
            _selectedSeries.Clear();
            _selectedSeries.UnionWith(reader.SelectedSeries);
            return returnValue;
        }

        /// <summary>
        /// Drives the build. Every row of the plate-properties table is passed to
        /// CreatePlateProperty. Only the non-null results are appended to the caller's list, which
        /// is neither cleared nor deduplicated here. The plate-type names are saved once the loop
        /// has finished.
        /// </summary>
        protected override void FillEngineeringProperties(DataSet dataset, List<IEngineeringPropertiesData> engProps)
        {
            // The comparer looks only at Item1, the RefNo. The set therefore orders entries by
            // ascending RefNo and treats two tuples with the same RefNo as duplicates. For
            // example, if (3,"A") is added and then (3,"B"), only (3,"A") is kept.
            var platePropertyNames = new SortedSet<Tuple<int, string>>(new DelegateComparer<Tuple<int, string>>((x, y) => (x.Item1 > y.Item1) ? 1 : (x.Item1 < y.Item1) ? -1 : 0));
            // Select() with no filter returns every row of the table.
            DataRow[] plateRows = dataset.Tables[ExcelReaderPlates.IPlatePropertiesTabName].Select();
            // The same material rows are handed to every CreatePlateProperty call and scanned in
            // full each time.
            IEnumerable<DataRow> materialRows = dataset.Tables[MaterialsTabName].Select();
            foreach (DataRow dr in plateRows)
            {
                IEngineeringPropertiesData data = CreatePlateProperty(dataset, dr, materialRows, platePropertyNames);
                // A null result means the row's plate type was not among the selected series.
                if (data != null)
                {
                    engProps.Add(data);
                }
            }

            // This runs after the loop, so the names saved include unselected plate types as well,
            // since CreatePlateProperty records every row before it checks the series.
            SavePlatePropertyNames(platePropertyNames);
        }

        private void SavePlatePropertyNames(SortedSet<Tuple<int, string>> platePropertyNames)
        {
            //Needed by the IPlateBuilder implementation to determine what the order of the Plate Properties are
            var settingsId = new Guid("D3C881B3-FB13-4E23-A052-A53F00E8920C");
            // Projects the RefNo-ordered tuples to their plate types. Distinct then drops a plate
            // type that appears under more than one RefNo.
            string[] materials = platePropertyNames.Select(tuple => tuple.Item2).Distinct().ToArray();
            // Writes the ordered array under the fixed settings id shown above.
            SettingsManagerBC.Update(settingsId, materials);
        }

        /// <summary>
        /// Records the row's (RefNo, PlateType) pair, then returns null unless the plate type is in
        /// the selected series. Otherwise it converts each column with the invariant culture. A
        /// DBNull or non-numeric cell makes Convert throw, which aborts the whole
        /// FillEngineeringProperties run. It then attaches the grip rows, steel rows and material
        /// ids that match the plate type (and, for grip and steel rows, the design code), and wraps
        /// the XML form of the result in an EngineeringPropertiesData.
        /// </summary>
        private IEngineeringPropertiesData CreatePlateProperty(DataSet ds, DataRow dr, IEnumerable<DataRow> materialRows, SortedSet<Tuple<int, string>> platePropertyNames)
        {
            string plateTab = Convert.ToString(dr["PlateType"], CultureInfo.InvariantCulture);
            int refOrder = Convert.ToInt32(dr["RefNo"], CultureInfo.InvariantCulture);
            // Added before the selection check on purpose, so the ordering saved later covers
            // every plate type in the sheet.
            platePropertyNames.Add(new Tuple<int, string>(refOrder, plateTab));
            EngineeringPropertiesData data = null;
            if (_selectedSeries.Contains(plateTab))
            {
                int desCode = Convert.ToInt32(dr["DesignCode"], CultureInfo.InvariantCulture);
                // The Guid constructor throws FormatException when the cell text is not a GUID.
                var propId = new Guid(Convert.ToString(dr["EngineeringPropertyId"], CultureInfo.InvariantCulture));
                float actual = Convert.ToSingle(dr["ActualThickness"], CultureInfo.InvariantCulture);
                float gauge = Convert.ToSingle(dr["Gauge"], CultureInfo.InvariantCulture);
                string approval = Convert.ToString(dr["ApprovalNumber"], CultureInfo.InvariantCulture);
                string gaugeDesc = Convert.ToString(dr["GaugeDescription"], CultureInfo.InvariantCulture);
                float increaseGrip = Convert.ToSingle(dr["GripAreaIncrease"], CultureInfo.InvariantCulture);
                float edgeDistC = Convert.ToSingle(dr["EdgeDistanceCompression"], CultureInfo.InvariantCulture);
                float edgeDistT = Convert.ToSingle(dr["EdgeDistanceTension"], CultureInfo.InvariantCulture);
                float endDistC = Convert.ToSingle(dr["EndDistanceCompression"], CultureInfo.InvariantCulture);
                float endDistT = Convert.ToSingle(dr["EndDistanceTension"], CultureInfo.InvariantCulture);
                float maxLumberW = Convert.ToSingle(dr["MaxLumberWidth"], CultureInfo.InvariantCulture);
                float minLumberW = Convert.ToSingle(dr["MinLumberWidth"], CultureInfo.InvariantCulture);
                float maxSpan = Convert.ToSingle(dr["MaxSpan"], CultureInfo.InvariantCulture);
                float nailLen = Convert.ToSingle(dr["NailLength"], CultureInfo.InvariantCulture);
                float nailsPerArea = Convert.ToSingle(dr["NailsPerArea"], CultureInfo.InvariantCulture);
                long options = Convert.ToInt64(dr["Options"], CultureInfo.InvariantCulture);
                short shearStep = Convert.ToInt16(dr["ShearStep"], CultureInfo.InvariantCulture);
                short tensionStep = Convert.ToInt16(dr["TensionStep"], CultureInfo.InvariantCulture);
                float yNailSpacing = Convert.ToSingle(dr["NailSpacingY"], CultureInfo.InvariantCulture);
                float xNailSpacing = Convert.ToSingle(dr["NailSpacingX"], CultureInfo.InvariantCulture);
                IEnumerable<Guid> matIds = GetAssociatedMaterialIds(materialRows, plateTab);
                // Grip and steel rows are both filtered by plate type and design code, so a plate
                // whose design code has no matching rows gets empty arrays.
                IPlateGripProperties[] ipgProps = CreateGripProperties(ds, plateTab, desCode);
                IPlateSteelProperties[] ipsProps = CreateSteelProperties(ds, plateTab, desCode);
                var plateProps = new PlateProperties
                {
                    PlateType = plateTab,
                    GaugeDescription = gaugeDesc,
                    Gauge = gauge,
                    ShearStep = shearStep,
                    TensionStep = tensionStep,
                    XNailSpacing = xNailSpacing,
                    YNailSpacing = yNailSpacing,
                    NailsPerArea = nailsPerArea,
                    NailLen = nailLen,
                    GripValues = ipgProps,
                    SteelValues = ipsProps,
                    Options = options,
                    MaxSpan = maxSpan,
                    ApprovalNumber = approval,
                    IncreaseGrip = increaseGrip,
                    ActualThickness = actual,
                    EdgeDistanceTension = edgeDistT,
                    EdgeDistanceCompression = edgeDistC,
                    EndDistanceTension = endDistT,
                    EndDistanceCompression = endDistC,
                    MinLumberWidth = minLumberW,
                    MaxLumberWidth = maxLumberW,
                    ReferenceNumber = refOrder
                };
                // ToXml returns the XML, which goes to DesignValuesXml, and passes a second string
                // back through xml, which goes to DesignValuesTypeName. Object-initializer
                // assignments run in the order written, so xml has been set by the out parameter
                // before DesignValuesTypeName reads it.
                string xml;
                data = new EngineeringPropertiesData
                {
                    EngineeringPropertyId = propId,
                    DesignCode = (DesignStandard)desCode,
                    DesignValuesXml = plateProps.ToXml(out xml),
                    DesignValuesTypeName = xml,
                    DesignableTypes = plateProps.DesignableTypes
                };
                data.MaterialIds.AddRange(matIds);
            }
            return data;
        }

        /// <summary>
        /// Scans all material rows and keeps the MaterialsId of each row whose Series text equals
        /// the plate type. The == comparison is ordinal and case-sensitive, and a null Series never
        /// matches a non-null series. The HashSet drops repeated ids, and a MaterialsId that is not
        /// GUID text throws. When no row matches, the result is empty.
        /// </summary>
        private IEnumerable<Guid> GetAssociatedMaterialIds(IEnumerable<DataRow> materialRows, string series)
        {
            var materialIdSet = new HashSet<Guid>();
            foreach (var materialRow in materialRows)
            {
                if (series == materialRow["Series"]?.ToString())
                {
                    materialIdSet.Add(new Guid(materialRow["MaterialsId"].ToString()));
                }
            }
            return materialIdSet;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted DataTable.Select filter
        /// literal; for example, O'Brien becomes O''Brien. A null input returns null, which
        /// string.Format writes as an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds one PlateGripProperties per grip row matching the plate type and design code. The
        /// four step and interpolation locals are never changed, so every entry gets a step of 90
        /// and an interpolation of 0 for both the grain and plate directions.
        /// </summary>
        private IPlateGripProperties[] CreateGripProperties(DataSet ds, string plateType, int designCode)
        {
            const short StepDefault = 90;
            const short InterpolateDefault = 0;
            short step90 = StepDefault;
            short interp90 = InterpolateDefault;
            short stepPLT = StepDefault;
            short interpPLT = InterpolateDefault;
            List<IPlateGripProperties> lIPlateGrip = new List<IPlateGripProperties>();
            // This table names its design-code column DESCODE, while the steel table uses
            // DesignCode. Each filter must use its own table's column name or Select throws.
            foreach (DataRow dr in ds.Tables[ExcelReaderPlates.IPlateGripPropertiesTabName].Select(string.Format("[PlateType] = '{0}' AND [DESCODE] = {1}", EscapeFilterValue(plateType), designCode)))
            {
                short grpNum = Convert.ToInt16(dr["WOODGROUP"], CultureInfo.InvariantCulture);
                short appType = Convert.ToInt16(dr["APPLICTN"], CultureInfo.InvariantCulture);
                // A 2x2 jagged array. The first index is the grain angle (0 for 0 degrees, 1 for
                // 90 degrees) and the second is the plate-load angle in the same way, matching the
                // LDGR and LDPLT parts of the column names.
                float[][] gripForces = new[] { new float[2], new float[2] };
                // There are two grip values for each Wood Species. One for Loaded Grain 90 degrees to the plate and one for Loaded Grain 0 degrees to the plate.
                // Loaded Grain Grip and Shear Load have to be halved since PrePlateD handles the load case before doing its design.
                gripForces[0][0] = Convert.ToSingle(dr["LDGR_0_LDPLT_0"], CultureInfo.InvariantCulture) * 2.0f;
                // A sheet value of 150 is stored as 300 here, following the doubling described
                // above.
                gripForces[0][1] = Convert.ToSingle(dr["LDGR_0_LDPLT_90"], CultureInfo.InvariantCulture) * 2.0f;
                gripForces[1][0] = Convert.ToSingle(dr["LDGR_90_LDPLT_0"], CultureInfo.InvariantCulture) * 2.0f;
                gripForces[1][1] = Convert.ToSingle(dr["LDGR_90_LDPLT_90"], CultureInfo.InvariantCulture) * 2.0f;
                var gp = new PlateGripProperties
                {
                    LoadGrainStep = step90,
                    LoadGrainInteroplation = interp90,
                    LoadPlateStep = stepPLT,
                    LoadPlateInterpolation = interpPLT,
                    Grip = gripForces,            // This is 2D, so the first dimension is for Loaded Grain and 2nd is for Loaded in the Plate's plane.
                    Group = grpNum,               // Species Group.
                    Application = appType         // Type of Wood Members: Sawn, Structural Panel, PSL
                };

                lIPlateGrip.Add(gp);
            }
            // Returns an empty array, not null, when no row matches.
            return lIPlateGrip.ToArray();
        }

        /// <summary>
        /// Builds one PlateSteelProperties per steel row matching the plate type and design code.
        /// FU, FY and the two RT values are stored as read, while every tension, solid-bar, shear
        /// and compression-shear value is doubled. Returns an empty array when nothing matches.
        /// </summary>
        private IPlateSteelProperties[] CreateSteelProperties(System.Data.DataSet ds, string plateType, int designCode)
        {
            var steelProps = new List<IPlateSteelProperties>();
            foreach (System.Data.DataRow dr in ds.Tables[ExcelReaderPlates.IPlateSteelPropertiesTabName].Select(string.Format("[PlateType] = '{0}' AND [DesignCode] = {1}", EscapeFilterValue(plateType), designCode)))
            {
                short appType = Convert.ToInt16(dr["PlateApplication"], CultureInfo.InvariantCulture);
                float fu = Convert.ToSingle(dr["FU"], CultureInfo.InvariantCulture);
                float fy = Convert.ToSingle(dr["FY"], CultureInfo.InvariantCulture);
                // Rt holds two entries: index 0 for RT0 and index 1 for RT90.
                float[] rts = { Convert.ToSingle(dr["RT0"], CultureInfo.InvariantCulture), Convert.ToSingle(dr["RT90"], CultureInfo.InvariantCulture) };                // Roll Tangential strength.
                // Tensions and compressions are multiplied by 2 since PrePlateD halves them before doing a design.
                // Compression is treated differently and divides Tension/Compression by 2 then.
                float[] tenSlotted = { Convert.ToSingle(dr["TENSION0"], CultureInfo.InvariantCulture) * 2.0f,     Convert.ToSingle(dr["TENSION30"], CultureInfo.InvariantCulture) * 2.0f,
                                Convert.ToSingle(dr["TENSION60"], CultureInfo.InvariantCulture) * 2.0f,    Convert.ToSingle(dr["TENSION90"], CultureInfo.InvariantCulture) * 2.0f };
                // Two entries, for the 0 and 90 degree solid-bar columns. The slotted tension
                // array above has four entries, for 0, 30, 60 and 90 degrees.
                float[] tenSol = { Convert.ToSingle(dr["SolidBar0"], CultureInfo.InvariantCulture) * 2.0f,    Convert.ToSingle(dr["SolidBar90"], CultureInfo.InvariantCulture) * 2.0f};

                // Seven entries, for angles 0 to 180 degrees in 30-degree steps, so index i holds
                // the value for i*30 degrees. CompressionShear below uses the same layout.
                float[] shean = { Convert.ToSingle(dr["SHEAR0"], CultureInfo.InvariantCulture) * 2.0f,     Convert.ToSingle(dr["SHEAR30"], CultureInfo.InvariantCulture) * 2.0f,
                                Convert.ToSingle(dr["SHEAR60"], CultureInfo.InvariantCulture) * 2.0f,    Convert.ToSingle(dr["SHEAR90"], CultureInfo.InvariantCulture) * 2.0f,
                                Convert.ToSingle(dr["SHEAR120"], CultureInfo.InvariantCulture) * 2.0f,   Convert.ToSingle(dr["SHEAR150"], CultureInfo.InvariantCulture) * 2.0f,
                                Convert.ToSingle(dr["SHEAR180"], CultureInfo.InvariantCulture) * 2.0f    };

                float[] compShear = { Convert.ToSingle(dr["CSHEAR0"], CultureInfo.InvariantCulture) * 2.0f,     Convert.ToSingle(dr["CSHEAR30"], CultureInfo.InvariantCulture) * 2.0f,
                                      Convert.ToSingle(dr["CSHEAR60"], CultureInfo.InvariantCulture) * 2.0f,    Convert.ToSingle(dr["CSHEAR90"], CultureInfo.InvariantCulture) * 2.0f,
                                      Convert.ToSingle(dr["CSHEAR120"], CultureInfo.InvariantCulture) * 2.0f,   Convert.ToSingle(dr["CSHEAR150"], CultureInfo.InvariantCulture) * 2.0f,
                                      Convert.ToSingle(dr["CSHEAR180"], CultureInfo.InvariantCulture) * 2.0f    };

                var sp = new PlateSteelProperties
                {
                    Fu = fu,
                    Fy = fy,
                    Rt = rts,
                    Shear = shean,
                    CompressionShear = compShear,
                    TensionSlotted = tenSlotted,
                    TensionSolid = tenSol,
                    Application = appType
                };

                steelProps.Add(sp);
            }
            return steelProps.ToArray();
        }


        #region Fields and Ctors
        /// <summary>
        /// Written only by GetDataSet and read by CreatePlateProperty. The default string comparer
        /// makes plate-type matching exact and case-sensitive.
        /// </summary>
        private readonly HashSet<string> _selectedSeries = new HashSet<string>();
        #endregion Fields and Ctors
    }

    /// <summary>
    /// Looks up plate properties for a material through EngPropManagerBC, optionally caching
    /// results per plate type while snapshot mode is on.
    /// </summary>
    public sealed class PlatePropertiesProvider : NABasicProvider<IPlateProperties, IPlate>, IPlatePropertiesProvider
    {
        /// <summary>
        /// Empties the cache so the next GetProperties call for each plate type reads the stored
        /// data again.
        /// </summary>
        public override void RefreshSnapShot()
        {
            _platePropertiesMap.Clear();
        }

        /// <summary>
        /// A null material returns the provider's shared empty instance. The cache is keyed by
        /// PlateType rather than material Id, so two plates with the same plate type share one
        /// cached result. In snapshot mode a null PlateType makes the ConcurrentDictionary lookup
        /// throw ArgumentNullException.
        /// </summary>
        public override IPlateProperties GetProperties(IPlate mat)
        {
            if (mat == null)
            {
                return _nullProp;
            }
            PlateProperties properties;
            if (UsingSnapShotMode && _platePropertiesMap.TryGetValue(mat.PlateType, out properties))
            {
                return properties;
            }
            properties = Read(mat);
            // A missing record is replaced by the shared empty instance, and that instance is
            // cached too, so the miss is not re-read until RefreshSnapShot runs.
            properties = properties ?? _nullProp;
            if (UsingSnapShotMode)
            {
                // The indexer overwrites, so if two threads miss at the same time, both call Read
                // and the later write is kept.
                _platePropertiesMap[mat.PlateType] = properties;
            }
            return properties;
        }

        /// <summary>
        /// The query uses the material's Id, its class type and the provider's DesignCode. The
        /// cache key above does not include the DesignCode.
        /// </summary>
        private PlateProperties Read(IMaterial plate)
        {
            return EngPropManagerBC.GetEngProperties<PlateProperties>(plate.Id, plate.MaterialClassType, DesignCode);
        }

        #region Fields and ctors
        private readonly ConcurrentDictionary<string, PlateProperties> _platePropertiesMap = new ConcurrentDictionary<string, PlateProperties>();
        /// <summary>
        /// A single instance is returned to every caller that gets an empty result, so callers
        /// share the same object.
        /// </summary>
        private readonly PlateProperties _nullProp = new PlateProperties();
        #endregion Fields and ctors Region
    }

    /// <summary>
    /// Steel strength values for one plate application. Each array setter replaces null with an
    /// empty array, so the array properties never hand out null once they have been set through a
    /// setter or a constructor.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class PlateSteelProperties : IPlateSteelProperties, ICloneable
    {
        private float _fu;
        private float _fy;
        private short _application;
        private float[] _rt = new float[0];
        private float[] _shear = new float[0];
        private float[] _compressionShear = new float[0];
        private float[] _tensionSlotted = new float[0];
        private float[] _tensionSolid = new float[0];

        public PlateSteelProperties()
        {
        }

        /// <summary>
        /// Throws on a null source. Each array is copied with ToArray, so the copy and the source
        /// never share array instances.
        /// </summary>
        public PlateSteelProperties(PlateSteelProperties copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }
            _fu = copy.Fu;
            _fy = copy.Fy;
            _rt = copy.Rt.ToArray();
            _shear = copy.Shear.ToArray();
            _compressionShear = copy.CompressionShear.ToArray();
            _tensionSlotted = copy.TensionSlotted.ToArray();
            _tensionSolid = copy.TensionSolid.ToArray();
            _application = copy.Application;
        }

        /// <summary>
        /// Values go through the property setters, so null arrays become empty. The non-null arrays
        /// passed in are stored by reference, not copied.
        /// </summary>
        public PlateSteelProperties(float fu, float fy, float[] rt, float[] shear, float[] compressionShear, float[] tensionSlotted, float[] tensionSolid, short application)
        {
            Fu = fu;
            Fy = fy;
            Rt = rt;
            Shear = shear;
            CompressionShear = compressionShear;
            TensionSlotted = tensionSlotted;
            TensionSolid = tensionSolid;
            Application = application;
        }

        #region Object Overrides and Implementation of Interfaces

        /// <summary>
        /// Only another PlateSteelProperties can be equal. The comparison covers the fields
        /// registered in _equityBuilder below.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as PlateSteelProperties;
            return o != null && _equityBuilder.Equals(this, o);
        }

        /// <summary>
        /// Uses the same builder as Equals, so equal instances produce equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return _equityBuilder.GetHashCode(this);
        }

        public object Clone()
        {
            return new PlateSteelProperties(this);
        }

        #endregion Object Overrides and Implementation of Interfaces

        #region Misc methods

        /// <summary>
        /// Runtime deserialization can leave array fields null without calling the setters.
        /// Assigning null through each setter turns a null field into an empty array; for example,
        /// a null _shear becomes a zero-length array.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (_rt == null)
            {
                Rt = null;
            }
            if (_shear == null)
            {
                Shear = null;
            }
            if (_compressionShear == null)
            {
                CompressionShear = null;
            }
            if (_tensionSlotted == null)
            {
                TensionSlotted = null;
            }
            if (_tensionSolid == null)
            {
                TensionSolid = null;
            }
        }

        #endregion Misc methods 

        #region Properties
        public float Fu
        {
            get { return _fu; }
            set { _fu = value; }
        }

        public float Fy
        {
            get { return _fy; }
            set { _fy = value; }
        }

        public float[] Rt
        {
            get { return _rt; }
            set { _rt = value ?? new float[0]; }
        }

        public float[] Shear
        {
            get { return _shear; }
            set { _shear = value ?? new float[0]; }
        }

        public float[] CompressionShear
        {
            get { return _compressionShear; }
            set { _compressionShear = value ?? new float[0]; }
        }

        public float[] TensionSlotted
        {
            get { return _tensionSlotted; }
            set { _tensionSlotted = value ?? new float[0]; }
        }

        public float[] TensionSolid
        {
            get { return _tensionSolid; }
            set { _tensionSolid = value ?? new float[0]; }
        }

        /// <summary>
        /// An alias for TensionSlotted: reading or writing it uses the same array. XmlIgnore keeps
        /// the values from being written to XML twice.
        /// </summary>
        [XmlIgnore]
        public float[] Compression
        {
            get { return TensionSlotted; }
            set { TensionSlotted = value; }
        }

        public short Application
        {
            get { return _application; }
            set { _application = value; }
        }

        #endregion Properties

        #region Statics and constants
        /// <summary>
        /// Covers all eight fields, including Application. Array fields are registered through
        /// WithEnumerable.
        /// </summary>
        private static readonly EqualityBuilder<PlateSteelProperties> _equityBuilder =
                    new EqualityBuilder<PlateSteelProperties>().With(psp => psp._fu)
                                                               .With(psp => psp._fy)
                                                               .WithEnumerable(psp => psp._rt)
                                                               .WithEnumerable(psp => psp._shear)
                                                               .WithEnumerable(psp => psp._compressionShear)
                                                               .WithEnumerable(psp => psp._tensionSlotted)
                                                               .WithEnumerable(psp => psp._tensionSolid)
                                                               .With(psp => psp._application);
        #endregion Statics and constants 

    }

    /// <summary>
    /// Holds eight allowable-force values plus a wood group and a data version. Clone and the copy
    /// constructor copy every property, and the copy constructor throws on a null source.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class PosiAllowableForces : IPosiAllowableForces, ICloneable
    {
        public PosiAllowableForces()
        {
        }

        public PosiAllowableForces(PosiAllowableForces copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }
            CX = copy.CX;
            CXN = copy.CXN;
            CD = copy.CD;
            CDN = copy.CDN;
            TX = copy.TX;
            TXN = copy.TXN;
            TD = copy.TD;
            TDN = copy.TDN;
            WoodGroup = copy.WoodGroup;
            DesignDataVersion = copy.DesignDataVersion;
        }

        public float CX
        {
            get; set;
        }
        public float CXN
        {
            get; set;
        }
        public float CD
        {
            get; set;
        }
        public float CDN
        {
            get; set;
        }
        public float TX
        {
            get; set;
        }
        public float TXN
        {
            get; set;
        }
        public float TD
        {
            get; set;
        }
        public float TDN
        {
            get; set;
        }

        public int WoodGroup { get; set; }

        public int DesignDataVersion { get; set; }

        public object Clone()
        {
            return new PosiAllowableForces(this);
        }
    }

    /// <summary>
    /// Holds grip, flange and a map of allowable forces keyed by integer. Because XmlSerializer
    /// cannot write a Dictionary, the map is carried through AllowableForcesProxy during XML
    /// serialization.
    /// </summary>
    [PersistentlySerializable]
    public sealed class PosiProperties : DesignValuesBase, IPosiProperties
    {
        private float _grip;
        private float _flange;
        private Dictionary<int, IPosiAllowableForces> _allowableForces = new Dictionary<int, IPosiAllowableForces>();
        private List<XmlSerializationHelper.KVP<PosiAllowableForces>> _allowableForcesProxy;

        /// <summary>
        /// A default-constructed instance marks itself with the base class's _isNull flag.
        /// </summary>
        public PosiProperties()
        {
            _isNull = true;
        }

        /// <summary>
        /// Each allowable-force value is cloned through ICloneable, so the copy owns separate
        /// objects. A value whose type does not implement ICloneable throws InvalidCastException.
        /// The proxy list is not copied.
        /// </summary>
        public PosiProperties(PosiProperties copy)
            : base(copy)
        {
            _grip = copy.Grip;
            _flange = copy.Flange;
            foreach (KeyValuePair<int, IPosiAllowableForces> allowable in copy.AllowableForces)
            {
                _allowableForces[allowable.Key] = (IPosiAllowableForces)((ICloneable)allowable.Value).Clone();
            }
        }

        public float Grip
        {
            set { Set(ref _grip, value); }
            get { return _grip; }
        }

        public float Flange
        {
            set { Set(ref _flange, value); }
            get { return _flange; }
        }

        /// <summary>
        /// Hidden from XML because of the dictionary type. The private setter replaces null with an
        /// empty dictionary.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, IPosiAllowableForces> AllowableForces
        {
            get { return _allowableForces; }
            private set { _allowableForces = value ?? new Dictionary<int, IPosiAllowableForces>(); }
        }

        [XmlArray("AllowableForces")]
        [XmlArrayItem("Item")]
        public List<XmlSerializationHelper.KVP<PosiAllowableForces>> AllowableForcesProxy
        {
            get { return _allowableForcesProxy; }
            set { _allowableForcesProxy = value; }
        }

        public override object Clone()
        {
            return new PosiProperties(this);
        }

        /// <summary>
        /// Calls the base hook first, then fills the proxy from the dictionary. Each value is cast
        /// to the concrete PosiAllowableForces, so an entry of any other IPosiAllowableForces type
        /// throws InvalidCastException here.
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            var serializableAllowableForces = new Dictionary<int, PosiAllowableForces>();
            foreach (KeyValuePair<int, IPosiAllowableForces> allowable in _allowableForces)
            {
                serializableAllowableForces[allowable.Key] = (PosiAllowableForces)allowable.Value;
            }
            _allowableForcesProxy = XmlSerializationHelper.DictionaryToList(serializableAllowableForces);
        }

        /// <summary>
        /// Rebuilds the dictionary from the proxy into the existing _allowableForces instance. A
        /// null proxy becomes an empty list. The base hook runs only after the dictionary has been
        /// rebuilt.
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            var list = new List<XmlSerializationHelper.KVP<IPosiAllowableForces>>();
            if (_allowableForcesProxy != null)
            {
                foreach (XmlSerializationHelper.KVP<PosiAllowableForces> proxy in _allowableForcesProxy)
                {
                    list.Add(new XmlSerializationHelper.KVP<IPosiAllowableForces> { Key = proxy.Key, Value = proxy.Value });
                }
            }
            XmlSerializationHelper.ListToDictionary<int, IPosiAllowableForces>(list, _allowableForces);
            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Drops the proxy list after the base hook finishes, so it does not keep holding the
        /// entries once serialization is done.
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            base.OnDoneXmlSerialization();
            _allowableForcesProxy = null;
        }
    }

}
