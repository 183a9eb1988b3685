/*
 * Holds four separate lumber lists (top, bottom, web and other), each created when the object is
 * built and replaceable through its property. Copy pushes one source list's common material, flat
 * flag and exceptions into all four lists at once.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public class WoodStatus
  {
    private LumberList llTop = new LumberList();
    private LumberList llBot = new LumberList();
    private LumberList llWeb = new LumberList();
    private LumberList llOther = new LumberList();
    public WoodStatus()
    {
    }

    public LumberList LlTop
    {
      get
      {
        return this.llTop;
      }
      set
      {
        this.llTop = value;
      }
    }

    public LumberList LlBot
    {
      get
      {
        return this.llBot;
      }
      set
      {
        this.llBot = value;
      }
    }

    public LumberList LlWeb
    {
      get
      {
        return this.llWeb;
      }
      set
      {
        this.llWeb = value;
      }
    }

    public LumberList LlOther
    {
      get
      {
        return this.llOther;
      }
      set
      {
        this.llOther = value;
      }
    }

    /// <summary>
    /// Each of the four lists receives the same three values from the one source.
    /// </summary>
    public void Copy(LumberList from)
    {
      // A null source returns early, before any list is touched.
      if (from == null || (object) this == (object) from)
        return;
      // A list set to null through its property makes its call throw NullReferenceException.
      this.llTop.Copy(from.PCommonMat, from.BFlat, from.MpExceptions);
      this.llBot.Copy(from.PCommonMat, from.BFlat, from.MpExceptions);
      this.llWeb.Copy(from.PCommonMat, from.BFlat, from.MpExceptions);
      this.llOther.Copy(from.PCommonMat, from.BFlat, from.MpExceptions);
    }
  }
}
