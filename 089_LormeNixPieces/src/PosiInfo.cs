/*
 * Holds a metal-web piece's material, side, position, grips, doubled flag and chord angle. It
 * caches an outline polygon built from the material's polygon. Setting the material, side,
 * position or angle rebuilds that outline; the grips and doubled flag do not affect it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Pieces
{
	[Serializable]
	public class PosiInfo : ICloneable
	{
		private IMetalWeb _posiMaterial;

		private Location _topSide;

		/// <summary>
		/// Not serialized; after deserialization it is null until the poly getter rebuilds it.
		/// </summary>
		[NonSerialized]
		private Polygon2D _poly;

		private Point2D _position;

		private float _topGrip;

		private float _botGrip;

		private bool _isDoubled;

		private float _chordAngle;

		public IMetalWeb PosiMaterial
		{
			get
			{
				return _posiMaterial;
			}
			set
			{
				_posiMaterial = value;
				UpdatePolygon();
			}
		}

		public Location topSide
		{
			get
			{
				return _topSide;
			}
			set
			{
				// Only this setter skips the rebuild when the value is unchanged.
				if (_topSide != value)
				{
					_topSide = value;
					UpdatePolygon();
				}
			}
		}

		public Polygon2D poly
		{
			get
			{
				// The outline is built lazily, on first read after Initialize or after
				// deserialization.
				if (_poly == null)
				{
					UpdatePolygon();
				}
				return _poly;
			}
		}

		public Point2D Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
				UpdatePolygon();
			}
		}

		public float TopGrip
		{
			get
			{
				return _topGrip;
			}
			set
			{
				_topGrip = value;
			}
		}

		public float BotGrip
		{
			get
			{
				return _botGrip;
			}
			set
			{
				_botGrip = value;
			}
		}

		public bool IsDoubled
		{
			get
			{
				return _isDoubled;
			}
			set
			{
				_isDoubled = value;
			}
		}

		public float ChordAngle
		{
			get
			{
				return _chordAngle;
			}
			set
			{
				_chordAngle = value;
				UpdatePolygon();
			}
		}

		public PosiInfo()
		{
			Initialize();
		}

		public void Initialize()
		{
			_posiMaterial = null;
			_poly = null;
			_isDoubled = false;
			_topGrip = 0f;
			_botGrip = 0f;
			_topSide = Location.BOTTOM;
			_position = default(Point2D);
			_chordAngle = 0f;
		}

		private void UpdatePolygon()
		{
			// Pieces not on TOP are mirrored in X about the position. Example: material point
			// (2,3) at position (10,5) on BOTTOM gives (8,8).
			float num = ((_topSide == Location.TOP) ? 1f : (-1f));
			_poly = new Polygon2D();
			// With no material the result is an empty polygon, not null, so the getter will not
			// retry until a setter runs.
			if (_posiMaterial != null)
			{
				foreach (PointF item in _posiMaterial.Polygon)
				{
					((List<Point2D>)_poly).Add(new Point2D(_position.X + num * item.X, _position.y + item.Y));
				}
				// Rotation runs after translation and about the position, so the mirrored outline
				// turns about its own anchor.
				if (!Tolerance.IsNearZero(_chordAngle))
				{
					Polygon2DUtils.RotatePolygonAboutPoint(_poly, _position, _chordAngle);
				}
			}
		}

		public virtual void Copy(PosiInfo from)
		{
			if (from == null || this == from)
			{
				return;
			}
			_posiMaterial = from._posiMaterial;
			_topSide = from._topSide;
			_topGrip = from._topGrip;
			_botGrip = from._botGrip;
			_isDoubled = from._isDoubled;
			_position = from._position;
			_chordAngle = from._chordAngle;
			if (from._poly == null)
			{
				_poly = null;
			}
			else
			{
				// Goes through the poly getter, so a null _poly is first built from the fields
				// just copied before from's polygon is copied into it.
				poly.Copy(from._poly);
			}
		}

		public object Clone()
		{
			// Shallow copy: the clone shares the material and the cached polygon object with the
			// original until a setter on either side replaces its polygon.
			return MemberwiseClone();
		}
	}
}
