/*
 * Wraps a DevExpress lookup editor on top of the library's base editor wrapper, either creating a
 * new editor or adopting an existing one.
 */
using DevExpress.XtraEditors;

namespace LormeNix.DevEx.Structure
{
  public class LormeNixDevExLookUpEdit : LormeNixDevExBaseEdit
  {
    public LormeNixDevExLookUpEdit()
      : base(new LookUpEdit())
    {
    }

    internal LormeNixDevExLookUpEdit(LookUpEdit lookUpEdit)
    : base(lookUpEdit)
    {
    }

    /// <summary>
    /// Casts the base class's stored editor back to LookUpEdit, which both constructors supply.
    /// Properties builds a new wrapper on each read.
    /// </summary>
    internal LookUpEdit WrappedLookUpEdit => (LookUpEdit)WrappedBaseEdit;
    public string Text
    {
      get => WrappedLookUpEdit.Text;
      set => WrappedLookUpEdit.Text = value;
    }

    public override LormeNixDevExRepositoryItem Properties => new LormeNixDevExRepositoryItemLookUpEdit(WrappedLookUpEdit.Properties);

  }
}
