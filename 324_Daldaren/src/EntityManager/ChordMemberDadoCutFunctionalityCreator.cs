/*
 * Builds the clickable add-a-dado-cut area for a single chord member. The member's polygon is
 * offset into structure coordinates and drawn as a closed, tinted polyline. That same polyline is
 * registered with a DadoCutInputHandler, so a click on it can be routed to adding a cut on this
 * member. The provider is a field created with the instance, and each
 * CreateDadoCutFunctionalityProvider call appends another outline and handler to that same object.
 */
using System;
using System.Drawing;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Responsible for creating a dado cut DrawingPrimitives provider containing primitives corresponding to the dado cut operation of creating.
    /// </summary>
    internal sealed class ChordMemberDadoCutFunctionalityCreator : DadoCutFunctionalityCreator
    {
        /// <summary>
        /// Returned by every call to CreateDadoCutFunctionalityProvider and never reset, so
        /// repeated calls keep adding to it.
        /// </summary>
        private DadoCutFunctionalityProvider _builderProduct = new DadoCutFunctionalityProvider();

        private ITrussProfile _truss;
        private IModeledTrussFrame _modeledTruss;
        private TrussDesignWoodMember _member;
        private AddDadoCutCommand _addDadoCutCommand;
        private Shared.DisplayProperties.DisplayDadoCutProperties _displayProperties;

        public ChordMemberDadoCutFunctionalityCreator(
            ITrussProfile truss,
            TrussDesignWoodMember member,
            AddDadoCutCommand addDadoCutCommand,
            Shared.DisplayProperties.DisplayDadoCutProperties displayProperties)
        {
            _truss = truss ?? throw new ArgumentNullException("truss");
            _member = member ?? throw new ArgumentNullException("member");
            _addDadoCutCommand = addDadoCutCommand ?? throw new ArgumentNullException("addDadoCutCommand");
            _displayProperties = displayProperties ?? throw new ArgumentNullException("displayProperties");
            _modeledTruss = truss.ModeledTrussFrame();
        }

        public override DadoCutFunctionalityProvider CreateDadoCutFunctionalityProvider()
        {
            CreateDadoCutInputItem();

            return _builderProduct;
        }

        private void CreateDadoCutInputItem()
        {
            // ToStructurePoints is given the sum of MessyOffset and CapOriginOffset as its offset;
            // the lambda only packs each x, y pair into a PointF.
            System.Drawing.PointF[] points = ElevationTransformUtility.ToStructurePoints(
                _member.Member.Polygon,
                (x, y) => new System.Drawing.PointF(x, y),
                _truss.MessyOffset + _truss.CapOriginOffset);

            PolyLine line = new PolyLine(PrimitivesMask, points, true);
            line.FillMask = PrimitivesMask;
            // The first colour is the chord colour at alpha 50 out of 255, and the second is the
            // same colour fully opaque.
            line.ColorLineStyle = new Shared.DrawingPrimitives.ColorLineStyleInfo(
                Color.FromArgb(50, DadoEditMode_ChordColor),
                DadoEditMode_ChordColor,
                1f,
                1f,
                null);

            _builderProduct.DrawingPrimitives.Add(line);

            // The polyline is both drawn and used as the key for this handler, so a click reported
            // on this primitive leads back to this member and the shared add command and display
            // properties.
            DadoCutInputHandler handler = new DadoCutInputHandler(_member, _addDadoCutCommand, _truss, _displayProperties);
            _builderProduct.AddInputHandler(line, handler);
        }
    }
}
