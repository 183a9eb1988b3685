/*
 * Holds a new DevExpress XtraSerializer created in a private constructor, so only code inside this
 * class can create an instance.
 */
using DevExpress.Utils.Menu;
using DevExpress.Utils.Serializing;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExXtraSerializer
  {
    private XtraSerializer _wrappedXtraSerializer;
    internal XtraSerializer WrappedXtraSerializer
    {
      get { return _wrappedXtraSerializer; }
    }

    private LormeNixDevExXtraSerializer()
    {
      _wrappedXtraSerializer = new XtraSerializer();
    }
  }
}
