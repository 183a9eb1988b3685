using LormeNix.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.TrussDesignEngine;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    public class DisplayBeamPocketDetailProperties : CompositeDisplayProperties, IRoofBeamPocketData, ITrussDetailData, IDisplayRoofTrussDetailProperty, IDisplayModeledTrussDetailProperty
    {
        /// <summary>
        /// The attributes on the Display* properties read this through the "CategoryName" property.
        /// It defaults to the localized beam pocket category, and only the three-argument
        /// constructor replaces it.
        /// </summary>
        private String categoryName = Strings.Text(Strings.ID.RoofBeamPocketDetailCategory);
        private int categorySortHint = 1;
        /// <summary>
        /// Every flag and every Display* property dereferences this field, so each constructor sets
        /// it. The three-argument constructor stores the caller's object, so edits reach the
        /// caller's object; the bool/Point3D constructor builds a new instance from props, so edits
        /// land on that new object instead.
        /// </summary>
        protected BeamPocketDetailProperties containedProperties;
        [Browsable(false)]
        public BeamPocketDetailProperties ContainedProperties
        {
            get { return containedProperties; }
            set { containedProperties = value; }
        }

        [Browsable(false)]
        public string CategoryName { get { return categoryName; } }

        [Browsable(false)]
        public int CategorySortHint { get { return categorySortHint; } }

        private bool inEditMode = false;
        [Browsable(false)]
        public bool InEditMode
        {
            get { return inEditMode; }
            set { inEditMode = value; }
        }

        private IDisplayProperties engineeringDisplayProperties = null;
        [Browsable(false)]
        public IDisplayProperties EngineeringDisplayProperties
        {
            // Clearing the composite list makes the next GetProperties call rebuild it with the
            // new value. Only assignments made through this property clear the list;
            // SetModeledTrussInfo writes the field directly.
            set
            {
                engineeringDisplayProperties = value;
                CompositeProperties.Clear();
            }
            get { return engineeringDisplayProperties; }
        }

        /// <summary>
        /// Set only by the bool/Point3D constructor. When true, SetModeledTrussInfo skips the
        /// engine query, and under CCWin Browsable becomes false.
        /// </summary>
        private bool jobProps = false;
        [Browsable(false)]
        public bool ShowingAsJobProperties { get { return jobProps; } }

        /// <summary>
        /// Stays null in the parameterless and three-argument constructors, which makes
        /// SetModeledTrussInfo do nothing after it records the truss.
        /// </summary>
        private Point3D connectionPoint = null;
        [Browsable(false)]
        public Point3D ConnectionPoint { get { return connectionPoint; } }

        /// <summary>
        /// Filled only by SetModeledTrussInfo, in suite units. AppearingMerged uses it as the
        /// per-truss location sent to the engine.
        /// </summary>
        private LormeNix.Geometry.Point2D localLocation;
        [Browsable(false)]
        public LormeNix.Geometry.Point2D LocalLocation { get { return localLocation; } }

        private LormeNix.ModeledTruss.IModeledTruss modeledTruss = null;

        [Browsable(false)]
        public LormeNix.ModeledTruss.IModeledTruss ModeledTruss { get { return modeledTruss; } }

        [Browsable(false)]
        public bool IsContinuousBearing { get { return false; } }

        [Browsable(false)]
        public bool DisplayBeamPocketProperties
        {
            // Acts as the master gate: each of the other Display* flags below is false whenever
            // this is false.
            get { return ContainedProperties.UsesBeamPocketProperties;  }
        }

        /// <summary>
        /// Half a sixteenth of an inch in internal units. Widths at or below this count as zero, so
        /// their rows are hidden.
        /// </summary>
        private float tolerance = (Units.TolSixteenthInchToInternal / 2);
        [Browsable(false)]
        public bool DisplayWidthWithoutBearingProperties
        {
            get { return DisplayBeamPocketProperties && ContainedProperties.WidthWithoutBearing > tolerance;  }
        }

        [Browsable(false)]
        public bool DisplayOverlapProperties
        {
            get { return DisplayBeamPocketProperties && ContainedProperties.UsesOverlapProperties;  }
        }

        [Browsable(false)]
        public bool ReadOnlyVerticalStyle
        {
            // The vertical style row is locked when beam pocket rows are shown but UseFiller
            // returns false for the wrapped object.
            get { return DisplayBeamPocketProperties && !ContainedProperties.UseFiller(ContainedProperties); }
        }

        [Browsable(false)]
        public bool DisplayBeamPocketMaximumWidthProperties
        {
            get { return DisplayBeamPocketProperties && ContainedProperties.BeamPocketMaximumWidth > tolerance; }
        }

        public DisplayBeamPocketDetailProperties() : base()
        {
            containedProperties = new BeamPocketDetailProperties();
        }

        /// <summary>
        /// Treats the object as job properties placed at a default Point3D. Because jobProps is
        /// true, SetModeledTrussInfo never queries the engine for it.
        /// </summary>
        public DisplayBeamPocketDetailProperties(BeamPocketDetailProperties props) : this(props, true, new Point3D()) { }

        public DisplayBeamPocketDetailProperties(BeamPocketDetailProperties props, String categoryName, int categorySortHint)
        {
            containedProperties = props;
            this.categoryName = categoryName;
            this.categorySortHint = categorySortHint;
        }

        public DisplayBeamPocketDetailProperties(BeamPocketDetailProperties props, bool inJobProperties, Point3D connectionPoint)
        {
            this.containedProperties = new BeamPocketDetailProperties(props);
            this.jobProps = inJobProperties;
            this.connectionPoint = connectionPoint;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException if mp does not also implement IModeledTruss.
        /// Call this on every sibling before AppearingMerged, which reads ModeledTruss and
        /// LocalLocation.
        /// </summary>
        public void SetModeledTrussInfo(IMemberProblem mp)
        {
            modeledTruss = (LormeNix.ModeledTruss.IModeledTruss)mp;
            if (ConnectionPoint != null)
            {
                // The point is translated by the negated ConversionPoint first and rotated about Z
                // second, because the rotation turns about the origin. For example, with
                // ConversionPoint (10,0,0) and angle 0, a connection at (12,3,0) becomes (2,3,0)
                // before the 2D projection.
                Point3D tempPoint = ConnectionPoint.Translation(-mp.ConversionPoint.X, -mp.ConversionPoint.Y, -mp.ConversionPoint.Z);
                tempPoint = tempPoint.RotationZ((float)Math.Cos(mp.ConversionAngle), (float)Math.Sin(mp.ConversionAngle));
                FPoint point = tempPoint.Point2DY();
                localLocation = new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(point.X), UnitsFactory.DefaultInstance.DistanceToSuite(point.Y));

                // Outside CCWin, or with no engine, engineeringDisplayProperties is left as it
                // was.
                if (TrussDesignEngineUtility.EngineExists && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CCWin))
                {
                    ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
                    // Builds a one-entry map from this truss to its single location, which is the
                    // same shape AppearingMerged sends for many trusses.
                    if (ModeledTruss != null && !jobProps)
                    {
                        Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>> trussesToConnectionLocations = new Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>>();
                        List<LormeNix.Geometry.Point2D> locations = new List<LormeNix.Geometry.Point2D>();
                        locations.Add(LocalLocation);
                        trussesToConnectionLocations.Add(ModeledTruss, locations);

                        // Any exception from the engine leaves the field null, so the grid shows
                        // only the beam pocket rows.
                        try
                        {
                            engineeringDisplayProperties = engine.GetInternalSupportDisplayProperties(trussesToConnectionLocations);
                        }
                        catch
                        {
                            engineeringDisplayProperties = null;
                        }
                    }
                    else
                    {
                        engineeringDisplayProperties = null;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden only for job properties under CCWin. In every other case this evaluates to true.
        /// </summary>
        [Browsable(false)]
        public override bool Browsable
        {
            get { return !jobProps || !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CCWin); }
        }

        /// <summary>
        /// Expects a non-empty array; mergeSibling[0] throws on an empty one. Only the first
        /// sibling does the work, so the engine is queried once per merge rather than once per
        /// sibling.
        /// </summary>
        public override void AppearingMerged( DisplayPropertiesBase[] mergeSibling )
        {
            // Merged probably should have merged the data, but its not important/used.
            // So just do the common object check to make sure its not called twice unnecessarily
            if (this != mergeSibling[0])
                return;

            // This updates the composite property descriptors with the data merged from all the sibling objects.
            if (TrussDesignEngineUtility.EngineExists && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CCWin))
            {
                System.Collections.Generic.Dictionary<LormeNix.ModeledTruss.IModeledTruss,
                    System.Collections.Generic.List<LormeNix.Geometry.Point2D>> trussesToConnectionLocations = null;

                ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
                // The foreach casts each element, so a sibling of another type throws
                // InvalidCastException.
                foreach (DisplayBeamPocketDetailProperties dp in mergeSibling)
                {
                    if (trussesToConnectionLocations == null)
                    {
                        trussesToConnectionLocations =
                            new Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>>();
                    }
                    // ModeledTruss is the dictionary key, so a sibling whose SetModeledTrussInfo
                    // was never called has a null key, and Dictionary rejects null keys with an
                    // exception.
                    if (trussesToConnectionLocations.TryGetValue(dp.ModeledTruss, out List<LormeNix.Geometry.Point2D> existingPts))
                    {
                        // Adds a location only if no equal point is already listed for that truss.
                        // For example, two siblings on truss A at (2,3) plus one at (5,3) produce
                        // A → [(2,3), (5,3)].
                        bool addTap = true;
                        foreach( LormeNix.Geometry.Point2D pt in existingPts )
                        {
                            if( pt.Equals(dp.LocalLocation))
                            {
                                addTap = false;
                            }
                        }
                        if( addTap )
                        {
                            existingPts.Add(dp.LocalLocation);
                        }
                    }
                    else
                    {
                        List<LormeNix.Geometry.Point2D> tapLocs = new List<LormeNix.Geometry.Point2D>();
                        tapLocs.Add(dp.LocalLocation);
                        trussesToConnectionLocations.Add(dp.ModeledTruss, tapLocs);
                    }
                }

                // One engine call covers all trusses and locations. On failure every sibling
                // receives null.
                try
                {
                    engineeringDisplayProperties =
                    engine.GetInternalSupportDisplayProperties(trussesToConnectionLocations);
                }
                catch
                {
                    engineeringDisplayProperties = null;
                }
                // Shares one engineering result across all siblings so that each one shows the
                // same merged data. The assignment goes through the property, so each sibling's
                // composite list is cleared and rebuilt on the next GetProperties call.
                foreach (DisplayBeamPocketDetailProperties dp in mergeSibling)
                {
                    dp.EngineeringDisplayProperties = this.engineeringDisplayProperties;
                }
            }
        }


        /// <summary>
        /// Leaves the list with zero entries or one, the engineering properties.
        /// </summary>
        private void SetCompositeProperties()
        {
            CompositeProperties.Clear();
            if (this.EngineeringDisplayProperties != null)
            {
                CompositeProperties.Add(this.EngineeringDisplayProperties);
            }
        }

        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            // An empty list is the signal to rebuild. When the engineering result is null, the
            // list stays empty and this cheap rebuild repeats on every call.
            if (this.CompositeProperties.Count == 0)
            {
                // If the underlying data changed, the composite properties will be cleared and we need to recreate
                SetCompositeProperties();
            }
            return base.GetProperties();
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (this.CompositeProperties.Count == 0)
            {
                // If the underlying data changed, the composite properties will be cleared and we need to recreate
                SetCompositeProperties();
            }
            return base.GetProperties(attributes);
        }

        /// <summary>
        /// RefreshProperties.All makes the grid query again after a change, because the visibility
        /// flags depend on the pocket type. The setter casts CurrentData back to
        /// RoofBeamPocketTypes.
        /// </summary>
        [SortHint(1)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketTypeDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketTypeDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("ShowingAsJobProperties")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayBeamPocketType
        {
            get { return new EnumPicker(ContainedProperties.BeamPocketType); }
            set { ContainedProperties.BeamPocketType = (RoofBeamPocketTypes)value.CurrentData; }
        }

        [SortHint(2)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketBearingGapDistanceDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketBearingGapDistanceDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("DisplayBeamPocketProperties")]
        public Distance DisplayBearingGapDistance
        {
            // Allowed range runs from 0 up to 3.5 in LengthUnits.IF, converted to internal units.
            // The setter stores value.Value unchanged, so the value stays in internal units.
            get { return new Distance(ContainedProperties.BearingGapDistance, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(3.5f, Units.LengthUnits.IF)); }
            set { ContainedProperties.BearingGapDistance = value.Value; }
        }

        [SortHint(3)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketWidthWithoutBearingDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketWidthWithoutBearingDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("DisplayWidthWithoutBearingProperties")]
        [ReadOnly(true)]
        public Distance DisplayWidthWithoutBearing
        {
            // Read-only, with float.MaxValue as its upper bound, so no upper limit applies. The
            // row appears only when the width exceeds the tolerance.
            get { return new Distance(ContainedProperties.WidthWithoutBearing, 0f, float.MaxValue ); }
        }

        [SortHint(4)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketVerticalStyleDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketVerticalStyleDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("DisplayBeamPocketProperties")]
        [DynamicReadOnly("ReadOnlyVerticalStyle")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayVerticalStyle
        {
            // The row can be locked through ReadOnlyVerticalStyle. The setter casts CurrentData
            // back to AdditionalVerticalStyleType.
            get { return new EnumPicker(ContainedProperties.VerticalStyle); }
            set { ContainedProperties.VerticalStyle = (LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType)value.CurrentData; }
        }

        [SortHint(5)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketOverlapDistanceDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketOverlapDistanceDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("DisplayOverlapProperties")]
        public Distance DisplayOverlapAmount
        {
            // The lower bound is 6 in LengthUnits.IF and the upper bound is 10 inches, both
            // converted to internal units.
            get { return new Distance(ContainedProperties.OverlapDistance, UnitsFactory.DefaultInstance.DistanceToInternal(6, Units.LengthUnits.IF),
                UnitsFactory.DefaultInstance.DistanceToInternal(10f, Units.LengthUnits.Inches)); }
            set { ContainedProperties.OverlapDistance = value.Value; }
        }

        [SortHint(6)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [LocDisplayName(Strings.ID.RoofDetailBeamPocketMaximumWidthDisplayName)]
        [LocDescription(Strings.ID.RoofDetailBeamPocketMaximumWidthDescription)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.CCWin)]
        [DynamicBrowsable("DisplayBeamPocketMaximumWidthProperties")]
        [RefreshProperties(RefreshProperties.All)]
        public Distance DisplayBeamPocketMaximumWidth
        {
            // The lower bound is 3 in LengthUnits.IF and the upper bound is 6 inches.
            // RefreshProperties.All matters here because this value decides whether the row itself
            // stays visible.
            get { return new Distance(ContainedProperties.BeamPocketMaximumWidth, UnitsFactory.DefaultInstance.DistanceToInternal(3, Units.LengthUnits.IF),
                UnitsFactory.DefaultInstance.DistanceToInternal(6f, Units.LengthUnits.Inches)); }
            set { ContainedProperties.BeamPocketMaximumWidth = value.Value; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.RoofBeamPocketDetailCategory); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.RoofBeamPocketDetailTypeName); }
        }

        /// <summary>
        /// ContainedDetailProperties casts this same object to IRoofTrussDetailProperty.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.RoofTrussDetail; }
        }

        [Browsable(false)]
        public System.Guid SettingsID
        {
            // A new Guid is parsed from the same constant on each call, so the value never
            // changes.
            get { return new Guid("3B4E6977-75D0-4FEF-B7BD-9412B3D7315B"); }
        }

        [Browsable(false)]
        public IRoofTrussDetailProperty ContainedDetailProperties
        {
            get { return (IRoofTrussDetailProperty)GetBaseProperties(); }
        }


        /// <summary>
        /// Unlike the Display* properties, which keep internal units inside Distance, these getters
        /// convert to suite units.
        /// </summary>
        [Browsable(false)]
        public float BearingGapDistance
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BearingGapDistance); }
        }

        [Browsable(false)]
        public float WidthWithoutBearing
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.WidthWithoutBearing); }
        }

        [Browsable(false)]
        public LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType VerticalStyle
        {
            // Enum values are passed through without any unit conversion.
            get { return ContainedProperties.VerticalStyle; }
        }

        [Browsable(false)]
        public RoofBeamPocketTypes BeamPocketType
        {
            get { return ContainedProperties.BeamPocketType; }
        }

        [Browsable(false)]
        public float OverlapDistance
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.OverlapDistance); }
        }

        [Browsable(false)]
        public float BeamPocketMaximumWidth
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BeamPocketMaximumWidth); }
        }
    }
}
