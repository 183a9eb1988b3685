/*
 * Holds an autoframe entity that keeps a framing template, a recognizer and roofscape variables,
 * and uses them to place itself in plan view. The depth point and perspective line come from the
 * roofscape variables, and the handle point comes from those two plus the plan points of the child
 * entities. The entity also takes part in dependency tracking, copy, transform and cut edits,
 * smart-move connection checks and versioned serialization. Dependency updates refresh the clicked
 * point from the last roof line and raise a rebuild flag when the level bottom height moves. After
 * loading, OnDeserialization fills in a missing handle point and brings older files up to the
 * current version.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Drawing;

using Daldaren.Autoframe;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Serialized through ISerializable with the private constructor and GetObjectData, followed by
    /// the OnDeserialization callback.
    /// </summary>
    [Serializable]
    internal class AutoFrameEntity : AutoFrameEntityBase, IAutoFrame, IModify, IDependOnOthers, ISmartMoveAdvanced, ISerializable, IDeserializationCallback, IFramingSet
    {

        /// <summary>
        /// Version written with the entity. Files read with a lower number get the level-height
        /// migration in OnDeserialization.
        /// </summary>
        private enum SerializedVersion : int
        {
            Current = 1
        }

        /// <summary>
        /// Backing field for AutoFrameEntitiesNeedsRebuild. It is set when the level bottom height
        /// moves, and while it is set DependenciesChanged reports a change.
        /// </summary>
        bool autoTrussNeedsRebuild;
        /// <summary>
        /// Holds Current for new or saved entities. After loading it is compared with Current in
        /// OnDeserialization and then reset to Current.
        /// </summary>
        int FileSerializedVersion;

		#region IAutoFrame

        #region Properties
        /// <summary>
        /// Starts with a default instance, but both constructors replace it with one built from the
        /// roofscape ID.
        /// </summary>
        private AutoFrameProperties properties = new AutoFrameProperties();

		/// <summary>
		/// Gets/sets the properties for this autoframe entity.
		/// </summary>
        public AutoFrameProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// Gets/sets whether the autoframe entities need to be rebuilt.
        /// </summary>
        public bool AutoFrameEntitiesNeedsRebuild
        {
            get { return autoTrussNeedsRebuild; }
            set { autoTrussNeedsRebuild = value; }
        }
		#endregion

        #region methods
		/// <summary>
        /// Creates an autoframe entity from a template, a recognizer and the roofscape variables.
		/// </summary>
		public AutoFrameEntity(FramingTemplate ft, RoofscapeRecognizer rec, CommonVariableCollection roofscapeVariables, Guid roofscapeID)
		{
            // Builds a new template and new variable collections from the arguments, but stores
            // the recognizer reference as passed. The template variables and the roofscape
            // variables both start from the same roofscapeVariables input.
            FileSerializedVersion = (int)SerializedVersion.Current;

			Properties = new AutoFrameProperties(roofscapeID);
			Properties.ChosenTemplate.Properties.SelectedTemplate = new FramingTemplate(ft);
			Properties.ChosenTemplate.Properties.TemplateVariables = new CommonVariableCollection( roofscapeVariables );
			Properties.ChosenRecognizer.Properties.SelectedRecognizer = rec;
			Properties.RoofscapeVariables = new CommonVariableCollection( roofscapeVariables );
		}

		/// <summary>
		/// Same setup as the first constructor, plus template and default variables merged into the
		/// template variables by name. For example, if the roofscape has "pitch" and the template
		/// has "pitch" and "overhang", only "overhang" is added, and a default entry named
		/// "overhang" then overwrites its ValueText.
		/// </summary>
		public AutoFrameEntity(FramingTemplate ft, RoofscapeRecognizer rec, CommonVariableCollection roofscapeVariables, CommonVariableCollection defaultVariables, Guid roofscapeID)
		{
            FileSerializedVersion = (int)SerializedVersion.Current;

			Properties = new AutoFrameProperties(roofscapeID);
			Properties.ChosenTemplate.Properties.SelectedTemplate = new FramingTemplate(ft);
			Properties.ChosenTemplate.Properties.TemplateVariables = new CommonVariableCollection( roofscapeVariables );
			Properties.ChosenRecognizer.Properties.SelectedRecognizer = rec;

			// A name already present from the roofscape variables wins over the template's own
			// entry, so only missing names are added.
			foreach(CommonVariable cv in ft.Variables)
			{                
				if (Properties.ChosenTemplate.Properties.TemplateVariables.Find(cv.Properties.Name) == null)
				{
					CommonVariable templateVariable = new CommonVariable(cv);
					Properties.ChosenTemplate.Properties.TemplateVariables.Add(templateVariable);
				}
			}


			Properties.RoofscapeVariables = new CommonVariableCollection( roofscapeVariables ); 

			// A null defaults collection leaves the merged values as they are. A default whose
			// name matches no template variable is ignored.
			if (defaultVariables != null)
			{
				CommonVariable commonVariable = null;
				foreach(CommonVariable cv in defaultVariables )
				{
					commonVariable = Properties.ChosenTemplate.Properties.TemplateVariables.Find(cv.Properties.Name);
					if (commonVariable != null)
					{
						commonVariable.Properties.ValueText = cv.Properties.ValueText;
					}
					else
					{
						commonVariable = Properties.ChosenTemplate.Properties.TemplateVariables.Find(cv.Properties.Name);
						if (commonVariable != null)
						{
							commonVariable.Properties.ValueText = cv.Properties.ValueText;
						}
					}
				}//end for each CommonVariable
			}//end if defaultParameters
		}
        #endregion

		#endregion // IAutoFrame

        #region Masks

        /// <summary>
        /// Each mask selects one detail line ID within the AutoFrameEntity family, and those lines
        /// are registered in RegisterLocalMaskEnums.
        /// </summary>
        protected override Mask HandleMask
        {
            get { return Types.MaskDetail(FamilyType.AutoFrameEntity, AutoFrameLineID.AutoframeHandleSwitch); }
        }

        protected override Mask SwitchMask
        {
            get { return Types.MaskDetail(FamilyType.AutoFrameEntity, AutoFrameLineID.AutoframeSwitch); }
        }

        protected override string IconName
        {
            get { return "autoframe.inputFramingTemplates.ico"; }
        }

        #endregion

		#region IFramingSet Members

        public TrussSetGeometricLineCollection RoofLines
        {
            get { return properties.RoofLines; }
        }

		public FramingSetType FramingSetType
		{
			get { return FramingSetType.Conventional; }
		}

		#endregion

        #region ILabel Members

        public override Mask LabelMask
        {
            get { return Types.MaskDetail(FamilyType.AutoFrameEntity, AutoFrameLineID.AutoframeLabel); }
        }

        #endregion

        #region PlanLocation Interface

        /// <summary>
        /// Reads the "depthpoint" roofscape variable. A missing variable makes Find return null,
        /// and the resulting exception is swallowed by the empty catch. Only a LineEndPoint or
        /// Point3D is used, taking X and Y; anything else yields the origin.
        /// </summary>
        public override System.Drawing.PointF PlanDepthPoint
        {
            get
            {
                object obj_value = null;

                try
                {
                    obj_value = this.Properties.RoofscapeVariables.Find("depthpoint").Properties.Value.Value;
                }
                catch
                {
                }

                if (obj_value is Daldaren.Autoframe.LineEndPoint)
                {
                    Daldaren.Autoframe.LineEndPoint end = obj_value as Daldaren.Autoframe.LineEndPoint;
                    return new System.Drawing.PointF(end.X, end.Y);
                }
                else if (obj_value is Daldaren.Geometry.Point3D)
                {
                    Daldaren.Geometry.Point3D p = obj_value as Daldaren.Geometry.Point3D;
                    return new System.Drawing.PointF(p.X, p.Y);
                }

                return new System.Drawing.PointF(0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Reads the "perspectiveline" roofscape variable and turns a RoofLine, CommonLine,
        /// EntitySegment or LineSeg into a 2D LineSeg. A missing variable or any other type returns
        /// null, and CalculateHandlePoint then falls back to the origin.
        /// </summary>
        protected override LineSeg PlanPerspectiveLine
        {
            get
            {
                object obj_value = null;

                try
                {
                    obj_value = this.Properties.RoofscapeVariables.Find("perspectiveline").Properties.Value.Value;
                }
                catch
                {
                }

                if (obj_value is RoofLine)
                {
                    return (obj_value as RoofLine).ToLineSeg2D;
                }
                else if (obj_value is CommonLine)
                {
                    return (obj_value as CommonLine).Line.ToLineSeg2D;
                }
                else if (obj_value is EntitySegment)
                {
                    return new LineSeg((obj_value as EntitySegment).Seg2D);
                }
                else if (obj_value is LineSeg )
                {
                    return new LineSeg(obj_value as LineSeg);
                }

                return null;
            }
        }

        #endregion

        #region Serialization
        /// <summary>
        /// SerializeHelper.DataIn restores the serialized members first.
        /// </summary>
        private AutoFrameEntity(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);

            FPoint handle;
            // Streams without a "handleLocation" entry leave HandleLocation unset here, and
            // OnDeserialization recalculates it when it is null.
            if (info.TryGetValue("handleLocation", out handle))
            {
                HandleLocation = handle;
            }
        }

        /// <summary>
        /// Implmentation of <see cref="ISerializable"/>.  Called when this item is being serialized.
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/>Information storing the serialized data.</param>
        /// <param name="context">Descriptor of where the serialized data is to be stored.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stamped before writing, so every saved stream carries the current version.
            FileSerializedVersion = (int)SerializedVersion.Current;
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        #region Label Settings Interface

        /// <summary>
        /// Falls back from the selected template's name, to the first template's name, to the
        /// literal "&lt;empty&gt;".
        /// </summary>
        public override string EntityTypeName
        {
			get
			{
				if (Properties.ChosenTemplate.Properties.SelectedTemplate != null)
					return Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.Name;
				if (properties.ChosenTemplate.Properties.Templates.Count > 0)
					return Properties.ChosenTemplate.Properties.Templates[0].Properties.Name;

				return "<empty>";
			}
        }

        public override Type LabelSettingsType
        {
            get { return typeof(DisplayAutoframeLabelSettings); }
        }

        public override string EntityLabelType
        {
            get { return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.Autoframe); }
        }

        #endregion

		/// <summary>
		/// Registers the AutoFrameLineID enum for this family and gives the handle switch line a
		/// green default in both color slots.
		/// </summary>
		public override bool RegisterLocalMaskEnums()
		{
			Types.RegisterEntityEnum(FamilyType.AutoFrameEntity, typeof(AutoFrameLineID));
			Types.RegisterDefaultColorStyle(FamilyType.AutoFrameEntity, AutoFrameLineID.AutoframeHandleSwitch, Color.Green, Color.Green, null);
			return true;
		}


        /// <summary>
        /// Places the handle where two lines meet. One is the perspective line shifted to the
        /// farthest plan point on the side opposite the depth point. The other is a perpendicular
        /// shifted to the farthest point in its positive direction. Both distances start at 0, so a
        /// shift is never past the starting line in the unused direction. Without a perspective
        /// line, or with no child entities, the handle goes to the origin.
        /// </summary>
        public override void CalculateHandlePoint()
        {
            LineSeg perpesctive = this.PlanPerspectiveLine;
            if (perpesctive != null && entities.Count > 0)
            {
                LineEq lineSeg = new LineEq(perpesctive);

                // The sign of the depth point's offset tells which side of the perspective line
                // counts as front. Points with an offset of the opposite sign are the back
                // candidates.
                float depthSign = lineSeg.fVecOffset(this.PlanDepthPoint);
                LineEq perpLine = null;
                float frontDist = 0.0f;
                float backDist = 0.0f;

                foreach (IEntity e in this.entities)
                {
                    foreach (FPoint p in this.GetEntityPlanPolyPoints(e))
                    {
                        // The first plan point also fixes a perpendicular through its projection
                        // onto the perspective line. Every point, the first included, is measured
                        // for front and back distances.
                        if (perpLine == null)
                        {
                            // The perpendicular is fixed once, at the projection of the first plan
                            // point. Every later point, from any entity, is measured against this
                            // same line.
                            FPoint t = lineSeg.Project(p);
                            perpLine = lineSeg.Perpendicular(t);
                        }
                        {
                            // frontDist keeps only the largest positive offset. If all points lie
                            // on the negative side of the perpendicular, it stays 0.
                            float dist = perpLine.fVecOffset(p);
                            if (dist > frontDist)
                            {
                                frontDist = dist;
                            }

                            float vecDist = lineSeg.fVecOffset(p);
                            // When the depth point lies on the perspective line, for example at
                            // the origin fallback, depthSign is 0. No point qualifies and backDist
                            // stays 0.
                            if ((depthSign * vecDist) < 0)
                            {
                                // backDist keeps the offset with the largest magnitude in its own
                                // sign. For example, points at -2 and -3 with the depth point on
                                // the positive side leave backDist at -3.
                                if (vecDist < 0.0f && vecDist < backDist)
                                {
                                    backDist = vecDist;
                                }
                                else if (vecDist > 0.0f && vecDist > backDist)
                                {
                                    backDist = vecDist;
                                }
                            }
                        }
                    }
                    // If an entity gives no plan points and no perpendicular exists yet, one is
                    // built through the projection of the origin. That line is then used for the
                    // remaining entities.
                    if (perpLine == null)
                    {
                        FPoint cpNew = new FPoint();
                        FPoint tNew = lineSeg.Project(cpNew);
                        perpLine = lineSeg.Perpendicular(tNew);
                    }
                }


                LineEq frontLine = perpLine.ParallelVectorDis(frontDist);
                LineEq backLine = lineSeg.ParallelVectorDis(backDist);

                // The handle is the intersection of the shifted perpendicular and the shifted
                // perspective line.
                this.HandleLocation = backLine.Intersect(frontLine);
            }
            else
                this.HandleLocation = new FPoint(0.0f, 0.0f);
        }

		#region IElevatableEntity
		/// <summary>
		/// Elevating an autoframe entity changes nothing.
		/// </summary>
		public bool Elevate(float distance)
		{
		    return true;
		}
        #endregion

        #region ILeveledEntity Members

        /// <summary>
        /// Always refuses assignment to a level.
        /// </summary>
        public bool AssignToLevel(BribeLio level)
        {
            return false;
        }

        #endregion

        #region IModify Members

		/// <summary>
		/// The copy is built with the first constructor, passing this entity's template variables
		/// as the roofscape variables. Both variable collections of the copy therefore start from
		/// the template variables.
		/// </summary>
		public IModify Copy()
		{
            IAutoFrame newAutoFrameEntity = new AutoFrameEntity(Properties.ChosenTemplate.Properties.SelectedTemplate, Properties.ChosenRecognizer.Properties.SelectedRecognizer, Properties.ChosenTemplate.Properties.TemplateVariables, Properties.ChosenTemplate.Properties.RoofscapeID);
			foreach (TrussSetGeometricLine tsgl in Properties.RoofLines)
			{
				// Roof lines are added through the TrussSetGeometricLine constructor that takes an
				// existing line, and the handle location is assigned as is.
				newAutoFrameEntity.Properties.RoofLines.Add(new TrussSetGeometricLine(tsgl));
			}
            (newAutoFrameEntity as AutoFrameEntity).HandleLocation = HandleLocation;

			foreach (IEntity e in InternalEntities)
			{
				// Each internal entity is cast directly to IModify, so every child must implement
				// it or the cast throws.
				IEntity copiedEntity = ((IModify)e).Copy();
				(newAutoFrameEntity as IEntityContainer).InternalEntities.Add(copiedEntity);
			}

			return newAutoFrameEntity as IModify;
		}

		/// <summary>
		/// Transforms the children that implement IModify and reports each to its own parent as a
		/// geometry change. It then moves the label and the handle, and finally notifies this
		/// entity's parent. Children that do not implement IModify are left in place.
		/// </summary>
		public bool GeometricTransform(Daldaren.Geometry.ITransform transform)
		{
            foreach (IEntity e in InternalEntities)
            {
                if (e is IModify)
                {
                    (e as IModify).GeometricTransform(transform);
                    e.Parent.EntityChanged(e, EntityChangeType.Geometry);
                }
            }

			if (Label != null)
			{
				Label.TransformLocation(transform);
			}

            if (HandleLocation != null)
            {
                HandleLocation = transform.TransformPoint(HandleLocation);
            }

            if (Parent != null)
            {
                Parent.EntityChanged(this);
            }

			return true;
		}

        /// <summary>
        /// For each child, its label is removed from the label's parent before the child itself is
        /// removed from this container.
        /// </summary>
        public bool Cut()
        {
            foreach (IEntity e in this.Entities)
            {
                IEntityLabel componentLabel = e as IEntityLabel;

                if (componentLabel != null && componentLabel.Label != null && componentLabel.Label.Parent != null)
                    ((e as IEntityLabel).Label as IEntity).Parent.EntityRemoved(componentLabel.Label);
                
                this.EntityRemoved(e);
            }
            return true;
        }

        /// <summary>
        /// Collects the parent when it is a BribeLio, every child, both plane references of each
        /// roof line, and the dependencies reported by contained IDependOnOthers entities. Plane
        /// references and nested dependencies are added only once each, and null nested entries are
        /// skipped.
        /// </summary>
        public IEntity[] Dependencies
        {
            get
            {
                ArrayList arDependencies = new ArrayList();
                if (this.Parent is BribeLio)
                    arDependencies.Add(this.Parent as IEntity);

                foreach (IEntity e in Entities)
                    arDependencies.Add(e);

                foreach (TrussSetGeometricLine tsgl in this.Properties.RoofLines)
                {
                    if (tsgl.PlaneRef1 != null)
                        if (!arDependencies.Contains(tsgl.PlaneRef1))
                            arDependencies.Add(tsgl.PlaneRef1);
                    if (tsgl.PlaneRef2 != null)
                        if (!arDependencies.Contains(tsgl.PlaneRef2))
                            arDependencies.Add(tsgl.PlaneRef2);
                }

                foreach (IDependOnOthers dependOnOthers in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IDependOnOthers), false))
                {
                    foreach (IEntity e in dependOnOthers.Dependencies)
                    {
                        if (e != null && !arDependencies.Contains(e))
                            arDependencies.Add(e);
                    }
                }

                IEntity[] dependencies = new IEntity[arDependencies.Count];
                arDependencies.CopyTo(0, dependencies, 0, arDependencies.Count);
                return dependencies;
            }
        }

        /// <summary>
        /// Forwards the change tokens to every roof line. The |= operator has no short circuit, so
        /// each line sees them even after one has reported a change. The method returns true if a
        /// roof line changed, if a rebuild is already pending, or if a parent change moved the
        /// level bottom.
        /// </summary>
        public bool DependenciesChanged(IEntityChangeToken[] changes)
        {
            bool changed = false;
            bool rtn = false;

            foreach (TrussSetGeometricLine tsgl in this.Properties.RoofLines)
            {
                changed |= tsgl.DependenciesChanged(changes);
            }
            

            if (this.Properties.RoofLines.Count > 0)
            {
                // The clicked point follows the midpoint of the last roof line, projected to 2D.
                FPoint pt = this.Properties.RoofLines[this.Properties.RoofLines.Count - 1].Segment.MidPoint.Point2D();
                this.Properties.ClickedPoint = new System.Drawing.PointF(pt.X, pt.Y);
            }
            



            rtn = false;
            if (AutoFrameEntitiesNeedsRebuild)
            {
                rtn = true;
            }
            
            // GetUpperBound(0) is inclusive, so every token is visited, and an empty array skips
            // the loop.
            for (int i = 0; i <= changes.GetUpperBound(0); i++)
            {
                IEntityChangeToken ect = changes[i];
                if (ect.ActionChanged == ( EntityAction.Deleted))
                {
                    // A deletion token matters only once no children remain. It then hands this
                    // entity to the job for deletion and returns that result at once, skipping the
                    // remaining tokens.
                    if (entities.Count == 0)
                    {
                        return ContainingJob.InitiateEntityDelete(this);
                    }
                }
                else if (ect.EntityChanged == this.Parent)
                {
                    // Changed the parent object.
                    if (this.ContainingLevel != null)
                    {
                        // A change to the parent only counts when it moves the level bottom
                        // elevation. The new height is stored so the same height does not trigger
                        // again.
                        if (this.LastLevelBottomHeight != this.EntityBottomElevation)
                        {
                            this.LastLevelBottomHeight = this.EntityBottomElevation;
                            this.AutoFrameEntitiesNeedsRebuild = true;
                            rtn = true;
                        }

                    }
                }
            }

            return rtn || changed;
        }

        /// <summary>
        /// Replaces dependencies in the roof lines and then in the direct children that implement
        /// IDependOnOthers. It stops at the first InvalidDependency or NoValidDependency. Otherwise
        /// it returns the result of the last replacement call, or Unchanged when there was none.
        /// </summary>
        public DependencyReplacementResult ReplaceDependencies(Daldaren.ServiceInterfaces.DependencyTracking.DependencyMap dependencyMap)
        {
            DependencyReplacementResult rtn = DependencyReplacementResult.Unchanged;
            foreach (TrussSetGeometricLine tsgl in this.Properties.RoofLines)
            {
                rtn = tsgl.ReplaceDependencies(dependencyMap);
                if (rtn == DependencyReplacementResult.InvalidDependency || rtn == DependencyReplacementResult.NoValidDependency)
                {
                    return rtn;
                }
            }

            // The clicked point is refreshed from the last roof line, the same way as in
            // DependenciesChanged.
            if (this.Properties.RoofLines.Count > 0)
            {
                FPoint pt = this.Properties.RoofLines[this.Properties.RoofLines.Count - 1].Segment.MidPoint.Point2D();
                this.Properties.ClickedPoint = new System.Drawing.PointF(pt.X, pt.Y);
            }
            

            foreach (IEntity e in Entities)
            {
                IDependOnOthers dependOnOthers = e as IDependOnOthers;
                if (dependOnOthers != null)
                {
                    rtn = dependOnOthers.ReplaceDependencies(dependencyMap);
                    if (rtn == DependencyReplacementResult.InvalidDependency || rtn == DependencyReplacementResult.NoValidDependency)
                    {
                        return rtn;
                    }
                }
            }

            return rtn;
        }

        #endregion

        #region ISmartMove Members

        public virtual Daldaren.ServiceInterfaces.SmartMoveStructureType SmartMoveType
        {
            get { return Daldaren.ServiceInterfaces.SmartMoveStructureType.Webbing_Load_Bearing; }
        }

        public virtual Daldaren.Geometry.LineSeg SmartMoveReferenceSeg
        {
            // Fixed reference segment from (0,0) to (0,10): vertical, with length 10.
            get { return new Daldaren.Geometry.LineSeg(new Daldaren.Geometry.FPoint(0.0f, 0.0f), new Daldaren.Geometry.FPoint(0.0f, 10.0f)); }
        }

        public virtual ExtendableEdge GetClosestEdgeForSmartMove(ViewType view, FPoint point)
        {
            // A mask of -1 sets every bit, so the hit test considers every line of the entity. The
            // closer end then picks the edge.
            Daldaren.Shared.Mask mask = (Daldaren.Shared.Mask)(-1);
            HitTestDetail detail = new HitTestDetail(view, point, new Daldaren.Shared.Mask[] { mask });
            this.HitTest(ref detail);
            return (detail.ClosestEnd == HitTestDetail.End.Beginning) ? ExtendableEdge.EdgeStart : ExtendableEdge.EdgeEnd;
        }

        public virtual bool SmartMoveEdit(Daldaren.ServiceInterfaces.SmartMoveEditInfo info)
        {
            return true;
        }

        public virtual Daldaren.ServiceInterfaces.BuildOrderType GetSmartMoveOrderHint(Daldaren.ServiceInterfaces.SmartMoveEditInfo moveInfo)
        {
            return Daldaren.ServiceInterfaces.BuildOrderType.LoadBearingEntity;
        }

        #endregion

        #region NotUsed Interfaces

        public bool CanTriggerSmartMove
        {
            get { return false; }
        }

        /// <summary>
        /// First asks each child that implements ISmartMoveAdvanced. Then, for a fill-gap template
        /// with a connecting entity that accepts plane input, it finds the primary orientation
        /// planes defined by that entity. Each valid clipping plane of those is tested against the
        /// children. The selected template must be non-null to reach that check.
        /// </summary>
        public virtual bool CheckConnection(ISmartMove connectingEntity, bool checkLevelOnly, IJobPortalEx jobPortal)
        {
            for (int i = 0; i < entities.Count; i++)
            {
                IEntity e = (IEntity)entities[i];
                ISmartMoveAdvanced smartMove = e as ISmartMoveAdvanced;
                // Children are always asked with checkLevelOnly set to false, whatever the caller
                // passed.
                if (smartMove != null && smartMove.CheckConnection(connectingEntity, false, jobPortal)) 
                    return true;
            }

            if (this.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.IsFillGapTemplate && connectingEntity is IAllowPlaneInput)
            {
                ICollection planes = EntityEnumerableUtilities.GetAllEntitiesOfType(jobPortal.Job.Entities, typeof(IPlane), true);
                foreach (IPlane plane in planes)
                {
                    if (plane.DefiningItem != null && plane.DefiningItem.SelectedEntity == (object)connectingEntity)
                    {
                        if (plane.Properties.Type == PlaneType.Orientation && plane.Properties.IsPrimary)
                        {
                            for (int i = 0; i < plane.ClippingPlanes.Count; i++)
                            {
                                IPlane cp = plane.ClippingPlanes[i].ValidPlane;
                                if (cp != null)
                                {
                                    for (int j = 0; j < entities.Count; j++)
                                    {
                                        IEntity e = (IEntity)entities[j];
                                        ISmartMoveAdvanced smartMove = e as ISmartMoveAdvanced;
                                        if (smartMove != null && smartMove.CheckConnection(cp as ISmartMove, false, jobPortal))
                                            return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public virtual bool AllowSelection
        {
            get { return true; }
        }

        public virtual ISmartMove GetHighlightObject
        {
            get
            {
                return null;
            }
        }

        public virtual bool IncludeOnContextMenu
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// Removes decking material from planes referenced by roof lines that are no longer
        /// contained in the job. It then fills in a missing handle point, and for files older than
        /// Current it syncs the stored level bottom height and flags a rebuild.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (this.Properties.RoofLines != null)
            {
                foreach (TrussSetGeometricLine tsgl in this.Properties.RoofLines)
                {
                    if (tsgl.PlaneRef1 != null && !tsgl.PlaneRef1.ContainedInJob)
                        tsgl.PlaneRef1.RemoveDeckingMaterial();
                    if (tsgl.PlaneRef2 != null && !tsgl.PlaneRef2.ContainedInJob)
                        tsgl.PlaneRef2.RemoveDeckingMaterial();
                }
            }

            // Files that did not save the handle location get it recalculated here.
            if (HandleLocation == null)
            {
                CalculateHandlePoint();
            }

            if (FileSerializedVersion < (int)SerializedVersion.Current)
            {
                // The Level never got set on the autoframe entity. Lets now move the autoframe with the levels it are set to below
                if (this.ContainingLevel != null)
                {
                    if (this.LastLevelBottomHeight != this.EntityBottomElevation)
                    {
                        this.LastLevelBottomHeight = this.EntityBottomElevation;
                        this.AutoFrameEntitiesNeedsRebuild = true;
                    }
                }
            }
            // Stamped last, so a later save writes the current version whatever was read.
            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        #endregion
    }
}
