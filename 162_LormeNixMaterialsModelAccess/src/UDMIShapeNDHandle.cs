/*
 * Concrete I-shape handle with no design usage: it reports the I-shape user-defined material type,
 * has no design values, and shows the None design usage. On top of the base class it adds a
 * read-only design-usage entry to the property table, plus the persistence steps. RollbackShape
 * reloads from the provider or resets to defaults, and CommitShape writes a UDMIShapeND model
 * through the existing provider or inserts it under the parent category. GetModel returns either
 * the stored model or a freshly built one.
 */
using LormeNix.Materials.ModelProvider;
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class UDMIShapeNDHandle : UDMIShapeHandle
    {
        public static MaterialType Type
        {
            get { return MaterialType.IShapeUDM; }
        }
        public override MaterialType MaterialType
        {
            get { return Type; }
        }

        public override bool HasDesignValues
        {
            get { return false; }
        }

        public override bool HasDesignUsage
        {
            get { return false; }
        }

        public override string DesignUsageString { get { return DesignUsageBase.None.DisplayName; } }
        public DesignUsageTypes DesignUsage
        {
            get { return DesignUsageTypes.None; }
        }
        #region Constructors

        internal UDMIShapeNDHandle(IUDMIShapeProvider materialProvider)
            : base(materialProvider)
        {
            // This cast throws InvalidCastException if the provider's model is not a UDMIShapeND.
            UDMIShapeND material = (UDMIShapeND)materialProvider.UDMIShape;

            // Runs after the base constructor's own registration and adds the design-usage entry
            // to the same table.
            DefinePropertyInfo();
        }

        public UDMIShapeNDHandle(MaterialKey key)
            : base(key, Type)
        {
            DefinePropertyInfo();
        }

        public UDMIShapeNDHandle(UDMIShapeNDHandle material)
            : base(material)
        {
            DefinePropertyInfo();
        }

        public UDMIShapeNDHandle(string name, UDMIShapeNDHandle material)
            : base(name, material)
        {
            DefinePropertyInfo();
        }

        public UDMIShapeNDHandle(MaterialKey key, string name, string description, ApplicationGroup appCatGroup,
            bool isObsolete, IEnumerable<PropertyValueHandle> properties, float flangeDepth, string grade,
            float manufactureDepth, float manufactureWidth, string treatment,
            float webThickness, float weight, float maxLength)
            : base(key, name, description, appCatGroup, isObsolete, properties, flangeDepth, grade, manufactureDepth, manufactureWidth, treatment,
            webThickness, weight, maxLength)
        {
            DefinePropertyInfo();
        }

        private void Initialize()
        {
            InitializeIShape();
        }

        #endregion

        #region Public Methods

        public void Set(UDMIShapeND material)
        {
            SetIShape(material);
        }

        protected override void SetIShape(UDMIShapeHandle userMaterial)
        {
            UDMIShapeNDHandle udmiShapeMaterial = (UDMIShapeNDHandle)userMaterial;
      }

        #endregion
        /// <summary>
        /// A getter-only entry: the design usage shown is fixed to None and cannot be edited.
        /// </summary>
        private void DefinePropertyInfo()
        {
        
            PropertyInformation.Add(DesignUsageStringPropertyType.Id, new PropertyInfo<string, PropertyPresentation.StringPresentation>(
                PredefinedPropertyType.DesignUsageString, () => DesignUsageBase.None.DisplayName));
        
        }
        /// <summary>
        /// An unsaved handle (no Provider) goes back to the empty-material defaults; a saved one
        /// reloads its stored model.
        /// </summary>
        protected override void RollbackShape()
        {
            if (Provider != null)
                Set((UDMIShapeND)Provider.UDMIShape);
            else
                Initialize();
        }

        protected override IUserDefinedMaterialProvider CommitShape(Transaction transaction, IUserDefinedMaterialCategoryProvider parentProviderBase, DataSyncInfo syncInfo)
        {
            IUDMIShapeProvider materialProvider;
            // Writes only when the handle was edited or has never been saved. For example, a
            // freshly created handle has no Provider and is inserted, while a loaded, unedited
            // handle returns its existing provider with no write, no sync flag and no callback.
            if (Altered || Provider == null)
            {
                IUDMIShapeCategoryProvider parentProvider = (IUDMIShapeCategoryProvider)parentProviderBase;
                UDMIShapeND udmiShape = new UDMIShapeND(Key, OriginalName, Description,
                    ApplicationGroup, IsObsolete, FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Treatment,
                    WebThickness, MassPerLength, MaxLength);

                // Update replaces the stored model; InsertIShape creates the model under the
                // category and yields the new provider.
                materialProvider = Provider != null
                    ? Provider.Update(transaction.Provider, udmiShape)
                    : parentProvider.InsertIShape(transaction.Provider, udmiShape);

                syncInfo.SetHasChanges();
                // Registers OnCommitComplete on the transaction, together with the resulting
                // provider.
                transaction.AddCallback<IUDMIShapeProvider>(OnCommitComplete, materialProvider);
            }
            else
            {
                materialProvider = Provider;
            }
            return materialProvider;
        }

        public UDMIShapeND GetModel()
        {
            // For an unsaved handle, the model is built from the current values and is not
            // persisted.
            return Provider != null ? (UDMIShapeND)Provider.Material
                : new UDMIShapeND(Key, OriginalName, Description,
                    ApplicationGroup, IsObsolete, FlangeDepth, Grade, ManufactureDepth, ManufactureWidth, Treatment,
                    WebThickness, MassPerLength, MaxLength);
        }

        /// <summary>
        /// Both overloads go through the copy constructors, which also rebuild the property table
        /// for the new handle.
        /// </summary>
        public override UserDefinedMaterialHandle Copy()
        {
            return new UDMIShapeNDHandle(this);
        }

        public override UserDefinedMaterialHandle Copy(string name)
        {
            return new UDMIShapeNDHandle(name, this);
        }
    }

}
