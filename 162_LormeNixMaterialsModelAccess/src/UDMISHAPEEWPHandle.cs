/*
 * Holds an editable copy of a user-defined I-shape EWP material: the base I-shape values plus a
 * series string and a collection of design data. A handle is filled from a stored provider, a key,
 * another handle (copy or renamed clone), or explicit values, and registers its series and
 * design-usage properties for generic property access. RollbackShape reloads values from the
 * provider, or resets them when there is none, and then rolls back the design data. CommitShape
 * writes a new UDMIShapeEWP model through Update or InsertIShape when needed, then commits the
 * design data against the resulting provider.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMIShapeEWPHandle : UDMIShapeHandle,
        IIShapeEWP,
        IDesignMaterialHandle
    {
        #region Private Data
        /// <summary>
        /// Can stay null after the key constructor when no design data is passed; the getter
        /// creates it on first access, and RollbackShape and CommitShape use null-conditional calls
        /// for this reason.
        /// </summary>
        private DesignDataCollection _designDataCollection;
        /// <summary>
        /// Starts as an empty string rather than null, so Series reads as empty until a value is
        /// loaded or assigned.
        /// </summary>
        private string _series = String.Empty;
        #endregion Private Data

        #region Static
        public static MaterialType Type => MaterialType.IShapeEWPUDM;
        #endregion Static

        #region IMaterialHandle Implementation
        public override MaterialType MaterialType => Type;
        public override bool HasDesignValues => true;
        public override bool HasDesignUsage => false;
        #endregion IMaterialHandle Implementation

        #region IHasDesignUsage Implementation
        public override string DesignUsageString => DesignUsageBase.SingleMember.DisplayName;

        public DesignUsageTypes DesignUsage => DesignUsageTypes.SingleMember;
        #endregion IHasDesignUsage Implemenation

        #region IIShapeEWPHandle Implementation
        public string Series
        {
            get { return _series; }
            // Assigning the current value returns early, so no Series change notification is
            // raised for it.
            set { if (value == _series) { return; } _series = value; OnPropertyChanged("Series"); }
        }
        #endregion IIShapeEWPHandle Implementation

        #region IDesignMaterial Implementation
        public DesignDataCollection DesignDataCollection
        {
            get
            {
                if (_designDataCollection == null)
                {
                    // The collection created here is bound to Provider, not to Id as the copy
                    // constructors do.
                    _designDataCollection = new DesignDataCollection(Provider);
                }

                return _designDataCollection;
            }
        }

        /// <summary>
        /// Design depth and width are the manufacture dimensions, so both read the same values.
        /// </summary>
        float IHasDesignDimensions.DesignDepth => ManufactureDepth;
        float IHasDesignDimensions.DesignWidth => ManufactureWidth;

        #endregion IDesignMaterial Implementation

        #region Constructors
        internal UDMIShapeEWPHandle(IUDMIShapeProvider materialProvider)
          : base(materialProvider)
        {
            // The cast requires the provider's UDMIShape to be a UDMIShapeEWP; any other subtype
            // throws InvalidCastException.
            UDMIShapeEWP material = (UDMIShapeEWP)materialProvider.UDMIShape;
            _series = material.Series;
            DefinePropertyInfo();
        }

        public UDMIShapeEWPHandle(MaterialKey key, IEnumerable<DesignDataHandle> designData = null)
            : base(key, MaterialType.IShapeEWPUDM)
        {
            // Null designData leaves the field null, so the lazy getter builds a provider-bound
            // collection later.
            _designDataCollection = designData == null ? null : new DesignDataCollection(Id, designData);
            DefinePropertyInfo();
        }

        public UDMIShapeEWPHandle(UDMIShapeEWPHandle material)
            : base(material)
        {
            _series = material._series;
            // Reading the source's DesignDataCollection property creates its collection if needed,
            // so the copy always has a collection under this handle's Id.
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);
            DefinePropertyInfo();
        }

        /// <summary>
        /// Clone material.
        /// </summary>
        public UDMIShapeEWPHandle(string name, UDMIShapeEWPHandle material)
            : base(name, material)
        {
            _series = material._series;
            _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);
            DefinePropertyInfo();
        }

        public UDMIShapeEWPHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup,
            bool isObsolete, IEnumerable<PropertyValueHandle> properties, float flangeDepth, string grade,
            float manufactureDepth, float manufactureWidth, string treatment, float webThickness, float weight, string series, float maxLength)
            : base(key, name, description, appCatGroup, isObsolete, properties, flangeDepth, grade,
            manufactureDepth, manufactureWidth, treatment, webThickness, weight, maxLength)
        {
            _series = series;
            DefinePropertyInfo();
        }

        /// <summary>
        /// Used by RollbackShape when there is no provider; resets values through setters so that
        /// change notifications fire.
        /// </summary>
        private void Initialize()
        {
            InitializeIShape();
            Series = String.Empty;
        }

        public void Set(UDMIShapeEWP material)
        {
            SetIShape(material);
            Series = material.Series;
        }
        #endregion Constructor

        #region UDMIShapeHandle Implementation

        /// <summary>
        /// The cast throws if data is not a UDMIShapeEWPHandle. An existing collection is replaced
        /// in place, so the same instance stays in use; a new one is made only when none exists.
        /// </summary>
        protected override void SetIShape(UDMIShapeHandle data)
        {
            UDMIShapeEWPHandle material = (UDMIShapeEWPHandle)data;
            Series = material._series;
            if (_designDataCollection == null)
            {
                _designDataCollection = new DesignDataCollection(Id, material.DesignDataCollection);
            }
            else
            {
                _designDataCollection.Replace(material.DesignDataCollection);
            }
        }

        /// <summary>
        /// Series is registered with a getter and setter, while the design usage string is
        /// registered read-only.
        /// </summary>
        private void DefinePropertyInfo()
        {
            PropertyInformation.Add(SeriesPropertyType.Id, new PropertyInfo<String, PropertyPresentation.StringPresentation, PropertySetter.StringSetter>(
                    PredefinedPropertyType.Series,
                    () => Series,
                    v => Series = v));
            PropertyInformation.Add(DesignUsageStringPropertyType.Id, new PropertyInfo<String, PropertyPresentation.StringPresentation>(
                 PredefinedPropertyType.DesignUsageString,
                 () => DesignUsageString));
        }

        /// <summary>
        /// Shape values are restored first, then the design data collection rolls back its own
        /// state.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
            {
                Set((UDMIShapeEWP)Provider.UDMIShape);
            }
            else
            {
                Initialize();
            }

            _designDataCollection?.Rollback();
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction,
            IUserDefinedMaterialCategoryProvider parentProviderBase, LormeNix.Materials.Common.Sync.DataSyncInfo syncInfo)
        {
            IUDMIShapeProvider materialProvider;
            // A write is skipped only when nothing changed and a provider exists; in that case the
            // current Provider is reused.
            if (Altered || (Provider == null))
            {
                IUDMIShapeCategoryProvider parentProvider = (IUDMIShapeCategoryProvider)parentProviderBase;
                UDMIShapeEWP material = new UDMIShapeEWP(Key, OriginalName, Description, ApplicationGroup, IsObsolete,
                FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Series, Treatment, WebThickness, MassPerLength, MaxLength);
                // An existing provider is updated in place; otherwise the parent category inserts
                // a new one.
                materialProvider = Provider != null
                    ? Provider.Update(transaction.Provider, material)
                    : parentProvider.InsertIShape(transaction.Provider, material);
                syncInfo.SetHasChanges();

                transaction.AddCallback<IUDMIShapeProvider>(OnCommitComplete, materialProvider);
            }
            else
            {
                materialProvider = Provider;
            }

            // Design data is committed even when the shape itself was not rewritten, against the
            // new or the existing provider.
            _designDataCollection?.Commit(transaction, materialProvider, syncInfo);
            return materialProvider;
        }

        public UDMIShapeEWP GetModel()
        {
            // With a provider, the stored model is returned and unsaved edits on this handle are
            // not included.
            if (Provider != null)
            {
                return (UDMIShapeEWP)Provider.Material;
            }

            return new UDMIShapeEWP(Key, OriginalName, Description, ApplicationGroup, IsObsolete,
                FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Series, Treatment, WebThickness, MassPerLength, MaxLength);
        }

        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMIShapeEWPHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMIShapeEWPHandle(name, this);
        }
        #endregion UDMIShapeHandle Implementation

    }
}
