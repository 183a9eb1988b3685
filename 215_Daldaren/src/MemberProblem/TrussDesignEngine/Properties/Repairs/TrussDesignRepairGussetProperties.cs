using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.Common;
using LormeNix.Foundation.Units;
using LormeNix.Settings;
using LormeNix.Geometry;
using LormeNix.FabricatedItems;
using LormeNix.DisplayProperties;
using MaterialApi = LormeNix.MaterialManagement.MaterialsAPI.MaterialApi;

namespace MemberProblem.TrussDesignEngine.Properties.Repairs
{
	/// <summary>
	/// The class encapsulates the manufacturing properties of a repair gusset.
	/// </summary>
	[Serializable()]
	public class TrussDesignRepairGussetProperties : PropertiesBase, IPersist, ISerializable
	{
		#region Fields
		private readonly IRepairGusset repairGusset;
		private GussetInfo gstInfo;
		// new material selection framework
		private MaterialSelectionBase materialPicker;
		private IJob containingJob;
		#endregion

		#region Properties
		public IRepairGusset RepairGusset {
			get { return repairGusset; }
		}
		public GussetInfo GstInfo {
			get { return gstInfo; }
			set { gstInfo = value; }
		}
		public MaterialSelectionBase MaterialPicker {
			get { return materialPicker; }
			set { materialPicker = value; }
		}
		public IJob ContainingJob {
			get { return containingJob; }
			set { containingJob = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="TrussDesignRepairGussetProperties"/> class.
		/// </summary>
		/// <remarks>
		/// It invokes the member class initializer to set default values of member variables.
		/// </remarks>
		public TrussDesignRepairGussetProperties()
		{
			// Sets up the material picker and default gusset info, with no job and line type
			// editing off.
			InitializeDefaultValues();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrussDesignRepairGussetProperties"/> class.
		/// </summary>
		/// <remarks>
		/// It invokes the member class initializer to set default values of member variables.
		/// </remarks>
		public TrussDesignRepairGussetProperties(IJob job, bool allowEditLineType, bool onlyLineType)
		{
			// With a null job, no consider list is looked up.
			InitializeDefaultValues(job, allowEditLineType, onlyLineType);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrussDesignRepairGussetProperties"/> class for
		/// use by the repair APP (to edit the specified gusset).
		/// </summary>
		/// <param name="refGusset"></param>
		/// <param name="info"></param>
		public TrussDesignRepairGussetProperties(IRepairGusset refGusset, GussetInfo info, IJob job)
		{
			// The picker is not created on this path, so MaterialPicker stays null until it is
			// set.
			this.repairGusset = refGusset;
			this.gstInfo = info;
			ContainingJob = job;
		}

		/// <summary>
		/// We want to create a gusset properties class that reflects the current design.
		/// as such we need it to consider the trial material and be created with the structure.
		/// </summary>
		/// <param name="facId"></param>
		/// <param name="gusset"></param>
		/// <param name="considerListID"></param>
		public TrussDesignRepairGussetProperties(Guid facId, IRepairGusset gusset, Guid considerListID)
		{
			// Origin is the reference point moved by the offsets. Both offsets and both reference
			// points are also kept on the info as given.
			GussetInfo info = new GussetInfo();
			Point2D grossLoc = new Point2D();

			// Polar offsets rotate HorizOffset (along the angle) and VertOffset (perpendicular to it)
			// by Angle into both axes. For example, with Angle 0, X moves by HorizOffset and Y moves
			// by VertOffset.
			if (!gusset.UseOrthogonalOffset)
			{
				// We're using polar.  HorizOffset means the distance along the angle, VertOffset means the
				// distance perpendicular to the angle.
				grossLoc = new Point2D((float)( gusset.RefPoint1.X + (Math.Cos(gusset.Angle) * gusset.HorizOffset) - (Math.Sin(gusset.Angle) * gusset.VertOffset)),
								   (float)(gusset.RefPoint1.Y + (Math.Sin(gusset.Angle) * gusset.HorizOffset) + (Math.Cos(gusset.Angle) * gusset.VertOffset)));
			}
			else
			{
				// Using orthogonal offset.  HorizOffset is the distance on the X axis, VertOffset is the distance on the Y axis.
				grossLoc = new Point2D(gusset.RefPoint1.X + gusset.HorizOffset, gusset.RefPoint1.Y + gusset.VertOffset);
			}

			info.Gusset = gusset;
			info.EditLineType = false;
			info.EditOnlyLineType = false;

			// The gusset must also implement IPiece and IRepairPart. These casts throw
			// InvalidCastException if it does not.
			info.Label = ((IPiece)gusset).Label;
			info.IsStructural = ((IRepairPart)gusset).IsStructural;
			info.HorizOffset = gusset.HorizOffset;
			info.VertOffset = gusset.VertOffset;
			info.RefPoint1 = gusset.RefPoint1;
			info.RefPoint2 = gusset.RefPoint2;
			info.Origin = grossLoc;
			info.LineType = gusset.RepairLineDefinition;
			info.OffsetDirection = gusset.UseOrthogonalOffset ? RepairOffsetDir.Orthogonal : RepairOffsetDir.Polar;
			info.Length = gusset.Length;
			info.Width = gusset.Width;
			info.RepairSizeDetermination = gusset.RepairSizeDetermination;
			info.UsePresetSizes = gusset.UsePresetSizes;
			info.Angle = gusset.Angle;
			info.ApplicationFace = ((IRepairPart)gusset).ApplicationFace;
			// "Unspecified" only labels a gusset with no sheathing. Sheathing itself stays null.
			info.MaterialName = gusset.Sheathing != null ? gusset.Sheathing.Name : "Unspecified";
			info.Sheathing = gusset.Sheathing;
			// A gusset that is not single layer is treated as Dual. No other layer count is
			// derived.
			info.NumLayers = gusset.SingleLayer ? RepairLayerCount.Single : RepairLayerCount.Dual;
			info.MinPercentSharedLoad = gusset.MinPercentSharedLoad;
			info.PercentSharedLoad = gusset.PercentSharedLoad;
			info.AllowedPartNum = (AllowedPart)((IRepairPart)gusset).AllowedPartNumber;
			info.Upgrade_CheckGrainDirection = gusset.UpgradeOption_CheckGrainDirection;
			info.Upgrade_DoubleLayer = gusset.UpgradeOption_DoubleLayer;
			info.MedialJustification = gusset.GussetMedialJustification;
			info.LateralJustification = gusset.GussetLateralJustification;
			info.ConsiderListId = considerListID;
			//look up what consideration the material is part of.
			IOrganization facility = Facilities.GetOrganizationByID(facId);

			// The sheathing category is looked up by enum under the Repairs configuration and by
			// id otherwise. The same choice is made in InitializeDefaultValues, so a change here
			// should be made there too.
			IApplicationCategory repSheathing = ProgramConfiguration.IsCurrentConfiguration(Configuration.Repairs) ? MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.RepairSheathing) : MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsSheathing);
			IList<IConsiderList> repCLs = MaterialApi.MaterialLists.GetConsiderLists(repSheathing, facility);
			// If no list for this facility matches considerListID, or the lookup returns null,
			// ConsiderList is left null rather than falling back to another list.
			info.ConsiderList = repCLs != null ? repCLs.Where(x => x.Id == considerListID).FirstOrDefault() : null;
			GstInfo = info;
			// The gusset is stored last, after the info is built, since repairGusset is readonly
			// and only constructors can assign it.
			this.repairGusset = gusset;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="props"></param>
		public TrussDesignRepairGussetProperties(TrussDesignRepairGussetProperties props, IJob job)
		{
			// Only the gusset info is copied, and it is the same object, not a clone. The job
			// argument is ignored, and the gusset, picker and job are left unset.
			gstInfo = props.GstInfo;
		}

		/// <summary>
		/// Initializes member variables to default/initial values.
		/// </summary>
		public void InitializeDefaultValues(IJob job, bool allowEditLineType, bool onlyLineType)
		{
			// Call upon the base initializing class
			InitializeDefaultValues();

			ContainingJob = job;

			gstInfo.EditOnlyLineType = onlyLineType;
			gstInfo.EditLineType = allowEditLineType;

			if (ContainingJob != null)
			{
				IOrganization facility = Facilities.GetOrganizationByID(ContainingJob.FacilityID);

				IApplicationCategory repSheathing = ProgramConfiguration.IsCurrentConfiguration(Configuration.Repairs) ? MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryEnum.RepairSheathing) : MaterialApi.MaterialLists.GetApplicationCategory(ApplicationCategoryIds.RepairsSheathing);
				IList<IConsiderList> repCLs = MaterialApi.MaterialLists.GetConsiderLists(repSheathing, facility);
				// Without a specific id, the first sheathing list for the job's facility is taken.
				// With no job, ConsiderList stays null.
				gstInfo.ConsiderList = repCLs != null ? repCLs.FirstOrDefault() : null;
			}
         }

		/// <summary>
		/// Initializes member variables to default/initial values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			// new material selection framework
			MaterialPicker = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Repair, Facilities.RootOrganization.Id);

			// This replaces any existing info, so all earlier settings are discarded.
			GstInfo = new GussetInfo();
			gstInfo.EditLineType = false;
			gstInfo.EditOnlyLineType = false;
			gstInfo.LineType = RepairLineType.Brace;
			gstInfo.LateralJustification = RepairLateralJustification.UNDEFINED;
			gstInfo.MedialJustification = RepairMedialJustification.UNDEFINED;
			gstInfo.AllowedPartNum = AllowedPart.None;
			gstInfo.NumLayers = RepairLayerCount.Single;
			gstInfo.ApplicationFace = RepairApplicationFace.Front;
			gstInfo.RepairSizeDetermination = RepairSize.ReInspection;

			gstInfo.IsStructural = true;
			gstInfo.Sheathing = null;
			// Default sizes are given in inches and stored in internal length units.
			gstInfo.Length = 4.0f.ConvertToInternal(LengthMeasurementUnit.Inches);
			gstInfo.Width = 2.0f.ConvertToInternal(LengthMeasurementUnit.Inches);
			gstInfo.OffsetDirection = RepairOffsetDir.Orthogonal;
			// Offsets and angle are stored as raw values and are not converted from inches like
			// Length and Width.
			gstInfo.HorizOffset = 0.0f;
			gstInfo.VertOffset = 0.0f;
			gstInfo.Angle = 0.0f;
			gstInfo.RefPoint1 = new Point2D();
			gstInfo.RefPoint2 = new Point2D();
			gstInfo.PercentSharedLoad = 0.0f;
			// The default minimum shared load is 0.25 while the actual share starts at 0.
			gstInfo.MinPercentSharedLoad = 0.25f;
			gstInfo.MaterialName = string.Empty;
		}
	  
		#endregion

		#region Serialization routines
		/// <summary>
		/// This function invokes the common function to deserialize
		/// the object's serialized members, initializes the non-serialized
		/// member variables and any other member variables that are not
		/// serialized and need to be serialized from information in the project file.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies")]
		private TrussDesignRepairGussetProperties(SerializationInfo info, StreamingContext context)
		{
			// Invoke common function to set serialized members
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// This function invokes the common function to serialize the object's member
		/// variables.  Class members that should not be serialized should be marked
		/// with the [NonSerialized] attribute in the member class's code itself.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Invoke the common function to get serialized member variables
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion
	}
}
