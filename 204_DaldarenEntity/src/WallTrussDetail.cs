/*
 * Models a truss detail in a wall truss header: a detail type, a width, a location, and the detail
 * properties that configure it. Properties start from defaults chosen by type and are exposed
 * through display-property wrappers. SetDisplayProperties replaces them and then notifies the
 * parent truss profile, its design data cache and the truss models, in that order. The detail
 * draws only in elevation view, as a small filled diamond at its location offset by the profile's
 * cap origin, and hit testing reuses the last drawn buffer.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.Engineering;
using DselPropertiesBase = LormeNix.DisplayProperties.PropertiesBase;
using WebbingDirectionEnum = Daldaren.Shared.DisplayProperties.WebbingDirectionEnum;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.Frame.Core;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.Serialization;
using Daldaren.ServiceInterfaces.Prefabricated;
using ServicesDesign = Daldaren.ServiceInterfaces.Design;
using ProductionEnums = LormeNix.Production.Enumerations;
using DrawingPrimitives = Daldaren.Shared.DrawingPrimitives;
using Daldaren.Serialization;

namespace Daldaren.Entity
{
	[Serializable]
	public class WallTrussDetail : EntityBase, ITrussDetail, IDraw, ISelectable, IPersist, ISerializable, IDeserializationCallback
	{
		private TrussDetailType _detailType;
		private FPoint _location;
		private float _detailWidth;

		/// <summary>
		/// Holds either end detail or webbing detail properties. It may be null after
		/// deserialization, and the Properties getter then rebuilds defaults from _detailType.
		/// </summary>
		private DselPropertiesBase _properties;

		public WoodWallTrussHeader ParentTruss
		{
			get { return FindParent<WoodWallTrussHeader>(); }
		}

		public WallTrussDetail(TrussDetailType type, float width, FPoint location)
		{
			_detailType = type;
			_detailWidth = width;
			_location = location;
			_properties = InitialProperties(type);
		}

		public WallTrussDetail(WallTrussDetail copy)
		{
			_detailType = copy._detailType;
			_detailWidth = copy._detailWidth;
			_location = copy._location;
			_properties = copy._properties;
		}

		/// <summary>
		/// EndDetail gets end detail properties with the composite shim swing heel type. Every
		/// other type gets webbing defaults built inside out, each New_ call taking the result
		/// nested in it: XX pattern, both web ends at the common chord, vertical webbing, a 1.25
		/// inch maximum horizontal web length in internal units, no strongbacks in either setting,
		/// and 0 strongback verticals.
		/// </summary>
		private DselPropertiesBase InitialProperties(TrussDetailType type)
		{
			if (type == TrussDetailType.EndDetail)
			{
				EndDetailProperties endDetailProperties = EndDetailProperties.New();
				return EndDetailProperties.New_EndDetail(endDetailProperties, EndDetailProperties.EndDetailType.CompositeShimSwingForEveHeel);
			}
			else
			{
				return WebbingDetailProperties.New_StrongbackVerticals(
						WebbingDetailProperties.New_IncludeStrongbackAtChase(
							WebbingDetailProperties.New_IncludeStrongbacks(
								WebbingDetailProperties.New_MaximumHorizontalWebLength(
									WebbingDetailProperties.New_WebbingDirection(
										WebbingDetailProperties.New_OppositeWebEndLocation(
											WebbingDetailProperties.New_WebStartLocation(
												WebbingDetailProperties.New_WebPatternType(
													WebbingDetailProperties.New(),
													WoodWebPatternEnum.XX_Pattern),
											WebStartLocationEnum.CommonChord),
										WebStartLocationEnum.CommonChord),
									WebbingDirectionEnum.Vertical),
								UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Daldaren.Shared.Units.LengthUnits.Inches)),
							IncludeStrongbackEnum.None),
						IncludeStrongbackEnum.None),
						0);
			}
		}
		
		public override string EntityName
		{
			get
			{
				// With a parent header named, say, Header 1, the result is "Header 1
				// WallTrussDetail"; without a parent it is just the type name.
				if (ParentTruss != null)
				{
					return string.Format("{0} {1}", ParentTruss.EntityName, this.EntityTypeName);
				}

				return EntityTypeName;
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return "WallTrussDetail";
			}
		}

		public override bool RegisterLocalMaskEnums()
		{
			return true;
		}

		#region ITrussDetail interface
		public TrussDetailType DetailType
		{
			get { return _detailType; }
		}

		/// <summary>
		/// A new data provider is built on each read from the current detail type and display
		/// properties.
		/// </summary>
		ITrussDetailDataProvider ITrussDetail.DetailDataProvider
		{
			get { return new TrussDetailDataProvider(_detailType, this.GetDisplayProperties() as ITrussDetailData); }
		}

		LormeNix.Geometry.Point2D ITrussDetail.Location
		{
			// X and Y are converted separately from internal to suite distance units, as
			// DetailWidth is below.
			get { return new LormeNix.Geometry.Point2D(UnitsFactory.DefaultInstance.DistanceToSuite(_location.X), UnitsFactory.DefaultInstance.DistanceToSuite(_location.Y)); }
		}

		internal FPoint Location
		{
			get { return _location; }
			set { _location = value; }
		}

		internal DselPropertiesBase Properties
		{
			get
			{
				// Rebuilds default properties from the detail type when none are held, so every
				// read returns a value even if deserialization left the field null.
				if (_properties == null)
				{
					_properties = InitialProperties(_detailType);
				}

				return _properties;
			}
		}

		public ITrussProfile ParentTrussProfile
		{
			get
			{
				return this.FindParent<ITrussProfile>();
			}
		}

		float ITrussDetail.DetailWidth
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(_detailWidth); }
		}

		public float Width
		{
			get { return _detailWidth; }
			set { _detailWidth = value; }
		}

		Guid ITrussDetail.DetailID
		{
			get { return ID; }
		}

		#endregion

		public LormeNix.DisplayProperties.DisplayPropertiesBase GetDisplayProperties()
		{
			// End detail properties are wrapped as bottom chord end detail display properties. Any
			// other properties are cast to webbing properties, so they must be of that type.
			if (Properties is Shared.DisplayProperties.EndDetailProperties)
			{
				return new DisplayBottomChordEndDetailProperties((EndDetailProperties)Properties, false, false, 0);
			}
			else
			{
				return new DisplayWebbingDetailProperties((WebbingDetailProperties)Properties, WebbingPropertyDisplayType.Other);
			}
		}

		/// <summary>
		/// Sets the entity's display properties for the given display property group.
		/// </summary>
		/// <param name="jobPortal"></param>
		/// <param name="displayProperties"></param>
		/// <returns>True if successful, false otherwise</returns>
		public bool SetDisplayProperties(IJobPortalEx jobPortal, LormeNix.DisplayProperties.DisplayPropertiesBase displayProperties)
		{
			// Only the webbing and bottom chord end detail wrappers are accepted. Any other
			// display properties leave the current properties alone, send no notifications and
			// return false.
			bool setProperties = false;

			if (displayProperties is DisplayWebbingDetailProperties)
			{
				_properties = ((DisplayWebbingDetailProperties)displayProperties).ContainedProperties;
				setProperties = true;
			}
			else if (displayProperties is DisplayBottomChordEndDetailProperties)
			{
				// The bottom chord wrapper is read through its DisplayEndDetailProperties view to
				// get the contained properties.
				_properties = ((DisplayEndDetailProperties)((DisplayBottomChordEndDetailProperties)displayProperties)).ContainedProperties;
				setProperties = true;
			}

			if (setProperties)
			{
				// The notifications need both a parent truss profile and a parent truss header,
				// which are found by walking up the parents.
				ParentTrussProfile.EntityChanged(ParentTrussProfile, EntityChangeType.Properties);
				ParentTrussProfile.DesignDataCache.AddUpdateNotification(ParentTrussProfile, ModeledTrussChangeType.Materials);
				TrussDesignEngineUtility.NotifyModelsOfTrussChanges(jobPortal, ParentTruss.ModeledTrussFrame(), EntityChangeType.Properties);
			}

			return setProperties;
		}

		#region IDraw Interface
		virtual protected bool IsDrawable
		{
			get { return true; }
		}

		/// <summary>
		/// Get the drawing buffer for a truss detail.
		/// </summary>
		/// <param name="viewType">The current view type</param>
		/// <param name="args">Drawing buffer arguments</param>
		public override DrawingPrimitives.DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			DrawingPrimitives.DrawingBuffer drawingBuffer = new DrawingPrimitives.DrawingBuffer();

			// ViewsNotValidForDrawing is every view except elevation. Elevation view therefore
			// ANDs to None and is drawn, while plan view gives a nonzero result and returns an
			// empty buffer.
			if ((ViewsNotValidForDrawing & viewType) == ViewType.None)
			{
				DrawingPrimitives.GroupPrimitive detailGp;

				switch (viewType)
				{
					case ViewType.ElevationView:
						{
							detailGp = new DrawingPrimitives.GroupPrimitive(this.ID, DrawingPrimitives.Primitive.VisibilityCheckType.ViewSpecificAndEntityLocationZ);
							DrawElevation(detailGp);

							break;
						}

					default:
						{
							detailGp = null;
							break;
						}
				}

				if (detailGp != null)
				{
					// This runs after DrawElevation has filled the group, because the mask is
					// taken from its primitives.
					detailGp.SetMaskFromPrimitives();
					drawingBuffer.Add(detailGp);
				}
			}

			return drawingBuffer;
		}

		private FPoint DetailLocation
		{
			// The stored location is relative to the profile's cap origin; adding CapOriginOffset
			// gives the drawn position.
			get { return _location + ParentTrussProfile.CapOriginOffset; }
		}

		private void DrawElevation(DrawingPrimitives.GroupPrimitive gp)
		{
			// The extents test uses the stored location, before the cap origin offset is added.
			if (!TrussDesignEngineUtility.IsWithinValidElevationViewExtents(Location))
			{
				return;
			}

			if (!IsDrawable)
			{
				return;
			}

			FPointArray pts = new FPointArray();
			// The radius is 1.5 in LengthUnits.IF converted to internal units; a radius below the
			// distance tolerance draws nothing.
			float rad = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, Shared.Units.LengthUnits.IF);

			if (rad < Shared.Units.ToleranceDistance)
			{
				return;
			}

			FPoint loc = DetailLocation;
			float y = loc.Y;
			float x = loc.X;

			// The points to the left, top, right and bottom of the centre form a diamond. For a
			// centre of (10, 5) and a radius of 2 they are (8, 5), (10, 7), (12, 5) and (10, 3).
			pts.Add(new FPoint(x - rad, y));
			pts.Add(new FPoint(x, y + rad));
			pts.Add(new FPoint(x + rad, y));
			pts.Add(new FPoint(x, y - rad));

			Mask maskTrussElev = Daldaren.ServiceInterfaces.Types.MaskDetail(FamilyType.DetailWallTruss, TrussElevationLineIdExt.Special);
			DrawingPrimitives.PolyLine polyLine = new DrawingPrimitives.PolyLine(maskTrussElev, pts.ToFPointArray(), true);
			// Fill and colour share the line mask, and snapping is turned off for the marker.
			polyLine.FillMask = polyLine.ColorMask = maskTrussElev;
			polyLine.DrawOrderHint = Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Points;		
			polyLine.SnapTypes = Shared.DrawingPrimitives.Primitive.SnapType.None;
			gp.Primitives.Add(polyLine);

			gp.DrawOrderHint = Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Points;
		}

		public override Daldaren.Shared.ViewType ViewsNotValidForDrawing
		{
			// All views but Elevation view.
			get
			{
				return ~ViewType.ElevationView;
			}
		}
		#endregion IDraw Interface

		#region ISelectable Interface
		Daldaren.ServiceInterfaces.HitTestConstraintType Daldaren.ServiceInterfaces.ISelectable.HitTestConstraint
		{
			get { return HitTestConstraintType.None; }
		}

		float Daldaren.ServiceInterfaces.ISelectable.HitTest(ref Daldaren.ServiceInterfaces.HitTestDetail detail)
		{
			// Outside elevation view the result is float.MaxValue; in elevation view the distance
			// comes from testing the last drawn primitive buffer.
			float retVal = float.MaxValue;

			if (detail.ViewType == Shared.ViewType.ElevationView)
			{
				retVal = base.HitTestLastDrawnPrimitiveBuffer(ref detail);
			}

			return retVal;
		}

		public LineSeg3D LineSegment(EntitySegment detail)
		{
			return new LineSeg3D(new Point3D(this.Location, -1), new Point3D(this.Location, -1));
		}

		bool Daldaren.ServiceInterfaces.ISelectable.HitTestLine(ref Daldaren.ServiceInterfaces.HitTestDetail detail, LineSeg lineSegment)
		{
			// Line tests, like rectangle tests below, apply only in elevation view against the
			// last drawn primitives; other views return false.
			if (detail.ViewType == ViewType.ElevationView)
			{
				if (base.LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment))
				{
					return true;
				}
			}

			return false;
		}

		bool Daldaren.ServiceInterfaces.ISelectable.HitTestRectangle(ref Daldaren.ServiceInterfaces.HitTestDetail detail, FRect rectangle, bool onlyInside)
		{
			if ((detail.ViewType == Shared.ViewType.ElevationView))
			{
				if (base.RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside))
				{
					return true;
				}
			}

			return false;
		}
		#endregion ISelectable Interface

		#region Serialization
		private WallTrussDetail(
			SerializationInfo info,
			StreamingContext context
		)
		{
			// SerializeHelper fills the fields from info; _properties may stay null, which the
			// Properties getter handles.
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		public void OnDeserialization(object sender)
		{
			// Properties of either known type are replaced by the instance their Intern method
			// returns; null or any other type is left as it is.
			if (_properties != null)
			{
				if (_properties is EndDetailProperties)
				{
					_properties = EndDetailProperties.Intern((EndDetailProperties)_properties);
				}
				else if (_properties is WebbingDetailProperties)
				{
					_properties = WebbingDetailProperties.Intern((WebbingDetailProperties)_properties);
				}
			}
		}
		#endregion Serialization
	}
}
