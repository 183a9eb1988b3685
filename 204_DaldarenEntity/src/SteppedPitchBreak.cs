/*
 * Builds a stepped pitch break in a wood wall: one stud on each side of pitchLocation, each with
 * its own material and width. Properties is created on first read, from the parent wall's stepped
 * settings or from defaults when there is no wall. SetStudDimensions copies both stud materials
 * and their sizes into non-serialized fields before Extents or Fabricate use the widths. Fabricate
 * clears earlier members and regions and pairs the regions on each side of pitchLocation. It then
 * adds a left stud and remnant for each start region and a right stud and remnant for each end
 * region.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;


using Daldaren.Serialization;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Interfaces;
using Daldaren.Commonwall.Utilities;


namespace Daldaren.Entity
{
	[Serializable]
	public class SteppedPitchBreak : PitchBreak
	{
		#region Member Variables
		/// <summary>
		/// Null until first read through Properties; the copy constructor builds a new instance
		/// from the source only when the source's value is not null.
		/// </summary>
		private SteppedPitchBreakProperties _properties;

		[NonSerialized]
		private IMaterial _leftMaterial = null;

		[NonSerialized]
		private IMaterial _rightMaterial = null;

		/// <summary>
		/// Set by SetStudDimensions and not serialized, so it stays 0 on a new or deserialized
		/// object until that runs.
		/// </summary>
		[NonSerialized]
		private float leftStudWidth = 0;
		[NonSerialized]
		private float leftStudDepth = 0;

		[NonSerialized]
		private float rightStudWidth = 0;
		[NonSerialized]
		private float rightStudDepth = 0;
		#endregion

		#region Properties

		public SteppedPitchBreakProperties Properties
		{
			get
			{
				if (this._properties == null)
				{
					if (this.parentWall == null)
					{
						this._properties = SteppedPitchBreakProperties.NewInstance();
					}
					else
					{
						this._properties = SteppedPitchBreakProperties.NewInstance(this.parentWall.Properties.PitchBreakProps.SteppedProps);
					}
				}
				return this._properties; 
			}
			set { _properties = value; }
		}

		private IMaterial leftMaterial
		{
			get { return _leftMaterial; }
			set { _leftMaterial = value; }
		}

		private IMaterial rightMaterial
		{
			get { return _rightMaterial; }
			set { _rightMaterial = value; }
		}
		
		#endregion

		#region Construction
		public SteppedPitchBreak()
		{}

		public SteppedPitchBreak(float pitchLoc, PitchBreakLocation locType)
		{
			this.locationType = locType;
			this.pitchLocation = pitchLoc;
		}

		#region Copy Constructor
		/// <summary>
		/// Copy constructor
		/// </summary>
		protected SteppedPitchBreak(SteppedPitchBreak pitchBreakToCopy)
			:base(pitchBreakToCopy)
		{
			if (pitchBreakToCopy._properties != null)
			{
				this._properties = SteppedPitchBreakProperties.NewInstance(pitchBreakToCopy._properties);
			}
		}
		#endregion
		
		#endregion

		#region Business Functions

		/// <summary>
		/// Has no parent-wall check; without a wall, Properties falls back on default settings.
		/// </summary>
		private void SetStudDimensions()
		{
			this.leftMaterial = this.Properties.LeftStudMaterialSelector.SelectedInstanceMaterial;
			this.leftStudDepth = this.leftMaterial.ActualDepth;
			this.leftStudWidth = CommonWallUtilities.GetMaterialWidth(this.leftMaterial);

			this.rightMaterial = this.Properties.RightStudMaterialSelector.SelectedInstanceMaterial;
			this.rightStudDepth = this.rightMaterial.ActualDepth;
			this.rightStudWidth = CommonWallUtilities.GetMaterialWidth(this.rightMaterial);
		}
		#endregion

		#region IPersist Implementation

		public override DisplayPropertiesBase ComponentDisplayProperties
        {
            get 
            {
                // Stepped settings are paired with a default sloped set, with the trailing flag
                // false.
                DisplayPitchBreakProperties toReturn = new DisplayPitchBreakProperties(PitchBreakProperties.NewInstance(SlopedPitchBreakProperties.NewInstance(), SteppedPitchBreakProperties.NewInstance(this.Properties)), false);
                return toReturn;
            }
            set 
            {
                DisplayPitchBreakProperties displayProp = value as DisplayPitchBreakProperties;
                // Any value that is not a DisplayPitchBreakProperties is ignored, so the current
                // properties stay.
                if (displayProp != null)
                {
                    this.Properties = displayProp.ContainedProps.SteppedProps;
                }
            }
        }
		#endregion

		#region Geometry Functions
		public override void Extents(out float start, out float end)
		{
			if (this.UserModified == true)
			{
				base.Extents(out start, out end);
			}
			else
			{
				this.SetStudDimensions();
				// The span can be uneven: at 100, with left width 1.5 and right width 3.5, it runs
				// from 98.5 to 103.5, matching xStart and xEnd in Fabricate.
				start = this.pitchLocation - this.leftStudWidth;
				end = this.pitchLocation + this.rightStudWidth;
			}
		}
		#endregion

		#region Fabrication functions

		public override void Fabricate()
		{
			bool keepRemnants = true;
			// Clearing comes first, so a break with no matching regions ends up with no members or
			// remnants.
			this.ClearMembers(keepRemnants);
			this._regions.Clear();

			this.SetStudDimensions();

			Region2DCollection regions = this.AvailableRegions.GetRegionsWithXValue(this.pitchLocation);
			Region2DCollection towardStartRegions = regions.GetEverythingTowardsStart(this.pitchLocation);
			Region2DCollection towardEndRegions = regions.GetEverythingTowardsEnd(this.pitchLocation);

			// Both sides need regions and the same count, so start and end regions can be chosen
			// in matching pairs.
			if (towardStartRegions != null &&
				towardEndRegions != null &&
				towardStartRegions.Count > 0 &&
				towardStartRegions.Count == towardEndRegions.Count)
			{
				Region2D topStartRegion = towardStartRegions.GetTopMostRegion();
				Region2D btmStartRegion = towardStartRegions.GetBottomMostRegion();
				Region2D topEndRegion = towardEndRegions.GetTopMostRegion();
				Region2D btmEndRegion = towardEndRegions.GetBottomMostRegion();
				// The collections are reused. They end up holding one region per side for Top or
				// Bottom and two for Both, and any other location type leaves them empty.
				towardStartRegions.Clear();
				towardEndRegions.Clear();

				switch (this.locationType)
				{
					case PitchBreakLocation.Top:
						towardStartRegions.Add(topStartRegion);
						towardEndRegions.Add(topEndRegion);
						break;
					case PitchBreakLocation.Bottom:
						towardStartRegions.Add(btmStartRegion);
						towardEndRegions.Add(btmEndRegion);
						break;
					case PitchBreakLocation.Both:
						towardStartRegions.Add(topStartRegion);
						towardEndRegions.Add(topEndRegion);

						towardStartRegions.Add(btmStartRegion);
						towardEndRegions.Add(btmEndRegion);
						break;
				}

				float xStart = this.pitchLocation - this.leftStudWidth;
				float xEnd = this.pitchLocation + this.rightStudWidth;

				// Create stud
				foreach (Region2D startRegion in towardStartRegions)
				{
					// Each left stud runs from xStart to pitchLocation in the left material. Its
					// remnant uses the region's heights at xStart and the region's end-point
					// heights at pitchLocation.
					this.CreateStudMember(startRegion, xStart,this.pitchLocation, this.Properties.LeftStudMaterialSelector);
					Region2D remnant = new Region2D(
						xStart,
						startRegion.GetBtmPointAtX(xStart).Y,
						startRegion.GetTopPointAtX(xStart).Y,
						this.pitchLocation,
						startRegion.BtmEndPt.Y,
						startRegion.TopEndPt.Y);
					this._regions.Add(remnant);
				}
				
				foreach (Region2D endRegion in towardEndRegions)
				{
					// Right studs mirror this from pitchLocation to xEnd in the right material.
					// The remnant takes the region's start-point heights at pitchLocation.
					this.CreateStudMember(endRegion, this.pitchLocation, xEnd, this.Properties.RightStudMaterialSelector);
					Region2D remnant = new Region2D(
						this.pitchLocation, 
						endRegion.BtmStartPt.Y, 
						endRegion.TopStartPt.Y, 
						xEnd, 
						endRegion.GetBtmPointAtX(xEnd).Y, 
						endRegion.GetTopPointAtX(xEnd).Y);
					this._regions.Add(remnant);
				}
				
			}

		}

		#endregion

		#region Material Functions
		public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
		{
			if (memberType == MemberType.Stud)
			{
				// Both sides get the same replacement material, so left and right studs end up
				// alike. The parent wall's pitch break material is updated too.
				this.Properties = SteppedPitchBreakProperties.NewInstance(
					NonDesignMaterialSelection.NewInstance(this.Properties.LeftStudMaterialSelector,
						replacementMaterial.SelectedInstanceMaterial),
					NonDesignMaterialSelection.NewInstance(this.Properties.RightStudMaterialSelector,
						replacementMaterial.SelectedInstanceMaterial));
				if (this.parentWall != null)
				{
					parentWall.Properties.MaterialProperties = WoodWallMaterialProperties.NewInstance(
						parentWall.Materials,
						WoodWallMaterialProperties.WoodWallMaterialSelectionType.PitchBreak,
						NonDesignMaterialSelection.NewInstance(parentWall.Materials.PitchbreakMaterialPicker, replacementMaterial.SelectedInstanceMaterial));
				}
			}
		}
		#endregion


		#region Copiable Implementation

		/// <summary>
		/// Deep Copy of an object
		/// </summary>
		public override Daldaren.ServiceInterfaces.IEntity CreateCopy()
		{
			return new SteppedPitchBreak(this);
		}
		#endregion
		#region Serialization/Deserialization constructors and functions

		private SteppedPitchBreak(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization(sender);
			// Runs after the base handler, then keeps whatever instance Intern returns for the
			// deserialized properties.
			this._properties = SteppedPitchBreakProperties.Intern(this._properties);
		}
		#endregion

	}
}
