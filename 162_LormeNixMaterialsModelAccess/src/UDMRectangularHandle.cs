/*
 * Keeps the rectangular attributes (depth, width, condition, grade, mass per length, size,
 * treatment, maximum length and a rotation flag) shared by user-defined rectangular material
 * handles. Constructors fill them from a provider's model, from defaults, from another handle or
 * from explicit values, and each constructor registers the matching entries in
 * PropertyInformation. SetShape copies these fields from another handle and then calls the
 * abstract SetRectangular so a subclass can copy its own state. InitializeRectangular and the
 * public SetRectangular reset or reload the fields through the setters so change notifications
 * fire. The class also derives weight and density values for the interfaces it implements.
 */
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.Materials.Security;
using LormeNix.MaterialManagement.Resources;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Subclasses supply SetRectangular(UDMRectangularHandle) and the remaining shape overrides;
    /// this class owns only the shared rectangular fields.
    /// </summary>
    public abstract class UDMRectangularHandle : UserDefinedMaterialHandle<IUDMRectangularProvider>, IMaterial, ISimpleProduct, IMaterialProduct, IHasDepth, IHasWidth, IHasWeight, IHasDensity, IHasMaxLength
    { 
        #region Private Fields

        private float _actualDepth;
        private float _actualWidth;
        private string _condition;
        private string _grade;
        private float _massPerLength;
        private string _size;
        private string _treatment;
        private float _maxLength;
        private bool _canBeRotated;

        #endregion

        #region constructors
        /// <summary>
        /// The property entries hold lambdas over the properties, not copies of values, so fields
        /// assigned after DefinePropertyInfo are still what the entries read later.
        /// </summary>
        internal UDMRectangularHandle(IUDMRectangularProvider materialProvider)
            : base(materialProvider)
        {
            UDMRectangular material = materialProvider.UDMRectangular;

            _actualDepth = material.ActualDepth;
            _actualWidth = material.ActualWidth;
            _condition = material.Condition;
            _grade = material.Grade;
            _massPerLength = material.MassPerLength;
            _size = material.Size;
            _treatment = material.Treatment;

            DefinePropertyInfo();

            _maxLength = material.MaxLength;
            _canBeRotated = material.CanBeRotated;
        }

        /// <summary>
        /// A new, unstored material starts with zero dimensions, zero mass, empty strings and
        /// rotation disallowed.
        /// </summary>
        public UDMRectangularHandle(MaterialKey key, MaterialType materialType)
            : base(key, materialType)
        {
            _actualDepth = 0f;
            _actualWidth = 0f;
            _condition = string.Empty;
            _grade = string.Empty;
            _massPerLength = 0f;
            _size = string.Empty;
            _treatment = string.Empty;
            _maxLength = 0f;
            _canBeRotated = false;

            DefinePropertyInfo();
        }

        /// <summary>
        /// Copies the fields directly, without the setters, so no change notifications fire during
        /// construction.
        /// </summary>
        public UDMRectangularHandle(UDMRectangularHandle material)
            : base(material)
        {
            _actualDepth = material._actualDepth;
            _actualWidth = material._actualWidth;
            _condition = material._condition;
            _grade = material._grade;
            _massPerLength = material._massPerLength;
            _size = material._size;
            _treatment = material._treatment;

            _maxLength = material._maxLength;
            _canBeRotated = material._canBeRotated;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Same field copy as the copy constructor; only the base receives the new name.
        /// </summary>
        public UDMRectangularHandle(
            string name,
            UDMRectangularHandle material)
            : base(name, material)
        {
            _actualDepth = material._actualDepth;
            _actualWidth = material._actualWidth;
            _condition = material._condition;
            _grade = material._grade;
            _massPerLength = material._massPerLength;
            _size = material._size;
            _treatment = material._treatment;

            _maxLength = material._maxLength;
            _canBeRotated = material._canBeRotated;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Stores the values exactly as given, with no range or null checks.
        /// </summary>
        public UDMRectangularHandle(
            MaterialKey key,
            string name,
            string description,
            ApplicationGroup appCatGroup,
            bool isObsolete,
            IEnumerable<PropertyValueHandle> properties,
            float actualDepth,
            float actualWidth,
            string condition,
            string grade,
            float massPerLength,
            string size,
            string treatment,
            float maxLength,
            bool canBeRotated)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            _actualDepth = actualDepth;
            _actualWidth = actualWidth;
            _condition = condition;
            _grade = grade;
            _massPerLength = massPerLength;
            _size = size;
            _treatment = treatment;
            _maxLength = maxLength;
            _canBeRotated = canBeRotated;

            DefinePropertyInfo();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Resets the base material state first, then each field through its setter, so only values
        /// that actually change raise notifications.
        /// </summary>
        protected void InitializeRectangular()
        {
            InitializeMaterial();

            ActualDepth = 0f;
            ActualWidth = 0f;
            Condition = string.Empty;
            Grade = string.Empty;
            MassPerLength = 0f;
            Size = string.Empty;
            Treatment = string.Empty;
            MaxLength = 0f;
            CanBeRotated = false;
        }

        /// <summary>
        /// This public overload takes a stored model and differs from the protected abstract one,
        /// which takes another handle; the compiler picks between them by argument type.
        /// </summary>
        public void SetRectangular(UDMRectangular material)
        {
            SetMaterial(material);
            ActualDepth = material.ActualDepth;
            ActualWidth = material.ActualWidth;
            Condition = material.Condition;
            Grade = material.Grade;
            MassPerLength = material.MassPerLength;
            Size = material.Size;
            Treatment = material.Treatment;
            MaxLength = material.MaxLength;
            CanBeRotated = material.CanBeRotated;
        }

        /// <summary>
        /// SetShape calls this last, after the shared fields are copied, so the subclass can copy
        /// its own fields from the same handle.
        /// </summary>
        protected abstract void SetRectangular(UDMRectangularHandle rectangularMaterial);
        
        /// <summary>
        /// The cast requires userMaterial to be a rectangular handle and throws
        /// InvalidCastException for any other handle type.
        /// </summary>
        protected override void SetShape(UserDefinedMaterialHandle userMaterial)
        {
            UDMRectangularHandle material = (UDMRectangularHandle)userMaterial;
            ActualDepth = material._actualDepth;
            ActualWidth = material._actualWidth;
            Condition = material._condition;
            Grade = material._grade;
            MassPerLength = material._massPerLength;
            Size = material._size;
            Treatment = material._treatment;
            MaxLength = material._maxLength;
            CanBeRotated = material._canBeRotated;

            SetRectangular(material);
        }

        /// <summary>
        /// Private, so it runs alongside any subclass method of the same name instead of being
        /// replaced by it; each registers its own set of ids.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(
                SizePropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
                    PredefinedPropertyType.Size,
                    () => Size,
                    v => Size = v));

            PropertyInformation.Add(
                ActualWidthPropertyType.Id,
                new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ActualWidthSmall,
                    () => ActualWidth,
                    v => ActualWidth = v));

            PropertyInformation.Add(
                ActualDepthPropertyType.Id,
                new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.ActualDepthSmall,
                    () => ActualDepth,
                    v => ActualDepth = v));

            PropertyInformation.Add(
                GradePropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
                    PredefinedPropertyType.Grade,
                    () => Grade,
                    v => Grade = v));

            PropertyInformation.Add(
                MassPerLengthPropertyType.Id,
                new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.MassPerLength,
                    () => MassPerLength,
                    v => MassPerLength = v));

            PropertyInformation.Add(
                ConditionPropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.ConditionPresentation, PropertySetter.ConditionSetter>(
                    PredefinedPropertyType.Condition,
                    () => Condition,
                    v => Condition = v));

            PropertyInformation.Add(
                TreatmentPropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.TreatmentPresentation, PropertySetter.TreatmentSetter>(
                    PredefinedPropertyType.Treatment,
                    () => Treatment,
                    v => Treatment = v));

            PropertyInformation.Add(
                MaxLengthPropertyType.Id,
                new PropertyInfo<float, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
                    PredefinedPropertyType.MaxLength,
                    () => MaxLength,
                    v => MaxLength = v));

            // Shown as the localised Yes or No text. On input, only the Yes text in any letter
            // case sets true; null, empty, the No text or any other string sets false.
            PropertyInformation.Add(
                CanBeRotatedPropertyType.Id,
                new PropertyInfo<string, PropertyPresentation.BooleanPresentation, PropertySetter.BooleanSetter>(
                    PredefinedPropertyType.CanBeRotated,
                    () => CanBeRotated ? Resource.Yes : Resource.No,
                    v => CanBeRotated = !string.IsNullOrEmpty(v) && v.Equals(Resource.Yes, System.StringComparison.InvariantCultureIgnoreCase)));
        }
        #endregion

        #region IMaterial Implementation

        public float ActualDepth
        {
            get { return _actualDepth; }

            set
            {
                // Exact float equality: a value that differs only by rounding still counts as a
                // change and raises a notification.
                if (value == _actualDepth)
                    return;

                _actualDepth = value;
                OnPropertyChanged("ActualDepth");
            }
        }

        public float ActualWidth
        {
            get { return _actualWidth; }

            set
            {
                if (value == _actualWidth)
                    return;

                _actualWidth = value;
                OnPropertyChanged("ActualWidth");
            }
        }

        public string Condition
        {
            get { return _condition; }

            set
            {
                // Null and empty are different values here, so switching between them raises a
                // notification.
                if (value == _condition)
                    return;

                _condition = value;
                OnPropertyChanged("Condition");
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

        public bool CanBeRotated
        {
            get { return _canBeRotated; }

            set
            {
                if (value == _canBeRotated)
                    return;

                _canBeRotated = value;
                OnPropertyChanged("CanBeRotated");
            }
        }
        #endregion

        #region IRectangular Implementation

        /// <summary>
        /// Plain depth and width are reported as the actual dimensions.
        /// </summary>
        float IHasDepth.Depth
        {
            get { return _actualDepth; }
        }

        float IHasWidth.Width
        {
            get { return _actualWidth; }
        }

        #endregion

        #region IHasWeight Implementation

        /// <summary>
        /// Weight is reported as the mass per length, not a total weight.
        /// </summary>
        float IHasWeight.Weight
        {
            get { return _massPerLength; }
        }

        /// <summary>
        /// Mass per length divided by cross-section area. For example, width 2, depth 3 and mass 12
        /// give 12 / 6 = 2. A zero width or depth, or an area that comes out negative, gives 0
        /// instead of dividing.
        /// </summary>
        float IHasDensity.Density
        {
            get
            {
                float crossSection = _actualWidth * _actualDepth;
                return (crossSection > 0.0f) ? _massPerLength / crossSection : 0.0f;
            }
        }

        #endregion
    }
}
