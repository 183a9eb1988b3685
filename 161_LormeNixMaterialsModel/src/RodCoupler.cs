/*
 * Describes a rod coupler as an immutable record. The identity fields go to SystemMaterial, and
 * the manufacturer, the two diameters, grade, series and weight are stored and returned unchanged.
 * MaterialType is fixed to RodCoupler.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public sealed class RodCoupler : SystemMaterial
   {
      /// <summary>
      /// Here manufacturerId follows key rather than isObsolete. diameter1 and diameter2 are
      /// adjacent floats, stored in the order given, with no check that either one is the larger.
      /// </summary>
      public RodCoupler(MaterialKey key, Guid manufacturerId, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, float diameter1, float diameter2, RodCouplerGrades grade, string series, float weight)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _diameter1 = diameter1;
         _diameter2 = diameter2;
         _grade = grade;
         _series = series;
         _weight = weight;
      }

      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      public float Diameter1
      {
         get { return _diameter1; }
      }

      public float Diameter2
      {
         get { return _diameter2; }
      }

      public RodCouplerGrades Grade
      {
         get { return _grade; }
      }

      public string Series
      {
         get { return _series; }
      }

      public float Weight
      {
         get { return _weight; }
      }

      /// <see cref="SystemMaterial.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.RodCoupler; }
      }

      readonly Guid _manufacturerId;
      readonly float _diameter1;
      readonly float _diameter2;
      readonly RodCouplerGrades _grade;
      readonly string _series;
      readonly float _weight;
   }
}
