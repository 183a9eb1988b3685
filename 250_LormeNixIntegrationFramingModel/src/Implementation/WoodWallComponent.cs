/*
 * Implements a wood wall component as a model entity item with a settable type, edge hold-backs,
 * overall size, opening flag and template names. Its holes live in one list shown two ways: a
 * writable IList through the public Holes property, and a read-only sequence through the explicit
 * interface member. Both return the same list, so holes added through the class are the ones
 * interface readers see.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.FramingModel.Implementation
{
    #region WoodWallComponent class

    [Serializable]
    public class WoodWallComponent : ModelEntityItem, IWoodWallComponent
    {
        private WoodWallComponentType _componentType;

        /// <summary>
        /// These auto-properties stay at zero until set.
        /// </summary>
        public float BottomEdgeHoldBack { get; set; }
        public float LeftEdgeHoldBack { get; set; }
        public float RightEdgeHoldBack { get; set; }
        public float TopEdgeHoldBack { get; set; }

        public WoodWallComponentType ComponentType
        {
            get { return _componentType; }
            set { _componentType = value; }
        }
        private float _overallWidth;
        public float OverallWidth
        {
            get { return _overallWidth; }
            set { _overallWidth = value; }
        }
        private float _overallHeight;
        public float OverallHeight
        {
            get { return _overallHeight; }
            set { _overallHeight = value; }
        }

        private bool _savedAsOpening;
        public bool SavedAsOpening
        {
            get { return _savedAsOpening; }
            set { _savedAsOpening = value; }
        }

        private string _templateLibraryName;
        public string TemplateLibraryName
        {
            get { return _templateLibraryName; }
            set { _templateLibraryName = value; }
        }
        private string _templateLibraryItemName;

        public string TemplateLibraryItemName
        {
            get { return _templateLibraryItemName; }
            set { _templateLibraryItemName = value; }
        }

        /// <summary>
        /// An explicit implementation, so code holding the interface gets a sequence, while code
        /// holding the class gets the list through the public Holes.
        /// </summary>
        IEnumerable<IHole> IWoodWallComponent.Holes { get { return _holes; } }

        /// <summary>
        /// Set by the initializer and given no setter, so a new component's hole list is not null
        /// and cannot be swapped, only added to.
        /// </summary>
        private List<IHole> _holes = new List<IHole>();
        public IList<IHole> Holes
        {
            get { return _holes; }
        }

        /// <summary>
        /// Leaves every property at its default. The hole list comes from its field initializer.
        /// </summary>
        public WoodWallComponent() { }
    }

    #endregion
}
