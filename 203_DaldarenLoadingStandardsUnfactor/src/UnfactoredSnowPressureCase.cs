/*
 * Describes one unfactored snow load on a roof polygon as a pressure case. It stores the polygon
 * and value, names its case type and zone type through singletons, and produces a single zone
 * division covering the whole polygon with the shared cached pressure. Serialization in both
 * directions goes through SerializeHelper. UnfactoredSnowPressureCaseType is the singleton case
 * type; its IsEqual matches by type alone.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;

namespace Daldaren.LoadingStandards.UnfactoredSnow
{
	#region UnfactoredSnowPressureCase
	[Serializable]
	internal sealed class UnfactoredSnowPressureCase : IPressureCase, IPersist, ISerializable
	{
        private Polygon3DImmutable polygon;
        private float pressureValue;

        public UnfactoredSnowPressureCase(Polygon3DImmutable polygon, float pressureValue)
        {
            // Only the polygon is checked. Any float, including zero or a negative value, is
            // accepted as the pressure.
            if (polygon == null)
            {
                throw new System.ArgumentNullException("polygon");
            }
            this.polygon = polygon;
            this.pressureValue = pressureValue;
        }

        #region ISerializable Members

        /// <summary>
        /// Deserialization fills the fields through SerializeHelper.DataIn instead of the public
        /// constructor, so the null check above does not run on this path.
        /// </summary>
        private UnfactoredSnowPressureCase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
        
        #region IPressureCase Members
        public IPressureCaseType PressureCaseType
        {
            get
            {
                return UnfactoredSnowPressureCaseType.GetInstance();
            }
        }
        public IPressureZoneType PressureZoneType
        {
            get
            {
                return UnfactoredSnowZoneType.GetInstance();
            }
        }

        public IPressureZoneDivision[] GetPressureZoneDivisions(float pressureMagnitude = 0)
        {
            // Goes through the shared cache, so several cases with the same polygon and value
            // receive the same pressure object.
            UnfactoredSnowPressure pressure = UnfactoredSnowPressure.GetInstance(this.Polygon, this.PressureValue);
            // The division and its pressure share the case polygon, so the single zone spans the
            // entire case.
            UnfactoredSnowZoneDivision divison = new UnfactoredSnowZoneDivision(this.Polygon, pressure);

            // A case always yields exactly one division.
            return new IPressureZoneDivision[] { divison };
        }
        #endregion

        #region IEnvelopePolygon Members
        public Polygon3DImmutable Polygon
        {
            get { return this.polygon; }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Private; its only reader is GetPressureZoneDivisions, which passes it to the pressure
        /// cache.
        /// </summary>
        private float PressureValue
        {
            get { return this.pressureValue; }
        }

        #endregion
	}
	#endregion UnfactoredSnowPressureCase

	#region UnfactoredSnowPressureCaseType

	public sealed class UnfactoredSnowPressureCaseType : IPressureCaseType
	{
		// Singleton 
		private static readonly UnfactoredSnowPressureCaseType pressureCaseType = new UnfactoredSnowPressureCaseType();

		public static IPressureCaseType GetInstance()
		{
			return pressureCaseType;
		}

		private UnfactoredSnowPressureCaseType()
		{}

		#region IPressureCaseType Members
		/// <summary>
		/// The comparison is by type only, so any UnfactoredSnowPressureCaseType matches, while
		/// null or any other case type returns false.
		/// </summary>
		public bool IsEqual(IPressureCaseType pressureCaseType)
		{
			if (pressureCaseType == null)
			{
				return false;
			}

			return pressureCaseType is UnfactoredSnowPressureCaseType;
		}
		#endregion
	}
	#endregion  UnfactoredSnowPressureCaseType
}
