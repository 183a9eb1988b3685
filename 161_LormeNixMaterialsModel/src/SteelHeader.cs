/*
 * Describes a steel header as an immutable record of manufacturer, series, grade, size and
 * dimensions, with the identity fields passed to SystemMaterial; MaterialType is fixed to
 * SteelHeader.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public sealed class SteelHeader : SystemMaterial
   {
      public override MaterialType MaterialType
      {
         get { return MaterialType.SteelHeader; }
      }

      /// <summary>
      /// Spelled ManufactureId here, while the other materials in this namespace expose
      /// ManufacturerId, so code that reads both by name must handle each spelling.
      /// </summary>
      public Guid ManufactureId
      {
         get { return _manufactureId; }
      }

      public string Grade
      {
         get { return _grade; }
      }

      public string Size
      {
         get { return _size; }
      }

      public float Width
      {
         get { return _width; }
      }

      public float Depth
      {
         get { return _depth; }
      }

      public string Series
      {
         get { return _series; }
      }

      public float Length
      {
         get { return _length; }
      }

      public float Weight
      {
         get { return _weight; }
      }

      /// <summary>
      /// manufactureId comes second, after key. series, grade and size are three adjacent strings,
      /// and width, depth, length and weight are four adjacent floats, so any swap compiles
      /// silently.
      /// </summary>
      public SteelHeader(MaterialKey key, Guid manufactureId, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, string series, string grade, string size, float width, float depth, float length, float weight)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufactureId = manufactureId;
         _grade = grade;
         _size = size;
         _series = series;
         _width = width;
         _depth = depth;
         _length = length;
         _weight = weight;
      }

      readonly Guid _manufactureId;
      readonly string _grade;
      readonly string _size;
      readonly string _series;
      readonly float _width;
      readonly float _depth;
      readonly float _length;
      readonly float _weight;
   }
}
