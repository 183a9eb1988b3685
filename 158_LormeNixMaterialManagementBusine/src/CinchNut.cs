/*
 * Holds a cinch nut as an immutable proprietary material. The internal constructor forwards the
 * shared material data to ProprietaryMaterial and stores outside and inside diameters, capacity,
 * deflection, travel distance, series and weight in readonly fields. Getters only return those
 * fields, and MaterialClassType identifies every instance as MaterialClassType.CinchNut.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup( "material" )]
    public sealed class CinchNut : ProprietaryMaterial, ICinchNut
    {
        /// <summary>
        /// Readonly fields; after the parameterless constructor the floats stay at 0 and series
        /// stays null.
        /// </summary>
        private readonly float _outsideDiameter;
        private readonly float _insideDiameter;
        private readonly float _capacity;
        private readonly float _deflection;
        private readonly float _travelDistance;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public CinchNut() { }

        /// <summary>
        /// Stores every argument as given, with no range checks, so a zero or negative diameter or
        /// capacity is kept unchanged. The empty string and both false values passed to the base
        /// are fixed for every cinch nut.
        /// </summary>
        internal CinchNut( Guid materialsId,
                           Guid materialCategoriesId, Guid manufacturerId,
                           string name, string description, string alias, Guid? imagesId, object image,
                           float outsideDiameter, float insideDiameter, float capacity, float deflection, float travelDistance,
                           string series, float weight, bool isObsolete, SqlBinary timestamp )
            : base( materialsId, materialCategoriesId, manufacturerId,
                    name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timestamp )
        {
            _outsideDiameter = outsideDiameter;
            _insideDiameter = insideDiameter;
            _capacity = capacity;
            _deflection = deflection;
            _travelDistance = travelDistance;
            _series = series;
            _weight = weight;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            // Fixed for the class, whichever constructor built the instance.
            get { return MaterialClassType.CinchNut; }
        }

        public float OutsideDiameter
        {
            get { return _outsideDiameter; }
        }

        public float InsideDiameter
        {
            get { return _insideDiameter; }
        }

        public float Capacity
        {
            get { return _capacity; }
        }

        public float Deflection
        {
            get { return _deflection; }
        }

        public float TravelDistance
        {
            get { return _travelDistance; }
        }

        public string Series
        {
            get { return _series; }
        }

        public float Weight
        {
            get { return _weight; }
        }
    }
}
