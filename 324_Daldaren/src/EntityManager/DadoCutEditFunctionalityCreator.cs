/*
 * Builds the drawing primitives and handlers used to edit or delete an existing dado cut. The
 * constructor validates its arguments, caches the modeled frame, creates the delete handler, reads
 * the member's upper and lower edge lines, and fixes the delete icon's size and offset in internal
 * units. CreateDadoCutFunctionalityProvider draws the cut's display polygon as a polyline mapped
 * to a new edit handler. It then places a square delete icon beside the cut, mapped to the delete
 * handler, and returns the provider that collects both.
 */
using System;
using System.Drawing;

using Daldaren.Entity;
using LormeNix.ModeledTruss;
using LormeNix.EngineeringInterfaces;
using LormeNix.TrussDesignEngine.Commands;

using Daldaren.Geometry;
using Daldaren.Shared;
using Shared_UnitsFactory = Daldaren.Shared.UnitsFactory;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Pieces;


namespace Daldaren.EntityManager
{
    /// <summary>
    /// Class responsible for constructing DadoCutEditFunctionalityProvider.
    /// </summary>
    internal sealed class DadoCutEditFunctionalityCreator : DadoCutFunctionalityCreator
    {
        #region private member variables
        private ITrussProfile _truss;
        private IModeledTrussFrame _modeledTruss;
        private DadoCutEditHandler _dadoCutEditHandler;
        private DadoCutDeleteHandler _dadoCutDeleteHandler;

        private TrussDesignDadoCut _dadoCutEntity;
        private DeleteDadoCutCommand _deleteDadoCutCommand;
        private EditDadoCutCommand _editDadoCutCommand;
        
        /// <summary>
        /// Single provider that collects all primitives and handler maps; each call to
        /// CreateDadoCutFunctionalityProvider adds into this same instance.
        /// </summary>
        private DadoCutFunctionalityProvider _builderProduct = new DadoCutFunctionalityProvider();

        // Allow the size of the deletion X item to be resized
        private LineSeg memberUpperLineSeg;
        /// <summary>
        /// Both edge lines are filled by GetMemberLines in the constructor and later orient the
        /// delete icon away from the member.
        /// </summary>
        private LineSeg memberLowerLineSeg;
        /// <summary>
        /// Side length of the square delete icon, in internal distance units.
        /// </summary>
        private float deleteItemSize;
        /// <summary>
        /// Distance from the midpoint of the cut's polygon edge to the icon's center, in internal
        /// distance units.
        /// </summary>
        private float deleteItemOffsetDistance;

        #endregion

        public DadoCutEditFunctionalityCreator(
            ITrussProfile truss,
            TrussDesignDadoCut dadoCutEntity,
            DeleteDadoCutCommand deleteDadoCutCommand,
            EditDadoCutCommand editDadoCutCommand)
        {
            _truss = truss ?? throw new ArgumentNullException("truss");
            _dadoCutEntity = dadoCutEntity ?? throw new ArgumentNullException("dadoCutEntity");
            _deleteDadoCutCommand = deleteDadoCutCommand ?? throw new ArgumentNullException("deleteDadoCutCommand");
            _editDadoCutCommand = editDadoCutCommand ?? throw new ArgumentNullException("editDadoCutCommand");

            _modeledTruss = truss.ModeledTrussFrame();
            _dadoCutEditHandler = new DadoCutEditHandler(dadoCutEntity, truss, _editDadoCutCommand);
            // One delete handler is shared by the provider's delete icon.
            _dadoCutDeleteHandler = new DadoCutDeleteHandler(dadoCutEntity, _deleteDadoCutCommand, truss);

            // In this instance Adding the origin of the message is to override the fact 
            // that the dado location is referencing the member outside of the modeled truss
            TrussDesignMember.GetMemberLines(
                dadoCutEntity.Member.Member, 
                truss.MessyOffset + truss.CapOriginOffset,
                out memberLowerLineSeg, 
                out memberUpperLineSeg);

            // Both values are 3 inches converted to internal distance units.
            deleteItemSize = Shared_UnitsFactory.DefaultInstance.DistanceToInternal(3f, Shared.Units.LengthUnits.Inches);
            deleteItemOffsetDistance = Shared_UnitsFactory.DefaultInstance.DistanceToInternal(3f, Shared.Units.LengthUnits.Inches);

        }

        #region properties

        #endregion

        #region public override methods
        public override DadoCutFunctionalityProvider CreateDadoCutFunctionalityProvider()
        {
            CreateDadoCutEditItem();
            return _builderProduct;
        }
        #endregion

        #region private methods
        private void CreateDadoCutEditItem()
        {
            // The polyline follows the entity's DisplayPolygon, and its fill mask is set to the
            // same mask as its lines.
            PolyLine editItem = new PolyLine(
                PrimitivesMask,
                _dadoCutEntity.DisplayPolygon);
            editItem.FillMask = PrimitivesMask;

            // Line and fill both use DadoEditItemColor.
            editItem.ColorLineStyle = new ColorLineStyleInfo(DadoEditItemColor, DadoEditItemColor, 1.0F, 1.0F, null);

            _builderProduct.DrawingPrimitives.Add(editItem);

            // A new edit handler is built for each call and keyed by this polyline, so
            // GetEditHandler resolves it only from this primitive.
            DadoCutEditHandler editHander = new DadoCutEditHandler(
                _dadoCutEntity,
                _truss,
                _editDadoCutCommand);
            _builderProduct.AddEditHandler(editItem, editHander);

            // The delete icon is added to the buffer after the edit polyline.
            CreateDeleteItem();
        }

        /// <summary>
        /// Needs DisplayPolygon to have at least three vertices; the target point is the midpoint
        /// of vertices 1 and 2, e.g. (4,0) and (4,2) give (4,1).
        /// </summary>
        private void CreateDeleteItem()
        {
            // Find the target point for the delete icon to lie on
            FPoint targetPoint = new FPoint(
                (_dadoCutEntity.DisplayPolygon[1].X + _dadoCutEntity.DisplayPolygon[2].X) / 2.0f,
                (_dadoCutEntity.DisplayPolygon[1].Y + _dadoCutEntity.DisplayPolygon[2].Y) / 2.0f);

            // The direction of delete icon may be affected by modifications in the 
            // upper and lower profiles, or if dado cut center is moved around on floor/member
            FPoint rotation = DimensionSeparatorLineDrawingHelper.GetVectorFromOppositeEdgeThroughLocation(
                _truss,
                memberLowerLineSeg,
                memberUpperLineSeg,
                targetPoint) * -1;
            rotation = rotation.Rotation((float)Math.PI);

            // The icon center moves from the target point along the direction vector by the offset
            // distance; with direction (0,1) and offset d, target (4,1) becomes (4,1+d).
            FPoint deleteItemLocation = new FPoint(
                targetPoint.X + (rotation.X * deleteItemOffsetDistance),
                targetPoint.Y + (rotation.Y * deleteItemOffsetDistance));

            // Unit axis vectors: Height1 with Width1 gives the up-left corner, Height2 with Width2
            // the down-right corner.
            FPoint Height1 = new FPoint(0.0F, 1.0F);
            FPoint Height2 = new FPoint(0.0F, -1.0F);
            FPoint Width1 = new FPoint(-1.0F, 0.0F);
            FPoint Width2 = new FPoint(1.0F, 0.0F);

            // For the XCorner image, create bounds points relating to it
            FPoint boundsPoint1 = CreateBoxPoint(
                deleteItemLocation,
                Height1,
                Width1,
                deleteItemSize);
            // The two corners span an axis-aligned square centered on the icon location; with size
            // 3 and center (10,10) they are (8.5,11.5) and (11.5,8.5).
            FPoint boundsPoint2 = CreateBoxPoint(
                deleteItemLocation,
                Height2,
                Width2,
                deleteItemSize);

            // Create the delete XCorner image
            Image image = ImageArchiveCustom.GetCommonImage("general.delete.ico");

            // A new Bitmap is built from the archived image for this primitive.
            FileImage deleteItem = new FileImage(
                PrimitivesMask,
                boundsPoint1,
                boundsPoint2,
                new Bitmap(image),
                false);

            _builderProduct.DrawingPrimitives.Add(deleteItem);
            // Keyed by this FileImage, so GetDeleteHandler finds the delete handler only when this
            // image is picked.
            _builderProduct.AddDeleteHandler(deleteItem, _dadoCutDeleteHandler);
        }

        /// <summary>
        /// Steps half the size along the height vector, then half the size along the width vector,
        /// from the icon center; the parameter hides the field of the same name.
        /// </summary>
        private FPoint CreateBoxPoint(FPoint deleteItemLocation, FPoint heightVector, FPoint widthVector, float deleteItemSize)
        {
            FPoint heightPoint = new FPoint(
                deleteItemLocation.X + heightVector.X * (deleteItemSize / 2),
                deleteItemLocation.Y + heightVector.Y * (deleteItemSize / 2));

            FPoint cornerPoint = new FPoint(
                heightPoint.X + widthVector.X * (deleteItemSize / 2),
                heightPoint.Y + widthVector.Y * (deleteItemSize / 2));

            return cornerPoint;
        }
        #endregion
    }
}
