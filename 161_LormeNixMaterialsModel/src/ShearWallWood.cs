/*
 * Describes a wood shear wall assembly as an immutable record. The identity fields go to
 * SystemMaterial. The constructor stores series, sheathing type and thickness, whether the
 * sheathing is structural, nail size, edge, field and stud spacing, and whether the wall is
 * blocked. MaterialType is fixed to ShearWallWood, and the getters return the stored values
 * unchanged.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public sealed class ShearWallWood : SystemMaterial
   {
      /// <summary>
      /// manufacturerId comes second, before name. edgeSpacing, fieldSpacing and studSpacing are
      /// three adjacent floats, so the argument order must match exactly, or values land in the
      /// wrong field without a compile error.
      /// </summary>
      public ShearWallWood(MaterialKey key, Guid manufacturerId, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, string series, 
         SheetProductType sheathingType, bool structuralSheathing, float sheathingThickness, NailSizeType nailSize, 
         float edgeSpacing, float fieldSpacing, float studSpacing, bool blocked)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _series = series;
         _sheathingType = sheathingType;
         _structuralSheathing = structuralSheathing;
         _sheathingThickness = sheathingThickness;
         _nailSize = nailSize;
         _edgeSpacing = edgeSpacing;
         _fieldSpacing = fieldSpacing;
         _studSpacing = studSpacing;
         _blocked = blocked;
      }

      /// <see cref="ShearWallWood.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      /// <see cref="ShearWallWood.Series"/>
      public string Series
      {
         get { return _series; }
      }

      /// <see cref="ShearWallWood.SheathingType"/>
      public SheetProductType SheathingType
      {
         get { return _sheathingType; }
      }

      /// <see cref="ShearWallWood.StructuralSheathing"/>
      public bool StructuralSheathing
      {
         // Stored independently of SheathingType; nothing here checks that the two agree.
         get { return _structuralSheathing; }
      }

      /// <see cref="ShearWallWood.SheathingThickness"/>
      public float SheathingThickness
      {
         get { return _sheathingThickness; }
      }

      public NailSizeType NailSize
      {
         get { return _nailSize; }
      }

      /// <see cref="ShearWallWood.EdgeSpacing"/>
      public float EdgeSpacing
      {
         get { return _edgeSpacing; }
      }

      /// <see cref="ShearWallWood.FieldSpacing"/>
      public float FieldSpacing
      {
         // Field and edge spacing are independent values, and no ordering between them is enforced
         // here.
         get { return _fieldSpacing; }
      }

      /// <see cref="ShearWallWood.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.ShearWallWood; }
      }

      /// <see cref="ShearWallWood.StudSpacing"/>
      public float StudSpacing
      {
         get { return _studSpacing; }
      }

      /// <see cref="ShearWallWood.Blocked"/>
      public bool Blocked
      {
         // A plain flag from the caller; this class derives nothing from it.
         get { return _blocked; }
      }

      readonly Guid _manufacturerId;
      readonly string _series;
      readonly SheetProductType _sheathingType;
      readonly bool _structuralSheathing;
      readonly float _sheathingThickness;
      readonly NailSizeType _nailSize;
      readonly float _edgeSpacing;
      readonly float _fieldSpacing;
      readonly float _studSpacing;
      readonly bool _blocked;
   }
}
