/*
 * Builds the tree of XML truss validation options the user can pick from, then turns the picked
 * options into a validation run or a baseline file. Entities from the whole job or the current
 * selection are sorted into roof and floor sets. For each non-None output type, one leaf carrying
 * XMLTrussValidationData is made per set, and the leaves are gathered under All, Roof and Floor
 * parents. GroupNodes later splits the picked leaves back apart by type filter. For one group,
 * CreateValidation and ValidationFileName merge the output types with GetOutputFilter and read the
 * items, type filter and selection flag from the group's first node.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class XMLTrussValidationHandler : BaseValidationHandler
    {
        /// <summary>
        /// Payload stored on each leaf node. Every leaf under the same parent holds the same items
        /// list, so any one leaf carries the whole set for its group.
        /// </summary>
        internal class XMLTrussValidationData
        {
            public IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> ItemsToValidate { get; private set; }
            public XMLTrussValidation.TrussType TypeFilter { get; private set; }
            public Daldaren.ServiceInterfaces.XmlTrussOuputTypes OutputType { get; private set; }

            public bool SelectionBased { get; private set; }
            public XMLTrussValidationData(IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> items, XMLTrussValidation.TrussType typeFilter,
                Daldaren.ServiceInterfaces.XmlTrussOuputTypes outputType,bool selectionBased)
            {
                ItemsToValidate = items;
                TypeFilter = typeFilter;
                OutputType = outputType;

                SelectionBased = selectionBased;
            }  

            /// <summary>
            /// Joins the type filter, the output type and the item count with dashes; Count()
            /// enumerates ItemsToValidate on each call.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} - {1} - {2}", TypeFilter, OutputType, ItemsToValidate.Count());
            }
        }


        public override ValidationCategory Category
        {
            get
            {
                return ValidationCategory.XMLTruss;
            }
        }

        /// <summary>
        /// True because ValidationFileName can produce the baseline contents, and CreateValidation
        /// passes the baseline path on to XMLTrussValidation.
        /// </summary>
        public override bool UtilizesBaselineFile
        {
            get { return true; }
        }

        /// <summary>
        /// Splits the picked leaves into one group per type filter, because CreateValidation reads
        /// the filter from the first node only and must never mix roof, floor and all. Nodes
        /// without XMLTrussValidationData are dropped, groups come out in the order All, Floor,
        /// Roof, and empty groups are skipped.
        /// </summary>
        public override IEnumerable<List<Daldaren.Interfaces.IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {

            List<IMacroValidationNode> roofNodes = new List<IMacroValidationNode>();
            List<IMacroValidationNode> floorNodes = new List<IMacroValidationNode>();
            List<IMacroValidationNode> allNodes = new List<IMacroValidationNode>();

            foreach (var n in nodes)
            {
                XMLTrussValidationData data = n.ValidationData as XMLTrussValidationData;
                if(data!=null)
                {
                    if(data.TypeFilter == XMLTrussValidation.TrussType.Roof)
                    {
                        roofNodes.Add(n);
                    }
                    if (data.TypeFilter == XMLTrussValidation.TrussType.Floor)
                    {
                        floorNodes.Add(n);
                    }
                    if (data.TypeFilter == XMLTrussValidation.TrussType.All)
                    {
                        allNodes.Add(n);
                    }
                }
            }

            if(allNodes.Any())
                yield return allNodes;

            if (floorNodes.Any())
                yield return floorNodes;

            if (roofNodes.Any())
                yield return roofNodes;

            yield break;
        }

        /// <summary>
        /// Offers options for every truss output entity in the job, with selectionBased false.
        /// </summary>
        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(Daldaren.Interfaces.IViewRouter view)
        {
            return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput>(view.JobPortalEx()), false);
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(Daldaren.Interfaces.IViewRouter view)
        {
            var selectedEnts = BaseValidation.EntitiesToValidate_SelectedOnly<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput>(view.JobPortalEx());

            // An empty selection yields no nodes; CreateNodeForItems would also produce none, so
            // this check only skips the work.
            if (selectedEnts.Any())
            {
                return CreateNodeForItems(selectedEnts, true);
            }

            return Enumerable.Empty<IMacroValidationNode>();
        }

        /// <summary>
        /// This is a lazy iterator: nothing runs until the result is enumerated, and each
        /// enumeration reads ents again and builds new nodes.
        /// </summary>
        private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> ents, bool selectionBased)
        {
            List<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> roofEnts = new List<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput>();
            List<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> floorEnts = new List<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput>();

            List<Daldaren.ServiceInterfaces.IAutomationXmlTrussOutput> entList = ents.ToList();
            foreach (var e in entList)
            {
                // Structural entities are sorted by StructureType alone. One that is neither roof
                // nor floor lands in neither set but still counts toward All through entList.
                Daldaren.ServiceInterfaces.IStructural struc = e as Daldaren.ServiceInterfaces.IStructural;
                if(struc!=null)
                {
                    if(struc.StructureType == Daldaren.ServiceInterfaces.StructuralType.Roof)
                    {
                        roofEnts.Add(e);
                    }
                    else if (struc.StructureType == Daldaren.ServiceInterfaces.StructuralType.Floor)
                    {
                        floorEnts.Add(e);
                    }
                    // Skips the truss profile check so that a structural entity is never sorted
                    // twice.
                    continue;
                }

                Daldaren.ServiceInterfaces.ITrussProfile trussProfile = e as Daldaren.ServiceInterfaces.ITrussProfile;
                if(trussProfile!=null)
                {
                    // Profiles without a modeled frame or design stay unsorted, and so do
                    // application types other than floor and roof.
                    var modTrussFace = trussProfile.ModeledTrussFrame();
                    if(modTrussFace!=null && modTrussFace.TrussDesign!=null)
                    {
                        var apptype = modTrussFace.TrussDesign.Defaults.TrussApplicationType;
                        if(apptype == LormeNix.Defaults.TrussApplicationType.Floor)
                        {
                            floorEnts.Add(e);
                        }
                        else if (apptype == LormeNix.Defaults.TrussApplicationType.Roof)
                        {
                            roofEnts.Add(e);
                        }
                    }
                }
            }

            List<ValidationNode> validationDataRoof = new List<ValidationNode>();
            List<ValidationNode> validationDataFloor = new List<ValidationNode>();
            List<ValidationNode> validationDataAll = new List<ValidationNode>();

            //Output types
            foreach (Daldaren.ServiceInterfaces.XmlTrussOuputTypes type in Enum.GetValues(typeof(Daldaren.ServiceInterfaces.XmlTrussOuputTypes)))
            {
                if (type != Daldaren.ServiceInterfaces.XmlTrussOuputTypes.None)
                {
                    // Splits the enum name into words by putting a space before each capital and
                    // trimming the leading space; for example, AbcDef becomes Abc Def.
                    string typeDesc = string.Concat(type.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString())).TrimStart(' ');

                    if (roofEnts.Any())
                    {
                        validationDataRoof.Add(new ValidationNode(typeDesc, string.Format("XML validation for {0}", typeDesc), new XMLTrussValidationData(roofEnts, XMLTrussValidation.TrussType.Roof, type, selectionBased)));
                    }
                    if (floorEnts.Any())
                    {
                        validationDataFloor.Add(new ValidationNode(typeDesc, string.Format("XML validation for {0}", typeDesc), new XMLTrussValidationData(floorEnts, XMLTrussValidation.TrussType.Floor, type, selectionBased)));
                    }
                    // All leaves take the full list, including entities that landed in neither
                    // roof nor floor.
                    if (entList.Any())
                    {
                        validationDataAll.Add(new ValidationNode(typeDesc, string.Format("XML validation for {0}", typeDesc), new XMLTrussValidationData(entList, XMLTrussValidation.TrussType.All, type, selectionBased)));
                    }
                }
            }

            // Nothing is yielded for empty input, and nothing for a list holding only unsorted
            // entities. The All parent appears only when both roof and floor leaves exist. For
            // example, 3 roof trusses and no floor trusses give only Roof Trusses, with one leaf
            // per non-None output type.
            if (validationDataAll.Any())
            {
                if (validationDataRoof.Any() && validationDataFloor.Any())
                {
                    yield return new ValidationNode("All Trusses", "Validate both roof and floor trusses", validationDataAll);
                }

                if (validationDataRoof.Any())
                {
                    yield return new ValidationNode("Roof Trusses", "Validate roof trusses", validationDataRoof);
                }

                if (validationDataFloor.Any())
                {
                    yield return new ValidationNode("Floor Trusses", "Validate floor trusses", validationDataFloor);
                }
            }

            yield break;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Matches the exact type only, so a subclass of XMLTrussValidationData is not claimed.
            return node.ValidationData.GetType() == typeof(XMLTrussValidationData);
        }

        /// <summary>
        /// Expects a non-empty group, such as one from GroupNodes, because First() throws on an
        /// empty sequence. Returns null when the merged output types equal None, so no validation
        /// is created.
        /// </summary>
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            var filter = GetOutputFilter(nodes);
            var typeFilter = (nodes.First().ValidationData as XMLTrussValidationData).TypeFilter;
            bool selectionBased = (nodes.First().ValidationData as XMLTrussValidationData).SelectionBased;
            if (filter != Daldaren.ServiceInterfaces.XmlTrussOuputTypes.None)
            {
                return new XMLTrussValidation(baselineFilePath, filter, typeFilter,"Validate Truss Data", selectionBased);
            }

            return null;
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            // Takes the items from the first node only; that node stands for the whole group
            // because sibling leaves share one list.
            var items = (nodes.First().ValidationData as XMLTrussValidationData).ItemsToValidate;
            var typeFilter = (nodes.First().ValidationData as XMLTrussValidationData).TypeFilter;
            var filter = GetOutputFilter(nodes);

            if (filter != Daldaren.ServiceInterfaces.XmlTrussOuputTypes.None && items.Any())
            {
                var rootData = XMLTrussValidation.CreateXMLData(items, typeFilter, filter);
                
                // Returns a fixed base name and places the serialized XML in fileData. Both are
                // null when there is no output type or no item.
                fileData = rootData.WriteToString();
                return "TrussValidation";
            }

            fileData = null;
            return null;
        }

        /// <summary>
        /// Bitwise-ORs the output types of every truss node, starting from None, so picking two
        /// leaves asks for both outputs in one run. Nodes of other payload types are ignored.
        /// </summary>
        private Daldaren.ServiceInterfaces.XmlTrussOuputTypes GetOutputFilter(IEnumerable<IMacroValidationNode> nodes)
        {
            Daldaren.ServiceInterfaces.XmlTrussOuputTypes filter = Daldaren.ServiceInterfaces.XmlTrussOuputTypes.None;

            foreach (var node in nodes)
            {
                XMLTrussValidationData data = node.ValidationData as XMLTrussValidationData;
                if(data!=null)
                {
                    filter |= data.OutputType;
                }
            }

            return filter;
        }
    }
}
