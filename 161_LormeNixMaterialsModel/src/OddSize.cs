/*
 * Describes an odd-size lumber material as an immutable record. The constructor hands the shared
 * identity fields to PredefinedUserMaterial and keeps the sizing, treatment and camber values,
 * which the getters return unchanged. MaterialType is fixed to OddSizeLumber. SameUserMaterial is
 * the only logic: it decides whether another item carries the same odd-size data by comparing
 * stored values field by field.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public class OddSize : PredefinedUserMaterial
   {
      public override MaterialType MaterialType 
      {
         get { return MaterialType.OddSizeLumber; }
      }

      public float DepthUndersize
      {
         get { return _depthUndersize; }
      }

      public float NominalDepthUndersize
      {
         get { return _nominalDepthUndersize; }
      }

      public float NominalWidthUndersize
      {
         get { return _nominalWidthUndersize; }
      }

      /// <summary>
      /// Key of the lumber this odd size refers to; it is stored as given, with no lookup or check
      /// here.
      /// </summary>
      public MaterialKey ParentLumberKey
      {
         get { return _parentMaterialKey; }
      }

      public string Size
      {
         get { return _size; }
      }

      public float WidthUndersize
      {
         get { return _widthUndersize; }
      }

      public float MaxLength
      {
         get { return _maxLength; }
      }

      public OddSizeTreatmentType TreatmentType
      {
         get { return _treatmentType; }
      }

      public string TreatmentCode
      {
         get { return _treatmentCode; }
      }

      public bool IsCambered
      {
         get { return _isCambered; }
      }

      public float CamberRadius
      {
         get { return _camberRadius; }
      }



      /// <summary>
      /// Arguments are positional and many neighbouring ones are floats, so swapping two, such as
      /// depthUndersize and nominalDepthUndersize, still compiles and silently stores the wrong
      /// values.
      /// </summary>
      public OddSize(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, float depthUndersize, float nominalDepthUndersize, float nominalWidthUndersize, MaterialKey parentMaterialKey, string size, float widthUndersize, OddSizeTreatmentType treatmentType, string treatmentCode, bool isCambered, float camberRadius, float maxLength)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _depthUndersize = depthUndersize;
         _nominalDepthUndersize = nominalDepthUndersize;
         _nominalWidthUndersize = nominalWidthUndersize;
         _parentMaterialKey = parentMaterialKey;
         _size = size;
         _widthUndersize = widthUndersize;
         _treatmentType = treatmentType;
         _treatmentCode = treatmentCode;
         _isCambered = isCambered;
         _camberRadius = camberRadius;
         _maxLength = maxLength;
      }

      /// <see cref="ExpirableMaterial.SameAfterExpiringIsIgnored"/>
      protected override bool SameUserMaterial(UserMaterial item)
      {
         // The cast throws InvalidCastException if item is not an OddSize, so callers must pass
         // only items of this type.
         OddSize that = (OddSize) item;
         // Floats use exact equality, so 1.5 and 1.5000001 differ, and strings compare by value.
         // _maxLength is left out, so two items that differ only in MaxLength compare as the same.
         // A new field takes part only if it is added to this list.
         return (_depthUndersize == that._depthUndersize
             && _nominalDepthUndersize == that._nominalDepthUndersize
             && _nominalWidthUndersize == that._nominalWidthUndersize
             && _parentMaterialKey == that._parentMaterialKey
             && _size == that._size
             && _widthUndersize == that._widthUndersize
             && _treatmentType == that.TreatmentType
             && _treatmentCode == that.TreatmentCode
             && _isCambered == that.IsCambered
             && _camberRadius == that.CamberRadius);
      }

      readonly float _depthUndersize;
      readonly float _nominalDepthUndersize;
      readonly float _nominalWidthUndersize;
      readonly MaterialKey _parentMaterialKey;
      readonly string _size;
      readonly float _widthUndersize;
      readonly float _maxLength;
      readonly OddSizeTreatmentType _treatmentType;
      readonly string _treatmentCode;
      readonly bool _isCambered;
      readonly float _camberRadius;
   }
}
