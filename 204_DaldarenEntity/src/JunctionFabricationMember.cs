/*
 * Wraps one simulator template member of a junction so it can be fabricated with a chosen
 * material, a local offset and a wall side; most properties pass straight through to the template
 * member. The Material setter makes the selection's flatness match the template member and then
 * copies the material's actual width onto it, so material and member width stay in step. Start
 * location and offset both read the parent template's mirroring flag. The constructor sets the
 * template member before Material, because the setter reads it.
 */
using System.Collections.Generic;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.SupportedMaterials;
using Daldaren.Settings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
  public class JunctionFabricationMember
  {

    JunctionSimulatorTemplateMember templateMember;
    NonDesignMaterialSelection material;
    float memberOffset = 0.0F;
    JunctionFabricationTemplate parentTemplate;
    JunctionTemplateMemberWallSide wallSide;

    internal JunctionSimulatorTemplateMember TemplateMember
    {
      get { return templateMember; }
    }

    public NonDesignMaterialSelection Material
    {
      get { return material; }
      set 
      {
        // A flat template member with a non-flat selection gets a new selection built from value
        // with the flat argument true, and the reverse case gets false; when they already agree,
        // value is stored as given.
        if (templateMember.IsFlat && !value.SelectedMaterialIsFlat)
          material = NonDesignMaterialSelection.NewInstance(value, true);
        else if (!templateMember.IsFlat && value.SelectedMaterialIsFlat)
          material = NonDesignMaterialSelection.NewInstance(value, false);
        else
          material = value;
        // The width comes from the stored selection, not the incoming one, so it reflects any
        // flatness conversion done above.
        templateMember.MemberWidth = material.SelectedInstanceMaterial.ActualWidth;
      }
    }

    public int Ply
    {
	  get { return templateMember.Ply; }
	  set { templateMember.Ply = value; }
    }

    public float MemberStartLocation
    {
      // Adds the stored offset as it was set, without the sign flip that MemberOffset applies when
      // mirrored.
      get { return templateMember.GetStartLocation(parentTemplate.MembersMirrored) + memberOffset; }
    }

    public bool IsFlat
    {
      get { return templateMember.IsFlat; }
    }

    public bool FabricatedButNoMember
    {
      get { return templateMember.FabricatedButNoMember; }
      set { templateMember.FabricatedButNoMember = value; }
    }

    public bool CanMemberBeFabricated
    {
      get { return templateMember.CanMemberBeResolved (); }
    }

    public int WidthAdjustmentPriority
    {
      get { return templateMember.Properties.AdjustmentOrder; }
    }

    public int MaxPly
    {
      get { return templateMember.Properties.MaximumPlies; }
    }

    public float MemberOffset
    {
      get
      {
        // Mirroring only changes what is read back: set 1.5 while the parent is mirrored, and the
        // getter returns -1.5 while the field keeps 1.5.
        if (parentTemplate.MembersMirrored)
          return memberOffset * -1.0F;
        else
          return memberOffset;
      }
      set { memberOffset = value; }
    }

    public JunctionTemplateMemberHorizontalJustification HorizontalJustification
    {
      get { return templateMember.Properties.HorizontalJustification; }
    }

    public JunctionTemplateMemberVerticalJustification VerticalJustification
    {
      get { return templateMember.Properties.VerticalJustification; }
    }

    public JunctionTemplateMemberType MemberType
    {
      get { return templateMember.Properties.MemberType; }
    }

    public JunctionSimulatorTemplateMemberProperties TemplateProperties
    {
      get { return templateMember.Properties; }
    }

    public List<IWoodWallMember> FabricatedMembers
    {
      get { return templateMember.FabricatedMembers; }
    }

    public JunctionTemplateMemberWallSide WallSide
    {
      get { return wallSide; }
      set { wallSide = value; }
    }
    #region Public Methods

    /// <summary>
    /// parentTemplate is assigned last; the Material setter does not read it, but
    /// MemberStartLocation and MemberOffset need it before they are used.
    /// </summary>
    public JunctionFabricationMember(JunctionFabricationTemplate parent, JunctionSimulatorTemplateMember jtMbr, NonDesignMaterialSelection mat)
    {
      templateMember = jtMbr;
      // The incoming selection is copied through NewInstance and then goes through the setter, so
      // the flatness rule and the width update also apply at construction.
      Material = NonDesignMaterialSelection.NewInstance(mat);
      parentTemplate = parent;
    }

    /// <summary>
    /// Side cutters and horizontal span clips count their material's actual width, rungs count the
    /// rung length, and every other member type counts 0.
    /// </summary>
    public float HorizontalCoverage
    {
      get 
      {
        float totalCoverage = 0.0F;
        switch (MemberType)
        {
          case JunctionTemplateMemberType.SideCutter:
          case JunctionTemplateMemberType.SpanClipHorizontal:
            totalCoverage = Material.SelectedInstanceMaterial.ActualWidth;
            break;
          case JunctionTemplateMemberType.Rung:
            totalCoverage = templateMember.GetRungLength();
            break;
          default:
            break;
        }
        return totalCoverage;
      }
    }

    public LineEq GetRepeatingMemberBoundingExtentLine(bool topLine)
    {
      return templateMember.GetRepeatingMemberBoundingExtentLine(topLine);
    }

    public LineEq GetSingleMemberBoundingExtentLine(bool startLine)
    {
      return templateMember.GetSingleMemberBoundingExtentLine(startLine);
    }

    public Daldaren.Geometry.LineSeg GetRungLocationSeg()
    {
      return templateMember.GetRungLocationSeg();
    }

    public override string ToString()
    {
      // Reports the member type and the offset-adjusted start location, for example "Rung Loc:
      // 12.5".
      return templateMember.MemberType.ToString() + " Loc: " + MemberStartLocation.ToString();
    }
    #endregion

  }
}
