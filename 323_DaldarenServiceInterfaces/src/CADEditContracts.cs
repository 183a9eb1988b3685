namespace Daldaren.ServiceInterfaces
{
    using System.Collections.Generic;
    using Daldaren.Geometry;
    using Daldaren.Shared;
    using Daldaren.Shared.DisplayProperties;

    /// <summary>
    /// An entity the offset command moves parallel to itself (part 193's CAD linears).
    /// </summary>
    public interface IOffset
    {
        void Offset(HitTestDetail closestSelectedDetail, FPoint offsetPoint, DisplayOffsetProperties displayOffsetProperties);

        bool IsValidOffsetSelection(HitTestDetail closestSelectedDetail, FPoint actualUserSelectedPoint, FPoint updatedUserSelectedOffsetPoint);

        void UpdateClosestSelectedDetailBasedOnPoint(HitTestDetail detail, FPoint point);

        LineSeg GetCenterToOutsideVector(HitTestDetail detail);
    }

    /// <summary>
    /// An entity the trim command cuts: it is replaced by the pieces before and after the cut.
    /// </summary>
    public interface ITrim
    {
        bool Trim(HitTestDetail detail, List<ISegmentShape> beforeSegments, List<ISegmentShape> afterSegments, out HitTestDetailCollection newDetails);

        IShape GetTrimShape();
    }

    /// <summary>
    /// An entity the extend command stretches to a point; other entities are reached through
    /// their extend shape.
    /// </summary>
    public interface IExtend
    {
        bool Extend(HitTestDetail detail, FPoint point, out HitTestDetail newDetail);

        IShape GetExtendShape();
    }

    /// <summary>
    /// An entity the fillet command joins to another line at their intersection.
    /// </summary>
    public interface IFillet
    {
        bool Fillet(HitTestDetail detail, LineSeg extendLine, FPoint intersectingPoint);
    }

    /// <summary>
    /// An entity that the LormeNix side manages: it is read-only outside a system trace.
    /// </summary>
    public interface ILormeNixManaged
    {
        bool IsLormeNixManaged { get; set; }
    }

    /// <summary>
    /// An entity drawn and listed with additional products, shown under its own mask.
    /// </summary>
    public interface IExposeAdditionalProducts
    {
        ProductSpecificationCollection AdditionalProducts { get; set; }

        Mask AdditionalProductsVisbilityMask { get; }
    }
}
