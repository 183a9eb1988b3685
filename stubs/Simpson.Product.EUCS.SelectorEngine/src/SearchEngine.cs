// Stand-in for the EU connector selector's search engine and search parameters (third-party, not served):
// the hangers of a catalogue (Catalogue, empty unless the caller fills it) whose seat fits the supported
// member's width and height and, when loads are checked, whose capacities carry the forces.
using System.Collections.Generic;
using System.Linq;
using Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema;

namespace Simpson.Product.EUCS.SelectorEngine
{
  public class HangerSearchParameters
  {
    public Country CountryOfUse { get; set; }
    public Country CountryOfPurchase { get; set; }
    public string ServiceClass { get; set; }
    public ConnectorProductType HangerType { get; set; }
    public ConnectorSupportingMemberType SupportingMem { get; set; }
    public ConnectorSupportedMemberType SupportedMem { get; set; }
    public MemberSpecification SpecSupportingMem { get; set; }
    public MemberSpecification SpecSupportedMem { get; set; }
    public FastenerType FastenerType { get; set; }
    public bool CheckLoadCapacity { get; set; }
    public float W1 { get; set; }
    public float H1 { get; set; }
    public float W2 { get; set; }
    public float H2 { get; set; }
    public float H3 { get; set; }
    public float Skew { get; set; }
    public bool SkewLeft { get; set; }
    public float Slope { get; set; }
    public bool SlopeUp { get; set; }
    public float F1 { get; set; }
    public float F2 { get; set; }
    public float F3 { get; set; }
    public LoadDuration LoadDur { get; set; }
  }

  public class SearchEngine
  {
    public List<ConnectorSpec> Catalogue { get; } = new List<ConnectorSpec>();

    public ConnectorSpec[] GetJoistConnectors(HangerSearchParameters p)
    {
      return Catalogue.Where(c => c.Width >= p.W2 && c.Height <= p.H2
          && (!p.CheckLoadCapacity || (c.Rd1 >= p.F1 && c.Rd2 >= p.F2))).ToArray();
    }
  }
}
