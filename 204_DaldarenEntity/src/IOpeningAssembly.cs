using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A framed opening of a wood wall (rough opening, header, king and jack studs, cripples): its
    /// extents, header and the openings that depend on it (those the wall's distributors read are
    /// the common wall's <c>IOpeningInformation</c>).
    /// </summary>
    public interface IOpeningAssembly : IOpeningInformation, Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IEntityParent
    {
        IDisplayOpeningAssemblyProperties DisplayOpeningAssemblyProperties { get; }

        IOpeningAssemblyProperties OpeningAssemblyProperties { get; }

        RoughOpening ContainedRoughOpening { get; }

        bool IsFramedWithinWall { get; }

        IHeader Header { get; }

        /// <summary>The wall the opening stands in.</summary>
        IWall ParentWall { get; }

        /// <summary>The header assembly's extents in the wall's frame, from the opening's settings.</summary>
        void GetCompleteHeaderAssemblyExtentsFromProperties(out float start, out float end, out float bottom, out float top);

        /// <summary>The opening's extents along the wall, its header left out.</summary>
        void GetOpeningExtentsExceptHeader(out float start, out float end);

        void CreateHeader();

        void GetCompleteKingStudExtents(out float start, out float end);

        float GetTopOfRoughOpening(CommonWall parentWall);

        void GetSharedOpeningAndHeaderExtents(out float start, out float end, out float headerStart, out float headerEnd);

        void GetOpeningAndHeaderExtents(out float start, out float end, out float headerStart, out float headerEnd);

        void GetTopCrippleRegionExtents(out float crippleStart, out float crippleEnd);

        bool ExtendHeaderByExtensionOptions(ref float leftExt, ref float rightExt, bool actualLocations);

        bool IsCrippleRegionValidForCripplePlacement(float start, float end, float bottom, float top, float minCrippleLength, out bool createPad);
    }
}
