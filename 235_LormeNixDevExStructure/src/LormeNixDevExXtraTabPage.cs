using DevExpress.XtraTab;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Each page is backed by a private subclass that remembers its wrapper, which is how library
	/// pages map back to wrappers without a lookup table.
	/// </summary>
	public class LormeNixDevExXtraTabPage
	{
    private InheritedXtraTabPage _wrappedXtraTabPage;

    /// <summary>
    /// Pages created directly from the library type carry no owner and map to null.
    /// </summary>
    internal static LormeNixDevExXtraTabPage ToLormeNix(XtraTabPage tabPage)
    {
      InheritedXtraTabPage owner = tabPage as InheritedXtraTabPage;
      if (owner == null) return null;
      return owner.LormeNixOwner;
    }

    /// <summary>
    /// Walks up the parent chain from the control, itself included, until a tab page is found. With
    /// no tab page ancestor, tabPage ends up null before ToLormeNix is called.
    /// </summary>
    public static LormeNixDevExXtraTabPage FindParentPage(Control control)
    {
      XtraTabPage tabPage = control as XtraTabPage;
      while (tabPage == null && control != null)
      {
        control = control.Parent;
        tabPage = control as XtraTabPage;
      } 

      return tabPage.ToLormeNix();
    }

    internal XtraTabPage WrappedPage
    {
      get{ return _wrappedXtraTabPage; }
    }

    public LormeNixDevExXtraTabPage()
    {
      _wrappedXtraTabPage = new InheritedXtraTabPage(this); 
    }

    public Control Control
    {
      get { return _wrappedXtraTabPage; }
    }

    public bool PageVisible
    {
      get{ return _wrappedXtraTabPage.PageVisible; }
      set{ _wrappedXtraTabPage.PageVisible = value; }
    }

    public Image Image
    {
      get{ return _wrappedXtraTabPage.Image;}
      set{ _wrappedXtraTabPage.Image = value; }
    }

    public LormeNixDevExPageAppearance Appearance
    {
      get{ return new LormeNixDevExPageAppearance(_wrappedXtraTabPage.Appearance);}
    }

    public string Text
    {
      get { return _wrappedXtraTabPage.Text; }
      set { _wrappedXtraTabPage.Text = value; }
    }


    /// <summary>
    /// The back reference is fixed at construction so ToLormeNix always returns the same wrapper
    /// for a given page.
    /// </summary>
    private class InheritedXtraTabPage : XtraTabPage
    {
      private readonly LormeNixDevExXtraTabPage _lormeNixOwner;

      internal LormeNixDevExXtraTabPage LormeNixOwner
      {
        get { return _lormeNixOwner; }
      }

      public InheritedXtraTabPage(LormeNixDevExXtraTabPage lormeNixOwner)
        : base()
      {
        _lormeNixOwner = lormeNixOwner;
      }
    }

  }

}
