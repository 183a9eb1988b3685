/*
 * Defines a read-only contract for seismic site-load results. A holder hands out one output object
 * through a single getter. The output exposes scalar values, most of them as paired X and Y
 * properties, plus three strings.
 */
namespace Daldaren.ServiceInterfaces
{
    public interface ILateralSiteLoadOutputHolder
    {
        /// <summary>
        /// Callers reach every site value through this method; the interface sets no rule on
        /// whether repeated calls return the same instance.
        /// </summary>
        ISiteSeismicLoadOutput GetSiteSeismicOutput();
    }

    public partial interface ISiteSeismicLoadOutput
    {
        /// <summary>
        /// Every member is get-only, so consumers can read these values but never assign them
        /// through this interface.
        /// </summary>
        float Hn { get; }
        float Fa { get; }
        float Fv { get; }
        float Sa { get; }
        float SdsX { get; }
        float SdsY { get; }
        float SdsUsedX { get; }
        float SdsUsedY { get; }
        float Sd1 { get; }
        float SsUsed { get; }
        float Sm1 { get; }
        float Sms { get; }
        /// <summary>
        /// These three values are strings, unlike every other member, which is a float.
        /// </summary>
        string SiteClass { get; }
        string RiskCategoryString { get; }
        string SpectrumType { get; }
        float Rx { get; }
        float Ry { get; }
        float Csx { get; }
        float Csy { get; }
        float Cu { get; }
        float Tx { get; }
        float Ty { get; }
        float Tax { get; }
        float Tay { get; }
        float TUsedX { get; }
        float TUsedY { get; }
        float TMaxX { get; }
        float TMaxY { get; }
        float CsMaxX { get; }
        float CsMaxY { get; }
        float CsMinX { get; }
        float CsMinY { get; }
        float Vx { get; }
        float Vy { get; }
        float Kx { get; }
        float Ky { get; }
        float Ctx { get; }
        float Cty { get; }
        float Xx { get; }
        float Xy { get; }

    }

}
