using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    /// <summary>
    /// The cantilevered gable framing set's members that part 088's fabricator and manager read
    /// (written from them): the sprockets' material and where they stand, the waling plate, and the
    /// set's grid.
    /// </summary>
    public partial class GableFraming
    {
        private IEntity walingPlate;

        /// <summary>
        /// The grid of the set's settings (a copy of them, as the manager shows them).
        /// </summary>
        public DisplayCantileveredGableFramingProperties GetDisplayProperties()
        {
            return new DisplayCantileveredGableFramingProperties(properties);
        }

        /// <summary>
        /// The material the support members (sprockets) are made of.
        /// </summary>
        public DesignMaterialSelection SprocketMemberMaterial
        {
            get { return properties.SprocketMaterial; }
        }

        /// <summary>
        /// Whether the set has a waling plate: one whose material is chosen.
        /// </summary>
        public bool IsWalingPlateRequired
        {
            get { return properties.WalingPlateMaterial != null && properties.WalingPlateMaterial.SelectedInstanceMaterial != null; }
        }

        /// <summary>
        /// Where the waling plate's top stands relative to the gable's top chords: at the underside of
        /// the sprockets that bear on it (their depth below).
        /// </summary>
        public float WalingPlateElevationRelativeToGable
        {
            get
            {
                IMaterial material = properties.SprocketMaterial?.SelectedInstanceMaterial;
                return material == null ? 0f : -material.ActualDepth;
            }
        }

        /// <summary>
        /// The waling plate (a ledger on the gable truss's face); setting it makes it one of the set's
        /// members.
        /// </summary>
        public IEntity WalingPlate
        {
            get { return walingPlate; }
            set
            {
                if (walingPlate != null && !ReferenceEquals(walingPlate, value))
                    RemoveEntity(walingPlate);
                walingPlate = value;
                if (walingPlate != null)
                    AddEntity(walingPlate);
            }
        }

        /// <summary>
        /// Takes the waling plate out of the set and the model.
        /// </summary>
        public void ClearWalingPlate()
        {
            if (walingPlate == null)
                return;
            IEntity plate = walingPlate;
            walingPlate = null;
            RemoveEntity(plate);
            if (plate.Parent != null)
                plate.Parent.InitiateEntityDelete(plate);
        }

        /// <summary>
        /// Takes the support members (every member but the waling plate) out of the set and the model.
        /// </summary>
        public void ClearSupportMembers()
        {
            foreach (IEntity member in entities.Cast<IEntity>().Where(e => !ReferenceEquals(e, walingPlate)).ToList())
            {
                RemoveEntity(member);
                if (member.Parent != null)
                    member.Parent.InitiateEntityDelete(member);
            }
        }

        /// <summary>
        /// Where the support members between the two outer ones stand (on the line between their inner
        /// points): the fewest members that keep every gap within the sprocket spacing, at even gaps;
        /// with increaseOutsideSpacing the inner gaps are at the full spacing and the remainder is taken up
        /// at the outside (the two outer gaps share it). None when the outer members are within one
        /// spacing of each other.
        /// </summary>
        public List<FPoint> CalculateSupportMemberLocations(bool increaseOutsideSpacing, FPoint firstInnerPoint, FPoint secondInnerPoint)
        {
            List<FPoint> locations = new List<FPoint>();
            if (firstInnerPoint == null || secondInnerPoint == null)
                return locations;
            float spacing = properties.SprocketSpacing;
            float length = firstInnerPoint.Distance(secondInnerPoint);
            if (spacing <= Units.ToleranceDistance || length <= spacing + Units.ToleranceDistance)
                return locations;
            int gaps = (int)Math.Ceiling((length - Units.ToleranceDistance) / spacing);
            List<float> offsets = new List<float>();
            if (increaseOutsideSpacing)
            {
                // The inner gaps at the spacing, the rest shared by the two outer gaps.
                float outer = (length - (gaps - 2) * spacing) / 2f;
                for (int i = 0; i < gaps - 1; i++)
                    offsets.Add(outer + i * spacing);
            }
            else
            {
                float gap = length / gaps;
                for (int i = 1; i < gaps; i++)
                    offsets.Add(i * gap);
            }
            foreach (float offset in offsets)
            {
                float t = offset / length;
                locations.Add(new FPoint(firstInnerPoint.X + (secondInnerPoint.X - firstInnerPoint.X) * t,
                    firstInnerPoint.Y + (secondInnerPoint.Y - firstInnerPoint.Y) * t));
            }
            return locations;
        }
    }
}
