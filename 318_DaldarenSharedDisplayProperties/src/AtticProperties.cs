using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Where an attic room's location is measured from.
	/// </summary>
	public enum MeasureAtticFrom
	{
		LeftWall,
		RightWall
	}

	/// <summary>
	/// Which part of an attic room its location gives.
	/// </summary>
	public enum MeasureAtticTo
	{
		LeftWall,
		Centerline,
		RightWall
	}

	/// <summary>
	/// The settings of an attic room in a truss: its size (from its width, wall heights or wall
	/// offsets), its collar tie, its floor and the materials the floor stands on. Lengths are in
	/// internal units, pitches as the truss's.
	/// </summary>
	[Serializable]
	public class AtticProperties : PropertiesBase
	{
		/// <summary>
		/// How the collar tie's slope meets the room's height.
		/// </summary>
		public enum CollarTieHeightMethod
		{
			SlopeFromRoomHeight,
			SlopeToRoomHeight
		}

		/// <summary>
		/// What gives the room's width: the width itself, the walls' heights or the walls' offsets.
		/// </summary>
		public enum WidthMethod
		{
			RoomWidth,
			WallHeight,
			WallOffset
		}

		public CollarTieHeightMethod CollarTieHeight { get; set; }

		public WidthMethod WidthMethodType { get; set; }

		public MeasureAtticFrom MeasureFrom { get; set; }

		public MeasureAtticTo MeasureTo { get; set; }

		/// <summary>
		/// The room's place, measured as MeasureFrom and MeasureTo say.
		/// </summary>
		public float RoomLocation { get; set; }

		public float Width { get; set; }

		public float Height { get; set; }

		public float LeftWallHeight { get; set; }

		public float RightWallHeight { get; set; }

		public float LeftWallOffset { get; set; }

		public float RightWallOffset { get; set; }

		public bool SlopeWalls { get; set; }

		public float LeftCollarTiePitch { get; set; }

		public float RightCollarTiePitch { get; set; }

		public float LeftOffsetFromCollarTie { get; set; }

		public float RightOffsetFromCollarTie { get; set; }

		/// <summary>
		/// The floor's height above the truss's bottom.
		/// </summary>
		public float ElevationOffset { get; set; }

		public AtticInfo.FloorMember FloorMemberType { get; set; }

		/// <summary>
		/// The depth of a flooring panel floor.
		/// </summary>
		public float FloorDepth { get; set; }

		public MaterialSelectionBase BottomChordSelection { get; set; }

		public MaterialSelectionBase AtticBottomChordSelection { get; set; }

		public MaterialSelectionBase FloorDeckingSelection { get; set; }

		public override void InitializeDefaultValues()
		{
			CollarTieHeight = CollarTieHeightMethod.SlopeFromRoomHeight;
			WidthMethodType = WidthMethod.RoomWidth;
			MeasureFrom = MeasureAtticFrom.LeftWall;
			MeasureTo = MeasureAtticTo.Centerline;
			FloorMemberType = AtticInfo.FloorMember.BottomChord;
		}
	}

	/// <summary>
	/// The attic dialog's view of an attic room: its settings, the trusses it may be drawn on, the
	/// chosen truss's profile and the room that profile gives (worked out again once invalidated).
	/// </summary>
	[Serializable]
	public class DisplayAtticProperties : DisplayPropertiesBase
	{
		private AtticTrussReaction reaction;

		public DisplayAtticProperties(AtticProperties properties)
		{
			ContainedProperties = properties;
		}

		[Browsable(false)]
		public AtticProperties ContainedProperties { get; }

		/// <summary>
		/// The trusses the room may be drawn on, and the plan they are drawn in.
		/// </summary>
		[Browsable(false)]
		public List<DisplayTrussItem> Trusses { get; set; }

		[Browsable(false)]
		public DrawingBuffer Primitives { get; set; }

		[Browsable(false)]
		public DisplayTrussItem SelectedTruss { get; set; }

		[Browsable(false)]
		public AtticTrussProfile AtticTrussProfile => SelectedTruss?.AtticTrussProfile;

		/// <summary>
		/// The room in the chosen truss's profile; null while no truss is chosen.
		/// </summary>
		[Browsable(false)]
		public AtticTrussReaction AtticTrussReaction
		{
			get
			{
				if (reaction == null && AtticTrussProfile != null)
					reaction = new AtticTrussReaction(AtticTrussProfile, ContainedProperties);
				return reaction;
			}
		}

		public void InvalidateReaction()
		{
			reaction = null;
		}

		public Distance DisplayWidth => new Distance(ContainedProperties.Width);

		public Distance DisplayHeight => new Distance(ContainedProperties.Height);

		public Distance DisplayFloorDepth => new Distance(ContainedProperties.FloorDepth);

		public Distance LeftWallOffset => new Distance(ContainedProperties.LeftWallOffset);

		public Distance RightWallOffset => new Distance(ContainedProperties.RightWallOffset);

		public Distance LeftWallHeight => new Distance(ContainedProperties.LeftWallHeight);

		public Distance RightWallHeight => new Distance(ContainedProperties.RightWallHeight);

		public Distance LeftOffsetFromCollarTie => new Distance(ContainedProperties.LeftOffsetFromCollarTie);

		public Distance RightOffsetFromCollarTie => new Distance(ContainedProperties.RightOffsetFromCollarTie);

		public Slope LeftCollarTiePitch => new Slope(ContainedProperties.LeftCollarTiePitch, 0, 90);

		public Slope RightCollarTiePitch => new Slope(ContainedProperties.RightCollarTiePitch, 0, 90);

		public override PropertiesBase GetBaseProperties() => ContainedProperties;

		[Browsable(false)]
		public override string DisplayPropertyName => DisplayPropertyTypeName;

		[Browsable(false)]
		public override string DisplayPropertyTypeName => GetType().ToString();
	}
}
