using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.Messages;
using Lormenix.Design;
using LormeNix.Settings;

namespace Daldaren.Entity
{
    /// <summary>A marker: a header of solid members (WoodWallHeader).</summary>
    public interface ISolidHeader
    {
    }

    /// <summary>A marker: a header that is a truss (WoodWallTrussHeader).</summary>
    public interface ITrussHeader
    {
    }

    /// <summary>A marker: the truss a truss header is (WoodWallTrussHeader), as the truss views take it.</summary>
    public interface ITrussHeaderTruss
    {
    }

    /// <summary>
    /// The base of a wood wall's headers (the solid WoodWallHeader and the WoodWallTrussHeader;
    /// HeaderBaseFactory picks one from the header style): a part of the component that holds
    /// it (an opening, a custom header component, ...), which holds the header's settings. The
    /// header reads its material, outline and settings from that holder; each kind of header
    /// gives its member problem, plies, drawing and member connections.
    /// </summary>
    [Serializable]
    public abstract partial class HeaderBase : WoodWallSubComponent
    {
        private ILabel headerElevationLabel;

        private ILabel label;

        private string designTag = string.Empty;

        protected HeaderBase()
        {
        }

        protected HeaderBase(HeaderBase toCopy) : base(toCopy)
        {
            designTag = toCopy.designTag;
        }

        /// <summary>Reads the saved fields of the header's kind (<paramref name="type"/>).</summary>
        protected HeaderBase(SerializationInfo info, StreamingContext context, Type type)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>The component that holds the header and its settings.</summary>
        protected virtual IContainHeaderInfo HeaderInformation
        {
            get { return Parent as IContainHeaderInfo; }
        }

        /// <summary>The header's material: its holder's setting.</summary>
        public DesignMaterialSelection DesignMaterial
        {
            get { return HeaderInformation?.DesignMaterialForHeader; }
            set
            {
                if (HeaderInformation != null)
                    HeaderInformation.DesignMaterialForHeader = value;
            }
        }

        /// <summary>The header's material, as the reports and labels read it.</summary>
        public MaterialSelectionBase MaterialSelection
        {
            get { return DesignMaterial; }
        }

        /// <summary>The holder's view of the header settings (null without a holder).</summary>
        public IDisplayHeaderProperties GetDisplayProperties()
        {
            return HeaderInformation?.GetHeaderDisplayProperties();
        }

        /// <summary>The support at the header's left end (an extended header's packing).</summary>
        public NonDesignMaterialSelection LeftSupportMaterial
        {
            get { return GetDisplayProperties()?.LeftSupportMaterial; }
        }

        /// <summary>The support at the header's right end.</summary>
        public NonDesignMaterialSelection RightSupportMaterial
        {
            get { return GetDisplayProperties()?.RightSupportMaterial; }
        }

        /// <summary>The header's material (IHeader): its holder's setting.</summary>
        public DesignMaterialSelection DesignMaterialForHeader
        {
            get { return DesignMaterial; }
            set { DesignMaterial = value; }
        }

        /// <summary>The name of the header's style.</summary>
        public string HeaderStyle
        {
            get { return HeaderInformation?.HeaderProperties?.HeaderStyleProps?.Name; }
        }

        /// <summary>The fastener the header's plies are joined with: its settings'.</summary>
        public PreferredFastener Fastener
        {
            get
            {
                HeaderProperties settings = HeaderInformation?.HeaderProperties;
                return settings == null ? default(PreferredFastener) : settings.PreferredFastener;
            }
        }

        /// <summary>
        /// The maker of the header's fastener: the one its settings name, where the design knows
        /// it; any other falls back to LormeNix, as the opening's header does.
        /// </summary>
        public PreferredManufacturer FastenerManufacturer
        {
            get
            {
                HeaderProperties settings = HeaderInformation?.HeaderProperties;
                PreferredManufacturer maker;
                if (settings != null && Enum.TryParse(settings.PreferredFastenerManufacturer.ToString(), true, out maker))
                    return maker;
                return PreferredManufacturer.LormeNix;
            }
        }

        /// <summary>The header's length along the wall: its holder's header width.</summary>
        public float CutLength
        {
            get { return HeaderInformation?.HeaderWidth ?? 0f; }
        }

        /// <summary>The header's longest length (its labels' length): its length along the wall.</summary>
        public virtual float LongestLength
        {
            get { return CutLength; }
        }

        /// <summary>Where the header's design came to: its member problem's status.</summary>
        public ProblemStatus DesignStatus
        {
            get { return MemberProblem?.Status ?? ProblemStatus.ENGINEER_NOT_RUN; }
        }

        /// <summary>True once the header was designed, whether it passed or not.</summary>
        public bool HasEngineeringResults()
        {
            return DesignStatus != ProblemStatus.ENGINEER_NOT_RUN;
        }

        /// <summary>A header spans the opening: it is reported as a horizontal member.</summary>
        public MemberProblemReportType MemberProblemReportType
        {
            get { return MemberProblemReportType.Horizontal; }
        }

        /// <summary>The report tables of the header's design.</summary>
        public ReportTableCollection GetMemberReportData(string id, IMemberReportArgs memberReportArgs)
        {
            return MemberProblem?.SetupReportTables(id, memberReportArgs);
        }

        /// <summary>The messages the header's holder reports for it.</summary>
        public string[] GetReportMessages()
        {
            return HeaderInformation?.GetHeaderReportMessages();
        }

        /// <summary>The header's entry in the material lists: its material and label over its length.</summary>
        public virtual MemberMaterialData GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor)
        {
            SingleMemberMaterialData memberData = new SingleMemberMaterialData();
            memberData.memberType = Member.MemberType.Header;
            memberData.memberCategory = MaterialMemberCategory.SolidMaterialSelection;
            memberData.materialSelection = DesignMaterial;
            memberData.labelText = Label?.Text;
            memberData.length = CutLength;
            return memberData;
        }

        public MessageCollection GetMessages(Severity s)
        {
            return MemberProblem.GetMessages(s);
        }

        public void AddMessage(IMessage newMessage)
        {
            MemberProblem.AddMessage(newMessage);
        }

        public void RemoveMessage(IMessage iMsg)
        {
            MemberProblem.RemoveMessage(iMsg);
        }

        public void ResetMessages(Severity s)
        {
            MemberProblem.ResetMessages(s);
        }

        // A header runs its member problem's design checks (RunPDSChecks, per kind). Like the
        // suite's other solid members (part 087's NonModeledSolid) it runs none of the plan,
        // stability, deflection, hanger or load-transfer checks on itself.
        public void RunPASChecks(IStructureCheckSettings structureSettings)
        {
        }

        public void RunSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public void RunDLSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public void RunHSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public void RunLDSChecks(IJobPortalEx jobPortal)
        {
        }

        /// <summary>The header's outline in the wall's elevation: its holder's.</summary>
        public virtual FPoint[] HeaderPoly
        {
            get { return HeaderInformation?.HeaderPoly; }
        }

        /// <summary>The outline of the header in the holder's frame.</summary>
        protected virtual Polygon4 AssociatedEntityPolygon
        {
            get { return HeaderInformation?.HeaderCenter2DPoly; }
        }

        /// <summary>The label drawn on the header in the wall's elevation.</summary>
        public virtual ILabel HeaderElevationLabel
        {
            get { return headerElevationLabel; }
            set { headerElevationLabel = value; }
        }

        /// <summary>The header's design tag.</summary>
        public virtual string DesignTag
        {
            get { return designTag; }
            set { designTag = value ?? string.Empty; }
        }

        /// <summary>The name the member problem reports give the header.</summary>
        public virtual string MemberProblemLabel
        {
            get { return EntityName; }
        }

        /// <summary>The header's depth: its material's, across its plies.</summary>
        public virtual float Depth
        {
            get
            {
                IMaterial material = MaterialSelection?.SelectedInstanceMaterial;
                return material == null ? 0f : material.ActualDepth;
            }
        }

        /// <summary>The level that holds the header.</summary>
        public new virtual BribeLio ContainingLevel
        {
            get { return base.ContainingLevel; }
        }

        /// <summary>The header's label.</summary>
        public virtual ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        #region The header's labels (its plan label and its elevation label)

        /// <summary>The header's label shown in the view: its elevation label in elevation, else its label.</summary>
        public virtual IList<ILabel> GetLabelsForView(ViewType view)
        {
            List<ILabel> labels = new List<ILabel>();
            ILabel shown = view == ViewType.Elevation || view == ViewType.ElevationView ? HeaderElevationLabel : Label;
            if (shown != null)
            {
                labels.Add(shown);
            }
            return labels;
        }

        /// <summary>The header keeps the label text template it is given.</summary>
        /// <summary>The wall the header stands in (a header component's own wall in the component case).</summary>
        public virtual IWall ParentWall
        {
            get { return FindParent<IWall>(); }
        }

        /// <summary>The wood wall the header stands in, or null outside one.</summary>
        public IWoodWall ParentWoodWall
        {
            get { return FindParent<IWoodWall>(); }
        }

        /// <summary>Whether the label is the header's own (its plan or its elevation label).</summary>
        public virtual bool IsMyLabel(ILabel labelArg)
        {
            return labelArg != null && (labelArg == Label || labelArg == HeaderElevationLabel);
        }

        public virtual string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            return labelTemplate;
        }

        /// <summary>Takes the text and lock of the label's new settings where they differ.</summary>
        public virtual void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            if (oldLabel.Text != newLabelProperties.Text)
            {
                oldLabel.Text = newLabelProperties.Text;
            }
            if (oldLabel.LockedFlag != newLabelProperties.LockedFlag)
            {
                oldLabel.LockedFlag = newLabelProperties.LockedFlag;
            }
        }

        /// <summary>Puts the header's labels in the view back at their default places.</summary>
        public virtual void ResetLabelPositions(ViewType view)
        {
            foreach (ILabel shown in GetLabelsForView(view))
            {
                shown.MoveLocation();
                EntityChanged(shown, EntityChangeType.LabelMoved);
            }
        }

        /// <summary>Each of the header's labels takes the header's label settings.</summary>
        public virtual Type LabelSettingsTypeForLabel(ILabel label)
        {
            return LabelSettingsType;
        }

        /// <summary>Gives the labels their switches before they are drawn.</summary>
        public virtual void PrepareLabelsForView(ViewType view)
        {
            SetLabelMasks();
        }

        /// <summary>The plan and elevation labels show different texts.</summary>
        public virtual bool LabelsTextCanDiffer
        {
            get { return true; }
        }

        #endregion

        /// <summary>Gives the header's label its switches and colours: its holder's, from its data.</summary>
        public virtual void SetLabelMasks()
        {
            if (Label != null)
                HeaderInformation?.SetHeaderLabelMask(Label);
        }

        /// <summary>Writes the header's member problem to the trace.</summary>
        public virtual void OutputToTrace()
        {
            MemberProblem?.CreateXmlDocument();
        }

        public abstract int Ply { get; }

        public abstract IMemberProblem MemberProblem { get; }

        public abstract MemberProblemType MemberProblemType { get; }

        public abstract void HandleMemberProblemReset();

        public abstract void EstablishMemberConnections(IEnumerable<IBearing> wallBearings, bool advanceStatus);

        public abstract void RunPDSChecks(IStructureCheckSettings structureSettings);

        public abstract IEnumerable<ModelDataGroup> GetSupportedGroups(ViewType viewType, Guid viewedEntityID);

        /// <summary>True when removing the header removes its holder too.</summary>
        public abstract bool RequiresDeletionOfParent();
    }
}
