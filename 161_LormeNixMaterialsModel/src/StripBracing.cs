/*
 * Holds the data shared by strip bracing materials. The identity fields go to SystemMaterial, and
 * manufacturer, gauge, length, mass per length, strap shape, thickness, width and series are
 * stored and returned unchanged. The class is abstract; RolledStripBracing derives from it and
 * overrides MaterialType to report RolledStripBracing.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public abstract class StripBracing : SystemMaterial
   {
      /// <summary>
      /// Reports NullMaterial, so a subclass that does not override this never gets a real material
      /// type.
      /// </summary>
      public override MaterialType MaterialType
      {
         get { return MaterialType.NullMaterial; }
      }

      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      /// <summary>
      /// Gauge and Thickness are stored separately; neither is computed from the other.
      /// </summary>
      public float Gauge
      {
         get { return _gauge; }
      }

      public float Length
      {
         get { return _length; }
      }

      public float MassPerLength
      {
         // A per-length figure only; no total mass is computed from Length.
         get { return _massPerLength; }
      }

      public StrapShapeType StrapShape
      {
         get { return _strapShape; }
      }

      public float Thickness
      {
         get { return _thickness; }
      }

      public float Width
      {
         get { return _width; }
      }

      public string Series
      {
         get { return _series; }
      }

      /// <summary>
      /// Derived classes forward their arguments in this exact order. gauge, length and
      /// massPerLength are adjacent floats, so a swap in either constructor goes unnoticed.
      /// </summary>
      public StripBracing(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
         float gauge, float length, float massPerLength, StrapShapeType strapShape, float thickness, float width, string series)
         : base (key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _gauge = gauge;
         _length = length;
         _massPerLength = massPerLength;
         _strapShape = strapShape;
         _thickness = thickness;
         _width = width;
         _series = series;
      }

      readonly Guid _manufacturerId;
      readonly float _gauge;
      readonly float _length;
      readonly float _massPerLength;
      readonly StrapShapeType _strapShape;
      readonly float _thickness;
      readonly float _width;
      readonly string _series;
   }
}
