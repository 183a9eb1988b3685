/*
 * Holds the automatic dimension entities that belong to one parent and builds their drawing
 * output. AddEntity and RemoveEntity keep the entity list and each entity's Parent link in step,
 * and CleanUpAfterJobLoad upgrades data read from older serialized versions. GetDrawingBuffer
 * sends report requests to GetReportingBuffer and all other requests to GetBuffer. Both draw only
 * inside a job and only in the view the container was created in, and both gather every
 * dimension's primitives under one group primitive. The reporting path also registers shiftable
 * primitive collections in the args, tagging each text with a shift direction and each line with a
 * zero vector. Accumulating dimensions are grouped by nest level through
 * ProcessDimensionDrawingBufferForReporting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.MaterialFrameEntity;
using Daldaren.Reporting.FrameImage;
using Daldaren.Reporting.FrameImage.Communication;
using Daldaren.Reporting.Utilities.LightPersist;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Dimension;
using Daldaren.ServiceInterfaces.Materials;
using Daldaren.ServiceInterfaces.PanelMaterialFrame;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.StructuralEntity.Dimension;

namespace Daldaren.Entity.AutoDimension
{

	[Serializable]
	internal class AutoDimensionContainer : EntityBase, ISerializable, IAutoDimensionContainer, IDraw
	{
		/// <summary>
		/// Version tag stored with the data. CleanUpAfterJobLoad checks the loaded value against
		/// thresholds 1, 2 and 3, so a new upgrade step needs a higher Current and a new branch
		/// there.
		/// </summary>
		private enum SerializedVersion
		{
			Current = 3
		}

		/// <summary>
		/// Field initializers still run in the deserializing constructor, so this stays 0 unless
		/// SerializeHelper.DataIn restores it, and CleanUpAfterJobLoad then treats the data as the
		/// oldest version.
		/// </summary>
		private int FileSerializedVersion;

		/// <summary>
		/// Profile for the Auto Dimension 
		/// </summary>
		private AutoDimensionProfile autoDimProfile = new AutoDimensionProfile(null, 0, 0, 0, 0);
		/// <summary>
		/// CleanUpAfterJobLoad can set this to null, so readers of the property may get null even
		/// though the field starts with a profile.
		/// </summary>
		public AutoDimensionProfile AutoDimProfile
		{
			get { return autoDimProfile; }
			set { autoDimProfile = value; }
		}

		// keep track of which view we are in, so the report fame stuff can follow
		private ViewType viewType = ViewType.Plan;
		public ViewType ViewType
		{
			get { return viewType; }
			set { viewType = value; }
		}

		/// <summary>
		/// Backing list exposed through InternalEntities, which is the list the add and remove
		/// methods check and change.
		/// </summary>
		private EntityCollection entities = new EntityCollection();
		public AutoDimensionContainer()
		{
			// New containers start at the current version, so CleanUpAfterJobLoad applies none of
			// its upgrade branches to them.
			FileSerializedVersion = (int)SerializedVersion.Current;
		}

		private AutoDimensionContainer(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info,	StreamingContext context)
		{
			SerializeHelper.DataOut(this,info,context);
		}

		public override string EntityName
		{
			get { return Strings.Text(Strings.ID.SIDE_PANEL_DIMENSION); }
		}

		public override string EntityTypeName
		{
			get { return Strings.Text(Strings.ID.SIDE_PANEL_DIMENSION); }
		}

		/// <summary>
		/// overrides the functionality in Entity base to allow for the local masking of enums
		/// </summary>
		/// <returns></returns>
		public override bool RegisterLocalMaskEnums()
		{
			return false;
		}

		/// <summary>
		/// member that we will use instead of entities
		/// so that we can look at this class in a special way
		/// </summary>
		public EntityCollection InternalEntities
		{
			get { return entities; }
		}

		/// <summary>
		/// Add an entity - if already in here nothing happens
		/// returns bool if it was successful or not
		/// </summary>
		/// <param name="e">entity to add</param>
		/// <returns>bool if successful</returns>
		public bool AddEntity(IEntity e)
		{

			// Parent is set and EntityAdded raised only for an entity that was not already listed.
			// A duplicate returns false with no side effects.
			if (AddEntityWithoutSettingParentContainer(e))
			{
				e.Parent = this;
				EntityAdded(e);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Add an entity without the side effect of changing the nests - normally for simple modify!
		/// </summary>
		/// <param name="e">entity to add</param>
		/// <returns>bool if successful</returns>
		public bool AddEntityWithoutSettingParentContainer(IEntity e)
		{
			// The Contains check makes adding idempotent: adding the same entity twice leaves one
			// copy, and the second call returns false.
			if (!InternalEntities.Contains(e))
			{
				InternalEntities.Add(e);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Remove entity from the list if it is there.
		/// </summary>
		/// <param name="e">entity to remove</param>
		/// <returns>bool if successful</returns>
		public bool RemoveEntity(IEntity e)
		{
			if (InternalEntities.Contains(e))
			{
				// The entity leaves the list and EntityRemoved runs while e.Parent still points
				// here. Only after that is Parent cleared.
				InternalEntities.Remove(e);
				EntityRemoved(e);
				e.Parent = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Search thru the entities and get the one closest and of this type using the hit test mechanisms
		/// </summary>
		/// <param name="detail">detail to us in processing</param>
		/// <returns>the closest entity or null if none found</returns>
		public IEntity FindClosestOfType(ref HitTestDetail detail)
		{
			// Searches the base class Entities collection, not InternalEntities.
			return this.Entities.FindClosestOfType(ref detail);
		}


		/// <summary>
		/// Each branch runs for every version below its threshold, so a version-0 file goes through
		/// all three. A version-1 file has its profile set to null at step 2, so step 3 finds no
		/// profile and removes nothing.
		/// </summary>
		public void CleanUpAfterJobLoad()
		{
			if (FileSerializedVersion < 1)
			{
				// Walks from the end so indices stay valid if an entry leaves the list during the
				// loop.
				for (int i = entities.Count - 1; i >= 0; --i)
				{
					(entities[i] as ISimpleModify).Delete();
				}
			}
			if (FileSerializedVersion < 2)
			{
				AutoDimProfile = null;
			}
			if (FileSerializedVersion < 3)
			{
				if (AutoDimProfile != null)
				{
					RectangleF bounds = AutoDimProfile.ProfileBounds;
					// A profile whose bounds have a width or height at float.MaxValue or
					// float.MinValue is dropped, along with every IDimension entry. RemoveAt is
					// called directly, so unlike RemoveEntity no EntityRemoved is raised and
					// Parent is left unchanged.
					if (bounds.Width == float.MaxValue ||
						bounds.Height == float.MaxValue ||
						bounds.Width == float.MinValue ||
						bounds.Height == float.MinValue)
					{
						AutoDimProfile = null;
						for (int i = InternalEntities.Count - 1; i >= 0; --i)
						{
							if (InternalEntities[i] is IDimension)
							{
								InternalEntities.RemoveAt(i);
							}
						}
					}
				}
			}
			// Stamping the current version means a second call leaves the data as it is.
			FileSerializedVersion = (int)SerializedVersion.Current;
		}

		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			// Only TrussReportDrawingBufferArgs get the shift registration done by the reporting
			// path.
			if (args is TrussReportDrawingBufferArgs)
			{
				return GetReportingBuffer(viewType, (TrussReportDrawingBufferArgs)args);
			}
			return GetBuffer(viewType, args);
		}

		private DrawingBuffer GetBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			// When the container is not in a job or the view differs, an empty buffer is returned,
			// never null.
			var buffer = new DrawingBuffer();
			// Automatic dimensions can only appear in the view where they were created
			if (ContainedInJob && (viewType == ViewTypeCreatedIn))
			{
				// Caching is done in the dimension itself.
				var parentGroup = new GroupPrimitive(ID);
				bool nonReportable = IsNonReportable;

				foreach (IDimension d in Entities.Filter(false, typeof(IDimension)))
				{
					DrawingBuffer db = d.GetDrawingBuffer(viewType, args);
					// For a non-reportable parent, every primitive of each dimension is marked
					// non-reportable before it is cached and grouped.
					if (nonReportable) db.SetAllPrimitivesOutputTypeToNonReportable(true);
					((EntityBase)d).LastDrawnPrimitives.SetBuffer(viewType, db);
					parentGroup.Primitives.AddRange(db);
				}
				// The group is added only when some dimension produced primitives, so a container
				// with no dimensions yields an empty buffer.
				if (parentGroup.Primitives.Count > 0)
				{
					parentGroup.DrawOrderHint = Primitive.DrawingOrderHint.Displayable;
					parentGroup.SetMaskFromPrimitives();
					buffer.Add(parentGroup);
				}
			}
			return buffer;
		}

		private DrawingBuffer GetReportingBuffer(ViewType viewType, TrussReportDrawingBufferArgs args)
		{
			DrawingBuffer buffer = new DrawingBuffer();
			// Automatic dimensions can only appear in the view where they were created
			if (ContainedInJob && (viewType == ViewTypeCreatedIn))
			{
				// Caching is done in the dimension itself.
				var parentGroup = new GroupPrimitive(ID);
				bool nonReportable = IsNonReportable;
				// These three maps are keyed by nest level and exist only for this call. They
				// group accumulating horizontal, inverted horizontal and accumulating vertical
				// dimensions into shared shiftable collections.
				Dictionary<int, ShiftablePrimitiveCollection> horizontalNotInvertedCollection = new Dictionary<int, ShiftablePrimitiveCollection>();
				Dictionary<int, ShiftablePrimitiveCollection> horizontalInvertedCollection = new Dictionary<int, ShiftablePrimitiveCollection>();
				Dictionary<int, ShiftablePrimitiveCollection> verticalCollection = new Dictionary<int, ShiftablePrimitiveCollection>();
				foreach (IDimension d in Entities.Filter(false, typeof(IDimension)))
				{
					DrawingBuffer db = d.GetDrawingBuffer(viewType, args);
					// Non-reportable dimensions skip all shift registration but are still cached
					// and added to the group below.
					if (nonReportable)
					{
						db.SetAllPrimitivesOutputTypeToNonReportable(true);
					}
					else if (((IDimensionInfo)d).IsHorizontal)
					{
						// When the info start point lies below StartPt in Y, the dimension counts
						// as inverted and its collection shifts along (0,-1).
						if (((IDimensionInfo)d).StartPoint.Y < d.StartPt.Y)
						{
							ProcessDimensionDrawingBufferForReporting(true, d, db, horizontalInvertedCollection, new PointF(0, -1), args);
						}
						else
						{
							if (d is AccumulatingDimensionEntity)
							{
								ProcessDimensionDrawingBufferForReporting(true, d, db, horizontalNotInvertedCollection, new PointF(0, 1), args);
							}
							else
							{
								// A non-accumulating horizontal dimension gets its own collection
								// instead of sharing one by nest level.
								ShiftablePrimitiveCollection primitiveCollection = new ShiftablePrimitiveCollection(TrussReportPrimitiveType.GeneralTextAndLines, db, new PointF(0, 1));
								// Texts above this Y are moved by labelOffset and tagged (0,1).
								// Texts at or below it are moved by -labelOffset and tagged
								// (0,-1).
								float dimensionShiftIsland = ((IDimensionInfo)d).StartPoint.Y;
								Dictionary<Primitive, PointF> spMitigation = new Dictionary<Primitive, PointF>();
								IEnumerable<Primitive> primitives = new PrimitiveBuffer(db).FlattenPrimitives(false);
								FPoint labelOffset = new FPoint();
								// The offset stays zero unless the label moved more than the
								// tolerance in X or Y. For example, original (10,5) and label
								// (10,8) give an offset of (0,-3).
								if (Math.Abs(d.OriginalLabelLocation.X - d.Label.Location.X) > Units.ToleranceDistance ||
									Math.Abs(d.OriginalLabelLocation.Y - d.Label.Location.Y) > Units.ToleranceDistance)
								{
									labelOffset = d.OriginalLabelLocation - d.Label.Location;
								}
								foreach (Primitive prim in primitives)
								{
									if (prim is TextString)
									{
										TextString ts = (TextString)prim;
										if (ts.Location.Y > dimensionShiftIsland)
										{
											var trans = new Transform();
											trans.Translate(labelOffset);
											prim.GeometricTransform(trans);
											// Dictionary.Add throws if the flattened primitives
											// yield the same primitive twice.
											spMitigation.Add(prim, new PointF(0, 1));
										}
										else
										{
											var trans = new Transform();
											trans.Translate(-labelOffset);
											prim.GeometricTransform(trans);
											spMitigation.Add(prim, new PointF(0, -1));
										}
									}
									else if (prim is Line)
									{
										// A Line
										spMitigation.Add(prim, new PointF(0, 0));
									}
								}
								primitiveCollection.SpecializedPrimitiveMitigation = spMitigation;
								args.ShiftablePrimitiveInfo.Add(primitiveCollection);
							}
						}
					}
					else if ((d as IDimensionInfo).IsVertical)
					{
						// Rotated vertical styles, meaning any of these three mask bits, are
						// registered whole as not truncated. They get no per-primitive mitigation
						// and no label offset, and their direction comes from StartPoint.X
						// compared with StartPt.X.
						if (db.OverallMask.ContainsMaskBits(Types.MaskDetail(FamilyType.AutoDimension, TrussDimensionLineID.RotatedVertical)) ||
							db.OverallMask.ContainsMaskBits(Types.MaskDetail(FamilyType.AutoDimension, TrussDimensionLineID.RotatedVerticalBoxed)) ||
							db.OverallMask.ContainsMaskBits(Types.MaskDetail(FamilyType.AutoDimension, TrussDimensionLineID.RotatedVerticalTriangularBoxed)))
						{
							PointF mitigationVector = (d as IDimensionInfo).StartPoint.X < d.StartPt.X ?
								new PointF(-1, 0) :
								new PointF(1, 0);
							args.ShiftablePrimitiveInfo.Add(new ShiftablePrimitiveCollection(TrussReportPrimitiveType.VerticalNotTruncatedTextAndLines, db, mitigationVector));
						}
						else
						{
							if (d is AccumulatingDimensionEntity)
							{
								// A negative nest level shifts left. Zero or a positive nest level
								// shifts right.
								PointF mitigationVector = d.NestLevel < 0 ? new PointF(-1, 0) : new PointF(1, 0);
								ProcessDimensionDrawingBufferForReporting(false, d, db, verticalCollection, mitigationVector, args);
							}
							else
							{
								// DIMPEX: Shift Vertical Dimensions
								FPoint labelOffset = new FPoint();
								if (Math.Abs(d.OriginalLabelLocation.X - d.Label.Location.X) > Units.ToleranceDistance ||
									Math.Abs(d.OriginalLabelLocation.Y - d.Label.Location.Y) > Units.ToleranceDistance)
								{
									// The sign here is the reverse of the horizontal case. For
									// example, original (4,0) and label (7,0) give (3,0): texts
									// left of the island move by (-3,0) and texts to the right
									// move by (3,0).
									labelOffset = d.Label.Location - d.OriginalLabelLocation;
								}
								Dictionary<Primitive, PointF> spMitigation = new Dictionary<Primitive, PointF>();
								float dimensionShiftIsland = (d as IDimensionInfo).StartPoint.X;
								IEnumerable<Primitive> primitives = new PrimitiveBuffer(db).FlattenPrimitives(false);
								foreach (Primitive prim in primitives)
								{
									if (prim is TextString)
									{
										TextString ts = (TextString)prim;
										if (ts.Location.X < dimensionShiftIsland)
										{
											Transform trans = new Transform();
											trans.Translate(-labelOffset);
											prim.GeometricTransform(trans);
											spMitigation.Add(prim, new PointF(-1, 0));
										}
										else
										{
											Transform trans = new Transform();
											trans.Translate(labelOffset);
											prim.GeometricTransform(trans);
											spMitigation.Add(prim, new PointF(1, 0));
										}

									}
									else if (prim is Line)
									{
										spMitigation.Add(prim, new PointF(0, 0));
									}
								}
								PointF mitigationVector = (d as IDimensionInfo).StartPoint.X < d.StartPt.X ?
									new PointF(-1, 0) :
									new PointF(1, 0);
								ShiftablePrimitiveCollection primitiveCollection = new ShiftablePrimitiveCollection(TrussReportPrimitiveType.VerticalTruncatedTextAndLines, db, mitigationVector);
								primitiveCollection.SpecializedPrimitiveMitigation = spMitigation;
								args.ShiftablePrimitiveInfo.Add(primitiveCollection);
							}
						}
					}
					((EntityBase)d).LastDrawnPrimitives.SetBuffer(viewType, db);
					parentGroup.Primitives.AddRange(db);
				}
				if (parentGroup.Primitives.Count > 0)
				{
					parentGroup.DrawOrderHint = Primitive.DrawingOrderHint.Displayable;
					parentGroup.SetMaskFromPrimitives();
					buffer.Add(parentGroup);
				}
			}
			return buffer;
		}

		private static void ProcessDimensionDrawingBufferForReporting(bool horizontalDimension, IDimension dimension, DrawingBuffer dimensionBuffer,
			Dictionary<int, ShiftablePrimitiveCollection> primitiveCollections, FPoint collectionVector, TrussReportDrawingBufferArgs args)
		{
			// Triangle-styled dimensions are offset by 100 so they never share a collection with
			// plain ones. For example, a triangle dimension at nest level 2 uses key 102.
			int nestLevel = dimensionBuffer.OverallMask.ContainsMaskBits(Types.MaskDetail(FamilyType.AutoDimension, TrussDimensionLineStyleID.Triangle)) ?
				dimension.NestLevel + 100 : dimension.NestLevel;
			FPoint labelOffset = new FPoint();
			if (Math.Abs(dimension.OriginalLabelLocation.X - dimension.Label.Location.X) > Units.ToleranceDistance ||
				Math.Abs(dimension.OriginalLabelLocation.Y - dimension.Label.Location.Y) > Units.ToleranceDistance)
			{
				// Horizontal uses original minus current, and vertical uses current minus
				// original, matching the inline branches in GetReportingBuffer.
				labelOffset = horizontalDimension ? (FPoint)(dimension.OriginalLabelLocation - dimension.Label.Location) :
					(FPoint)(dimension.Label.Location - dimension.OriginalLabelLocation);
			}
			float dimensionShiftIsland = horizontalDimension ? (dimension as IDimensionInfo).StartPoint.Y : (dimension as IDimensionInfo).StartPoint.X;
			PointF shiftVector = horizontalDimension ? new PointF(0, 1) : new PointF(1, 0);
			// The first dimension at a key creates the collection, choosing its type and vector
			// and registering it in args. Later dimensions at that key only append primitives, so
			// the RotatedHorizontalBoxed check applies only to the first one.
			if (primitiveCollections.ContainsKey(nestLevel))
			{
				primitiveCollections[nestLevel].ConsideredPrimitives.AddRange(dimensionBuffer);
			}
			else
			{
				TrussReportPrimitiveType primitiveType = horizontalDimension ? TrussReportPrimitiveType.HorizontalTextAndLines : TrussReportPrimitiveType.VerticalTruncatedTextAndLines;
				if (dimensionBuffer.OverallMask.ContainsMaskBits(Types.MaskDetail(FamilyType.AutoDimension, TrussDimensionLineID.RotatedHorizontalBoxed)))
				{
					primitiveType = TrussReportPrimitiveType.HorizontalNotTruncatedTextAndLines;
				}
				ShiftablePrimitiveCollection primitiveCollection = new ShiftablePrimitiveCollection(primitiveType, dimensionBuffer, collectionVector);
				args.ShiftablePrimitiveInfo.Add(primitiveCollection);
				primitiveCollections.Add(nestLevel, primitiveCollection);
			}
			IEnumerable<Primitive> primitives = new PrimitiveBuffer(dimensionBuffer).FlattenPrimitives(false);
			foreach (Primitive prim in primitives)
			{
				if (prim is TextString)
				{
					TextString ts = (TextString)prim;
					float primLocationProperty = horizontalDimension ? ts.Location.Y : ts.Location.X;
					// A text strictly past the island is moved by -labelOffset and tagged
					// shiftVector. Any other text is moved by labelOffset and tagged the negated
					// vector. For vertical dimensions that means (1,0) or (-1,0).
					if (primLocationProperty > dimensionShiftIsland)
					{
						Transform trans = new Transform();
						trans.Translate(-labelOffset);
						prim.GeometricTransform(trans);
						primitiveCollections[nestLevel].SpecializedPrimitiveMitigation.Add(prim, shiftVector);
					}
					else
					{
						Transform trans = new Transform();
						trans.Translate(labelOffset);
						prim.GeometricTransform(trans);
						primitiveCollections[nestLevel].SpecializedPrimitiveMitigation.Add(prim, new PointF(-shiftVector.X, -shiftVector.Y));
					}
				}
				else if (prim is Line)
				{
					// Lines are tagged with a zero vector so the shift keeps them in place.
					primitiveCollections[nestLevel].SpecializedPrimitiveMitigation.Add(prim, new PointF(0, 0));
				}
			}

		}

		/// <summary>
		/// Determines whether this entity's existence is to be communicated to the report.
		/// </summary>
		private bool IsNonReportable
		{
			get
			{
				// The result is true only when the parent is IAutoDimensionable and reports
				// NonReportingTruss. No parent, or a parent of another type, counts as reportable.
				IAutoDimensionable autoDimensionable = Parent as IAutoDimensionable;
				if (autoDimensionable != null)
				{
					AutoDimensionEntityType autoDimensionEntityType = autoDimensionable.AutoDimensionEntityType;
					if (autoDimensionEntityType == AutoDimensionEntityType.NonReportingTruss)
					{
						return true;
					}
				}
				return false;
			}
		}

		// gets the Views that are not valid for this drawing
		ViewType IDraw.ViewsNotValidForDrawing
		{
			// The bitwise complement marks every view bit except the one this container was
			// created in as invalid for drawing.
			get	{ return ~ViewTypeCreatedIn; }
		}

		/// <summary>
		/// Only stored and returned here; nothing in this class reads it.
		/// </summary>
		private bool _updateAutoDimensionContainer = false;
		public bool UpdateAutoDimensionContainer
		{
			get
			{
				return _updateAutoDimensionContainer;
			}

			set
			{
				_updateAutoDimensionContainer = value;
			}
		}
	}
}
