using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Engineering;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   /// <summary>
   /// Immutable rectangular engineered wood entry holding both manufacture sizes and the design
   /// sizes used in engineering.
   /// </summary>
   public sealed class RectangularEWP : SystemMaterial
   {
      /// <see cref="SystemMaterial.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.RectangularEWP; }
      }

      /// <see cref="RectangularEWP.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      public string Condition
      {
         get { return _condition; }
      }

      /// <summary>
      /// Gets the nominal density for this RES.
      /// </summary>
      /// <remarks>This is a value from an enumeration that was created by the manufacturer.</remarks>
      public float Density
      {
         get { return _density; }
      }

      /// <summary>
      /// Gets the design depth for this RES.
      /// </summary>
      /// <remarks>
      /// The design depth is the depth <see cref="RectangularEWP.ManufactureDepth"/> of the given material as it
      /// would be used in engineering.
      /// <para/>
      /// This is normally a rounded value of the <see cref="RectangularEWP.ManufactureDepth"/> using a known
      /// engineering practice.
      /// </remarks>
      public float DesignDepth
      {
         get { return _designDepth; }
      }

      /// <summary>
      /// Gets the design usage for this RES.
      /// </summary>
      /// <remarks>This is a value from an enumeration that was created by the manufacturer.</remarks>
      /// <see cref="DesignUsageTypes"/>
      public DesignUsageTypes DesignUsage
      {
         get { return _designUsage; }
      }

      /// <summary>
      /// Gets the design width for this RES.
      /// </summary>
      /// <remarks>
      /// The design width is the width <see cref="RectangularEWP.ManufactureWidth"/> of the given material as it
      /// would be used in engineering.
      /// <para/>
      /// This is normally a rounded value of the <see cref="RectangularEWP.ManufactureWidth"/> using a known
      /// engineering practice.
      /// </remarks>
      public float DesignWidth
      {
         get { return _designWidth; }
      }

      /// <summary>
      /// Gets the grade of this RES.
      /// </summary>
      /// <remarks>This is a value from an enumeration that was created by the manufacturer.</remarks>
      public string Grade
      {
         get { return _grade; }
      }

      /// <summary>
      /// Manufacture sizes are the raw product sizes; DesignDepth and DesignWidth are stored
      /// separately and are not derived from them here.
      /// </summary>
      public float ManufactureDepth
      {
         get { return _manufactureDepth; }
      }

      public float ManufactureWidth
      {
         get { return _manufactureWidth; }
      }

      public string Series
      {
         get { return _series; }
      }

      public string Size
      {
         get { return _size; }
      }

      public string Species
      {
         get { return _species; }
      }

      public string Treatment
      {
         get { return _treatment; }
      }

      public float MaxLength
      {
         get { return _maxLength; }
      }

      /// <summary>
      /// Stored as given; nothing in this class checks it against the sizes.
      /// </summary>
      public bool CanBeRotated
      {
         get { return _canBeRotated; }
      }

      /// <summary>
      /// Every argument is stored unchanged with no checks, so zero, negative or null values pass
      /// through.
      /// </summary>
      public RectangularEWP(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId, string condition, float density, float designDepth, DesignUsageTypes designUsage, float designWidth, string grade, float manufactureDepth, float manufactureWidth, string series, string size, string species, string treatment, float maxLength, bool canBeRotated)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _condition = condition;
         _density = density;
         _designDepth = designDepth;
         _designUsage = designUsage;
         _designWidth = designWidth;
         _grade = grade;
         _manufactureDepth = manufactureDepth;
         _manufactureWidth = manufactureWidth;
         _series = series;
         _size = size;
         _species = species;
         _treatment = treatment;
         _maxLength = maxLength;
         _canBeRotated = canBeRotated;
      }

      /// <summary>
      /// All fields are readonly, so an instance never changes after construction.
      /// </summary>
      readonly Guid _manufacturerId;
      readonly string _condition;
      readonly float _density;
      readonly float _designDepth;
      readonly DesignUsageTypes _designUsage;
      readonly float _designWidth;
      readonly string _grade;
      readonly float _manufactureDepth;
      readonly float _manufactureWidth;
      readonly string _series;
      readonly string _size;
      readonly string _species;
      readonly string _treatment;
      readonly float _maxLength;
      readonly bool _canBeRotated;
   }
}
