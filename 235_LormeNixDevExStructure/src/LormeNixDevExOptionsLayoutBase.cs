/*
 * Wraps a DevExpress OptionsLayoutBase instance and exposes the library's shared FullLayout
 * options through a static property.
 */
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExOptionsLayoutBase
  {
    private OptionsLayoutBase _wrappedBase;

    public LormeNixDevExOptionsLayoutBase()
    {
      _wrappedBase = new OptionsLayoutBase();
    }

    public static OptionsLayoutBase FullLayout
    {
      get{ return OptionsLayoutBase.FullLayout;}
    }

  }
}
