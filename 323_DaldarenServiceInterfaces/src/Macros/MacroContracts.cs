using System;
using System.Collections.Generic;
using LormeNix.Utilities.XmlComparison;

// The macro recorder's contracts that part 332's validations and macro steps (and part 020's
// recorder windows) call; written from their callers, no part declares them.
namespace Daldaren.Interfaces
{
    /// <summary>
    /// A node of the validations a macro may record: a group of child nodes, or the data one
    /// validation is made from (part 020 lists them in a tree).
    /// </summary>
    public interface IMacroValidationNode
    {
        string Name { get; }

        string HelpText { get; }

        /// <summary>
        /// The nodes under this one; null for a node that holds validation data.
        /// </summary>
        List<IMacroValidationNode> ChildNodes { get; }

        object ValidationData { get; }

        /// <summary>
        /// The key that links this data node to nodes of the same data elsewhere in the tree
        /// (checking one checks them all, part 020's validation window); null or blank for none.
        /// </summary>
        string LinkedNodeIdentifier { get; }

        /// <summary>
        /// What is loaded under the node once the user selects it.
        /// </summary>
        LoadAfterSelection PostSelectionLoad { get; }
    }

    /// <summary>
    /// Loads the nodes that come under a node once it is selected; the callbacks let the loader
    /// show the program's wait cursor.
    /// </summary>
    public delegate IEnumerable<IMacroValidationNode> LoadAfterSelection(IMacroValidationNode node, IUIMacroCallbacks callbacks);

    /// <summary>
    /// What the macro recorder's window lets a validation loader do to it.
    /// </summary>
    public interface IUIMacroCallbacks
    {
        /// <summary>
        /// Shows the wait cursor; null when the window has none.
        /// </summary>
        SetWaitCursor Cursor { get; }
    }

    /// <summary>
    /// Shows the program's wait cursor (the macro recorder's validation window hands one to its
    /// loaders through IUIMacroCallbacks.Cursor).
    /// </summary>
    public delegate void SetWaitCursor();

    /// <summary>
    /// A licence option a macro may record the state of (part 020's licence snapshot window).
    /// </summary>
    public interface IMacroLicenseInfo
    {
        string Name { get; }

        string HelpText { get; }

        bool IsEnabled { get; }

        /// <summary>
        /// Whether the option is one every installation has.
        /// </summary>
        bool IsDefaultNode { get; }
    }

    /// <summary>
    /// What opening a job gave: its first view (null when it did not open), why it did not open,
    /// and whether the job was invalidated while it opened.
    /// </summary>
    public class OpenJobResults
    {
        public IViewRouter ViewRouter { get; set; }

        public List<Daldaren.Shared.Validation.BrokenRule> BrokenRules { get; } = new List<Daldaren.Shared.Validation.BrokenRule>();

        public bool InvalidatedDuringOpen { get; set; }
    }

    /// <summary>
    /// How a user's input reached the view (a macro replays it the same way).
    /// </summary>
    public enum InputType
    {
        MouseButton,
        MouseMove,
        OtherInput,
        Mouse,
        Event
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJobPortal
    {
        /// <summary>
        /// The command of the id among the commands of the job's managers; null when there is none.
        /// </summary>
        Daldaren.Shared.Command GetCommandFromID(Guid commandID);
    }

    public partial interface IJobPortalEx
    {
        /// <summary>
        /// Makes the view router's view the job's current view.
        /// </summary>
        void ActivateView(Daldaren.Interfaces.IViewRouter viewRouter);

        /// <summary>
        /// Runs what the job does once a command is done (the selection's change told, the views
        /// redrawn); the command is the one done, or null.
        /// </summary>
        void CommandIsCompletedTasks(Daldaren.Shared.Command command = null);

        /// <summary>
        /// Brings the views open on the job up to date (only the active one, when asked).
        /// </summary>
        void UpdateAllViewRouters(bool updateOnlyActive = false);

        /// <summary>
        /// The entities of the current view that a pick in it can hit.
        /// </summary>
        EntityCollection GetCurrentViewHitTestContainer();

        /// <summary>
        /// Writes the job under the file name, which becomes its file; false when it could not.
        /// </summary>
        bool SaveJobAs(string fileName, Daldaren.Interfaces.SaveJobOptions options);

        /// <summary>
        /// The job as its file would hold it, with the parts of the save type.
        /// </summary>
        byte[] CreateJobByteArray(JobSaveType savedTypes);
    }

    public partial class HitTestPreferences
    {
        /// <summary>
        /// Whether the entities inside those hit are hit tested too.
        /// </summary>
        public bool Recursive { get; set; }
    }

    /// <summary>
    /// A container of a job's trusses, found by their names (part 332 selects a truss by its label).
    /// </summary>
    public interface IDescriptiveTrussContainer
    {
        EntityCollection Entities { get; }
    }

    /// <summary>
    /// An entity that tells apart selections at one spot by more than its kind (part 332 records
    /// and replays it).
    /// </summary>
    public interface IContainAdditionalSelectionInfo
    {
        string GetAdditionalSelectionInfo();
    }

    /// <summary>
    /// The parts of a truss that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlTrussOuputTypes
    {
        None = 0,
        GenerericData = 1 << 0,
        Details = 1 << 1,
        // The parts part 215's truss XML output writes (TrussXmlOuputFactory): the design's pieces
        // (members and plates), and its design (notes and reactions).
        Pieces = 1 << 2,
        Design = 1 << 3
    }

    /// <summary>
    /// The parts of a wall that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlWallOutputTypes
    {
        None = 0,
        Members = 1 << 0
    }

    /// <summary>
    /// The parts of a single member (ledger, roof beam) that its automation XML holds.
    /// </summary>
    [Flags]
    public enum XmlSingleMemberOuputTypes
    {
        None = 0
    }

    /// <summary>
    /// The kinds of snow zone the automation XML writes; a zone is of one kind.
    /// </summary>
    [Flags]
    public enum XmlSnowZoneOutputTypes
    {
        ZeroSnowZones = 0,
        BalancedSnowZones = 1 << 0,
        ObstructedSnowZones = 1 << 1,
        DriftSnowZones = 1 << 2,
        UnbalancedSnowZones = 1 << 3
    }

    /// <summary>
    /// The kinds of wind zone the automation XML writes; internal pressure is the empty kind (it
    /// is validated with the roof's parallel zones).
    /// </summary>
    [Flags]
    public enum XmlWindZoneOutputTypes
    {
        InternalPressure = 0,
        RoofWindward = 1 << 0,
        RoofLeeward = 1 << 1,
        RoofParallelGable = 1 << 2,
        RoofParallelHip = 1 << 3,
        EaveOverhangWindward = 1 << 4,
        EaveOverhangLeeward = 1 << 5,
        EaveOverhangParallel = 1 << 6,
        NonEaveOverhang = 1 << 7,
        VerticalWindward = 1 << 8,
        VerticalLeeward = 1 << 9,
        VerticalParallel = 1 << 10
    }

    /// <summary>
    /// The job's design entity: it holds the engineering's messages on the job.
    /// </summary>
    public interface IDesignEntity
    {
        IEnumerable<Daldaren.Shared.UIMessages.IUIMessage> EngineeringMessages { get; }
    }

    public partial interface IAutomationXmlTrussOutput
    {
        /// <summary>
        /// The truss's automation XML, with the parts the filter names.
        /// </summary>
        XmlComparableBase GetXmlTrussOuput(XmlTrussOuputTypes outputValueTypes);
    }

    /// <summary>
    /// A single member (ledger, roof beam) that writes its automation XML (part 332).
    /// </summary>
    public interface IAutomationXmlSingleMemberOutput
    {
        XmlComparableBase GetXmlOutput(XmlSingleMemberOuputTypes outputValueTypes);
    }

    /// <summary>
    /// A snow or wind pressure zone that writes its automation XML (part 332).
    /// </summary>
    public interface IAutomationXmlPressureZoneOutput
    {
        /// <summary>
        /// The zone's kind: an <see cref="XmlSnowZoneOutputTypes"/> or an
        /// <see cref="XmlWindZoneOutputTypes"/>.
        /// </summary>
        Enum OutputType { get; }

        /// <summary>
        /// The zone's automation XML, with the parts the filter (of the zone's kind) names.
        /// </summary>
        XmlComparableBase GetXmlPressureZoneOutput(Enum outputValueTypes);
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of entity whose comparison data is compared (part 204's walls hand theirs out).
    /// </summary>
    public enum ComparableType
    {
        None,
        Wall
    }

    public partial interface IComparisonDataProvider
    {
        string EntityName { get; }

        ComparableType EntityComparableType { get; }

        /// <summary>
        /// The entity's data that two jobs are compared by.
        /// </summary>
        IEnumerable<BaseComparableData> GetComparisonData();
    }

    /// <summary>
    /// A named group of comparison data.
    /// </summary>
    public class ComparableDataCollection : BaseComparableData
    {
        public ComparableDataCollection(string name, IEnumerable<BaseComparableData> data = null)
            : base(name)
        {
            if (data != null)
            {
                Data.AddRange(data);
            }
        }

        public List<BaseComparableData> Data { get; } = new List<BaseComparableData>();

        /// <summary>
        /// Orders the data by name, and each item's own data.
        /// </summary>
        public override void Sort()
        {
            Data.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            foreach (var item in Data)
            {
                item.Sort();
            }
        }

        public override void WriteLegacyXML(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(SanitizedName);
            foreach (var item in Data)
            {
                item.WriteLegacyXML(writer);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// A number compared within a tolerance.
    /// </summary>
    public class ComparableDataWithTolerance : BaseComparableData
    {
        public ComparableDataWithTolerance(string name, float value, float tolerance, string displayValue = null)
            : base(name)
        {
            Value = value;
            Tolerance = tolerance;
            DisplayValue = displayValue ?? value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public float Value { get; }

        public float Tolerance { get; }

        /// <summary>
        /// The value as the user reads it (in the job's units).
        /// </summary>
        public string DisplayValue { get; }

        public override string ToString()
        {
            return Name + " - " + DisplayValue;
        }

        public override void WriteLegacyXML(System.Xml.XmlWriter writer)
        {
            writer.WriteElementString(SanitizedName, Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
