/*
 * Wraps one user-defined C-shape material so it can be edited, stored and rolled back. It keeps
 * its own copy of the dimensions, grade and treatment, filled from a provider's UDMCShape model,
 * from another handle or from constructor arguments. Every constructor ends with
 * DefinePropertyInfo, which maps property type ids to getter/setter pairs over the
 * change-notifying properties. CommitShape builds a fresh UDMCShape from the current values and
 * either updates the existing provider or inserts through the parent category provider.
 * RollbackShape restores the values from the provider, or resets them to defaults when none
 * exists. CreateConsiderMaterial wraps the handle in a nested read-only view.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    public class UDMCShapeHandle : UserDefinedMaterialHandle<IUDMCShapeProvider>, IUserDefinedCShape
    {
        /// <summary>
        /// Starts null, and only the Condition setter assigns it.
        /// </summary>
        private String _condition;
        /// <summary>
        /// Numeric fields start at 0 and Grade and Treatment start empty, the same values
        /// Initialize restores when a handle without a provider is rolled back.
        /// </summary>
        private Single _flangeDepth = 0;
        private String _grade = string.Empty;
        private Single _manufactureDepth = 0;
        private Single _manufactureWidth = 0;
        /// <summary>
        /// Starts null, and only the Size setter assigns it.
        /// </summary>
        private String _size;
        private String _treatment = string.Empty;
        private Single _webThickness = 0;
        private Single _massPerLength = 0;
        private Single _maxLength = 0;

        /// <summary>
        /// Static so the type can be read without an instance; the MaterialType override simply
        /// returns it.
        /// </summary>
        public static MaterialType Type
        {
            get { return MaterialType.CShapeUDM; }
        }

        public override MaterialType MaterialType
        {
            get { return Type; }
        }

        /// <summary>
        /// Both flags are false for this shape, so it reports neither design values nor design
        /// usage.
        /// </summary>
        public override bool HasDesignValues
        {
            get { return false; }
        }

        public override bool HasDesignUsage
        {
            get { return false; }
        }

        public String Condition
        {
            get { return _condition; }
            // Returns early on an equal value, so OnPropertyChanged runs only on a real change;
            // String == compares contents, so assigning an equal but separate string raises
            // nothing.
            set
            {
                if (value == _condition)
                    return;

                _condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }

        public Single FlangeDepth
        {
            get { return _flangeDepth; }
            // Single == is an exact comparison, so 2.5f followed by 2.5f raises one notification,
            // while NaN never equals itself and raises one on every assignment.
            set
            {
                if (value == _flangeDepth)
                    return;

                _flangeDepth = value;
                OnPropertyChanged(nameof(FlangeDepth));
            }
        }

        public String Grade
        {
            get { return _grade; }
            set
            {
                if (value == _grade)
                    return;

                _grade = value;
                OnPropertyChanged(nameof(Grade));
            }
        }

        public Single ManufactureDepth
        {
            get { return _manufactureDepth; }
            set
            {
                if (value == _manufactureDepth)
                    return;

                _manufactureDepth = value;
                OnPropertyChanged(nameof(ManufactureDepth));
            }
        }

        public Single ManufactureWidth
        {
            get { return _manufactureWidth; }
            set
            {
                if (value == _manufactureWidth)
                    return;

                _manufactureWidth = value;
                OnPropertyChanged(nameof(ManufactureWidth));
            }
        }

        public String Size
        {
            get { return _size; }
            set
            {
                if (value == _size)
                    return;

                _size = value;
                OnPropertyChanged(nameof(Size));
            }
        }

        public String Treatment
        {
            get { return _treatment; }
            set
            {
                if (value == _treatment)
                    return;

                _treatment = value;
                OnPropertyChanged(nameof(Treatment));
            }
        }

        public Single WebThickness
        {
            get { return _webThickness; }
            set
            {
                if (value == _webThickness)
                    return;

                _webThickness = value;
                OnPropertyChanged(nameof(WebThickness));
            }
        }

        public Single MassPerLength
        {
            get { return _massPerLength; }
            set
            {
                if (value == _massPerLength)
                    return;

                _massPerLength = value;
                OnPropertyChanged(nameof(MassPerLength));
            }
        }

        public Single MaxLength
        {
            get { return _maxLength; }
            set
            {
                if (value == _maxLength)
                    return;

                _maxLength = value;
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        #region ILumber Members

        /// <summary>
        /// Get the depth
        /// </summary>
        Single IHasDepth.Depth
        {
            // Explicit interface members are reachable only through IHasDepth or IHasWidth, and
            // they return the manufactured values.
            get { return _manufactureDepth; }
        }

        Single IHasWidth.Width
        {
            get { return _manufactureWidth; }
        }

        #endregion

        #region INominals Members

        /// <summary>
        /// Get the Nominal depth
        /// </summary>
        Single IHasNominals.NominalDepth
        {
            // Nominal depth and width return the same manufactured fields, so nominal and actual
            // sizes are always equal for this shape.
            get { return _manufactureDepth; }
        }

        /// <summary>
        /// Get the Nominal width
        /// </summary>
        Single IHasNominals.NominalWidth
        {
            get { return _manufactureWidth; }
        }

        #endregion INominals Members

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMCShapeHandle" /> class.
        /// </summary>
        /// <param name="key">The unique key for this material.</param>
        public UDMCShapeHandle(MaterialKey key)
            : base(key, MaterialType.CShapeUDM)
        {
            // Only the base is given the key and type; every field keeps its initializer.
            DefinePropertyInfo();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMCShapeHandle" /> class.
        /// </summary>
        /// <param name="materialProvider"></param>
        internal UDMCShapeHandle(IUDMCShapeProvider materialProvider)
            : base(materialProvider)
        {
            // Copies the stored model's values straight into the fields, so no change notification
            // fires while the handle is being built.
            UDMCShape model = materialProvider.UDMCShape;
            _flangeDepth = model.FlangeDepth;
            _grade = model.Grade;
            _manufactureDepth = model.ManufactureDepth;
            _manufactureWidth = model.ManufactureWidth;
            _treatment = model.Treatment;
            _webThickness = model.WebThickness;
            _massPerLength = model.MassPerLength;
            _maxLength = model.MaxLength;
            DefinePropertyInfo();
        }


        /// <summary>
        /// Initialize a new instance of the <see cref="UDMCShapeHandle" /> class.
        /// </summary>
        /// <param name="material"></param>
        public UDMCShapeHandle(UDMCShapeHandle material) : base(material)
        {
            // Reads the other handle's private fields directly, which skips the setters, so the
            // new handle raises no notifications.
            _flangeDepth = material._flangeDepth;
            _grade = material._grade;
            _manufactureDepth = material._manufactureDepth;
            _manufactureWidth = material._manufactureWidth;
            _treatment = material._treatment;
            _webThickness = material._webThickness;
            _massPerLength = material._massPerLength;
            _maxLength = material.MaxLength;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Same field copy as the copy constructor, but the base receives the new name.
        /// </summary>
        public UDMCShapeHandle(String name, UDMCShapeHandle material)
            : base(name, material)
        {
            _flangeDepth = material._flangeDepth;
            _grade = material._grade;
            _manufactureDepth = material._manufactureDepth;
            _manufactureWidth = material._manufactureWidth;
            _treatment = material._treatment;
            _webThickness = material._webThickness;
            _massPerLength = material._massPerLength;
            _maxLength = material.MaxLength;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="UDMCShapeHandle" /> class.
        /// </summary>
        /// <param name="key">The unique key for this material.</param>
        /// <param name="name">The name of this material.</param>
        /// <param name="description">The detailed description of this material.</param>
        /// <param name="appCatGroup">Relationship of this material to an application category.</param>
        /// <param name="isObsolete">Flag defining whether or not to hide.</param>
        /// <param name="properties">The group of Properties that define this material.</param>
        public UDMCShapeHandle(MaterialKey key, String name, String description, ApplicationGroup appCatGroup, bool isObsolete,
                          IEnumerable<PropertyValueHandle> properties,
                          Single flangeDepth, String grade, Single manufactureDepth, Single manufactureWidth,  String treatment,
                          Single webThickness, Single massPerLength, Single maxLength)
            : base(key, name, description, appCatGroup, isObsolete, properties)
        {
            // Explicit values go straight into the fields; properties are passed to the base, and
            // DefinePropertyInfo then builds this instance's table.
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

        /// <summary>
        /// With a provider, Set reloads the stored model through the setters, so each value that
        /// differs raises a notification. Without one the material was never stored, so Initialize
        /// resets it to defaults.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
                Set(Provider.UDMCShape);
            else
                Initialize();
        }

        /// <summary>
        /// Called with the transaction, the parent category provider and sync info; returns the
        /// provider that now holds this material.
        /// </summary>
        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMCShapeProvider response;

            // Writes only when the handle is altered or has never been stored; otherwise it
            // returns the existing provider and leaves syncInfo untouched.
            if (Altered || Provider == null)
            {
                // The cast requires a C-shape category provider; any other provider type throws
                // InvalidCastException.
                IUDMCShapeCategoryProvider parentProvider = (IUDMCShapeCategoryProvider)parentProviderBase;
                // The model takes OriginalName and the current property values, so any edit made
                // since the last commit is included.
                UDMCShape model = new UDMCShape(Key, OriginalName, Description, ApplicationGroup, IsObsolete, FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Treatment, WebThickness, MassPerLength, MaxLength);
                // An existing provider is updated in place; a new material is inserted under the
                // parent category inside the same transaction.
                response = Provider != null ? Provider.Update(transaction.Provider, model) :
                                              parentProvider.InsertCShape(transaction.Provider, model);

                syncInfo.SetHasChanges();
                // Marks the sync data as changed and registers OnCommitComplete on the
                // transaction, with the provider returned above as its argument.
                transaction.AddCallback<IUDMCShapeProvider>(OnCommitComplete, response);
            }
            else
                response = Provider;

            return response;
        }

        /// <summary>
        /// Returns the provider's stored Material when one exists, rather than a model built from
        /// this handle's current fields. An unstored handle gets a new model built from those
        /// fields.
        /// </summary>
        public UDMCShape GetModel()
        {
            if (Provider != null)
                return (UDMCShape)Provider.Material;
            else
                return new UDMCShape(Key, OriginalName, Description, ApplicationGroup, IsObsolete, FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Treatment, WebThickness, MassPerLength, MaxLength);
        }

        public override UserDefinedMaterialHandle Copy()
        {
            // The copy constructor duplicates the field values and builds a separate property
            // table for the copy.
            return new UDMCShapeHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMCShapeHandle(name, this);
        }

        /// <summary>
        /// Resets the base material first, then each shape value through its setter, so listeners
        /// see every value that changes back to its default.
        /// </summary>
        private void Initialize()
        {
            InitializeMaterial();
            FlangeDepth = 0;
            Grade = string.Empty;
            ManufactureDepth = 0;
            ManufactureWidth = 0;
            Treatment = string.Empty;
            WebThickness = 0;
            MassPerLength = 0;
            MaxLength = 0;
        }

        /// <summary>
        /// Calls SetMaterial for the shared material data first, then assigns each shape value
        /// through its setter, raising a notification for each one that differs.
        /// </summary>
        public void Set(UDMCShape material)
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

        /// <summary>
        /// The cast requires the source to be a UDMCShapeHandle; any other handle type throws
        /// InvalidCastException.
        /// </summary>
        protected override void SetShape(UserDefinedMaterialHandle userMaterial)
        {
            UDMCShapeHandle source = (UDMCShapeHandle)userMaterial;

            FlangeDepth = source._flangeDepth;
            Grade = source._grade;
            ManufactureDepth = source._manufactureDepth;
            ManufactureWidth = source._manufactureWidth;
            Treatment = source._treatment;
            WebThickness = source._webThickness;
            MassPerLength = source.MassPerLength;
            MaxLength = source.MaxLength;
        }

        /// <summary>
        /// Registers eight entries, each binding a property type id to a presentation, a setter
        /// kind and lambdas over this handle's properties. Edits made through the table therefore
        /// go through the equality-checked, notifying setters.
        /// </summary>
        private void DefinePropertyInfo()
        {
            // The actual width and depth entries are bound to ManufactureWidth and
            // ManufactureDepth, the same fields the interface members return.
            PropertyInformation.Add(
      ActualWidthPropertyType.Id,
      new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
          PredefinedPropertyType.ActualWidthSmall,
          () => this.ManufactureWidth,
          v => this.ManufactureWidth = v));
            PropertyInformation.Add(
      ActualDepthPropertyType.Id,
      new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
          PredefinedPropertyType.ActualDepthSmall,
          () => this.ManufactureDepth,
          v => this.ManufactureDepth = v));

            PropertyInformation.Add(
           FlangeDepthPropertyType.Id,
           new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
               PredefinedPropertyType.FlangeDepthSmall,
               () => this.FlangeDepth,
               v => this.FlangeDepth = v));

            PropertyInformation.Add(
        WebThicknessPropertyType.Id,
        new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
            PredefinedPropertyType.WebThickness,
            () => this.WebThickness,
            v => this.WebThickness = v));

            // Grade uses plain string presentation, while Treatment uses its own presentation and
            // setter types.
            PropertyInformation.Add(
           GradePropertyType.Id,
           new PropertyInfo<String, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
               PredefinedPropertyType.Grade,
               () => this.Grade,
               v => this.Grade = v));

            PropertyInformation.Add(
                TreatmentPropertyType.Id,
                new PropertyInfo<String, PropertyPresentation.TreatmentPresentation, PropertySetter.TreatmentSetter>(
                    PredefinedPropertyType.Treatment,
                    () => this.Treatment,
                    v => this.Treatment = v));

            PropertyInformation.Add(
         MassPerLengthPropertyType.Id,
         new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
             PredefinedPropertyType.MassPerLength,
             () => this.MassPerLength,
             v => this.MassPerLength = v));


            PropertyInformation.Add(
           MaxLengthPropertyType.Id,
           new PropertyInfo<Single, PropertyPresentation.FloatPresentation, PropertySetter.FloatSetter>(
               PredefinedPropertyType.MaxLength,
               () => this.MaxLength,
               v => this.MaxLength = v));
        }

        /// <summary>
        /// The dataHandle argument is not used; the view keeps only the list id and this handle.
        /// </summary>
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialItem(considerListId, this);
        }

        #region Proprietery Fastener Consider member
        /// <summary>
        /// Each override reads the handle's current property, so the view reflects later edits
        /// without being rebuilt.
        /// </summary>
        private class ConsiderMaterialItem : ConsiderMaterialHandle<UDMCShapeHandle>
        {
            /// <summary>
            /// The nullable overrides always return a value here, because the underlying Single
            /// properties cannot be null.
            /// </summary>
            public override float? ActualWidth
            {
                get
                {
                    return Material.ManufactureWidth;
                }
            }

            public override float? ActualDepth
            {
                get
                {
                    return Material.ManufactureDepth;
                }
            }
            public override String Grade
            {
                get { return Material.Grade; }
            }

            public override String Condition
            {
                // Forwards the Condition property, which stays null until that setter is called.
                get { return Material.Condition; }
            }

            public override String Treatment
            {
                get { return Material.Treatment; }
            }

            public override float? MaxLength
            {
                get { return Material.MaxLength; }
            }

            /// <summary>
            /// Passes the list id and handle to the base; the class adds no state of its own.
            /// </summary>
            public ConsiderMaterialItem(Guid considerListId, UDMCShapeHandle materialHandle) : base(considerListId, materialHandle)
            {
            }
        }
        #endregion
    }
}
