/*
 * Describes a sheet material as an immutable record. The identity fields go to SystemMaterial, and
 * grade, length, product type, thickness, mass per area, width and series are stored and returned
 * unchanged. MaterialType is fixed to SheetMaterial.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   /// <summary>
   /// Creates a material that represents a Sheet such as OSB, Plywood, etc.
   /// </summary>
   public sealed class Sheet : SystemMaterial
   {
      /// <summary>
      /// length, thickness, massPerArea and width are floats at separate positions, with
      /// productType between them, so a swap among them compiles and is stored silently.
      /// </summary>
      public Sheet(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
         string grade, float length, SheetProductType productType, float thickness, float massPerArea, float width, string series)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _grade = grade;
         _length = length;
         _productType = productType;
         _thickness = thickness;
         _massPerArea = massPerArea;
         _width = width;
         _series = series;
      }

      /// <see cref="SystemMaterial.MaterialType"/>
      public override MaterialType MaterialType
      {
         // The reported code is SheetMaterial, which is not spelled like the class name.
         get { return MaterialType.SheetMaterial; }
      }

      /// <see cref="Sheet.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }
      /// <see cref="Sheet.Grade"/>
      public string Grade
      {
         get { return _grade; }
      }

      /// <see cref="Sheet.Length"/>
      public float Length
      {
         get { return _length; }
      }

      /// <see cref="Sheet.ProductType"/>
      public SheetProductType ProductType
      {
         // The same SheetProductType enumeration that ShearWallWood uses for its sheathing type.
         get { return _productType; }
      }

      /// <see cref="Sheet.Thickness"/>
      public float Thickness
      {
         get { return _thickness; }
      }

      /// <see cref="Sheet.MassPerArea"/>
      public float MassPerArea
      {
         // Only the per-area figure is stored; this class computes no total mass and no area from
         // Length and Width.
         get { return _massPerArea; }
      }

      /// <see cref="Sheet.Width"/>
      public float Width
      {
         get { return _width; }
      }

      /// <see cref="Sheet.Series"/>
      public string Series
      {
         get { return _series; }
      }

      readonly Guid _manufacturerId;
      readonly string _grade;
      readonly float _length;
      readonly SheetProductType _productType;
      readonly float _thickness;
      readonly float _massPerArea;
      readonly float _width;
      readonly string _series;
   }
}
