using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Common;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Materials
{
  /// <summary>
  /// A lumber selection designed over a set of plies; the considered and flat materials are held as
  /// arrays so the selection serializes with saved plans.
  /// </summary>
  [Serializable]
  public class PlyDesignSelection : MaterialSelection, IPersist
  {

    // Private member data
    MaterialApplicationCategory _appCat;
    string _displayName;
    ConsiderList _considerList;
    InventoryMaterial _material;    // Selected material
    byte _ply;
    float spacing;
    PlyFlag _selectedPlies;
    bool _overrideDesign;
    IInventoryMaterial[] consideredMaterials;
    IInventoryMaterial[] flatMaterials;

    public override MaterialApplicationCategory AppCat
    {
      get { return _appCat; }
    }

    /// <summary>
    /// The name is built lazily and cached; null or empty marks it for rebuilding on the next read.
    /// </summary>
    public override string DisplayName
    {
      get
      {
        if (_displayName == null || _displayName == string.Empty)
        {
          _displayName = BuildDisplayName();
        }

        return _displayName;
      }
    }

    public override ConsiderList SelectedInventoryConsiderList
    {
      get { return _considerList; }
    }

    internal InventoryMaterial Material
    {
      get { return _material; }
    }

    public override IInventoryMaterial SelectedInventoryMaterial
    {
      get { return _material; }
    }

    /// <summary>
    /// Flatness is not stored on the material: the selection is flat only when the selected
    /// material's ID appears in the flat list. It needs a selected material.
    /// </summary>
    public override bool SelectedIsFlat => FlatMaterials.Any(m => m.ID == _material.ID);

    public override IMaterial SelectedMaterial
    {
      get
      {
        // Two questions:
        //    1. Is the material flat?
        //    2. Is material considered flat, in other words, does the app cat rotate the material automatically
        // E.G.: The material is flat and it is considered flat, do nothing
        // E.G.: The material is flat and it is considered vertical, ask the factory to rotate it
        bool isAutoRotatedMaterial = MatCatHelper.IsAutoRotated(_material.MaterialType, _appCat);
        // The factory rotates only when flatness and auto-rotation disagree. A flat material in an
        // auto-rotated category, or a vertical one in a category that is not auto-rotated, is
        // passed as false.
        return MaterialsFactory.CreateMaterialInstance(_material, SelectedIsFlat != isAutoRotatedMaterial);
      }
    }

    public override byte SelectedPly
    {
      get { return _ply; }
    }

    public override float SelectedSpacing
    {
      get { return spacing; }
    }

    public PlyFlag SelectedPlies
    {
      get { return _selectedPlies; }
    }

    public bool OverrideDesign
    {
      get { return _overrideDesign; }
    }

    /// <summary>
    /// Never returns null; an unset array reads as an empty sequence so callers can enumerate
    /// without checks.
    /// </summary>
    public IEnumerable<IInventoryMaterial> ConsideredMaterials
    {
      get
      {
        if (consideredMaterials == null)
          return new IInventoryMaterial[0];

        return consideredMaterials;
      }
    }

    /// <summary>
    /// Readonly collection of all the flat materials in this selection.
    /// </summary>
    public IEnumerable<IInventoryMaterial> FlatMaterials
    {
      get
      {
        if (flatMaterials == null)
          return new IInventoryMaterial[0];

        return flatMaterials;
      }
    }


    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="appCat">Material application category</param>
    /// <param name="displayName">Readonly display name; if null or empty, will be populated with default display name</param>
    /// <param name="considerList">Selected consider list</param>
    /// <param name="material">The currently selected material</param>
    /// <param name="ply">Selected material ply</param>
    /// <param name="selectedPlies">Range flag of plies to be used in the analysis</param>
    /// <param name="considered">A collection of all the considered materials.</param>
    /// <param name="flat">A collection of all the materials that are considered flat.</param>
    /// <param name="overrideDesign">Read-only Boolean member indicating whether this selection should be used to override the plan during a design ("Analyse") or not.
    ///                              If this member evaluates to false, then the selection is only used when the user is forcing a new design ("Design") of materials
    ///                              required. This will not, for example, change the selected Material Consider List used in a plan, but it will allow a new list to
    ///                              be used the next time materials are to be designed, e.g. joist webs, studs, etc.
    ///                              If this member is true, then the selection is always used for all applications in the plan, including: a user forcing a new
    ///                              design, auto changing, or bringing up a plan.</param>    
    /// <param name="spacing">Material spacing setting</param>
    internal PlyDesignSelection(MaterialApplicationCategory appCat,
                                string displayName,
                                ConsiderList considerList,
                                InventoryMaterial material,
                                byte ply,
                                PlyFlag selectedPlies,
                                IEnumerable<IInventoryMaterial> considered,
                                IEnumerable<IInventoryMaterial> flat,
                                bool overrideDesign,
                                float spacing)
    {
      _appCat = appCat;
      _displayName = displayName;
      _considerList = considerList;
      _material = material;
      _ply = ply;
      _selectedPlies = selectedPlies;
      this.spacing = spacing;
      _overrideDesign = overrideDesign;
      // Both sequences are copied into arrays, so later changes to the caller's collections do not
      // reach this selection. Neither may be null.
      InternalSetConsideredMaterials(considered, flat);
    }


    #region Copy Constructors

    /// <summary>
    /// Public copy constructor - the calling code is guaranteed that this is the only way to use this constructor from outside this class.
    /// </summary>
    /// <param name="selection">Object to copy: cannot be null</param>
    public PlyDesignSelection(PlyDesignSelection selection)
    {
      _appCat = selection._appCat;
      // The display name is reset to empty so it is rebuilt from the copied fields when first
      // read.
      _displayName = string.Empty;
      _considerList = selection._considerList;
      _material = selection._material;
      _ply = selection._ply;
      _selectedPlies = selection._selectedPlies;
      _overrideDesign = selection._overrideDesign;
      spacing = selection.spacing;
      InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
    }


    /// <summary>
    /// Public copy constructor that changes the consider list, material and flatness setting
    /// </summary>
    /// <param name="selection">PlyDesignSelection object to copy: cannot be null</param>
    /// <param name="considerList">Desired new consider list</param>
    /// <param name="material">Desired new material in the consider list</param>
    /// <param name="isFlat">Desired flat setting for the new selection</param>    
    public PlyDesignSelection(PlyDesignSelection selection, ConsiderList considerList, IInventoryMaterial material, bool isFlat)
    {
      _appCat         = selection._appCat;
      _displayName    = string.Empty;
      _considerList   = considerList;
      // The cast requires the new material to be an InventoryMaterial; any other implementation
      // throws.
      _material       = (InventoryMaterial)material;
      _ply            = selection._ply;
      _selectedPlies  = selection._selectedPlies;
      _overrideDesign = selection._overrideDesign;
      spacing         = selection.spacing;
      InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
      // This must run after the lists are copied and the material is set, because it reads
      // SelectedIsFlat and SelectedInventoryMaterial.
      UpdateSelectedMaterialOrientation(isFlat);
    }

    /// <summary>
    /// Brings the flat list in line with the requested flatness of the selected material: it adds
    /// the material's ID when it must become flat and removes it when it must not. If flatness
    /// already matches, the list is left as it is.
    /// </summary>
    private void UpdateSelectedMaterialOrientation(bool isFlat)
    {
      if (isFlat && !SelectedIsFlat)
      {
        // A new array is built, so the list copied from the source selection is never changed.
        flatMaterials = FlatMaterials
                         .Concat(new[] { SelectedInventoryMaterial })
                         .ToArray();
      }
      else if (!isFlat && SelectedIsFlat)
      {
        flatMaterials = FlatMaterials
                         .Where(m => m.ID != SelectedInventoryMaterial.ID)
                         .ToArray();
      }
    }


    /// <summary>
    /// Public copy constructor that only changes the ply
    /// </summary>
    /// <param name="selection">Object to copy: cannot be null</param>
    /// <param name="ply">Desired ply setting for the new selection</param>
    public PlyDesignSelection(PlyDesignSelection selection, byte ply)
    {
      _appCat = selection._appCat;
      _displayName = string.Empty;
      _considerList = selection._considerList;
      _material = selection._material;
      _ply = ply;
      _selectedPlies = selection._selectedPlies;
      _overrideDesign = selection._overrideDesign;
      spacing = selection.spacing;
      InternalSetConsideredMaterials(selection.ConsideredMaterials, selection.FlatMaterials);
    }


    #endregion Copy Constructors


    #region Operator Overloads

    /// <summary>
    /// Overload of Equals operator function; returns true if the value stored in the relevant members are the same, false otherwise
    /// </summary>
    /// <param name="materialSelection">MaterialSelection object to compare against: cannot be null. If object is NOT a PlyDesignSelection type, false is returned</param>
    /// <returns>True if values stored in the relevant members are equal, false otherwise</returns>
    public override bool SameContents(MaterialSelection materialSelection)
    {
      // A non-PlyDesignSelection argument becomes null through the "as" cast and compares as
      // false.
      return SameContents(materialSelection as PlyDesignSelection);
    }
    /// <summary>
    /// Overload of Equals operator function; returns true if the value stored in the relevant members are the same, false otherwise
    /// </summary>
    /// <param name="selection">PlyDesignSelection object to compare against: cannot be null</param>
    /// <returns>True if values stored in the relevant members are equal, false otherwise</returns>
    public bool SameContents(PlyDesignSelection selection)
    {
      // Validate input
      if (selection == null)
        return false;

      // Compare "by reference" first in order to reduce testing
      if (this == selection)
        return true;

      // Compare
      if (_appCat == selection._appCat)
      {
        // Consider lists and materials match when they are the same reference or both non-null
        // with equal IDs. A null on only one side never matches.
        if (_considerList == selection._considerList || (_considerList != null && selection._considerList != null && _considerList.ID == selection._considerList.ID))
        {
          if (_material == selection._material || (_material != null && selection._material != null && _material.ID == selection._material.ID))
          {
            // Spacing is compared exactly here, with no distance tolerance.
            if (_ply == selection._ply && _selectedPlies == selection._selectedPlies && _overrideDesign == selection._overrideDesign && spacing == selection.spacing
              && MaterialSelection.SameContents(consideredMaterials, selection.consideredMaterials) && MaterialSelection.SameContents(flatMaterials, selection.flatMaterials))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    #endregion Operator Overloads


    #region Shared Methods

    /// <summary>
    /// Returns a DesignMaterialCollection containing, for every considered material, one design material
    /// per ply set in the selected plies, at the default spacing. Empty if there is no consider list.
    /// </summary>
    /// <returns>DesignMaterialCollection object</returns>
    public override DesignMaterialCollection GetDesignMaterials()
    {
      // Returns an empty collection when there is no consider list, even if materials are
      // considered.
      DesignMaterialCollection designMaterials = new DesignMaterialCollection();
      IMaterial material;
      bool isFlat;

      // Validate input
      if (_considerList != null)
      {
        // Add the materials according to the appropriate category
        foreach (InventoryMaterial inventoryMaterial in ConsideredMaterials)
        {
          // Each candidate's flatness comes from its own presence in the flat list, and this value
          // goes to the design material.
          isFlat = FlatMaterials.Any(mat => mat.ID == inventoryMaterial.ID);

          // Two questions:
          //    1. Is the material flat?
          //    2. Is material considered flat, in other words, does the app cat rotate the material automatically
          // E.G.: The material is flat and it is considered flat, do nothing
          // E.G.: The material is flat and it is considered vertical, ask the factory to rotate it
          bool isAutoRotatedMaterial = MatCatHelper.IsAutoRotated(inventoryMaterial.MaterialType, _appCat);
          material = MaterialsFactory.CreateMaterialInstance(inventoryMaterial, isFlat != isAutoRotatedMaterial);

          // Each ply bit that is set adds one design material, in order from one to five plies.
          // With One and Three set, two entries are added per material, for ply 1 and ply 3, both
          // at the default spacing rather than the stored spacing.
          if ((_selectedPlies & PlyFlag.One) == PlyFlag.One)
          {
            designMaterials.Add(DesignMaterial.NewInstance(material, isFlat, 1, DefaultConstants.Materials.DefaultSpacing));
          }
          if ((_selectedPlies & PlyFlag.Two) == PlyFlag.Two)
          {
            designMaterials.Add(DesignMaterial.NewInstance(material, isFlat, 2, DefaultConstants.Materials.DefaultSpacing));
          }
          if ((_selectedPlies & PlyFlag.Three) == PlyFlag.Three)
          {
            designMaterials.Add(DesignMaterial.NewInstance(material, isFlat, 3, DefaultConstants.Materials.DefaultSpacing));
          }
          if ((_selectedPlies & PlyFlag.Four) == PlyFlag.Four)
          {
            designMaterials.Add(DesignMaterial.NewInstance(material, isFlat, 4, DefaultConstants.Materials.DefaultSpacing));
          }
          if ((_selectedPlies & PlyFlag.Five) == PlyFlag.Five)
          {
            designMaterials.Add(DesignMaterial.NewInstance(material, isFlat, 5, DefaultConstants.Materials.DefaultSpacing));
          }
        }
      }

      return designMaterials;
    }

    internal override void InternalSetConsideredMaterials(IEnumerable<IInventoryMaterial> considered, IEnumerable<IInventoryMaterial> flat)
    {
      // ToArray takes a snapshot; a null argument throws here.
      consideredMaterials = considered.ToArray();
      flatMaterials = flat.ToArray();
    }

    /// <summary>
    /// For this ply, get the width and depth of this material, taking the flatness into account
    /// </summary>
    /// <param name="width">Out: the width in user scale</param>
    /// <param name="depth">Out: depth in user scale</param>
    public void GetSelectedMaterialSize(out float width, out float depth)
    {
      // With no selected material, both sizes are zero instead of throwing.
      if (_material == null)
      {
        width = 0.0f;
        depth = 0.0f;

        return;
      }


      // If the material is flat, treat the width as the depth and vice versa
      if (SelectedIsFlat)
      {
        width = _material.ActualDepth;
        depth = _material.ActualWidth * _ply;
      }
      else
      {
        width = _material.ActualWidth * _ply;
        depth = _material.ActualDepth;
      }
    }


    /// <summary>
    /// Creates and returns an identical copy of this PlyDesignSelection Object.
    /// </summary>
    /// <returns>The deep copy of this object.</returns>
    public override MaterialSelection Copy()
    {
      // The display name is passed as it stands, unlike the copy constructors, which reset it to
      // empty.
      return new PlyDesignSelection(_appCat, _displayName, _considerList, _material, _ply, _selectedPlies, ConsideredMaterials, FlatMaterials, _overrideDesign, spacing);
    }

    #endregion Shared Methods

    #region MaterialDisplay Properties Substitutes


    // These method/property are here for use by MaterialDisplayProperties class so that it could be transitioned
    // into a MaterialSelection and they are to be IGNORED by any other code.
    internal override void InternalInventoryResetDisplayName()
    {
      _displayName = null;
    }


    /// <summary>
    /// MaterialDisplayProperties call to set the Selected Inventory Consider List during a transition
    /// </summary>
    internal override ConsiderList InternalInventoryConsiderList
    {
      set { _considerList = value; }
    }


    /// <summary>
    /// MaterialDisplayProperties call to set the Selected Inventory Material during a transition
    /// </summary>
    internal override IInventoryMaterial InternalInventoryMaterial
    {
      // The cast requires an InventoryMaterial; any other IInventoryMaterial throws.
      set { _material = (InventoryMaterial)value; }
    }


    /// <summary>
    /// MaterialDisplayProperties call to set the Material spacing during a transition; the value is ignored
    /// </summary>
    internal override float InternalMaterialSpacing
    {
      set
      {
      }
    }


    /// <summary>
    /// MaterialDisplayProperties call to set the Selected Materials Ply during a transition
    /// </summary>
    internal override int InternalMaterialPly
    {
      // The value is truncated to a byte, so values outside 0 to 255 wrap.
      set { _ply = (byte)value; }
    }

    #endregion MaterialDisplay Properties Substitutes

    #region version bridge: Spacing design selection conversions

    public SpacingDesignSelection ToSpacingDesignSelection()
    {
      // A zero spacing is replaced by the default, and the replacement is kept in this object, not
      // just in the result.
      if (spacing == 0.0f)
      {
        spacing = DefaultConstants.Materials.DefaultSpacing;
      }

      // The new selection gets a one-entry spacing list holding the current spacing.
      var spacingArray = new float[] { spacing }; ;

      return new SpacingDesignSelection(
        _appCat,
        _displayName,
        _considerList,
        _material,
        _ply,
        spacing,
        _selectedPlies,
        spacingArray,
        ConsideredMaterials,
        FlatMaterials,
        _overrideDesign);
    }


    #endregion version bridge: Spacing design selection conversions

    /// <summary>
    /// Gets the ply numbers for the plies set in the range flag
    /// </summary>
    /// <param name="plies">PlyFlag plies</param>
    /// <returns>Byte array of ply numbers</returns>
    /// <see cref="PlyDesignSelection.ToArrayOfPlies(PlyFlag)"/>
    public static byte[] ToPlyArray(PlyFlag plies)
    {
      var plyList = new List<byte>();

      if ((plies & PlyFlag.One) == PlyFlag.One) plyList.Add((byte)1);
      if ((plies & PlyFlag.Two) == PlyFlag.Two) plyList.Add((byte)(1 << 1));
      if ((plies & PlyFlag.Three) == PlyFlag.Three) plyList.Add((byte)(1 << 2));
      if ((plies & PlyFlag.Four) == PlyFlag.Four) plyList.Add((byte)(1 << 3));
      if ((plies & PlyFlag.Five) == PlyFlag.Five) plyList.Add((byte)(1 << 4));

      return plyList.ToArray();
    }

    /// <summary>
    /// Gets the ply numbers for the plies set in the range flag
    /// </summary>
    /// <param name="plies">PlyFlag plies</param>
    /// <returns>Byte array of ply numbers</returns>
    public static byte[] ToArrayOfPlies(PlyFlag plies)
    {
      var plyList = new List<byte>();

      if ((plies & PlyFlag.One) == PlyFlag.One) plyList.Add(1);
      if ((plies & PlyFlag.Two) == PlyFlag.Two) plyList.Add(2);
      if ((plies & PlyFlag.Three) == PlyFlag.Three) plyList.Add(3);
      if ((plies & PlyFlag.Four) == PlyFlag.Four) plyList.Add(4);
      if ((plies & PlyFlag.Five) == PlyFlag.Five) plyList.Add(5);

      return plyList.ToArray();
    }


    #region SERIALIZATION

    private PlyDesignSelection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      SerializeHelper.DataIn(this, info, context);
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // The category is swapped for its legacy-safe form only while writing, then restored, so the
      // live object keeps its real category.
      MaterialApplicationCategory actualAppCat = _appCat;
      _appCat = MatCatHelper.EnsureMatCatIsLegacySafe(_appCat);

      SerializeHelper.DataOut(this, info, context);

      _appCat = actualAppCat;
    }

    #endregion SERIALIZATION
  }
}
