/*
 * Holds what is known about one member to be produced: identity and names, sizes and nominal
 * sizes, timber and material details, end cuts, position in the assembly, and the lists of piece
 * features, side views, relative sides and outline points. The default constructor starts three of
 * those lists empty, while the copy constructor builds a deep copy: each list is rebuilt with each
 * element cloned or copied, and the bounding box is cloned too. Values that are not lists or the
 * box are copied by assignment, and Clone wraps the copy constructor so callers holding only
 * IOutputMemberRecord can duplicate a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputMemberRecord : IOutputMemberRecord
    {
		/// <summary>
		/// Only PieceFeatures, SideViews and RelativeSides start as empty lists; Points and Box
		/// stay null until set, so code reading them on a new record must allow for null.
		/// </summary>
		public OutputMemberRecord()
        {
            PieceFeatures = new List<IOutputPieceFeature>();
            SideViews = new List<ISideView>();
            IsFullSheet = false;
            IsPrecutInStock = false;
            RelativeSides = new List<IPieceCenterRelativePosition>();
        }

		/// <summary>
		/// Unlike the default constructor, this never turns a null list into an empty one: a source
		/// with null PieceFeatures, RelativeSides, SideViews or Points gives a copy with the same
		/// null, and a null Box stays null.
		/// </summary>
		public OutputMemberRecord(OutputMemberRecord memberRecord)
		{
			MemberRecordId = memberRecord.MemberRecordId;
			NumberOfCoordinatePairs = memberRecord.NumberOfCoordinatePairs;
			MemberType = memberRecord.MemberType;
			MemberTypeDisplayName = memberRecord.MemberTypeDisplayName;
			NameExternal = memberRecord.NameExternal;
			NameInternal = memberRecord.NameInternal;
			Layer = memberRecord.Layer;
			NumberCutsEnd1 = memberRecord.NumberCutsEnd1;
			NumberCutsEnd2 = memberRecord.NumberCutsEnd2;
			Thickness = memberRecord.Thickness;
			Species = memberRecord.Species;
			Grade = memberRecord.Grade;
			Treatment = memberRecord.Treatment;
			TimberDescriptionFull = memberRecord.TimberDescriptionFull;
			TaperCutDepth = memberRecord.TaperCutDepth;
			RoundedEnd1 = memberRecord.RoundedEnd1;
			RoundedEnd2 = memberRecord.RoundedEnd2;
			OverallLength = memberRecord.OverallLength;
			StockLength = memberRecord.StockLength;
			LengthTypeString = memberRecord.LengthTypeString;
			InWall = memberRecord.InWall;
			ViewDirection = memberRecord.ViewDirection;
			FactoryFitted = memberRecord.FactoryFitted;
			CutState = memberRecord.CutState;
			WorkRequired = memberRecord.WorkRequired;
			FrontCoordinate = memberRecord.FrontCoordinate;
			AssemblyPositionAngle = memberRecord.AssemblyPositionAngle;
			MaterialId = memberRecord.MaterialId;
			
			Crown = memberRecord.Crown;
			Volume = memberRecord.Volume;
			// Each piece feature is copied through its own Clone, so an OutputMark,
			// OutputMemberDrillHole or OutputMemberObstruction in the list reaches its copy
			// constructor; ToList runs the copying now rather than on later enumeration, so later
			// edits to the source list do not show in the copy.
			PieceFeatures = memberRecord.PieceFeatures?.Select(pieceFeature => pieceFeature.Clone()).ToList();
			NominalThickness = memberRecord.NominalThickness;
			NominalWidth = memberRecord.NominalWidth;
			NominalLength = memberRecord.NominalLength;
			MaterialCategory = memberRecord.MaterialCategory;
			IsFullSheet = memberRecord.IsFullSheet;
			IsPrecutInStock = memberRecord.IsPrecutInStock;
			// Relative sides are cloned one by one in the same way, giving the copy its own list.
			RelativeSides = memberRecord.RelativeSides?.Select(relativeSide => relativeSide.Clone()).ToList();
			MaterialName = memberRecord.MaterialName;
			MaterialAlias = memberRecord.MaterialAlias;
			MaterialCode = memberRecord.MaterialCode;
			Profile = memberRecord.Profile;
			FlangeDepth = memberRecord.FlangeDepth;
			WebThickness = memberRecord.WebThickness;
			Width = memberRecord.Width;
			PartCode = memberRecord.PartCode;
			Plies = memberRecord.Plies;
			LengthOverride = memberRecord.LengthOverride;
			RoundedLength = memberRecord.RoundedLength;
			// The box goes through its own Clone instead of being assigned, as the list elements
			// do.
			Box = memberRecord.Box?.Clone();
			SideViews = memberRecord.SideViews?.Select(view => view.Clone()).ToList();
			// Outline points go through Point2's copy constructor into a new list, as the point
			// lists in the other records of this namespace do.
			Points = memberRecord.Points?.Select(point =>new Point2(point)).ToList();
			MemberPosiStyle = memberRecord.MemberPosiStyle;
			MemberMaterialType = memberRecord.MemberMaterialType;
			IsLoose = memberRecord.IsLoose;
			ThinnedWidth = memberRecord.ThinnedWidth;
			ThinnedWidthFixedSideType = memberRecord.ThinnedWidthFixedSideType;
			ThinnedDepth = memberRecord.ThinnedDepth;
			ThinnedDepthFixedSideType = memberRecord.ThinnedDepthFixedSideType;
			IsFlat = memberRecord.IsFlat;
			MemberSide = memberRecord.MemberSide;
		}

		public long MemberRecordId { get; set; }
		public int NumberOfCoordinatePairs { get; set; }
		public OutputMemberType MemberType { get; set; }
		public string MemberTypeDisplayName { get; set; }
		public string NameExternal { get; set; }
		public string NameInternal { get; set; }
		public string Layer { get; set; }
		public int NumberCutsEnd1 { get; set; }
		public int NumberCutsEnd2 { get; set; }
		public double Thickness { get; set; }
		public string Species { get; set; }
		public string Grade { get; set; }
		public string Treatment { get; set; }
		public string TimberDescriptionFull { get; set; }
		public double TaperCutDepth { get; set; }
		public int RoundedEnd1 { get; set; }
		public int RoundedEnd2 { get; set; }
		public double OverallLength { get; set; }
		public double StockLength { get; set; }
		public string LengthTypeString { get; set; }
		public bool InWall { get; set; }
		public int ViewDirection { get; set; }
		public int FactoryFitted { get; set; }
		public int CutState { get; set; }
		public int WorkRequired { get; set; }
		public double FrontCoordinate { get; set; }
		public double AssemblyPositionAngle { get; set; }
		public Guid? MaterialId { get; set; }
		public string Crown { get; set; }
		public double Volume { get; set; }
		/// <summary>
		/// Typed as IEnumerable; both constructors store a List, but a setter may store any
		/// sequence.
		/// </summary>
		public IEnumerable<IOutputPieceFeature> PieceFeatures { get; set; }

		public double NominalThickness { get; set; }
		public double NominalWidth { get; set; }
		public double NominalLength { get; set; }
		public string MaterialCategory { get; set; }
		public bool IsFullSheet { get; set; }
		public bool IsPrecutInStock { get; set; }
		public IEnumerable<IPieceCenterRelativePosition> RelativeSides { get; set; }

		public string MaterialName { get; set; }
		public string MaterialAlias { get; set; }
		public string MaterialCode { get; set; }
		public string Profile { get; set; }
		public double FlangeDepth { get; set; }
		public double WebThickness { get; set; }
		public double Width { get; set; }
		public string PartCode { get; set; }
		public int Plies { get; set; }
		public bool LengthOverride { get; set; }
		public double RoundedLength { get; set; }
		public IBoundingBox Box { get; set; }
		public IEnumerable<ISideView> SideViews { get; set; }
		public IEnumerable<Point2> Points { get; set; }
		public PosiStyle MemberPosiStyle { get; set; }
		public MaterialType MemberMaterialType { get; set; }
		public bool IsLoose { get; set; }
		public bool IsFlat{ get; set; }
		public double ThinnedWidth { get; set; }
		public ThinnedWidthFixedSideType ThinnedWidthFixedSideType { get; set; }
		public double ThinnedDepth { get; set; }
		public ThinnedDepthFixedSideType ThinnedDepthFixedSideType { get; set; }
		public OutputMemberSide MemberSide { get; set; }

		/// <summary>
		/// Returns the interface so callers need not know the concrete record type; the result is
		/// the deep copy built by the copy constructor.
		/// </summary>
		public IOutputMemberRecord Clone()
        {
	        return new OutputMemberRecord(this);
        }
    }
}
