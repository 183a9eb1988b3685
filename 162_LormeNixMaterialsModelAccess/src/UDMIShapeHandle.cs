/*
 * Holds an editable, in-memory copy of a user-defined I-shape material. Its fields are flange
 * depth, web thickness, manufactured depth and width, grade, treatment, mass per length, maximum
 * length, condition and size. The constructors fill these fields from a provider's stored model,
 * from defaults, from another handle or from explicit values, and then register getter/setter
 * pairs in PropertyInformation so generic property editing reads and writes through the public
 * properties. Each setter raises a change notification only when the value differs. Derived
 * classes supply the design-usage text and the SetIShape(UDMIShapeHandle) hook, and
 * CreateConsiderMaterial wraps the handle in a read-only view for consider lists.
 */
using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.ModelProvider;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Abstract base for I-shape handles. A concrete subtype must provide DesignUsageString and the
    /// SetIShape(UDMIShapeHandle) override, which SetShape calls after copying the shared fields.
    /// The type argument ties the base class's Provider to IUDMIShapeProvider.
    /// </summary>
    public abstract class UDMIShapeHandle : UserDefinedMaterialHandle<IUDMIShapeProvider>, IUserDefinedIShape
    {
        #region Fields

        private string _condition;
        private float _flangeDepth;
        private string _grade;
        private float _manufactureDepth;
        /// <summary>
        /// The manufactured depth and width also serve as the actual and nominal depth and width,
        /// through the explicit interface members below.
        /// </summary>
        private float _manufactureWidth;
        private string _size;
        private string _treatment;
        private float _webThickness;
        private float _massPerLength;
        private float _maxLength;
        #endregion
    
        #region Constructors
    
        /// <summary>
        /// Loads from a persisted provider. The stored model's values are copied straight into the
        /// fields, so no change notifications fire during construction. DefinePropertyInfo only
        /// stores lambdas that read the properties when they are invoked, so assigning _maxLength
        /// after it still shows up through the MaxLength entry.
        /// </summary>
        internal UDMIShapeHandle(IUDMIShapeProvider materialProvider) : base(materialProvider)
        {
            UDMIShape material = materialProvider.UDMIShape;
            _flangeDepth = material.FlangeDepth;
            _grade = material.Grade;
            _manufactureDepth = material.ManufactureDepth;
            _manufactureWidth = material.ManufactureWidth;
            _treatment = material.Treatment;
            _webThickness = material.WebThickness;
            _massPerLength = material.MassPerLength;
            DefinePropertyInfo();
            _maxLength = material.MaxLength;
        }
    
        /// <summary>
        /// Creates a new, unsaved material: every numeric field starts at 0, and grade and
        /// treatment start as an empty string.
        /// </summary>
        public UDMIShapeHandle(MaterialKey key, MaterialType materialType) : base(key, materialType)
        {
            _flangeDepth = 0.0f;
            _grade = string.Empty;
            _manufactureDepth = 0.0f;
            _manufactureWidth = 0.0f;
            _treatment = string.Empty;
            _webThickness = 0.0f;
            _massPerLength = 0.0f;
            DefinePropertyInfo();
            _maxLength = 0.0f;
        }
    
        /// <summary>
        /// Copy constructor that reads the other handle's private fields directly, then rebuilds
        /// the property table for this instance.
        /// </summary>
        public UDMIShapeHandle(UDMIShapeHandle material) : base(material)
        {
            _flangeDepth = material._flangeDepth;
            _grade = material._grade;
            _manufactureDepth = material._manufactureDepth;
            _manufactureWidth = material._manufactureWidth;
            _treatment = material._treatment;
            _webThickness = material._webThickness;
            _massPerLength = material._massPerLength;
            DefinePropertyInfo();
            _maxLength = material._maxLength;
        }
    
        /// <summary>
        /// Works like the copy constructor, but also passes the supplied name to the base
        /// constructor.
        /// </summary>
        public UDMIShapeHandle(string name, UDMIShapeHandle material) : base(name, material)
        {
            _flangeDepth = material._flangeDepth;
            _grade = material._grade;
            _manufactureDepth = material._manufactureDepth;
            _manufactureWidth = material._manufactureWidth;
            _treatment = material._treatment;
            _webThickness = material._webThickness;
            _massPerLength = material._massPerLength;
            DefinePropertyInfo();
            _maxLength = material._maxLength;
        }
    
        /// <summary>
        /// Builds a handle from explicit values. The fields are assigned directly, so no change
        /// notifications are raised.
        /// </summary>
        public UDMIShapeHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup,
            bool isObsolete, IEnumerable<PropertyValueHandle> properties, float flangeDepth, string grade,
            float manufactureDepth, float manufactureWidth, string treatment,
            float webThickness, float massPerLength, float maxLength) : base(key, name, description,
            appCatGroup, isObsolete, properties)
        {
            _flangeDepth = flangeDepth;
            _grade = grade;
            _manufactureDepth = manufactureDepth;
            _manufactureWidth = manufactureWidth;
            _treatment = treatment;
            _webThickness = webThickness;
            _massPerLength = massPerLength;
            _maxLength = maxLength;
            DefinePropertyInfo();
        }
    
        #endregion
    
        #region Properties
    
        #region Interface IUserDefinedIShape
    
        public string Condition
        {
            get { return _condition; }
            set
            { 
                // Returns early when the value is unchanged. String == compares contents, so
                // assigning an equal but distinct string stores nothing and raises nothing.
                if (value == _condition)
                    return;

                _condition = value;
                OnPropertyChanged("Condition");
            }
        }

        public float FlangeDepth
        {
            get { return _flangeDepth; }
            set
            { 
                // Uses float equality. Setting 2.5 when the field already holds 2.5 returns early,
                // while setting 3.0 stores it and raises "FlangeDepth". NaN never equals itself,
                // so assigning NaN raises a notification every time.
                if (value == _flangeDepth)
                    return;

                _flangeDepth = value;
                OnPropertyChanged("FlangeDepth");
            }
        }

        public string Grade
        {
            get { return _grade; }
            set
            { 
                if (value == _grade)
                    return;

                _grade = value;
                OnPropertyChanged("Grade");
            }
        }

        public float ManufactureDepth
        {
            get { return _manufactureDepth; }
            set
            { 
                if (value == _manufactureDepth)
                    return;

                _manufactureDepth = value;
                OnPropertyChanged("ManufactureDepth");
            }
        }

        public float ManufactureWidth
        {
            get { return _manufactureWidth; }
            set
            { 
                if (value == _manufactureWidth)
                    return;

                _manufactureWidth = value;
                OnPropertyChanged("ManufactureWidth");
            }
        }

        public string Size
        {
            get { return _size; }
            set
            { 
                if (value == _size)
                    return;

                _size = value;
                OnPropertyChanged("Size");
            }
        }

        public string Treatment
        {
            get { return _treatment; }
            set
            { 
                if (value == _treatment)
                    return;

                _treatment = value;
                OnPropertyChanged("Treatment");
            }
        }

        public float WebThickness
        {
            get { return _webThickness; }
            set
            { 
                if (value == _webThickness)
                    return;

                _webThickness = value;
                OnPropertyChanged("WebThickness");
            }
        }

        public float MassPerLength
        {
            get { return _massPerLength; }
            set
            { 
                if (value == _massPerLength)
                    return;

                _massPerLength = value;
                OnPropertyChanged("MassPerLength");
            }
        }

        public float MaxLength
        {
            get { return _maxLength; }
            set
            { 
                if (value == _maxLength)
                    return;

                _maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }
        /// <summary>
        /// These explicit interface members map generic depth and width queries onto the
        /// manufactured dimensions, so nominal and actual values are the same for this shape.
        /// </summary>
        float IHasDepth.Depth
        {
            get { return _manufactureDepth; }
        }

        float IHasWidth.Width
        {
            get { return _manufactureWidth; }
        }

        float IHasNominals.NominalDepth
        {
            get { return _manufactureDepth; }
        }

        float IHasNominals.NominalWidth
        {
            get { return _manufactureWidth; }
        }

        /// <summary>
        /// Supplied by the concrete subtype; the consider-list view reports it as DesignUsage.
        /// </summary>
        public abstract string DesignUsageString { get; }
        #endregion
    
        #endregion
    
        #region Internal Methods
    
        /// <summary>
        /// Resets the handle to a new-material state. The base material state is reset first, then
        /// each field goes through its setter, so a notification is raised for every field that was
        /// not already at its default.
        /// </summary>
        protected void InitializeIShape()
        {
            InitializeMaterial();
            FlangeDepth = 0.0f;
            Grade = string.Empty;
            ManufactureDepth = 0.0f;
            ManufactureWidth = 0.0f;
            Treatment = string.Empty;
            WebThickness = 0.0f;
            MassPerLength = 0.0f;
            MaxLength = 0.0f;
		}

        /// <summary>
        /// Reloads from a stored model. Base material data goes through SetMaterial first, then the
        /// shape fields go through their setters, which raises notifications only for values that
        /// change.
        /// </summary>
        protected void SetIShape(UDMIShape material)
        {
            SetMaterial(material);
            FlangeDepth = material.FlangeDepth;
            Grade = material.Grade;
            ManufactureDepth = material.ManufactureDepth;
            ManufactureWidth = material.ManufactureWidth;
            Treatment = material.Treatment;
            WebThickness = material.WebThickness;
            MassPerLength = material.MassPerLength;
            MaxLength = material.MaxLength;
        }

        protected override void SetShape(UserDefinedMaterialHandle userMaterial)
        {
            // This cast throws InvalidCastException if the handle passed in is not an I-shape
            // handle.
            UDMIShapeHandle material = ((UDMIShapeHandle)userMaterial);
            FlangeDepth = material._flangeDepth;
            Grade = material._grade;
            ManufactureDepth = material._manufactureDepth;
            ManufactureWidth = material._manufactureWidth;
            Treatment = material._treatment;
            WebThickness = material._webThickness;
            MassPerLength = material.MassPerLength;
            MaxLength = material.MaxLength;
            // Because material is a UDMIShapeHandle, this call resolves to the abstract
            // SetIShape(UDMIShapeHandle) overload. That lets the concrete subtype copy its own
            // fields after the shared ones.
            SetIShape(material);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Registers the editable properties under their property-type ids. Each entry pairs a
        /// predefined property type with getter and setter lambdas that go through the public
        /// properties, so edits made through the property table raise change notifications. The
        /// actual-width and actual-depth entries are backed by the manufactured dimensions. A
        /// subtype's own entries are added after this method returns.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(ActualWidthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.ActualWidthSmall, () => ManufactureWidth, v => ManufactureWidth = v));

            PropertyInformation.Add(ActualDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.ActualDepthSmall, () => ManufactureDepth, v => ManufactureDepth = v));

            PropertyInformation.Add(FlangeDepthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.FlangeDepthSmall, () => FlangeDepth, v => FlangeDepth = v));

            PropertyInformation.Add(WebThicknessPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.WebThickness, () => WebThickness, v => WebThickness = v));

            PropertyInformation.Add(GradePropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
                PredefinedPropertyType.Grade, () => Grade, v => Grade = v));

            // Treatment uses its own presentation and setter types, not the plain string ones used
            // for Grade.
            PropertyInformation.Add(TreatmentPropertyType.Id, new PropertyInfo<string, PropertyPresentation.TreatmentPresentation, PropertySetter.TreatmentSetter>(
                PredefinedPropertyType.Treatment, () => Treatment, v => Treatment = v));

            PropertyInformation.Add(MassPerLengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.MassPerLength, () => MassPerLength, v => MassPerLength = v));

            PropertyInformation.Add(MaxLengthPropertyType.Id, new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                PredefinedPropertyType.MaxLength, () => MaxLength, v => MaxLength = v));
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Hook for subtype-specific fields; SetShape calls it last.
        /// </summary>
        protected abstract void SetIShape(UDMIShapeHandle iShapeMaterial);

        #endregion

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        /// <summary>
        /// Read-only consider-list view. Each override reads the wrapped handle's property at call
        /// time, so later edits to the handle show through. Float values convert to float? and
        /// therefore always carry a value.
        /// </summary>
        private sealed class ConsiderMaterialItem : ConsiderMaterialHandle<UDMIShapeHandle>
        {
            #region Constructors

            public ConsiderMaterialItem(Guid considerListId, UDMIShapeHandle materialHandle)
                : base(considerListId, materialHandle)
            {
            }

            #endregion

            #region Public Methods

            public override float? ActualWidth
            {
                get { return this.Material.ManufactureWidth; }
            }

            public override float? ActualDepth
            {
                get { return this.Material.ManufactureDepth; }
            }

            public override String Grade
            {
                get { return Material.Grade; }
            }

            public override String Condition
            {
                get { return Material.Condition; }
            }

            public override String Treatment
            {
                get { return Material.Treatment; }
            }

            /// <summary>
            /// Comes from the subtype's DesignUsageString.
            /// </summary>
            public override String DesignUsage
            {
                get { return this.Material.DesignUsageString; }
            }

            public override float? MaxLength
            {
                get
                {
                    return Material.MaxLength;
                }
            }

            #endregion
        }
    }
}
