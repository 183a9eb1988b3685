// Stand-in for the EU connector selector's schema (third-party, not served): only the types and members
// that part 054's EU hanger engine reads and writes.
namespace Simpson.Product.EUCS.SelectorEngine.EUCSConnectorSchema
{
  public enum Country { Spain }
  public enum FastenerType { NailType1 }
  public enum LoadDuration { Permanent, LongTerm, MediumTerm, ShortTerm, Instantaneous }
  public enum ConnectorProductType { Standard, Filler, Hanger, TopFlangeJoistHanger, Top3FlangeJoistHanger, AngleHanger, Angle, Punched, VSC }
  public enum ConnectorSupportingMemberType { RectangularWoodMember, Joist, Truss, Beam, Column, MetalMember }
  public enum ConnectorSupportedMemberType { RectangularWoodMember, Joist, DoublerJoist, Flange }
  public enum SpecWood { C16, C18, C24, C27, C30, GL24c, GL24h, GL28c, GL28h, GL32c, GL32h, GL36c, GL36h, MicroLVL }
  public enum SpecIJoist { BciS, BciSxiv, OtherSpeciesShapes }
  public enum SpecMasonry { Mpa35, Mpa70, Mpa140 }
  public enum SpecConcrete { C20 }

  public class MemberSpecification
  {
    public SpecWood SpecWood { get; set; }
    public bool SpecWoodSpecified { get; set; }
    public SpecIJoist SpecIJoist { get; set; }
    public bool SpecIJoistSpecified { get; set; }
    public SpecMasonry SpecMasonry { get; set; }
    public bool SpecMasonrySpecified { get; set; }
    public SpecConcrete SpecConcrete { get; set; }
    public bool SpecConcreteSpecified { get; set; }
  }

  public class FastenerSchedule
  {
    public string Type { get; set; }
    public double Dia { get; set; }
    public double Length { get; set; }
    public double Quantity { get; set; }
  }

  public class ConnectorSpec
  {
    public string Model { get; set; }
    public ConnectorProductType ProductType { get; set; }
    public ConnectorSupportingMemberType SupportingMemberType { get; set; }
    public ConnectorSupportedMemberType SupportedMemberType { get; set; }
    public double Rd1 { get; set; }
    public double Rd2 { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public FastenerSchedule TopNails { get; set; } = new FastenerSchedule();
    public FastenerSchedule FaceNails { get; set; } = new FastenerSchedule();
    public FastenerSchedule JoistNails { get; set; } = new FastenerSchedule();
  }
}
