using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Daldaren;
using Daldaren.Serialization;
using Daldaren.Collections;
using Daldaren.CommonData;
using Daldaren.ConstructionType;
using Daldaren.DesignInterface;
using Daldaren.ServiceInterfaces;
using Daldaren.EntityFramework;
using Daldaren.EntityTruss;
using Daldaren.EntityType;
using Daldaren.Materials;
using Daldaren.Containers;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.FabricatedItems;
using Daldaren.Geometry;
using Daldaren.Truss;
using Daldaren.Tree;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ObjectManagers;
using Daldaren.UndoManagement;
using Daldaren.Interfaces;
using Daldaren.Layers;
using Daldaren.TrussOutliner;
using Daldaren.LayerServices;
using Daldaren.RectToolkit;
using Daldaren.CustomKeepIn;
using Daldaren.BuildingCode;
using Daldaren.StudDesignDetail;
using Daldaren.MemberProblem;
using Daldaren.Connectors;
using Daldaren.TemplateTruss;
using Daldaren.Projects;

namespace Daldaren.Entity
{
	[Serializable]
	class OutlookerTrussLoadSupport : ILoadSupport, ILineLoadSupport, IPointLoadSupport, IPersist, ISerializable
	{
		OutlookerTruss _outlookerTruss;
		
		internal OutlookerTrussLoadSupport(OutlookerTruss outlookerTruss)
		{
			_outlookerTruss = outlookerTruss;
		}
		
		#region ILoadSupport Members

		/// <summary>
		/// Always refuses merging and reports a z of 0, so each outlooker truss stays a separate
		/// load support.
		/// </summary>
		bool ILoadSupport.CanBeMerged(out float z)
		{
			z = 0.0F;
			return false;
		}

		/// <summary>
		/// With checkBoundary set, a point outside the plan polygon gets 0 rather than the top
		/// height. With checkBoundary false, every location reports the top chord height, so the
		/// support acts as a flat plane at TopHeight.
		/// </summary>
		float ILoadSupport.GetLoadZValue(Daldaren.Geometry.FPoint location2D, bool checkBoundary)
		{
			if (checkBoundary && !_outlookerTruss.PlanPolygon.IsPointInside(location2D))
				return 0.0F;
			return _outlookerTruss.TopHeight;
		}

		SupportingObjectCategories ILoadSupport.GetSupportingObjectCategory
		{
			get { return SupportingObjectCategories.HorizontalFraming; }
		}

		string ILoadSupport.SupportName
		{
			// Produces "<entity name>(<design tag>) (TC)", where the TC suffix marks the top chord
			// as the bearing surface.
			get { return string.Concat(_outlookerTruss.EntityName, "(", ((IDesignTag)_outlookerTruss).DesignTag, ") (TC)"); }
		}

		public Daldaren.Geometry.PolygonN Polygon
		{
			get { return _outlookerTruss.PlanPolygon; }
		}

		IAllowLoad ILoadSupport.SupportingEntity
		{
			get { return _outlookerTruss; }
		}

        /// <summary>
        /// Line loads, point loads and the display order all take TopHeight, so changing the truss
        /// height moves all three together.
        /// </summary>
        float ILineLoadSupport.DefaultHeight
        {
            get { return _outlookerTruss.TopHeight; }
        }

        float IPointLoadSupport.DefaultHeight
        {
            get { return _outlookerTruss.TopHeight; }
        }

		float ILoadSupport.DisplayOrderValue
		{
			get { return _outlookerTruss.TopHeight; }
		}

		int ILoadSupport.ID
		{
			// Every instance reports the same ID of 1, so this value does not tell two outlooker
			// truss supports apart.
			get { return 1; }
		}

		ChordTypes ILoadSupport.ApplicationLocation
		{
			get { return ChordTypes.Outlooker; }
		}

		bool ILoadSupport.SupportsLoadOrientation(LoadOrientations loadOrientation)
		{
			// Only top-chord orientations are accepted; every other orientation is refused by this
			// support.
			return 
				loadOrientation == LoadOrientations.TopChordDownward 
				|| loadOrientation == LoadOrientations.TopChordUpward
				|| loadOrientation == LoadOrientations.TopChordInward 
				|| loadOrientation == LoadOrientations.TopChordOutward;
		}

		#endregion

		#region ISerializable Members

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		/// <summary>
		/// Used by serialization to rebuild the object; the fields are filled by SerializeHelper,
		/// not from a truss argument.
		/// </summary>
		private OutlookerTrussLoadSupport(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}
		#endregion
		
	}

	#region formerly OutlookerFascia

	[Serializable]
	[Obsolete("OutlookerFascia is obsolete. Please create IRoofFascia using the RoofFasciaFactory", true)]
	public class OutlookerFascia : EntityBase, IPersist, ISerializable, IEntityLabel, LormeNix.Settings.ISupportedModes
    {
		
		private ILabel label;
		private LineEq startLine;
		private LineEq endLine;
		private LineSeg overhangSeg;
		private Plane3D planeEqn;
		private bool rightJustify;
		
		/// <summary>
		/// A new LineEq is built from the overhang segment on every read; cache it locally when it
		/// is used several times in one method.
		/// </summary>
		private LineEq RefLine
		{
			get { return new LineEq(overhangSeg); }
		}

		/// <summary>
		/// Get the associated <see cref="OutlookerFraming"/>
		/// </summary>
		public OutlookerFraming ParentOutlookerSet
		{
			get { return (Parent as OutlookerFraming); }
		}

		/// <summary>
		/// Get the type of location that corresponds to this fascia.
		/// </summary>
		public RoofFasciaLocation FasciaLocation
		{
			get
			{
				// Any fascia whose reference segment is not parallel to the parent's overhang
				// line, within the angular tolerance, counts as an eave; parallel segments and
				// fascias with no OutlookerFraming parent fall through to raked overhang.
				if (ParentOutlookerSet != null && !RefLine.IsParallel(ParentOutlookerSet.OverhangLine, Shared.Units.ToleranceAngle))
					return RoofFasciaLocation.Eave;
				return RoofFasciaLocation.RakedOverhang;
			}
		}

		/// <summary>
		/// Get the fascia type that correspond to this fascia
		/// </summary>
		public Shared.DisplayProperties.OutlookerFasciaType FasciaType
		{
			get
			{
				// A fascia with no OutlookerFraming parent has no fascia type.
				if (ParentOutlookerSet != null && FasciaLocation  == RoofFasciaLocation.Eave)
					return ParentOutlookerSet.Properties.EaveFasciaType;
				return ParentOutlookerSet != null ? ParentOutlookerSet.Properties.RakeFasciaType : Shared.DisplayProperties.OutlookerFasciaType.None;
			}
		}

		/// <summary>
		/// OutlookerFascia constructor
		/// </summary>
		/// <param name="start">latter</param>
		/// <param name="end">latter</param>
		/// <param name="refSegment">latter</param>
		/// <param name="plane">latter</param>
		/// <param name="rightJust">latter</param>
		private OutlookerFascia(LineEq start, LineEq end, LineSeg refSegment, Plane3D plane, bool rightJust)
		{
			// Copies are taken of every geometry argument, so later changes by the caller to
			// start, end, refSegment or plane do not move this fascia.
			startLine = LineEq.NewInstance(start);
			endLine = LineEq.NewInstance(end);
			overhangSeg = new LineSeg(refSegment);
			planeEqn = new Plane3D(plane);
			rightJustify = rightJust;
		}

		/// <summary>
		/// The entity name for an outlooker edge fascia member.
		/// </summary>
		public override string EntityName
		{
			get 
			{ 
				// A label that has been assigned gives its text as the entity name; otherwise the
				// generic type name from the localized strings is used.
				if (label != null)
					return label.Text;

				return EntityTypeName;
			}
		}

		/// <summary>
		/// The common type name string for an outlooker edge fascia member.
		/// </summary>
		public override string EntityTypeName
		{
			get { return Strings.Text(Strings.ID.EFrameOutlookerFascia); }
		}

		/// <summary>
		/// Outlooker edge fascia member doesn't need any pattern alias.
		/// </summary>
		/// <returns>false</returns>
		public override bool RegisterLocalMaskEnums()
		{
			return false;
		}

		#region ISerializable members
		/// <summary>
		/// Used only by deserialization; the fields are filled back through SerializeHelper.
		/// </summary>
		private OutlookerFascia(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}
		
		/// <summary>
		/// Implements ISerializable.GetObjectData()
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion

        #region ILabelable Members

        // --------------------------------------------------
        public override ConsolidationGroupEnum LabelConsolidationGroup
        // --------------------------------------------------
        {
            get
            {
                return ConsolidationGroupEnum.OutLookerFascia;
            }
        }

        // --------------------------------------------------
		public override string LabelConsolidationCode(IConsolidationCodeSettings settings)
		// --------------------------------------------------
		{
			float lengthInInches = LabelLength(settings);
			IMaterial product = LabelProduct;
			Daldaren.Shared.Units unitsFactory = Daldaren.Shared.UnitsFactory.DefaultInstance;
			// Without a material from an OutlookerFraming parent, the base consolidation code is
			// used; otherwise the code is made as linear stock lumber with the fixed label length.
			if (product == null)
                return base.LabelConsolidationCode(settings);
            else
                return MaterialConsolidationCodeHelper.Instance.CreateConsolidationCode(this, product, lengthInInches, FabricationType.LinearStockLumber);
		}
        // --------------------------------------------------
        public override IMaterial LabelProduct
        // --------------------------------------------------
        {
            get
            {
                // Both eave and rake fascias report the rake fascia material here, regardless of
                // FasciaLocation.
                if (Parent is OutlookerFraming)
                {
                    return this.ParentOutlookerSet.Properties.RakeFasciaMaterial.SelectedInstanceMaterial;
                }
                else
                    return null;
            }
        }
        // --------------------------------------------------
        public override string LabelProductName
        // --------------------------------------------------
        {
            get
            {
                if (Parent is OutlookerFraming)
                {
                    return this.ParentOutlookerSet.Properties.RakeFasciaMaterial.SelectedMaterialName;
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Return the segment to keepin the label to, typically this would be either the outside or inside of the fascia member, depending on which side is closer to the label point.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="vt"></param>
        /// <returns></returns>
        public Daldaren.Geometry.LineSeg GetLabelPositionConstraintSegment(ILabel label, Daldaren.Shared.ViewType vt)
        {
            Daldaren.Geometry.LineSeg side1, side2;
            GetLabelSideLineSegments(out side1, out side2);

            // Reads the Label property, not the label argument. When no label is assigned, side1
            // is returned without measuring distances. Because both sides are the overhang
            // segment, the distances are equal and side1 is chosen.
            if (Label != null)
            {
                Daldaren.Geometry.FPoint labelLoc = Label.Location;
                float side1Dist = side1.DistanceSq(labelLoc);
                float side2Dist = side2.DistanceSq(labelLoc);

                if (side2Dist < side1Dist)
                    return side2;
            }
            return side1;
        }
        private void GetLabelSideLineSegments(out Daldaren.Geometry.LineSeg side1, out Daldaren.Geometry.LineSeg side2)
        {
            side1 = overhangSeg;
            side2 = overhangSeg;
        }
		// --------------------------------------------------
		public override int LabelPly
		// --------------------------------------------------
		{
			get { return 1; }
		}
        // --------------------------------------------------
        public override float LabelLength(IConsolidationCodeSettings settings)
        // --------------------------------------------------
        {
            // The label length is fixed at 1 and ignores the settings, so every fascia of the same
            // material gives the same length in its consolidation code.
            return 1.0F;
        }

        #endregion
		public override MidfixGroupEnum LabelMidfixGroup
        {
            get
            {
                return MidfixGroupEnum.OutlookerFascia;
            }
        }
        /* Label Related Methods/Properties begin */
        /// <summary>
        /// Gets the appropriate label settings type for the LabelSettingsDialog
        /// </summary>
        public override Type LabelSettingsType
        {
            get
            {
                // Under alternate settings, the choice between the structural and supporting
                // dialog types depends on the fascia type; a fascia with no OutlookerFraming parent
                // gets the supporting one.
                if (OutlookerInfillBase.UseAlternateSettings)
                {
                    //EGE dialog will use a Structural or Supporting label settings object depending on the type of eaves fascia in the model.
                    //since we don't have the ability to set settings per entity, if the structural/supporting member is in the model, we will use those settings exclusively and diregard the supporting/structural settings.
                    if (FasciaType == Daldaren.Shared.DisplayProperties.OutlookerFasciaType.Structural)
                        return typeof(Daldaren.Shared.DisplayProperties.DisplayRoofFasciaStructuralLabelSettings);
                    else
                        return typeof(Daldaren.Shared.DisplayProperties.DisplayRoofFasciaSupportingLabelSettings);                        
                }
                else
                    return typeof(Daldaren.Shared.DisplayProperties.DisplayEntityTypeSubGroupLabelSettings);
            }
        }
        public ILabel Label
        {
            get
            {
                return this.label;
            }
            set
            {
                this.label = value;
            }
        }

		/// <summary>
		/// Returns the label mask with the line ID specific to the fascia type - either structural or supporting.
		/// </summary>
        public Daldaren.Shared.Mask GetLabelMask()
        {
			RoofFasciaLineID lineID;
			// Any fascia type other than Structural, including those on raked overhangs, uses the
			// supporting line ID.
			if(FasciaType == Shared.DisplayProperties.OutlookerFasciaType.Structural)
				lineID = RoofFasciaLineID.OutlookerEdgeFasciaStruct;
			else
				lineID = RoofFasciaLineID.OutlookerEdgeFasciaSupport;
			return Types.MaskDetail(FamilyType.OutlookerFascia, lineID);
        }

        /// <summary>
        /// ILabel interface - GetDesignTag()
        /// </summary>
        public Daldaren.Shared.Mask GetDesignTagMask()
        {
            // A fascia has no design tag, so it has no mask.
            return Daldaren.Shared.Mask.None;
        }

        /// <summary>
        /// Check to see if the label belongs to this instance.
        /// </summary>
        /// <param name="labelArg">latter</param>
        /// <returns></returns>
        public bool IsMyLabel(ILabel labelArg)
        {
            // Compares by reference, so an equal but separate label object is not counted as this
            // fascia's label.
            return object.ReferenceEquals(labelArg, this.label);
        }

		/// <summary>
		/// All-in-one
		/// ILabel interface - GetDefaultLabelLocation(), GetDefaultLabelAngle()
		/// </summary>
		/// <param name="labelArg"></param>
		public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            Daldaren.Geometry.LineSeg side1, side2;
            GetLabelSideLineSegments(out side1, out side2);
            Daldaren.Geometry.LineEq side1Line = new Daldaren.Geometry.LineEq(side1), side2Line = new Daldaren.Geometry.LineEq(side2);

			LocationLabel loc = LocationLabel.ComputeLocationAndAngle(RefLine, side1Line, side2Line, startLine, endLine, 0.5F, Shared.DisplayProperties.LabelProperties.HJustification.Right);
			// Places the label at the midpoint (0.5) between the start and end lines,
			// right-justified, then nudges it three sixteenths of an inch off the reference line
			// so the text does not sit on the member edge.
			loc.MoveLabel(RefLine, Daldaren.Shared.Units.TolSixteenthInchToInternal * 3);//offset label from the ref line

			//double check if label is on the inside and not on the outside. Since the calculation may be different for Text vs Text and Underline
			PolygonN poly = new PolygonN(side1Line.Intersect(startLine), side1Line.Intersect(endLine), side2Line.Intersect(endLine), side2Line.Intersect(startLine));
			// Both side segments come from the overhang segment, so this quadrilateral is built
			// from two copies of the same line. The second move uses three eighths of an inch in
			// the opposite direction, which overshoots the first nudge by three sixteenths.
			if(poly.IsPointInside(loc.Location))
				loc.MoveLabel(RefLine, -Daldaren.Shared.Units.TolEighthInchToInternal* 3);//if inside poly move label to the outside again

			return loc;
		}
    
        #region ILabelable Members


        // --------------------------------------------------
        public EntityLabelAppCat LabelApplicationCategory
        // --------------------------------------------------
        {
            get { return EntityLabelAppCat.OutlookerFascia; }
        }

        #endregion
    }
	#endregion
}
