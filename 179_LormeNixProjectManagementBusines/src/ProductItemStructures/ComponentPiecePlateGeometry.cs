/*
 * Holds the geometry of one plate in a component: plate number, angle, acronym and orientation, on
 * top of the base class's Plies. Acronym maps null to an empty string; the other setters store
 * their values as given. Equality first compares Plies through the base class, then these four
 * properties, and the hash is seeded with the Plies hash so both stay in step.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Pieces;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Component piece geometry information corresponding to <see cref="Plate"/>
    /// </summary>
    [Serializable]
    public sealed class ComponentPiecePlateGeometry : ComponentPieceGeometry
    {
        private string _acronym = string.Empty;
        private short _plateNumber;
        private float _angle;
        private PlateOrientation _orientation; 

        ///<see cref="Plate.PlateNumber"/>
        public short PlateNumber
        {
            get
            {
                return _plateNumber;
            }
            set
            {
                _plateNumber = value;
            }
        }

        ///<see cref="Plate.Angle"/>
        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
            }
        }

        /// <see cref="IPlateable.Acronym"/>
        public string Acronym
        {
            get
            {
                return _acronym;
            }
            set
            {
                // Null becomes an empty string, so assigning null or "" yields equal instances.
                _acronym = value ?? string.Empty;
            }
        }

        ///<see cref="Plate.Orientation"/>
        public PlateOrientation Orientation
        {
            get
            {
                return _orientation; 
            }
            set
            {
                _orientation = value; 
            }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && _comparer.Equals(this, obj as ComponentPiecePlateGeometry);
        }

        public override int GetHashCode()
        {
            var baseHash = base.GetHashCode();
            // The Plies-only hash from the base seeds the builder for the four properties below,
            // so a change in any of them or in Plies feeds into the result.
            return _comparer.GetHashCode(this, baseHash);
        }
        
        private static readonly EqualityBuilder<ComponentPiecePlateGeometry> _comparer =
            new EqualityBuilder<ComponentPiecePlateGeometry>()
                .With(p => p.PlateNumber)
                .With(p => p.Angle)
                .With(p => p.Acronym)
                .With(p => p.Orientation);
    }
}
