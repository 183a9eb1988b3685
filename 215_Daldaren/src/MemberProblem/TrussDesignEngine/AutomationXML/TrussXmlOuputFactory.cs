using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.Utilities.XmlComparison;

// The automation XML of a truss's design (part 204's truss header, part 332's truss validation
// compares it with a baseline): written from its callers, with only the members called.
namespace MemberProblem.TrussDesignEngine.AutomationXML
{
    /// <summary>
    /// Writes the parts of a truss's design that the XML output asks for: its pieces (members and
    /// plates) and its design (its values, reactions and notes), as compared nodes. Lengths stay in
    /// the design's (suite) units.
    /// </summary>
    public sealed class TrussXmlOuputFactory
    {
        private const string ValueTextFormat = "{0:f4}";

        private static readonly TrussXmlOuputFactory instance = new TrussXmlOuputFactory();

        private TrussXmlOuputFactory()
        {
        }

        public static TrussXmlOuputFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Whether the output asks for the design's pieces.
        /// </summary>
        public bool HasPieceFlag(XmlTrussOuputTypes outputValueTypes)
        {
            return (outputValueTypes & XmlTrussOuputTypes.Pieces) != 0;
        }

        /// <summary>
        /// Whether the output asks for the design's results.
        /// </summary>
        public bool HasDesignFlag(XmlTrussOuputTypes outputValueTypes)
        {
            return (outputValueTypes & XmlTrussOuputTypes.Design) != 0;
        }

        /// <summary>
        /// The design's members (label, part number, kind, ply layer, outline) and plates (joint,
        /// description, centre, angle), in the design's order; an empty node without a design.
        /// </summary>
        public XmlComparableBase GetXmlTrussPieceOuput(ITrussProfile trussProfile, XmlTrussOuputTypes outputValueTypes)
        {
            XmlComparableCollection pieces = new XmlComparableCollection("Pieces");
            IDesignTruss design = GetDesign(trussProfile);
            if (design == null || design.Pieces == null || !HasPieceFlag(outputValueTypes))
                return pieces;

            float tolerance = DesignTolerance;
            XmlComparableCollection members = new XmlComparableCollection("Members");
            IEnumerable<ITrussMember> allMembers = design.Pieces.Members == null ? Enumerable.Empty<ITrussMember>() : design.Pieces.Members.AllPieces() ?? Enumerable.Empty<ITrussMember>();
            foreach (ITrussMember member in allMembers.Where(m => m != null))
            {
                XmlComparableCollection node = new XmlComparableCollection("Member");
                node.Children.Add(new XmlComparableString("Label", member.Label));
                node.Children.Add(new XmlComparableString("Part Number", member.PartNumber.ToString(CultureInfo.InvariantCulture)));
                node.Children.Add(new XmlComparableString("Member Type", member.EntityMemberType.ToString()));
                node.Children.Add(new XmlComparableString("Layer", member.Layer.ToString(CultureInfo.InvariantCulture)));
                node.Children.Add(CreatePointsNode("Polygon", member.Polygon, tolerance));
                members.Children.Add(node);
            }
            pieces.Children.Add(members);

            XmlComparableCollection plates = new XmlComparableCollection("Plates");
            IEnumerable<IPlatedConnection> allPlates = design.Pieces.Plates == null ? Enumerable.Empty<IPlatedConnection>() : design.Pieces.Plates.AllPieces() ?? Enumerable.Empty<IPlatedConnection>();
            foreach (IPlatedConnection plate in allPlates.Where(p => p != null))
            {
                XmlComparableCollection node = new XmlComparableCollection("Plate");
                node.Children.Add(new XmlComparableString("Joint", plate.JointNum.ToString(CultureInfo.InvariantCulture)));
                node.Children.Add(new XmlComparableString("Description", plate.Description));
                node.Children.Add(new XmlComparablePackedFloatArray("Center", 2, new float[] { plate.PlateCenter.X, plate.PlateCenter.Y }, ValueTextFormat, tolerance));
                node.Children.Add(new XmlComparablePackedFloatArray("Angle", 1, new float[] { plate.PlateAngle }, ValueTextFormat, 0.0001f));
                plates.Children.Add(node);
            }
            pieces.Children.Add(plates);

            return pieces;
        }

        /// <summary>
        /// The design's values (span, plies, girder, quantity), its support reactions (bearing and
        /// load case) and its notes; an empty node without a design.
        /// </summary>
        public XmlComparableBase GetXmlTrussDesignOuput(ITrussProfile trussProfile, XmlTrussOuputTypes outputValueTypes)
        {
            XmlComparableCollection result = new XmlComparableCollection("Design");
            IDesignTruss design = GetDesign(trussProfile);
            if (design == null || !HasDesignFlag(outputValueTypes))
                return result;

            result.Children.Add(new XmlComparablePackedFloatArray("Span", 1, new float[] { design.Span }, ValueTextFormat, DesignTolerance));
            result.Children.Add(new XmlComparableString("Plies", design.Plies.ToString(CultureInfo.InvariantCulture)));
            result.Children.Add(new XmlComparableString("Is Girder", design.IsGirder.ToString()));
            result.Children.Add(new XmlComparableString("Quantity", design.Quantity.ToString(CultureInfo.InvariantCulture)));

            XmlComparableCollection reactions = new XmlComparableCollection("Reactions");
            foreach (ITrussReaction reaction in TrussDesignEngineUtility.GetReactionDesignEngineData(design).Where(r => r != null))
            {
                XmlComparableCollection node = new XmlComparableCollection("Reaction");
                node.Children.Add(new XmlComparableString("Bearing", reaction.BearingID));
                node.Children.Add(new XmlComparableString("Load Case", reaction.LoadCaseID.ToString(CultureInfo.InvariantCulture)));
                reactions.Children.Add(node);
            }
            result.Children.Add(reactions);

            XmlComparableCollection notes = new XmlComparableCollection("Notes");
            foreach (string note in TrussDesignEngineUtility.TrussDesignNotes(design))
                notes.Children.Add(new XmlComparableString("Note", note));
            result.Children.Add(notes);

            return result;
        }

        private static IDesignTruss GetDesign(ITrussProfile trussProfile)
        {
            IModeledTrussFrame frame = trussProfile == null ? null : trussProfile.ModeledTrussFrame();
            return frame == null ? null : frame.TrussDesign;
        }

        /// <summary>
        /// The program's distance tolerance in the design's units.
        /// </summary>
        private static float DesignTolerance
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(Units.ToleranceDistance); }
        }

        private static XmlComparableBase CreatePointsNode(string name, IList<LormeNix.Geometry.Point2D> points, float tolerance)
        {
            int count = points == null ? 0 : points.Count;
            float[] values = new float[count * 2];
            for (int i = 0; i < count; i++)
            {
                values[2 * i] = points[i].X;
                values[2 * i + 1] = points[i].Y;
            }
            return new XmlComparablePackedFloatArray(name, 2, values, ValueTextFormat, tolerance);
        }
    }
}
