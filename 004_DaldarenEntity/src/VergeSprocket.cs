using System;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A verge sprocket, which no part declares (written from part 004's outlooker member factory,
    /// which makes one for each member of a verge-sprocket set but its heel blocks): an outlooker
    /// that also bears on the first support the set crosses (its sprocket support), with the set's
    /// verge overlap and verge span settings.
    /// </summary>
    [Serializable]
    internal class VergeSprocket : Outlooker
    {
        public VergeSprocket(VergeSprocketProperties props, OutlookerPlane plane, LineEq refLine, ILinearStructural startSupport, LineEq startLine,
            ILinearStructural endSupport, LineEq endLine, float notchDepth, float notchWidth, bool isHeelMember, bool isHeelBlock,
            ILinearStructural sprocketSupport, LineEq overhangLine, FabricatedType fabricationType)
            : base(props, plane, refLine, startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember, isHeelBlock, overhangLine, fabricationType)
        {
            SprocketSupport = sprocketSupport;
            SprocketProperties = props;
        }

        private VergeSprocket(VergeSprocket src) : base(src)
        {
            SprocketSupport = src.SprocketSupport;
            SprocketProperties = new VergeSprocketProperties(src.SprocketProperties);
        }

        private VergeSprocket(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The support the sprocket bears on besides its end supports.
        /// </summary>
        public ILinearStructural SprocketSupport { get; private set; }

        /// <summary>
        /// The member's settings with the set's verge overlap and verge span.
        /// </summary>
        public VergeSprocketProperties SprocketProperties { get; private set; }

        protected override OutlookerInfillBase CreateCopy()
        {
            return new VergeSprocket(this);
        }
    }
}
