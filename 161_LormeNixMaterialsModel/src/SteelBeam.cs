/*
 * Describes a steel beam section as an immutable record. The identity fields go to SystemMaterial.
 * The constructor stores cross-section area, depth, flange depth, grade, mass per length, outside
 * diameter, series, shape type, and the steel and web thicknesses, each returned unchanged by its
 * getter. MaterialType is reported as Steel. Nothing is computed or validated, so the stored
 * figures need not agree with one another.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public sealed class SteelBeam : SystemMaterial
   {
      /// <summary>
      /// Seven floats are interleaved with grade, series and steelShape. Within each run, such as
      /// depth and flangeDepth, a swapped pair compiles and is stored in the wrong field.
      /// </summary>
      public SteelBeam(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, 
         Guid manufacturerId, 
         float crossSectionArea, float depth, float flangeDepth, string grade, 
         float massPerLength, float outsideDiameter, string series, 
         SteelShapeType steelShape, float steelThickness, float webThickness, float width)
         : base (key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _crossSectionArea = crossSectionArea;
         _depth = depth;
         _flangeDepth = flangeDepth;
         _grade = grade;
         _massPerLength = massPerLength;
         _outsideDiameter = outsideDiameter;
         _series = series;
         _steelShape = steelShape;
         _steelThickness = steelThickness;
         _webThickness = webThickness;
         _width = width;
      }

      /// <see cref="SteelBeam.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.Steel; }
      }

      /// <see cref="SteelBeam.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      /// <see cref="SteelBeam.CrossSectionArea"/>
      public float CrossSectionArea
      {
         // Stored as supplied; it is not derived from Depth, Width or the thicknesses.
         get { return _crossSectionArea; }
      }

      /// <see cref="SteelBeam.Depth"/>
      public float Depth
      {
         get { return _depth; }
      }

      /// <see cref="SteelBeam.FlangeDepth"/>
      public float FlangeDepth
      {
         get { return _flangeDepth; }
      }

      /// <see cref="SteelBeam.Grade"/>
      public string Grade
      {
         get { return _grade; }
      }

      /// <see cref="SteelBeam.MassPerLength"/>
      public float MassPerLength
      {
         // Given directly, not computed from CrossSectionArea.
         get { return _massPerLength; }
      }

      /// <see cref="SteelBeam.OutsideDiameter"/>
      public float OutsideDiameter
      {
         // Stored for every beam whatever its SteelShape; the class never ties one to the other.
         get { return _outsideDiameter; }
      }

      /// <see cref="SteelBeam.Series"/>
      public string Series
      {
         get { return _series; }
      }

      /// <see cref="SteelBeam.SteelShape"/>
      public SteelShapeType SteelShape
      {
         get { return _steelShape; }
      }

      /// <see cref="SteelBeam.SteelThickness"/>
      public float SteelThickness
      {
         // SteelThickness and WebThickness are separate values, and neither defaults to the other.
         get { return _steelThickness; }
      }

      /// <see cref="SteelBeam.WebThickness"/>
      public float WebThickness
      {
         get { return _webThickness; }
      }

      /// <see cref="SteelBeam.Width"/>
      public float Width
      {
         get { return _width; }
      }

      readonly Guid _manufacturerId;
      readonly float _crossSectionArea;
      readonly float _depth;
      readonly float _flangeDepth;
      readonly string _grade;
      readonly float _massPerLength;
      readonly float _outsideDiameter;
      readonly string _series;
      readonly SteelShapeType _steelShape;
      readonly float _steelThickness;
      readonly float _webThickness;
      readonly float _width;
   }
}
