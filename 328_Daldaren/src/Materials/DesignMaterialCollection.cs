/*
 * Keeps an ordered list of design materials on top of CollectionBase and finds or removes entries
 * by contained material ID, ply count, spacing within a distance tolerance and, in some methods,
 * rotation. After deserialization each entry is swapped for its pooled instance from
 * DesignMaterial.Intern, and the first entry whose legacy selection flag was read back is
 * remembered. Undo and redo snapshot the inner list as an array and later restore it wholesale.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;

using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
  /// <summary>
  /// Store collections of design materials.
  /// 
  /// N.B: Some "materials" in this collection are "flags" that identify arrangments of plies.
  /// For now, we differentiate the "materials" by a boolean flag on the design material object.
  /// </summary>

  [global::System.Serializable]
  [GuaranteedImmutable]
  public class DesignMaterialCollection : CollectionBase, IDesignMaterialCollection, ISpecializedUndoRedoMemento
  {
    /// <summary>
    /// Not serialized; only OnDeserialized fills it, so it stays null for a collection built in
    /// code or loaded with no flagged entry.
    /// </summary>
    [NonSerialized]
    private IDesignMaterial legacyVersionSelection;

    public DesignMaterialCollection() { }

    /// <summary>
    /// Copies entry references into a new list; the entries themselves are shared with dmc, not
    /// cloned.
    /// </summary>
    public DesignMaterialCollection(DesignMaterialCollection dmc)
    {
      this.InnerList.AddRange(dmc);
    }

    internal static IDesignMaterial LegacyVersionSelection(DesignMaterialCollection dmc)
    {
      return dmc.legacyVersionSelection;
    }

    /// <summary>
    /// Goes through base.List so CollectionBase validation and insert hooks run; there is no
    /// duplicate check.
    /// </summary>
    public int Add(IDesignMaterial mat)
    {
      return base.List.Add(mat);
    }

    public IDesignMaterial GetItem(int index)
    {
      return (IDesignMaterial)base.List[index];
    }

    public IDesignMaterial this[int index]
    {
      get { return GetItem(index); }
    }

    /// <summary>
    /// Returns true if the collection contains the specified material.
    /// </summary>
    public bool Contains(IDesignMaterial mat)
    {
      // Because this uses Find, a match also needs the same rotation, and ply counts compare by
      // absolute value.
      return (this.Find(mat) != null);
    }

    /// <summary>
    /// Returns true if the collection contains the specified material with the specified # of plies and their spacing.
    /// </summary>
    public bool Contains(IDesignMaterial mat, int ply, float spacing)
    {
      // Only the ID of mat is used; its own plies and spacing are ignored. Plies compare exactly,
      // so an entry with -2 plies does not match ply 2 here, although Find would match it.
      // Rotation is not checked.
      Guid guid = mat.ContainedMaterial.ID;
      foreach (IDesignMaterial dMat in this)
      {
        if (dMat.IsSameID(guid))
        {
          if ((dMat.Plies == ply) && (Math.Abs(dMat.Spacing - spacing) <= Daldaren.Shared.Units.ToleranceDistance))
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the first instance of the matching material with the same number of plies and spacings.
    /// </summary>
    public IDesignMaterial Find(IDesignMaterial mat)
    {
      return Find(mat.ContainedMaterial, mat.Plies, mat.Spacing);
    }

    /// <summary>
    /// Returns the first match in list order, skipping null entries and entries without a contained
    /// material; spacing matches when the difference is at most the tolerance.
    /// </summary>
    public IDesignMaterial Find(IMaterial material, int plies, float spacing)
    {
      if (material == null) { return null; }
      int testPlies = Math.Abs(plies);
      foreach (IDesignMaterial targetMat in this)
      {
        if ((targetMat != null) && (targetMat.ContainedMaterial != null) &&
            (material.ID == targetMat.ContainedMaterial.ID) &&
            (testPlies == Math.Abs(targetMat.Plies)) &&
            (Math.Abs(spacing - targetMat.Spacing) <= Daldaren.Shared.Units.ToleranceDistance) &&
            (material.IsRotated == targetMat.ContainedMaterial.IsRotated))
        {
          return targetMat;
        }
      }
      return null;
    }

    /// <summary>
    /// Same criteria as Find except spacing must differ by strictly less than the tolerance, so a
    /// difference exactly equal to it is found but not removed. Returning right after RemoveAt
    /// keeps the loop from advancing over the changed list.
    /// </summary>
    public bool Remove(IMaterial material, int plies, float spacing)
    {
      if (material == null) { return false; }
      int testPlies = Math.Abs(plies);
      int index = 0;
      foreach (IDesignMaterial targetMat in this)
      {
        if ((targetMat != null) && (targetMat.ContainedMaterial != null))
        {
          if ((material.ID == targetMat.ContainedMaterial.ID) &&
                (testPlies == Math.Abs(targetMat.Plies)) &&
                (Math.Abs(spacing - targetMat.Spacing) < Daldaren.Shared.Units.ToleranceDistance) &&
                (material.IsRotated == targetMat.ContainedMaterial.IsRotated))
          {
            this.List.RemoveAt(index);
            return true;
          }
          index++;
        }
      }
      return false;
    }

    /// <summary>
    /// Matches on ID alone, removing the first entry of that material whatever its plies, spacing
    /// or rotation.
    /// </summary>
    public bool Remove(IDesignMaterial mat)
    {
      Guid guid = mat.ContainedMaterial.ID;

      int index = 0;
      foreach (IDesignMaterial dMat in this)
      {
        if (dMat.IsSameID(guid))
        {
          this.List.RemoveAt(index);

          return true;
        }
        index++;
      }
      return false;
    }

    /// <summary>
    /// Order-sensitive: the same materials in a different order give false.
    /// </summary>
    public bool SameContents(DesignMaterialCollection col)
    {
      if (this.Count != col.Count) { return false; }

      for (int index = 0, count = this.Count; index < count; index++)
      {
        if (!this[index].IsEqualDesignMaterial(col[index]))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Interning makes equal entries share one pooled object after loading. The flag is read from
    /// dm, the object just deserialized, but the field stores the interned instance.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext cx)
    {
      for (int i = 0, cnt = this.InnerList.Count; i < cnt; i++)
      {
        IDesignMaterial dm = (IDesignMaterial)this.InnerList[i];
        this.InnerList[i] = DesignMaterial.Intern(dm);
        if (this.legacyVersionSelection == null && DesignMaterial.LegacyVersionWasFlaggedAsSelected(dm))
        {
          this.legacyVersionSelection = (IDesignMaterial)this.InnerList[i];
        }
      }
    }

    #region ISpecializedUndoRedoMemento Members

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // ToArray copies the references into a new array, so later edits to the list do not change
      // the snapshot.
      return new UndoRedoMemento(this.InnerList.ToArray(), true);
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      this.InnerList.Clear();
      this.InnerList.AddRange(((Array)memento.StateData));
    }

    #endregion
  }
}
