/*
 * Holds the settings shared by the truss end details drawn on a truss plaque: leg-down vertical
 * ply counts, the additional vertical style, overlap distance, link offset, bottom chord
 * adjustment and an end member material. Instances come from defaults, a copy of another instance,
 * roof detail data, or saved settings, and each constructor fills a different subset of fields.
 * The Uses… properties decide which of these values matter for the current configuration, and
 * SameProperties compares two instances only on those values. The serialization hooks pass the
 * material through NonDesignMaterialSelection.Intern after loading.
 */
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.EntityTypes;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Persistence;
using Daldaren.Shared.Displayproperties;
using Daldaren.Shared.Framework;
using Daldaren.Utilities.Properties;
using static Daldaren.Shared.Units;
using static Daldaren.SuiteHelpers.Facilities;
using System;
using System.Runtime;
using System.Runtime.Serialization;
using static Daldaren.Utilities.ProgramConfiguration;

namespace Daldaren.Shared.DisplayProperties
{
   /// <summary>
   /// Base class for property sets that describe how a truss end will be detailed on the truss plaque. This base
   /// class holds the properties that can apply to different truss end details. Inherited classes will further
   /// customize the properties.
   /// </summary>
   [Serializable]
   abstract public class EndDetailPropertiesBase : CustomizableDetailProperties, IRoofTrussDetailProperty 
   {
      protected EndVerticalPlyCount legDownEndVerticalPlies;
      protected AdditionalEndVerticalPlyCount additionalLegDownEndVerticalPlies;
      protected AdditionalVerticalStyleType additionalVerticalStyle;
      protected float overlapDistance;
      protected float legDownLinkOffset;
      protected StringPickerNode legDownLinkedStringPickerNode;
      [NonSerialized]
      private LormeNix.ModeledTruss.ITrussMemberMaterial selectedEndMemberMaterial;
      /// <summary>
      /// May be null after the detail-data or settings constructors; the EndMemberMaterial getter
      /// creates it on first read.
      /// </summary>
      private NonDesignMaterialSelection endMemberMaterial;
      protected float legDownBCAdjustment;

      protected EndDetailPropertiesBase()
      {
         InitializeDefaultValues();
      }

      protected EndDetailPropertiesBase(EndDetailPropertiesBase src)
          : base(src)
      {
         legDownEndVerticalPlies = src.legDownEndVerticalPlies;
         additionalLegDownEndVerticalPlies = src.additionalLegDownEndVerticalPlies;
         legDownLinkOffset = src.legDownLinkOffset;
         additionalVerticalStyle = src.additionalVerticalStyle;
         overlapDistance = src.overlapDistance;
         // Builds a new StringPickerNode from the source's node instead of sharing it, so later
         // edits to the copy do not change the source.
         legDownLinkedStringPickerNode = new StringPickerNode(src.LegDownLinkedStringPickerNode);
         // The material selection is duplicated through NonDesignMaterialSelection.NewInstance,
         // but selectedEndMemberMaterial on the next line is the same reference as the source's.
         EndMemberMaterial = src.EndMemberMaterial == null ? null : NonDesignMaterialSelection.NewInstance(src.EndMemberMaterial);
         selectedEndMemberMaterial = src.selectedEndMemberMaterial;
         legDownBCAdjustment = src.legDownBCAdjustment;
      }

      protected EndDetailPropertiesBase(IRoofEndDetailData detailData)
      {
         // The detail data's ply counts and style are cast straight to the enums, so their numeric
         // values must match the enum members.
         additionalLegDownEndVerticalPlies = (AdditionalEndVerticalPlyCount)detailData.AdditionalLegDownEndVerticalPlies;
         legDownEndVerticalPlies = (EndVerticalPlyCount)detailData.LegDownEndVerticalPlies;
         additionalVerticalStyle = (AdditionalVerticalStyleType)detailData.AdditionalVerticalStyle;
         // Distances in detail data are in suite units and are converted to internal units here,
         // unlike the settings constructor, which copies them unchanged.
         legDownLinkOffset = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.LegDownAdditionalVerticalOffset);
         overlapDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.OverlapDistance);
         legDownBCAdjustment = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.LegDownBCAdjustment);
      }

      /// <summary>
      /// Leaves legDownLinkOffset at zero and the link picker node null, so
      /// UsesLegDownLinkOffsetProp stays false until a node is assigned.
      /// </summary>
      protected EndDetailPropertiesBase(EndDetailSettingsBase settings)
      {
         additionalLegDownEndVerticalPlies = settings.AdditionalLegDownEndVerticalPlies;
         legDownBCAdjustment = settings.LegDownBCAdjustment;
         additionalVerticalStyle = settings.AdditionalVerticalStyle;
         legDownEndVerticalPlies = settings.LegDownEndVerticalPlies;
         overlapDistance = settings.OverlapDistance;
      }

      public abstract bool IsLegDown { get; }

      public virtual EndVerticalPlyCount LegDownEndVerticalPlies
      {
         get { return legDownEndVerticalPlies; }
         set { legDownEndVerticalPlies = value; }
      }

      public virtual AdditionalEndVerticalPlyCount AdditionalLegDownEndVerticalPlies
      {
         get { return additionalLegDownEndVerticalPlies; }
         set { additionalLegDownEndVerticalPlies = value; }
      }

      public AdditionalVerticalStyleType AdditionalVerticalStyle
      {
         get { return additionalVerticalStyle; }
         set { additionalVerticalStyle = value; }
      }

      public float OverlapDistance
      {
         get { return overlapDistance; }
         set { overlapDistance = value; }
      }

      public float LegDownBCAdjustment
      {
         get { return legDownBCAdjustment; }
         set { legDownBCAdjustment = value; }
      }

      public virtual float LegDownLinkOffset
      {
         get { return legDownLinkOffset; }
         set { legDownLinkOffset = value; }
      }

      public virtual StringPickerNode LegDownLinkedStringPickerNode
      {
         get { return legDownLinkedStringPickerNode; }
         set { legDownLinkedStringPickerNode = value; }
      }

      /// <summary>
      /// Default for the base class; together with SetLegDown returning false, an end type has no
      /// automatic leg-down unless a derived class overrides both.
      /// </summary>
      public virtual bool AllowsAutoLegDown => false;

      public virtual bool SetLegDown()
      {
         return false;
      }

      public NonDesignMaterialSelection EndMemberMaterial
      {
         get
         {
            if (endMemberMaterial == null)
            {
               // Created lazily for the Truss category under the root organization, so this getter
               // does not return null even when a constructor skipped the field.
               endMemberMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Truss, RootOrganization.Id);
            }
            return endMemberMaterial;
         }
         set { endMemberMaterial = value; }
      }

      public LormeNix.ModeledTruss.ITrussMemberMaterial SelectedEndMemberMaterial
      {
         get { return selectedEndMemberMaterial; }
         set { selectedEndMemberMaterial = value; }
      }

      /// <summary>
      /// Does nothing here; derived classes override it to fill their material selections from the
      /// truss type materials.
      /// </summary>
      public virtual void UpdateMemberMaterialSelections(TrussTypeMaterialProperties materials, bool useLeftEndMaterials, Guid facilityId)
      {
      }

      /// <summary>
      /// Answers only for the EndDetailHTL member; every other member gets null.
      /// </summary>
      public virtual NonDesignMaterialSelection SelectedMemberMaterial(EntityTypeMember member)
      {
         if (member == EntityTypeMember.EndDetailHTL)
         {
            return EndMemberMaterial;
         }

         return null;
      }

      public override void InitializeDefaultValues()
      {
         legDownEndVerticalPlies = EndVerticalPlyCount.One;
         additionalLegDownEndVerticalPlies = AdditionalEndVerticalPlyCount.One;
         additionalVerticalStyle = AdditionalVerticalStyleType.Full;
         // The default overlap is one inch, converted to internal length units.
         overlapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches);
         endMemberMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Truss, RootOrganization.Id);
         selectedEndMemberMaterial = null;
         legDownBCAdjustment = 0;
      }

      #region ISerializable implementation

      /// <summary>
      /// Calls the base deserialization constructor and reads no fields of its own.
      /// </summary>
      protected EndDetailPropertiesBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
         : base(info, context)
      {
      }

      public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         base.GetObjectData(info, context);
      }

      public override void OnDeserialization(Object sender)
      {
         base.OnDeserialization(sender);

         // Reading EndMemberMaterial first makes sure a selection exists, and the value returned
         // by Intern replaces it.
         EndMemberMaterial = NonDesignMaterialSelection.Intern(EndMemberMaterial);
      }

      #endregion

      /// <summary>
      /// Returns false when other is not an EndDetailPropertiesBase. Ply counts are always
      /// compared. The other values are compared only when this instance's Uses… flag is true, and
      /// float distances are compared with a tolerance. For example, when IsLegDown is false, two
      /// instances whose legDownBCAdjustment values differ still count as the same.
      /// </summary>
      private protected override bool SameProperties(CustomizableDetailProperties other)
      {
         if (other is EndDetailPropertiesBase detailOther)
         {
            if (!base.SameProperties(other))
            {
               return false;
            }

            if (legDownEndVerticalPlies != detailOther.legDownEndVerticalPlies)
            {
               return false;
            }

            if (additionalLegDownEndVerticalPlies != detailOther.additionalLegDownEndVerticalPlies)
            {
               return false;
            }

            if (UsesLegDownLinkOffsetProp && !legDownLinkOffset.EqualWithinTolerance(detailOther.legDownLinkOffset))
            {
               return false;
            }

            if (UsesAdditionalVerticalStyleProp && additionalVerticalStyle != detailOther.additionalVerticalStyle)
            {
               return false;
            }

            if (UsesOverlapDistanceProp && !overlapDistance.EqualWithinTolerance(detailOther.overlapDistance))
            {
               return false;
            }

            // Uses the != operator of NonDesignMaterialSelection, not a field-by-field comparison.
            if (UsesEndMemberMaterial && (EndMemberMaterial != detailOther.EndMemberMaterial))
            {
               return false;
            }

            if (UsesLegDownBCAdjustmentProp && !legDownBCAdjustment.EqualWithinTolerance(detailOther.legDownBCAdjustment))
            {
               return false;
            }

            return true;
         }

         return false;
      }

      public virtual bool UsesEndMemberMaterial => false;

      public bool UsesLegDownBCAdjustmentProp => IsLegDown;

      /// <summary>
      /// False under the RoofXL configuration, when the additional ply count is None, or when the
      /// end is not leg-down. For example, a leg-down end outside RoofXL with
      /// AdditionalEndVerticalPlyCount.One uses the style.
      /// </summary>
      public bool UsesAdditionalVerticalStyleProp => !IsCurrentConfiguration(LormeNix.Settings.Configuration.RoofXL) && AdditionalLegDownEndVerticalPlies != AdditionalEndVerticalPlyCount.None && IsLegDown;

      /// <summary>
      /// Overlap distance matters only when the additional vertical style is in use and is set to
      /// Overlap; with Full it is ignored.
      /// </summary>
      public virtual bool UsesOverlapDistanceProp => UsesAdditionalVerticalStyleProp && AdditionalVerticalStyle == AdditionalVerticalStyleType.Overlap;

      /// <summary>
      /// True only when the picker node holds a LegDownLinkedNode whose LinkType is Flat, FlushLink
      /// or PlanViewOverlapLink. A null node or null data gives false through the null-conditional
      /// access.
      /// </summary>
      public bool UsesLegDownLinkOffsetProp => LegDownLinkedStringPickerNode?.data is LegDownLinkedNode { LinkType: LinkType.Flat or LinkType.FlushLink or LinkType.PlanViewOverlapLink };

      /// <summary>
      /// Resets the same leg-down values as InitializeDefaultValues but leaves endMemberMaterial,
      /// legDownLinkOffset and the linked picker node as they are.
      /// </summary>
      public void ResetLegdownProperties()
      {
         legDownEndVerticalPlies = EndVerticalPlyCount.One;
         additionalLegDownEndVerticalPlies = AdditionalEndVerticalPlyCount.One;
         additionalVerticalStyle = AdditionalVerticalStyleType.Full;
         overlapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches);
         selectedEndMemberMaterial = null;
         legDownBCAdjustment = 0;
      }
   }
}
