/*
 * Holds the inputs of one reframing step, exposed through IReframingAction. It keeps the entities
 * to reframe and the product to give them, separately for framing and decking, plus the reframe
 * selection. It does no work of its own: callers fill it through the setters, and readers take the
 * values back unchanged.
 */
using Lormenix.Design;
using Lormenix.Design.PerformanceModel;
using Lormenix.Design.Connectivity;
using Lormenix.Design.Testing;
using Lormenix.Geometry.TwoD;
using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.ModelApp.Interfaces;
using System.Xml.Serialization;
using System.IO.Compression;
using Daldaren.ServiceInterfaces;
using Daldaren.Foundation;
using Daldaren.BuildingCode;
using Daldaren.Shared;
using Daldaren.Geometry;

namespace FloorSystems.FEMFloorSystems
{
    internal class ReframingAction : Daldaren.ServiceInterfaces.IReframingAction
    {
        private List<Daldaren.ServiceInterfaces.IEntity> _reframingEntities;

        private List<Daldaren.ServiceInterfaces.IEntity> _deckingReframingEntities;

        private Lormenix.Design.IProduct _newMaterial;

        private Lormenix.Design.IProduct _newDeckingMaterial;

        private Daldaren.ServiceInterfaces.ReframeSelection _reframeSelection;

        /// <summary>
        /// Leaves every field null, so each must be set before a reader relies on it.
        /// </summary>
        public ReframingAction()
        {
        }

        /// <summary>
        /// The getter hands back the stored list itself, so changes a caller makes to it show
        /// through here.
        /// </summary>
        public List<Daldaren.ServiceInterfaces.IEntity> ReframingItems
        {
            get { return _reframingEntities; }
            set { _reframingEntities = value; }
        }

        /// <summary>
        /// This works the same way as ReframingItems, but for decking entities, which pair with
        /// NewDeckingMaterial rather than NewMaterial.
        /// </summary>
        public List<Daldaren.ServiceInterfaces.IEntity> DeckingReframingItems
        {
            get { return _deckingReframingEntities; }
            set { _deckingReframingEntities = value; }
        }

        public Lormenix.Design.IProduct NewMaterial
        {
            get { return _newMaterial; }
            set { _newMaterial = value; }
        }

        public Lormenix.Design.IProduct NewDeckingMaterial
        {
            get { return _newDeckingMaterial; }
            set { _newDeckingMaterial = value; }
        }

        public Daldaren.ServiceInterfaces.ReframeSelection ReframeSelection
        {
            get { return _reframeSelection; }
            set { _reframeSelection = value; }
        }
    }
}
