/*
 * Describes a shear panel as an immutable record. The identity fields go to SystemMaterial, and
 * the constructor stores panel dimensions, the strapping default, series, use type, weight, screw
 * counts and hold-down distance, each returned unchanged by its getter. MaterialType is fixed to
 * ShearPanel. No value is validated or derived; every figure is whatever the caller supplies.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Entity;
using LormeNix.Materials.Resources;
using LormeNix.Materials.Services;

namespace LormeNix.Materials.Model
{
   public sealed class ShearPanel : SystemMaterial
   {
      /// <summary>
      /// This is a long positional list. panelHeight, panelThickness and nominalWallHeight are
      /// adjacent floats, and minimumScrewQtyTop, minimumScrewQtyBottom and
      /// screwHolesAvailableAtEdges are adjacent shorts, so a swapped pair compiles and is stored
      /// as given.
      /// </summary>
      public ShearPanel(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId,
         float actualWidth, bool includeStrappingByDefault, float panelHeight, float panelThickness, float nominalWallHeight, 
         string series, ShearPanelUseType useType, float weight, short minimumScrewQtyTop, short minimumScrewQtyBottom, short screwHolesAvailableAtEdges, float holdownDistanceToEdge)
         : base(key, name, description, alias, applicationGroup, isObsolete)
      {
         _manufacturerId = manufacturerId;
         _actualWidth = actualWidth;
         _includeStrappingByDefault = includeStrappingByDefault;
         _panelHeight = panelHeight;
         _panelThickness = panelThickness;
         _nominalWallHeight = nominalWallHeight;
         _series = series;
         _useType = useType;
         _weight = weight;
         _minimumScrewQtyTop = minimumScrewQtyTop;
         _minimumScrewQtyBottom = minimumScrewQtyBottom;
         _screwHolesAvailableAtEdges = screwHolesAvailableAtEdges;
         _holdownDistanceToEdge = holdownDistanceToEdge;
      }

      /// <see cref="ExpirableMaterial.MaterialType"/>
      public override MaterialType MaterialType
      {
         get { return MaterialType.ShearPanel; }
      }

      /// <see cref="ShearPanel.ManufacturerId"/>
      public Guid ManufacturerId
      {
         get { return _manufacturerId; }
      }

      /// <see cref="ShearPanel.ActualWidth"/>
      public float ActualWidth
      {
         get { return _actualWidth; }
      }

      /// <see cref="ShearPanel.IncludeStrappingByDefault"/>
      public bool IncludeStrappingByDefault
      {
         // Only a default: the flag is stored and returned, and nothing in this class acts on it.
         get { return _includeStrappingByDefault; }
      }

      /// <see cref="ShearPanel.PanelHeight"/>
      public float PanelHeight
      {
         get { return _panelHeight; }
      }

      /// <see cref="ShearPanel.PanelThickness"/>
      public float PanelThickness
      {
         get { return _panelThickness; }
      }

      /// <see cref="ShearPanel.NominalWallHeight"/>
      public float NominalWallHeight
      {
         // Kept apart from PanelHeight; neither is derived from the other here.
         get { return _nominalWallHeight; }
      }

      public string Series
      {
         get { return _series; }
      }

      /// <see cref="ShearPanel.UseType"/>
      public ShearPanelUseType UseType
      {
         get { return _useType; }
      }

      public float Weight
      {
         get { return _weight; }
      }

      /// <summary>
      /// The screw counts are shorts, so each holds at most 32767, and the type does not rule out
      /// negative values.
      /// </summary>
      public short MinimumScrewQtyTop
      {
         get { return _minimumScrewQtyTop; }
      }

      public short MinimumScrewQtyBottom
      {
         get { return _minimumScrewQtyBottom; }
      }

      public short ScrewHolesAvailableAtEdges
      {
         get { return _screwHolesAvailableAtEdges; }
      }

      /// <summary>
      /// Stored as given; nothing here relates it to ActualWidth.
      /// </summary>
      public float HoldownDistanceToEdge
      {
         get { return _holdownDistanceToEdge; }
      }

      readonly Guid _manufacturerId;
      readonly float _actualWidth;
      readonly bool _includeStrappingByDefault;
      readonly float _panelHeight;
      readonly float _panelThickness;
      readonly float _nominalWallHeight;
      readonly string _series;
      readonly ShearPanelUseType _useType;
      readonly float _weight;
      readonly short _minimumScrewQtyTop;
      readonly short _minimumScrewQtyBottom;
      readonly short _screwHolesAvailableAtEdges;
      readonly float _holdownDistanceToEdge;
   }
}
