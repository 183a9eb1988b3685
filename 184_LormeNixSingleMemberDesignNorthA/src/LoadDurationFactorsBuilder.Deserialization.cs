/*
 * Holds one axial factor, Kf, which is fixed at construction and marked for XML representation;
 * since the constructor is private, only the two shared instances built on demand below exist.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Infrastructure.Resources;
using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    [XmlRepresentable]
    internal class NdsAxialFactors
    {
        readonly float _kf;
        static NdsAxialFactors _nullFactors = null;
        static NdsAxialFactors _multiPlyFactors = null;

        NdsAxialFactors(float Kf)
        {
            _kf = Kf;
        }

        internal float Kf
        {
            [XmlElement]
            get { return _kf; }
        }

        /// <summary>
        /// Built on first read and reused after that; Kf is 1 here.
        /// </summary>
        internal static NdsAxialFactors NullFactors => _nullFactors ?? (_nullFactors = new NdsAxialFactors(1));

        internal static NdsAxialFactors MultiPlyFactorsInstance => _multiPlyFactors ?? (_multiPlyFactors = new NdsAxialFactors(0.6f));
    }
}
