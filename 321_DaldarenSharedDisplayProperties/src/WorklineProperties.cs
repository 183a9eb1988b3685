/*
 * Stores a workline's start and end points, and derives elevation views from their Z values. The
 * sameElevation flag is marked NonSerialized. After deserialization OnDeserialization sets it by
 * comparing the two Z values within Units.ToleranceDistance. The serializedVersion byte lets the
 * deserializing constructor read older data that has a single "elevation" value.
 */
using System.Runtime.Serialization;
using System;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using LormeNix.AddIn.Resources;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class WorklineProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		/// <summary>
		/// Every constructor sets this to 1, so data saved from any instance is marked as current.
		/// </summary>
		private byte serializedVersion;

		private Point3D startPoint;

		private Point3D endPoint;

		[NonSerialized]
		private bool sameElevation;

		public float Elevation
		{
			get
			{
				// The average of the two Z values. For example, start Z 2 and end Z 6 read as 4.
				return (this.startPoint.Z + this.endPoint.Z) / 2.0f;
			}
			set
			{
				this.startPoint = new Point3D(this.startPoint.X, this.startPoint.Y, value);
				this.endPoint = new Point3D(this.endPoint.X, this.endPoint.Y, value);
			}
		}

		public Point3D StartPoint
		{
			get
			{
				return this.startPoint;
			}
			set
			{
				this.startPoint = value;
			}
		}

		public float StartPointZ
		{
			set
			{
				// When no start point exists, one is created at X and Y 0 with the given Z.
				// Otherwise only Z is replaced.
				if ((Point3D)null == this.startPoint)
				{
					this.startPoint = new Point3D(0.0f, 0.0f, value);
				}
				else
				{
					this.startPoint = new Point3D(this.startPoint.X, this.startPoint.Y, value);
				}
			}
		}

		public Point3D EndPoint
		{
			get
			{
				return this.endPoint;
			}
			set
			{
				this.endPoint = value;
			}
		}

		public float EndPointZ
		{
			set
			{
				// Same rule as StartPointZ, applied to the end point.
				if ((Point3D)null == this.endPoint)
				{
					this.endPoint = new Point3D(0.0f, 0.0f, value);
				}
				else
				{
					this.endPoint = new Point3D(this.endPoint.X, this.endPoint.Y, value);
				}
			}
		}

		public bool SameElevation
		{
			get
			{
				return this.sameElevation;
			}
			set
			{
				this.sameElevation = value;
			}
		}

		public WorklineProperties()
		{
			this.InitializeDefaultValues();
			this.serializedVersion = 1;
		}

		public WorklineProperties(WorklineProperties src)
		{
			// A null source gives the flag true and both points at the origin, as
			// InitializeDefaultValues also does.
			if (src != null)
			{
				this.sameElevation = src.SameElevation;
				this.startPoint = src.StartPoint;
				this.endPoint = src.endPoint;
			}
			else
			{
				this.sameElevation = true;
				this.startPoint = new Point3D(0.0f, 0.0f, 0.0f);
				this.endPoint = new Point3D(0.0f, 0.0f, 0.0f);
			}
			this.serializedVersion = 1;
		}

		private WorklineProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
			// When DataIn leaves the version below 1 and the data has an "elevation" value, both
			// points are rebuilt at X and Y 0 with that Z.
			if (this.serializedVersion < 1 && info.Contains("elevation"))
			{
				float single = info.GetSingle("elevation");
				this.startPoint = new Point3D(0f, 0f, single);
				this.endPoint = new Point3D(0f, 0f, single);
			}
			// The version is raised after loading, so saving again writes the current format.
			this.serializedVersion = 1;
		}

		public override void InitializeDefaultValues()
		{
			this.sameElevation = true;
            // Zero inches converted to internal units gives zero, so both points start at the
            // origin.
            this.startPoint = new Point3D(0.0f, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.Inches));
            this.endPoint = new Point3D(0.0f, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(0.0f, Units.LengthUnits.Inches));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// The flag is true when the two Z values differ by less than the tolerance, for
			// example start 3.0 and end 3.0. Otherwise it is false.
			if (Math.Abs(this.startPoint.Z - this.endPoint.Z) < Units.ToleranceDistance)
			{
				this.sameElevation = true;
				return;
			}
			this.sameElevation = false;
		}

		private enum FileVersion : byte
		{
			CurrentVersion = 1
		}
	}
}
