/*
 * Presents a bottom chord bearing support detail in a property grid, with a webbing choice and a
 * minimum offset that write straight into the wrapped BottomChordBearingSupportDetailProperties.
 * When a truss design engine exists and the SearchForwardMemberProblems configuration is current,
 * it also asks the engine for internal support display properties and shows them as composite
 * properties. SetModeledTrussInfo turns the 3D connection point into a 2D location local to the
 * truss and can fetch engine data for that one bearing. AppearingMerged instead gathers the
 * locations of all merged siblings into one engine request and hands the shared result to each of
 * them. GetProperties builds the composite list lazily from whatever engine result is current.
 */
namespace Daldaren.Shared.DisplayProperties {
	using System;
	using LormeNix.DisplayProperties;
	using LormeNix.ModeledTruss;
	using LormeNix.ModeledTruss.Details;
	using LormeNix.Utilities;
	using LormeNix.Geometry;
using LormeNix.Settings;
    using LormeNix.TrussDesignEngine;
	using Daldaren.Engineering;

	using Daldaren.Geometry;
	using Daldaren.LocalizedStrings;
	using Daldaren.Utilities;
	using Daldaren.Shared;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Daldaren.ServiceInterfaces;
    using Point2D = LormeNix.Geometry.Point2D;
    using Point3D = Daldaren.Geometry.Point3D;

    public class DisplayBottomChordBearingSupportDetailProperties : CompositeDisplayProperties, IRoofBottomChordBearingSupportData, ITrussDetailData, IDisplayRoofTrussDetailProperty, IDisplayModeledTrussDetailProperty {
        #region Constructors
        /// <summary>
        /// Starts with fresh default contained properties and a null connectionPoint, so a later
        /// SetModeledTrussInfo only records the truss and skips the location and engine steps.
        /// </summary>
        public DisplayBottomChordBearingSupportDetailProperties() {
            this.containedProperties = new BottomChordBearingSupportDetailProperties();
        }
        /// <summary>
        /// Marks the detail as job properties with a default Point3D connection point.
        /// SetModeledTrussInfo then computes a location but never queries the engine for it, and
        /// Browsable hides the detail while SearchForwardMemberProblems is current.
        /// </summary>
        public DisplayBottomChordBearingSupportDetailProperties(BottomChordBearingSupportDetailProperties props) : this(props, true, new Point3D()) {
        }
        /// <summary>
        /// Keeps the given props instance rather than copying it as the constructor below does.
        /// jobProps stays false and connectionPoint stays null.
        /// </summary>
        public DisplayBottomChordBearingSupportDetailProperties(BottomChordBearingSupportDetailProperties props, string categoryName, int categorySortHint) { 
            this.containedProperties	= props;
            this.categoryName           = categoryName;
            this.categorySortHint       = categorySortHint;
        }

        /// <summary>
        /// Works on a copy made by the copy constructor, so edits made through this wrapper do not
        /// reach props.
        /// </summary>
        public DisplayBottomChordBearingSupportDetailProperties(BottomChordBearingSupportDetailProperties props, bool inJobProperties, Point3D connectionPoint) {
            this.containedProperties	= new BottomChordBearingSupportDetailProperties(props);
            this.jobProps = inJobProperties;
            this.connectionPoint = connectionPoint;
        }

        /// <summary>
        /// The cast requires mp to also be an IModeledTruss and throws otherwise. The connection
        /// point is shifted so the truss conversion point becomes the origin, rotated by the
        /// conversion angle, reduced to 2D with Point2DY, and converted to suite distance units to
        /// give LocalLocation.
        /// </summary>
        public void SetModeledTrussInfo(IMemberProblem mp) {
            this.modeledTruss = (IModeledTruss)mp;
            Point3D pt = ConnectionPoint;
            if(pt != null) {
                pt = pt.Translation(-mp.ConversionPoint.X, -mp.ConversionPoint.Y, -mp.ConversionPoint.Z); 
                pt = pt.RotationZ((float)Math.Cos((double)mp.ConversionAngle), (float)Math.Sin((double)mp.ConversionAngle));
			    FPoint p = pt.Point2DY(); 
                localLocation = new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(p.X),UnitsFactory.DefaultInstance.DistanceToSuite(p.Y));
                // Engine data is requested only for bearings that are not job properties, and any
                // exception from the engine leaves the result null. This assigns the field
                // directly, so a composite list that is already built is not cleared the way the
                // EngineeringDisplayProperties setter clears it.
                if (TrussDesignEngineUtility.EngineExists && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SearchForwardMemberProblems)) {
                    ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
                    if (this.ModeledTruss != null && !jobProps) {
                        // The engine takes a map from truss to bearing locations. Here the map
                        // holds one truss with a single point.
                        System.Collections.Generic.Dictionary<IModeledTruss, System.Collections.Generic.List<LormeNix.Geometry.Point2D>> tempDict;
                        tempDict = new System.Collections.Generic.Dictionary<IModeledTruss, System.Collections.Generic.List<LormeNix.Geometry.Point2D>>();
                        System.Collections.Generic.List<LormeNix.Geometry.Point2D> tempList = new System.Collections.Generic.List<LormeNix.Geometry.Point2D>();
                        tempList.Add(this.LocalLocation);
                        tempDict.Add(ModeledTruss, tempList);
                        try { 
                            this.engineeringDisplayProperties = engine.GetInternalSupportDisplayProperties(tempDict);
                        } catch { 
                            this.engineeringDisplayProperties = null;
                        }
                    } else {
                        this.engineeringDisplayProperties = null; 
                    }
                }
            }
        }
        #endregion

        private string categoryName = Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_Category_Name);
        private int categorySortHint = 1;//roof bearings should show up first
        [Browsable(false)]
        public BottomChordBearingSupportDetailProperties ContainedProperties {
            get { return (BottomChordBearingSupportDetailProperties)this.containedProperties; }
            set { this.containedProperties = value; }
        }
        [Browsable(false)]
        public string CategoryName {
            get { return this.categoryName; }
        }
        [Browsable(false)]
        public int CategorySortHint {
            get { return this.categorySortHint; }
        }

        protected BottomChordBearingSupportDetailProperties containedProperties;
        private bool inEditMode = false;
        [Browsable(false)] public bool InEditMode {
            get {return inEditMode;} set { this.inEditMode = value;}
        }
        /// <summary>
        /// Holds the engine result that becomes the only composite property; null means no engine
        /// data is shown.
        /// </summary>
        IDisplayProperties engineeringDisplayProperties = null;
        /// <summary>
        /// Contains the property information from the DLL's.  Set in AppearingMerged.
        /// </summary>
        [Browsable(false)]
        public IDisplayProperties EngineeringDisplayProperties {
            get { return engineeringDisplayProperties;}   
            // Clearing makes the next GetProperties call rebuild the composite list from the new
            // value.
            set { engineeringDisplayProperties = value;
                  CompositeProperties.Clear();
            }
        }    
        
        /// <summary>
        /// Set only by the constructor taking inJobProperties. It blocks per-bearing engine queries
        /// and, while SearchForwardMemberProblems is current, hides the whole detail.
        /// </summary>
        private bool jobProps;
        [Browsable(false)]
        public bool ShowingAsJobPropertiesAndValidWeb {
            get { return this.jobProps;}
        }    
        private Point3D connectionPoint;
        [Browsable(false)]
        public Point3D ConnectionPoint {
            get {return connectionPoint;}
        }
        private Point2D localLocation;
        [Browsable(false)]
        public Point2D LocalLocation {
            get {return localLocation;}
        }
        private IModeledTruss modeledTruss;
        [Browsable(false)]
        public IModeledTruss ModeledTruss {
            get {return modeledTruss;}
        }
        [Browsable(false)]
        public bool IsContinuousBearing {
            get { 
                // This detail never reports a continuous bearing.
                return false; 
            }
        }
        [Browsable(false)]
        public override bool Browsable { 
            // Example: jobProps true with SearchForwardMemberProblems current gives false; every
            // other combination gives true.
            get { return !this.jobProps || !Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SearchForwardMemberProblems); }
        }
        public override void AppearingMerged(DisplayPropertiesBase[] mergeSibling) {
			// Only the first sibling does the work, so one engine request serves the whole merged
			// selection and the other siblings return at once.
			if((object)this != (object)mergeSibling[0]) { return;}   

			//Get the engineering properties here for everything and put them in all the objects.
            if (TrussDesignEngineUtility.EngineExists && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SearchForwardMemberProblems)) {
				Dictionary<IModeledTruss, List<Point2D>> srcDict = null;
                ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;

				// Each sibling is used as this type. Locations are grouped by truss, and exact
				// duplicates are skipped using Point2D.Equals. Two bearings on the same truss at
				// the same point send one point; at different points they send two.
				foreach(DisplayPropertiesBase dispProp in mergeSibling) {
					DisplayBottomChordBearingSupportDetailProperties dpBearingSnap = dispProp as DisplayBottomChordBearingSupportDetailProperties;
					if (srcDict == null) {srcDict = new Dictionary<IModeledTruss, List<Point2D>>();}
					List<Point2D> tempList;
					if (srcDict.TryGetValue(dpBearingSnap.ModeledTruss, out tempList)) {
						bool addinput = true;
						foreach (Point2D pt in tempList) {
							if (pt.Equals(dpBearingSnap.LocalLocation)) {
								addinput = false;    //Don't add it again.  It is already there!!!
							}
						}
						if (addinput) {tempList.Add(dpBearingSnap.LocalLocation);}
					} else {
						tempList = new List<Point2D>();
						tempList.Add(dpBearingSnap.LocalLocation);
						srcDict.Add(dpBearingSnap.ModeledTruss, tempList);
					}
				}
                IDisplayProperties tempDispProp;
                // If the engine call fails, every sibling gets null and none of them shows
                // engineering properties.
                try { 
				    tempDispProp = engine.GetInternalSupportDisplayProperties(srcDict);
                } catch { 
                    tempDispProp = null;
                }

				// Assigns through the property, so each composite list is cleared and rebuilt
				// with the merged data on the next GetProperties call.
				foreach(DisplayPropertiesBase dispProp in mergeSibling) {
					(dispProp as DisplayBottomChordBearingSupportDetailProperties).EngineeringDisplayProperties = tempDispProp;
				}
			}
		}
        
        /// <summary>
        /// Empties the composite list, then adds the engine result when there is one.
        /// </summary>
        private void SetCompositeProperties() {
            this.CompositeProperties.Clear();
            if (this.EngineeringDisplayProperties != null) {
               this.CompositeProperties.Add(this.EngineeringDisplayProperties); 
            }
        }
        /// <summary>
        /// The composite list is built only when it is empty. With no engine result it stays empty,
        /// so the check and rebuild repeat on every call.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties() {
            if (this.CompositeProperties.Count == 0) {
                this.SetCompositeProperties();
            }
            return base.GetProperties();
        }
        /// <summary>
        /// Uses the same lazy build as the parameterless overload, then defers to the base with the
        /// attributes.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(System.Attribute[] attributes) {
            if (this.CompositeProperties.Count == 0) {
                this.SetCompositeProperties();
            }
            return base.GetProperties(attributes);
        }                                                                                            

        [SortHint(0)]
        [DynamicCategorySortHint("CategoryName","CategorySortHint",CategoryPropertyIsLocID=false)]
        [LocDisplayName(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_Webbing)]
        [LocDescription(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_WebbingDesc)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.SearchForwardMemberProblems)]
        [RefreshProperties(RefreshProperties.All)]
        public StringPicker DisplayWebbingSelection {
            // The three choices are built anew on each read, and the node matching SelectedWebbing
            // is preselected. Any other enum value falls back to the EitherAllowed node.
            get {
                StringPickerNodeCollection choices = new StringPickerNodeCollection();
                StringPickerNode none = new StringPickerNode(Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_WebbingNone), PossibleWebbingOptions.NoWebbingAllowed);
                choices.Add(none);
                StringPickerNode laterals = new StringPickerNode(Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_WebbingLatOnly), PossibleWebbingOptions.ChairPreferred);
                choices.Add(laterals);
                StringPickerNode either = new StringPickerNode(Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_WebbingEither), PossibleWebbingOptions.EitherAllowed);
                choices.Add(either);
            
                StringPickerNode default_val = null;
                switch (this.containedProperties.SelectedWebbing) {
                    case PossibleWebbingOptions.EitherAllowed:
                        default_val = either;
                        break;
                    case PossibleWebbingOptions.NoWebbingAllowed:
                        default_val = none;
                        break;
                    case PossibleWebbingOptions.ChairPreferred:
                        default_val = laterals;
                        break;
                    default:
                        default_val = either;
                        break;
                }
                return new StringPicker(choices, default_val);    
            }
            set {
                // Expects CurrentData to be one of the StringPickerNode choices, whose data holds
                // the PossibleWebbingOptions value.
                this.containedProperties.SelectedWebbing = (PossibleWebbingOptions)((StringPickerNode)value.CurrentData).data;
            }   
        }

        [SortHint(10)]
        [DynamicCategorySortHint("CategoryName","CategorySortHint",CategoryPropertyIsLocID=false)]
        [LocDisplayName(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_MinOffset)]
        [LocDescription(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_MinOffsetDesc)]
        [DynamicBrowsableConfig(~LormeNix.Settings.Configuration.SearchForwardMemberProblems)]
        [DynamicBrowsable("ShowingAsJobPropertiesAndValidWeb")]
        public Distance DisplayMinimumOffset {
            get {  
                // The editing range runs from the Units.TolThreeInchToInternal lower bound up to
                // 999 feet converted to internal units.
                return new Distance(this.containedProperties.MinimumOffset, Units.TolThreeInchToInternal, UnitsFactory.DefaultInstance.DistanceToInternal(999f, Daldaren.Shared.Units.LengthUnits.Feet));
            }
            set {
                this.containedProperties.MinimumOffset = value.Value;
            }
        }
        
        [ Browsable(false)]
        public override string DisplayPropertyName {
            get {return Daldaren.LocalizedStrings.Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_DisplayPropertyName);}
        }

        [ Browsable(false)]
        public override string DisplayPropertyTypeName {
            get {return Daldaren.LocalizedStrings.Strings.Text(Strings.ID.DisplayBottomChordBearingSupportDetailProperties_DisplayPropertyType);}	
        }
		
		public override PropertiesBase GetBaseProperties() {
			return this.ContainedProperties;
		}
        public override SettingCategory SettingDefaultCategory { 
            get { 
                return DefaultSettingCategories.RoofTrussDetail;
            }
        }
        [Browsable(false)]
        public System.Guid SettingsID{
            // A new Guid is parsed on each read, but the value is the same every time.
            get { return new System.Guid("FEA50D96-87E5-4874-9261-3C010701D348"); }
        }
        [Browsable(false)]
        public IRoofTrussDetailProperty ContainedDetailProperties {            
            // The cast throws if the contained properties do not implement
            // IRoofTrussDetailProperty.
            get { return (IRoofTrussDetailProperty) this.GetBaseProperties(); }
        }
        [Browsable(false)]
        public PossibleWebbingOptions WebbingOption {            
            get { return this.containedProperties.SelectedWebbing; }
        }
    }
}
