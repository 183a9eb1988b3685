/*
 * Wraps a hanger assembly as a composite handle holding a manufacturer id plus three collections:
 * linked hanger assemblies, connector pieces and composite member ids. The constructor copies each
 * collection from the provider's typed HangerAssembly into a new array. Each collection setter
 * replaces its array with a fresh copy and raises a change notification named after the property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// HangerAssemblies define a number of <see cref="Hanger"/> materials that create a custom hangers.
    /// </summary>
    public sealed class HangerAssemblyHandle : TypedMaterialHandle<HangerAssembly>, IHangerAssembly, IProprietaryMaterial, ILormeNixCompositeHandle
    {
        #region Properties

        #region Variables

        private Guid _manufacturerId;
        /// <summary>
        /// These arrays are always created by ToArray in this class, so they never share storage
        /// with the model's sequences; the getters hand them out typed as IEnumerable.
        /// </summary>
        private Guid[] _linkedHangerAssemblies;
        private ConnectorPiece[] _connectorPieces;
        private Guid[] _idCompositeMembers;

        #endregion

        public override MaterialType MaterialType
        {
            get { return MaterialType.HangerAssembly; }
        }

        public Guid ManufacturerId
        {
            get { return _manufacturerId; }
            set
            {
                if (value == _manufacturerId) return;
                _manufacturerId = value;
                OnPropertyChanged("ManufacturerId");
            }
        }

        public IEnumerable<Guid> LinkedHangerAssemblies
        {
            get { return _linkedHangerAssemblies; }
            set
            {
                // Only references are compared. Assigning back what the getter returned is
                // skipped, while any other sequence, even one with identical ids, is copied and
                // raises a notification. A null value reaches ToArray and throws
                // ArgumentNullException before the field or any notification changes.
                if (value == _linkedHangerAssemblies) return;
                _linkedHangerAssemblies = value.ToArray();
                OnPropertyChanged("LinkedHangerAssemblies");
            }
        }

        public IEnumerable<ConnectorPiece> ConnectorPieces
        {
            get { return _connectorPieces; }
            set
            {
                if (value == _connectorPieces) return;
                _connectorPieces = value.ToArray();
                OnPropertyChanged("ConnectorPieces");
            }
        }

        public IEnumerable<Guid> CompositeMemberIDs
        {
            get { return _idCompositeMembers; }
            set
            {
                if (value == _idCompositeMembers) return;
                _idCompositeMembers = value.ToArray();
                OnPropertyChanged("CompositeMemberIDs");
            }
        }

        #endregion

        #region Constructor

        internal HangerAssemblyHandle(ITypedMaterialProvider<HangerAssembly> materialProvider) : base(materialProvider)
        {
            HangerAssembly hangerAssembly = materialProvider.TypedMaterial;
            _manufacturerId = hangerAssembly.ManufacturerId;
            _linkedHangerAssemblies = hangerAssembly.LinkedHangerAssemblies.ToArray();
            _connectorPieces = hangerAssembly.ConnectorPieces.ToArray();
            // The model property is CompositeMemberIds, but the handle exposes it as
            // CompositeMemberIDs, and that spelling is the name raised in notifications.
            _idCompositeMembers = hangerAssembly.CompositeMemberIds.ToArray();
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<HangerAssemblyHandle>(considerListId, this);
        }

        #endregion
    }
}
