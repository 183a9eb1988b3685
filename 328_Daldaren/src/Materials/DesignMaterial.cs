using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;

using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
  /// <summary>
  /// Implements a 'fly weight' even though it is serializable.
  /// </summary>
  [global::System.Serializable]
  [FlyweightApproved]
  sealed public class DesignMaterial : IDesignMaterial, ISpecializedUndoRedoMemento, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback
  {
    #region static code

    static readonly FlyweightPool<DesignMaterial> pool;

    public static IDesignMaterial NewInstance(IInventoryMaterial inventoryMaterial, MaterialApplicationCategory appCat, bool isFlat, int plies, float spacing)
    {
      // Whether the material type is auto-rotated for this application category decides which
      // stock orientation the requested flat state maps to.
      bool autoRotated = MatCatHelper.IsAutoRotated(inventoryMaterial.MaterialType, appCat);

      // Rotated stock is used only when the requested flat state differs from the auto-rotation:
      // flat with no auto-rotation gives true, flat with auto-rotation gives false.
      bool useRotatedVerion = isFlat != autoRotated;
      // Each overload builds a candidate and interns it, so callers get the pooled instance when
      // an equal one exists and the candidate is discarded.
      return Intern(new DesignMaterial(MaterialsFactory.CreateMaterialInstance(inventoryMaterial, useRotatedVerion), isFlat, plies, spacing));
    }

    public static IDesignMaterial NewInstance(IMaterial material, bool isFlat, int plies, float spacing)
    {
      return Intern(new DesignMaterial(material, isFlat, plies, spacing));
    }

    public static IDesignMaterial NewInstance(IMaterial material, int plies, float spacing)
    {
      return Intern(new DesignMaterial(material, plies, spacing));
    }

    /// <summary>
    /// The source is interned as it stands; Intern casts to DesignMaterial, so another
    /// IDesignMaterial implementation throws InvalidCastException.
    /// </summary>
    public static IDesignMaterial NewInstance(IDesignMaterial src)
    {
      return Intern(src);
    }

    static readonly System.Collections.Generic.IEqualityComparer<DesignMaterial> comparer;

    public static System.Collections.Generic.IEqualityComparer<DesignMaterial> EqualityComparer
    {
      get { return comparer; }
    }

    /// <summary>
    /// The comparer must be created before the pool, which is built with it; field initialisers
    /// alone would not guarantee that order.
    /// </summary>
    static DesignMaterial()
    {
      comparer = new DesignMaterialComparer();
      pool = new FlyweightPool<DesignMaterial>(EqualityComparer, false);
    }

    /// <summary>
    /// Returns the pooled instance equal to src under DesignMaterialComparer; equal instances are
    /// shared, so they must not be mutated after interning.
    /// </summary>
    public static IDesignMaterial Intern(IDesignMaterial src)
    {
      return pool.Intern((DesignMaterial)src);
    }

    /// <summary>
    /// Equality for pooling: flat state, ply count, spacing within tolerance and contained material
    /// ID.
    /// </summary>
    private class DesignMaterialComparer : IEqualityComparer<DesignMaterial>
    {
      #region IEqualityComparer<DesignMaterial> Members

      public bool Equals(DesignMaterial x, DesignMaterial y)
      {
        return x.IsEqualDesignMaterial(y);
      }

      /// <summary>
      /// The hash uses only material ID and plies, which Equals compares exactly; spacing is left
      /// out because it only matches within a tolerance, and equal objects must hash alike.
      /// </summary>
      public int GetHashCode(DesignMaterial obj)
      {
        // Shifting plies by 17 bits keeps ply counts from cancelling low bits of the ID hash; for
        // example plies 2 XORs 0x40000 into the hash.
        return obj.containedMaterial.ID.GetHashCode() ^ (obj.plies << 17);
      }

      #endregion
    }

    #endregion

    /// <summary>
    /// Fields are readonly so an interned instance cannot change after it is shared through the
    /// pool.
    /// </summary>
    private readonly int plies = 1;
    /// <summary>
    /// The parameterless constructor keeps these defaults: one ply at the default spacing.
    /// </summary>
    private readonly float spacing = Daldaren.Shared.DefaultConstants.Materials.DefaultSpacing;
    [NonSerialized]
    private bool legacyVersionWasSelected;

    private IMaterial containedMaterial;

    private readonly bool isFlat;

    private DesignMaterial() { }

    private DesignMaterial(IMaterial material, bool isFlat, int plies, float spacing)
      : this(material, plies, spacing)
    {
      this.isFlat = isFlat;
    }

    private DesignMaterial(IMaterial material, int plies, float spacing)
    {
      this.plies = plies;
      this.spacing = spacing;
      this.containedMaterial = material;
    }

    #region ISpecializedUndoMemento Members

    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      return UndoRedoMemento.Empty;
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      return; // no data to get/set
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    /// Entries are read by name so unknown names are ignored and missing ones keep field defaults;
    /// "selectedFlag" is read but never written back by GetObjectData.
    /// </summary>
    private DesignMaterial(SerializationInfo info, StreamingContext context)
    {
      SerializationInfoEnumerator en = info.GetEnumerator();
      while (en.MoveNext())
      {
        SerializationEntry se = en.Current;
        switch (se.Name)
        {
          case "containedMaterial": this.containedMaterial = (IMaterial)se.Value; break;
          case "plies": this.plies = (int)se.Value; break;
          case "spacing": this.spacing = (float)se.Value; break;
          case "isFlat": this.isFlat = (bool)se.Value; break;
          case "selectedFlag": this.legacyVersionWasSelected = (bool)se.Value; break;
        }
      }
    }

    /// <summary>
    /// The selected flag is not written, so it survives only one load from data that carries it.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("containedMaterial", containedMaterial); // insure that it is serializable though shouldn't contain much
      info.AddValue("plies", plies);
      info.AddValue("spacing", spacing);
      info.AddValue("isFlat", isFlat);
    }

    #endregion

    // For some reason only one mat was present on serialization. Just recreate.
    void IDeserializationCallback.OnDeserialization(object sender)
    {
      // Recreates the contained material from its inventory material using IsFlat as the rotation
      // flag, not the auto-rotation rule NewInstance applies; this needs the deserialised material
      // and its InventoryMaterial to be non-null.
      this.containedMaterial = MaterialsFactory.CreateMaterialInstance(this.containedMaterial.InventoryMaterial, this.IsFlat);
    }

    /// <summary>
    /// For diagnostic purposes.
    /// </summary>
    public static bool LegacyVersionWasFlaggedAsSelected(IDesignMaterial src)
    {
      // Throws InvalidCastException for other IDesignMaterial implementations; a null argument
      // returns false.
      DesignMaterial dm = (DesignMaterial)src; // internal use only
      return dm != null && dm.legacyVersionWasSelected;
    }

    /// <summary>
    /// Determines if the specified id is the same as the material ID.
    /// </summary>
    /// <param name="id">The id to compare with.</param>
    /// <returns>Boolean</returns>
    public bool IsSameID(Guid id)
    {
      return (this.containedMaterial.ID == id);
    }

    #region IDesignMaterial Members

    /// <summary>
    /// Returns the IMaterial that is contained within.
    /// </summary>
    /// <remarks>
    /// Upon deserialization, the material is recreated through the InventoryMaterial.
    /// </remarks>
    /// <returns>IMaterial Object</returns>
    public IMaterial ContainedMaterial
    {
      get { return this.containedMaterial; }
    }

    /// <summary>
    /// How many plies there are
    /// </summary>
    public int Plies
    {
      get { return this.plies; }
    }

    /// <summary>
    /// The spacing of the plies when in a ply to ply truss.
    /// </summary>
    public float Spacing
    {
      get { return this.spacing; }
    }

    /// <summary>
    /// Is this how the material will be displayed in the building architecture.
    /// </summary>
    public bool IsFlat
    {
      get { return this.isFlat; }
    }

    public bool IsEqualDesignMaterial(IDesignMaterial designMaterial)
    {
      // Reference equality short-circuits the common pooled case before any field comparison.
      if (designMaterial == this) { return true; }
      if (designMaterial == null) { return false; }

      DesignMaterial myDesignMaterial = designMaterial as DesignMaterial;
      // Only DesignMaterial instances can be equal; other implementations of the interface always
      // compare false.
      if (myDesignMaterial == null) { return false; }

      if ((this.IsFlat != designMaterial.IsFlat) ||
          (this.Plies != designMaterial.Plies))
      {
        return false;
      }

      // Spacing matches within the distance tolerance, so slightly different float values count as
      // equal.
      if (Math.Abs(this.Spacing - designMaterial.Spacing) > Daldaren.Shared.Units.ToleranceDistance)
      {
        return false;
      }

      IMaterial thisMaterial = this.ContainedMaterial;
      IMaterial foreignMaterial = designMaterial.ContainedMaterial;

      // A shared contained material instance settles equality without the ID comparison.
      if (thisMaterial == myDesignMaterial.containedMaterial)
      {
        // if this point in the code is reached, then the spacing and ply are the same
        return true;
      }

      // Ascertain if the material is the same...
      if (thisMaterial.ID != foreignMaterial.ID)
      {
        return false;
      }

      // If this code is reached, every other check has passed
      return true;
    }

    #endregion IDesignMaterial Members
  }
}
