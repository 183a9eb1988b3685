/*
 * Holds the data shared by plate materials. The constructor passes the identity fields to
 * SystemMaterial and stores manufacturer, dimensions, mass per area, type, size, area and coating,
 * each returned unchanged by its getter. MaterialType is fixed to Plate, while Kind is left to
 * subclasses. Area is not computed here; it is taken from whichever subclass calls the
 * constructor.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public abstract class Plate : SystemMaterial
   {
      public override MaterialType MaterialType
      {
         get { return MaterialType.Plate; }
      }

      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      /// <summary>
      /// Stored as the subclass supplies it: RegularPlate passes width*length, so width 4 and
      /// length 6 give 24, while SideStepPlate passes its own area argument.
      /// </summary>
      public float Area
      {
         get { return _area; }
      }

      public string Coating
      {
         get { return _coating; }
      }

      public float Length
      {
         get { return _length; }
      }

      public float MassPerArea 
      {
         get { return _massPerArea; }
      }

      public abstract PlateKinds Kind { get; }

      public string Type
      {
         get { return _plateType; }
      }

      public string Size
      {
         get { return _size; }
      }

      public float Weight
      {
         get { return _weight; }
      }

      public float Width
      {
         get { return _width; }
      }

      /// <summary>
      /// Most values are adjacent floats, so the argument order must match exactly; note that area
      /// comes after width, not next to length.
      /// </summary>
      public Plate(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup,
         bool isObsolete, Guid manufacturerId,
         float length, float massPerArea, string plateType, string size, float weight, float width, float area, string coating)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _length = length;
         _massPerArea = massPerArea;
         _plateType = plateType;
         _size = size;
         _weight = weight;
         _width = width;
         _area = area;
         _coating = coating;
      }

      readonly Guid _manufacturerId;
      readonly float _area;
      readonly string _coating;
      readonly float _length;
      readonly float _massPerArea;
      readonly string _plateType;
      readonly string _size;
      readonly float _weight;
      readonly float _width;
   }
}
