using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.Persistence.Utilities;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;

namespace Daldaren.Entity
{
    /// <summary>
    /// Accumulating line segment that displays total segment length.
    /// </summary>
    [Serializable]
    public sealed class AccumulatingDimensionEntity : DimensionEntity, IEntityParent
    {
        #region Private Fields

        private ILabel _accumulatingLabel;
        private FPoint _accumulatingOrigin;
        private TrussDimensionLineStyleID _accumulativeID;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the accumulating label.
        /// </summary>
        /// <value>
        /// The accumulating label.
        /// </value>
        /// 
        //needed by reportengine--don't delete

        public ILabel AccumulatingLabel
        {
            get
            {
                return _accumulatingLabel;
            }

            set
            {
                _accumulatingLabel = value;
                if (_accumulatingLabel != null)
                {
                    // A newly assigned label takes the sum of the dimension angle and the text
                    // angle, and its text and placement are refreshed at once.
                    _accumulatingLabel.TextAngle = GlobalGeometry.NormalizeAngle(Properties.Angle + Properties.TextAngle);
                    UpdateCumulativeLabel();
                }
            }
        }

        /// <summary>
        /// Gets or sets the origin of the accumulating dimension label.
        /// </summary>
        /// <value>
        /// The origin of the accumulating dimension label.
        /// </value>
        /// 
        //needed by reportengine--don't delete

        public FPoint AccumulatingOrigin
        {
            get
            {
                return _accumulatingOrigin;
            }

            set
            {
                _accumulatingOrigin = value;
            }
        }

        /// <summary>
        /// Gets the accumulative mask.
        /// </summary>
        /// <value>
        /// The accumulative mask.
        /// </value>
        public Mask AccumulativeMask
        {
            get
            {
                // Default means no specific truss line style was chosen, so the generic
                // accumulative mask is used.
                if (AccumulativeID == TrussDimensionLineStyleID.Default)
                {
                    return Types.MaskDetail(FamilyType.Dimensions, DimensionLineID.Accumulative);
                }

                return Types.MaskDetail(FamilyType.Dimensions, AccumulativeID);
            }
        }

        /// <summary>
        /// Gets or sets the accumulative identifier.
        /// </summary>
        /// <value>
        /// The accumulative identifier.
        /// </value>
        public TrussDimensionLineStyleID AccumulativeID
        {
            get
            {
                // An unset id (None) is reported as Default, and AccumulativeMask then maps
                // Default to the Accumulative dimension line mask.
                if (_accumulativeID == TrussDimensionLineStyleID.None)
                {
                    // If id not set use current dimensions value
                    return TrussDimensionLineStyleID.Default;
                }

                return _accumulativeID;
            }

            set
            {
                _accumulativeID = value;
            }
        }
        #endregion Public Properties

      #region Constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="AccumulatingDimensionEntity"/> class.
      /// </summary>
      public AccumulatingDimensionEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccumulatingDimensionEntity" /> class.
        /// </summary>
        /// <param name="that">Accumulating dimension that serves as seed for duplication.</param>
        private AccumulatingDimensionEntity(AccumulatingDimensionEntity that)
            : base(that)
        {
            // The origin is rebuilt as a new point so the copy does not share it with the source.
            this._accumulatingOrigin = new FPoint(that._accumulatingOrigin.X, that._accumulatingOrigin.Y);
            this.AccumulativeID = that.AccumulativeID;
            if (that.AccumulatingLabel != null)
            {
                // The label is copied with this entity as its owner; assigning it through the
                // property also resets its angle and text for the copy.
                this.AccumulatingLabel = that.AccumulatingLabel.CreateCopy(this);
            }
            else
            {
                this.AccumulatingLabel = null;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Gets the drawing buffer to use to render the dimension entity.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        /// <param name="args">Drawing buffer arguments that tell how to pre-process the drawing.</param>
        /// <returns>Drawing buffer that represents this entity as seen from the view type provided.</returns>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            var result = base.GetDrawingBuffer(viewType, args);

            var group = result.FirstGroup;
            // Only the normal and non-angled accumulating dimension entities should have a dimension label
            if (this.AccumulatingLabel != null && group != null && viewType == this.ViewTypeCreatedIn && ShouldDrawAccumulatingLabel)
            {
                var accuLabelBuffer = (this.AccumulatingLabel as IDraw).GetDrawingBuffer(viewType, args);

                if (accuLabelBuffer.Count > 0)
                {
                    var firstGroup = accuLabelBuffer.FirstGroup;
                    if (firstGroup != null)
                    {
                        foreach (var primitive in firstGroup.Primitives)
                        {
                            // Text in the running-total label is forced to system output units.
                            if (primitive is TextString)
                            {
                                ((TextString)primitive).UnitsType = TextString.OutputUnits.system;
                            }
                        }
                    }
                }

                (this.AccumulatingLabel as EntityBase).LastDrawnPrimitives.SetBuffer(viewType, accuLabelBuffer);

                group.Primitives.AddRange(accuLabelBuffer);
                var dimLineGroup = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.NotCritical);
                AddDimensionLinePrimitives(viewType, dimLineGroup);
                foreach (var primitive in dimLineGroup.Primitives)
                {
                    // The duplicated dimension line primitives take the accumulative mask so they
                    // follow that layer rather than the base dimension's mask.
                    primitive.Mask = this.AccumulativeMask;
                    group.Primitives.Add(primitive);
                }

                // The group mask is recomputed because primitives with a different mask were just
                // added.
                group.SetMaskFromPrimitives();
            }

            return result;
        }

        // needed by reportengine--don't delete
        private bool ShouldDrawAccumulatingLabel
        {
            get
            {
                return Properties.DimensionStyle == DimensionStyles.Default;
            }
        }

        /// <summary>
        /// Updates the cumulative label.
        /// </summary>
        public void UpdateCumulativeLabel()
        {
            if (AccumulatingLabel != null && DimensionSegment != null)
            {
                AccumulatingLabel.ColorMask = Types.MaskDetail(FamilyType.Dimensions, DimensionLineID.Accumulative);
                AccumulatingLabel.Mask = AccumulativeMask;

                var inImperial = UnitsFactory.DefaultInstance.IsCurrentDisplayInImperial;
                FPoint projectedOrigin;
                if (Properties.DimensionStyle == DimensionStyles.Horizontal)
                {
                    projectedOrigin = AccumulatingOrigin;
                }
                else
                {
                    // Except in Horizontal style, the origin is projected onto the dimension line
                    // so the running total is measured along the line rather than as a straight
                    // distance from an off-line origin.
                    var dimLineEq = new LineEq(DimensionSegment);
                    projectedOrigin = dimLineEq.Project(AccumulatingOrigin);
                }

                var projectedStartDir = DimensionSegment.RelativeSign(projectedOrigin, DimensionSegment[0]);
                var projectedEndDir = DimensionSegment.RelativeSign(projectedOrigin, DimensionSegment[1]);

                string labelText;
                // When both segment ends lie behind or on the projected origin, the label shows a
                // negative distance measured to the start point; otherwise it shows the positive
                // distance to the end point. For example, with the origin projected at 0 and the
                // segment running from 10 to 25, the label reads 25.
                if (((projectedStartDir == -1) || (projectedStartDir == 0)) &&
                    ((projectedEndDir == -1) || (projectedEndDir == 0)))
                {
                    var dimval = -(projectedOrigin.Distance(DimensionSegment[0]));
                    // A text override on the properties replaces the computed total, so both
                    // branches show the same override text.
                    labelText = Properties.TextOverride ?? UnitsFactory.DefaultInstance.InternalToDisplayString(dimval, Units.Type.Distance, inImperial);
                }
                else
                {
                    var dimval = projectedOrigin.Distance(DimensionSegment[1]);
                    labelText = Properties.TextOverride ?? UnitsFactory.DefaultInstance.InternalToDisplayString(dimval, Units.Type.Distance, inImperial);
                }

                // Angles near 90 or 270 degrees, within the distance tolerance, are snapped to 90
                // degrees so vertical labels always read the same way.
                var absangletmp = (float)System.Math.Abs(this.AccumulatingLabel.TextAngle);
                if ((System.Math.Abs(absangletmp - (Math.PI / 2.0f)) < Units.ToleranceDistance) ||
                    (System.Math.Abs(absangletmp - ((3.0f * Math.PI) / 2.0f)) < Units.ToleranceDistance))
                {
                    this.AccumulatingLabel.TextAngle = (float)Math.PI / 2.0f;
                }

                // The text is only assigned when it changed, which avoids a redundant label
                // update.
                if (labelText != AccumulatingLabel.Text)
                {
                    AccumulatingLabel.Text = labelText;
                }

                UpdateCumulativeLabelPlacement(AccumulatingLabel);
            }
        }

        private void UpdateCumulativeLabelPlacement(ILabel cumulativeLabel)
        {
            // With Relative alignment the user has placed the label, so it is not moved here; only
            // the parent is notified.
            if (Properties.TextAlignment != DimensionTextAlignment.Relative)
            {
                var leaderPoint = (PointF)cumulativeLabel.Location;
                var verticalJustification = LabelProperties.VJustification.Baseline;
                var extTail = Properties.ExtTail;
                switch (Properties.TextAlignment)
                {
                    case DimensionTextAlignment.Interior:
                        {
                            leaderPoint = (PointF)DimensionSegment.MidPoint;
                            cumulativeLabel.UpdateOrientation(LabelProperties.HJustification.Center, verticalJustification);
                        }

                        break;
                    case DimensionTextAlignment.ExteriorHead:
                        {
                            // Exterior Head
                            leaderPoint = (PointF)DimensionSegment.FindPointDistFromEnd(extTail, 1);

                            cumulativeLabel.UpdateOrientation(LabelProperties.HJustification.Left, verticalJustification);
                        }

                        break;
                    case DimensionTextAlignment.ExteriorTail:
                        {
                            // Exterior Tail
                            leaderPoint = (PointF)DimensionSegment.FindPointDistFromEnd(extTail, 0);

                            cumulativeLabel.UpdateOrientation(LabelProperties.HJustification.Right, verticalJustification);
                        }

                        break;
                    case DimensionTextAlignment.InteriorTail:
                        {
                            // Interior Tail
                            leaderPoint = (PointF)DimensionSegment.FindPointDistFromEnd(-extTail, 0);

                            cumulativeLabel.UpdateOrientation(LabelProperties.HJustification.Left, verticalJustification);
                        }

                        break;
                    case DimensionTextAlignment.InteriorHead:
                        {
                            // Interior Head
                            leaderPoint = (PointF)DimensionSegment.FindPointDistFromEnd(-extTail, 1);

                            cumulativeLabel.UpdateOrientation(LabelProperties.HJustification.Right, verticalJustification);
                        }

                        break;
                    // Outside keeps the label's current location, but the leader is still reset
                    // onto that point below.
                    case DimensionTextAlignment.Outside:
                        {
                            // Do not modify it
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }

                // Set the location to the calculated leader point
                cumulativeLabel.SetLocation(leaderPoint);

                // Make sure the leaderpoint is on the line and set the leader end point to the same one
                cumulativeLabel.CreateLeader((FPoint)leaderPoint, (FPoint)leaderPoint);
            }

            // Notify parent that the label was changed
            cumulativeLabel.Parent?.EntityChanged(cumulativeLabel, EntityChangeType.Geometry);
        }

        /// <summary>
        /// Recalculates the line segments and refreshes the cumulative label when requested.
        /// </summary>
        /// <param name="updateLabel">True to update the labels as well.</param>
        protected override void CalculateLineSegments(bool updateLabel)
        {
            base.CalculateLineSegments(updateLabel);
            // The label is refreshed only when the caller asks for it, and only after the base has
            // rebuilt the segments it depends on.
            if (AccumulatingLabel != null && updateLabel)
            {
                UpdateCumulativeLabel();
            }
        }

        /// <summary>
        /// Rotates the labels to follow the dimension.
        /// </summary>
        /// <returns>The result of rotating the base label.</returns>
        public override bool AutoRotateLabel()
        {
            var result = base.AutoRotateLabel();
            // Only in Horizontal style does the running-total label follow the dimension angle
            // here; other styles keep their text angle.
            if (Properties.DimensionStyle == DimensionStyles.Horizontal)
            {
                AccumulatingLabel.TextAngle = GlobalGeometry.NormalizeAngle(Properties.Angle);
                UpdateCumulativeLabelPlacement(AccumulatingLabel);
            }

            return result;
        }

        /// <summary>
        /// Determines if the label a part of this entity.
        /// </summary>
        /// <param name="labelArg">The label to compare against.</param>
        /// <returns>
        /// True if the label is part of this entity; else false.
        /// </returns>
        public override bool IsMyLabel(ILabel labelArg)
        {
            // Both the base label and the running-total label count as belonging to this
            // dimension.
            return labelArg == this.Label || labelArg == this.AccumulatingLabel;
        }

        /// <summary>
        /// Perform geometric transform.  The x, y, and z components are transformed from
        /// the input.
        /// </summary>
        /// <param name="transform">Specification of the transform that is performed on each
        /// geometric point in the entity.</param>
        /// <returns>
        /// True if successful; false otherwise.
        /// </returns>
        public override bool GeometricTransform(ITransform transform)
        {
            ((IModify)AccumulatingLabel).GeometricTransform(transform);
            // The label is transformed before the base so that its angle is then reset from the
            // rotated dimension angle.
            bool result = base.GeometricTransform(transform);
            float angle = transform.Angle();
            bool angleIsNotZero = Math.Abs(angle) >= Units.ToleranceAngle;

            if (angleIsNotZero)
            {
                // We're performing a rotation transformation
                AccumulatingLabel.TextAngle = GlobalGeometry.NormalizeAngle(Properties.Angle);
                float labelAngle = AccumulatingLabel.TextAngle;
                // After a rotation, label angles between about 90 and 270 degrees are turned by
                // 180 degrees so the text is not upside down. For example, 200 degrees becomes 20
                // degrees.
                if (labelAngle > (Math.PI / 2) + Units.ToleranceAngle && labelAngle < ((3 * Math.PI) / 2) + Units.ToleranceAngle)
                {
                    AccumulatingLabel.TextAngle = GlobalGeometry.NormalizeAngle(labelAngle + (float)Math.PI);
                }
            }

            return result;
        }

        /// <summary>
        /// Called during drag-drop, this method performs moves on all the points, supporting
        /// UNDO/REDO remains the responsibility of the called object.
        /// </summary>
        /// <param name="transform">Specification of the transform that is performed on
        /// the geometric points in the entity.</param>
        /// <returns>True if action succeeded, false otherwise.</returns>
        public override bool DragDropMoveTransform(ITransform transform)
        {
            var ret = base.DragDropMoveTransform(transform);
            // Also move the label if this Dimension hasn't been repositioned
            if (ret && Properties.TextAlignment == DimensionTextAlignment.Relative)
            {
                this.AccumulatingLabel.GeometricTransform(transform);
                // Notify parent that the label was changed
                if (AccumulatingLabel.Parent != null)
                {
                    AccumulatingLabel.Parent.EntityChanged(AccumulatingLabel, EntityChangeType.Geometry);
                }
            }

            return ret;
        }

            /// <summary>
            /// Called during drag-drop, this method performs moves on all the points, supporting
            /// UNDO/REDO remains the responsibility of the called object.
            /// </summary>
            /// <param name="pointIndex">Index of the point being dragged.</param>
            /// <param name="transform">Specification of the transform that is performed on the geometric
            /// points in the entity.</param>
            /// <returns>True if action succeeded, false otherwise.</returns>
            public override bool DragDropMovePointTransform(int pointIndex, ITransform transform)
        {
            Point3D pt;
            if (pointIndex == 0)
            {
                pt = StartPt;
            }
            else
            {
                pt = EndPt;
            }

            // The dragged point is transformed before the base call moves it, so the distance
            // check below compares the old and the new position.
            Point3D trans = transform.TransformPoint(pt);

            if (base.DragDropMovePointTransform(pointIndex, transform))
            {
                // If we are moved we need to change our cumulative text.
                if (trans.Distance(pt) > Units.ToleranceDistance)
                {
                    this.UpdateCumulativeLabelPlacement(this.AccumulatingLabel);

                    if (Properties.TextAlignment == DimensionTextAlignment.Relative)
                    {
                        // A relatively placed label whose leader start has left the segment is
                        // moved so that its leader start lands on the segment midpoint.
                        if (!DimensionSegment.PointOn(AccumulatingLabel.LeaderStartPt, true))
                        {
                            // Move the label so it's end is back on the line
                            Transform labelTransform = new Transform();
                            FPoint movementVector = DimensionSegment.MidPoint - AccumulatingLabel.LeaderStartPt;
                            labelTransform.Translate(movementVector);
                            AccumulatingLabel.GeometricTransform(labelTransform);
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates the properties of the dimension.
        /// </summary>
        /// <param name="newProperties">The new properties of the dimension.</param>
        public override void UpdateProperties(DimensionPropertiesBase newProperties)
        {
            // The old style and angles are saved before the base update so the changes can be
            // detected afterwards.
            var oldDimensionStyle = Properties.DimensionStyle;
            var oldAngle = Properties.Angle;
            var oldTextAngle = Properties.TextAngle;

            base.UpdateProperties(newProperties);

            if (oldTextAngle != Properties.TextAngle)
            {
                // The label takes the text angle alone here, without adding the dimension angle as
                // the AccumulatingLabel setter does.
                AccumulatingLabel.TextAngle = this.Properties.TextAngle;
                UpdateCumulativeLabelPlacement(this.AccumulatingLabel);
            }

            // Anchor Point Changes too
            if (oldDimensionStyle != Properties.DimensionStyle && Properties.TextAlignment == DimensionTextAlignment.Relative)
            {
                // After a style change, a relatively placed label recomputes its anchor because
                // the measured line may now be projected differently.
                this.AccumulatingLabel.UpdateAnchor();
            }

            if (oldAngle != this.Properties.Angle)
            {
                AccumulatingLabel.TextAngle = this.Properties.TextAngle;
                UpdateCumulativeLabelPlacement(AccumulatingLabel);
            }
        }

        /// <summary>
        /// Makes a copy of this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public override IModify Copy()
        {
            return new AccumulatingDimensionEntity(this);
        }

        /// <summary>
        /// Gets all child entities.
        /// </summary>
        /// <returns>List of all child entities of this one.</returns>
        public override IEnumerable<IEntity> Entities
        {
            get
            {
                foreach (var entity in base.Entities)
                {
                    yield return entity;
                }

                // The accumulating label is always yielded after the base children, even when it
                // is null.
                yield return this.AccumulatingLabel;
            }
        }

        /// <summary>
        /// Reads the entity's primitive data from the file.
        /// </summary>
        /// <param name="primitiveTypeReader">The reader responsible for reading data from the file.</param>
        /// <param name="fileVersion">The file version.</param>
        /// <exception cref="IOException">thrown in case when I/O error happen</exception>
        public override void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            // Files at version 1 carry no style id, so it falls back to Default; from version 2 on
            // the id is the first int in the primitive block, which must match the write order in
            // PrimitivesOut before calling the base.
            if (fileVersion > 1)
            {
                this._accumulativeID = (TrussDimensionLineStyleID)primitiveTypeReader.ReadInt32();
            }
            else
            {
                this._accumulativeID = TrussDimensionLineStyleID.Default;
            }

            base.PrimitivesIn(primitiveTypeReader, fileVersion);
        }

        /// <summary>
        /// Writes out the entity's primitive data to the file.
        /// </summary>
        /// <param name="primitiveTypeWriter">The writer responsible for writing data to the file.</param>
        /// <exception cref="IOException">thrown in case when I/O error happen</exception>
        public override void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            // Written before the base primitives so PrimitivesIn can read it first; changing this
            // order breaks loading of saved files.
            primitiveTypeWriter.Write((int)this._accumulativeID);
            base.PrimitivesOut(primitiveTypeWriter);
        }

        /// <summary>
        /// Reads the fields in.
        /// </summary>
        /// <param name="savedObjectData">The saved object data.</param>
        /// <param name="fileVersion">The file version.</param>
        /// <param name="savedFieldNames"> Collection of field names stored for this object.</param>
        public override void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {
            base.FieldsIn(savedObjectData, fileVersion, savedFieldNames);

            // Field index of the accumulating label in the saved list depends on how many fields
            // the base wrote for that file version: 3 before version 5, 4 for version 5, 5 for
            // version 6, and 6 from version 7 on. The origin always sits right after the label, so
            // FieldsOut must keep appending label then origin after the base fields.
            var index = fileVersion < 5 ? 3 : fileVersion < 6 ? 4 : fileVersion < 7 ? 5 : 6;

            // Restore local fields
            this._accumulatingLabel = (ILabel)savedObjectData[index];
            this._accumulatingOrigin = (FPoint)savedObjectData[index + 1];
        }

        /// <summary>
        /// Converts the entity into a serializable list of attributes.
        /// </summary>
        /// <returns>
        /// The List of attributes in Serializable form.
        /// </returns>
        public override IList FieldsOut()
        {
            var baseFields = base.FieldsOut();
            var fields = new List<object>();

            foreach (var field in baseFields)
            {
                fields.Add(field);
            }

            fields.Add(this._accumulatingLabel);
            fields.Add(this._accumulatingOrigin);

            return fields;
        }

        #endregion Public Methods
    }
}
