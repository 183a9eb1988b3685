/*
 * Builds one wall panel's output from a panel record. Members that fail validation are filtered
 * out first. The framing layer is built from framing-type layer components, and the remaining
 * layer components give one sheet layer per assembly layer index. Nailing lines passed to the
 * sheet layers are limited to those matching framing members, with top or bottom plates dropped
 * when the scheme disables their nailing, and routable sheet layer types also get routing. Write
 * emits the header, element measurement, framing and sheet layers in that order, while TranslateX
 * and Length let a multi-wall panel place several of these along X.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.WUP.Layers;
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.ReportEntities;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.WUP.Panels
{
    public class WUPWallPanel : WUPPanel
    {
        /// <summary>
        /// These are protected so a subclass can set bundle data, level and framing layer in its
        /// own constructor without going through the record-based one.
        /// </summary>
        protected WUPBundleData _bundleData;
        protected string _level;
        protected WUPFramingLayer _framingLayer;
        private double _rightOverhang;
        private double _leftOverhang;

        /// <summary>
        /// Member types removed before nailing-line filtering when the scheme disables top-plate or
        /// bottom-plate nailing.
        /// </summary>
        private readonly IReadOnlyList<OutputMemberType> topPlateTypes = new List<OutputMemberType>() { OutputMemberType.TopPlate, OutputMemberType.TrussedTopPlate };
        private readonly IReadOnlyList<OutputMemberType> bottomPlateTypes = new List<OutputMemberType>() { OutputMemberType.BottomPlate, OutputMemberType.TrussedBottomPlate };
        protected List<WUPSheetLayer> _sheetLayers = new List<WUPSheetLayer>();

        public WUPWallPanel() { }

        public WUPWallPanel(IOutputWallPanelRecord panelRecord, string designSoftware, string designFile, WUPScheme scheme, WUPValidator validator)
        {
            var mainPanelRecord = WUPCommonHelper.FilterInvalidMemberRecords(panelRecord, validator, scheme);
            _rightOverhang = WUPCommonHelper.GetRightOverhang(mainPanelRecord);
            _leftOverhang = WUPCommonHelper.GetLeftOverhang(mainPanelRecord);

            _nameExternal = mainPanelRecord.NameExternal;
            _fileName = mainPanelRecord.NameExternal;

            mainPanelRecord.GetAssemblyAllMemberList();

            _header = new WUPHeader(mainPanelRecord, scheme, designSoftware, designFile);

            _bundleData = new WUPBundleData(mainPanelRecord);
            _level = mainPanelRecord.Level;

            var framingComponents = mainPanelRecord.GetWallLayerComponents(WUPTypeSpecification.FramingLayer.ToArray());
            var framingLayerAsmrdList = framingComponents.SelectMany(l => l.GetLayerChildComponent());
            _framingLayer = new WUPFramingLayer(framingLayerAsmrdList, mainPanelRecord, scheme);

            var sheetLayerComponents = mainPanelRecord.GetWallLayerComponents(WUPTypeSpecification.OtherLayer.ToArray());
            // True when no child component of any sheet layer has a nailing line, which includes
            // the case of no sheet layer components at all. The value is handed to every sheet
            // layer.
            var hasNoNailingLine = sheetLayerComponents.SelectMany(l => l.GetLayerChildComponent()).All(a => !a.GetNailingLineList().Any());

            // Nailing lines are read from the record as it was passed in. They are kept only where
            // they match the framing members still in filteredMembers.
            var nailingLines = panelRecord.AssemblyFeatures.OfType<IOutputNailingLineRecord>();
            var filteredMembers = _framingLayer.AllComponents.Select(c => c.BaseRecord).ToList();

            if (scheme.IsDisableTopPlateNailing)
            {
                filteredMembers.RemoveAll(m => m.MemberIsOfType(topPlateTypes));
            }

            if (scheme.IsDisableBottomPlateNailing)
            {
                filteredMembers.RemoveAll(m => m.MemberIsOfType(bottomPlateTypes));
            }

            var filteredNailingLines = nailingLines.FilterNailingLines(filteredMembers).ToList();

            // Components that share an AssemblyLayerIndex form one sheet layer, and each layer
            // gets the same filtered nailing lines.
            var sheetLayerGroups =
                from componentAssembly in sheetLayerComponents
                group componentAssembly by componentAssembly.AssemblyLayerIndex;

            foreach (var layerGroup in sheetLayerGroups)
            {
                var sheetLayer = new WUPSheetLayer(layerGroup.ToList(), filteredNailingLines, scheme, hasNoNailingLine);

                if (WUPTypeSpecification.RoutableLayer.Contains(sheetLayer.LayerType))
                {
                    sheetLayer.CreateRouting(panelRecord, _framingLayer, validator, scheme);
                }

                _sheetLayers.Add(sheetLayer);
            }

            CalculateELM();
        }

        public WUPBundleData BundleData => _bundleData;

        public List<WUPPlateComponent> TopPlates => _framingLayer.TopPlates;

        public List<WUPPlateComponent> BottomPlates => _framingLayer.BottomPlates;

        public WUPFramingLayer FramingLayer { get => _framingLayer; protected set => _framingLayer = value; }

        public List<WUPSheetLayer> SheetLayers { get => _sheetLayers; protected set => _sheetLayers = value; }

        /// <summary>
        /// Collects the base records of top plates, bottom plates, other framing components,
        /// components inside modules and sheet-layer components. A new list is built on every read.
        /// </summary>
        public List<IOutputMemberRecord> AllMembers
        {
            get
            {
                var results = new List<IOutputMemberRecord>();

                results.AddRange(_framingLayer.TopPlates.Select(tp => tp.BaseRecord));
                results.AddRange(_framingLayer.BottomPlates.Select(bp => bp.BaseRecord));
                results.AddRange(_framingLayer.Components.Select(c => c.BaseRecord));
                results.AddRange(_framingLayer.Moduls.SelectMany(m => m.Components).Select(c => c.BaseRecord));
                results.AddRange(_sheetLayers.SelectMany(s => s.Components).Select(c => c.BaseRecord));

                return results;
            }
        }

        public double LeftOverhang => _leftOverhang;

        public double RightOverhang => _rightOverhang;

        /// <summary>
        /// The extent along X of all members, maxX minus minX. For example, members spanning 20 to
        /// 140 give 120. It is recomputed on each read.
        /// </summary>
        public double Length
        {
            get
            {
                var allMembers = AllMembers;
                var minX = allMembers.GetMembersMinX();
                var maxX = allMembers.GetMembersMaxX();
                return maxX - minX;
            }
        }

        public virtual string PanelId => _nameExternal;

        public string Level => _level;

        public override void Write(WUPWriter writer)
        {
            _header.Write(writer);

            _elm?.Write(writer);

            _framingLayer.Write(writer);

            foreach (var l in _sheetLayers)
            {
                l.Write(writer);
            }
        }

        /// <summary>
        /// An amount of zero returns without moving anything, so the overhang is not added either.
        /// Any other amount shifts the framing and sheet layers by amount plus the left overhang,
        /// so 105 with an overhang of 5 moves them by 110.
        /// </summary>
        public void TranslateX(double amount)
        {
            if (amount == 0)
            {
                return;
            }

            amount = amount + _leftOverhang;

            _framingLayer.TranslateX(amount);

            foreach (var l in _sheetLayers)
            {
                l.TranslateX(amount);
            }
        }

        /// <summary>
        /// Measures from the framing layer when it has components, and otherwise from the sheet
        /// layer components. It must run after the layers are built, and both constructors call it
        /// last.
        /// </summary>
        public void CalculateELM()
        {
            if (_framingLayer != null && _framingLayer.AllComponents.Count > 0)
            {
                _elm = new WUPElementMeasurement(_framingLayer);
            }
            else
            {
                var sheetLayerComponents = _sheetLayers.SelectMany(l => l.Components);
                _elm = new WUPElementMeasurement(sheetLayerComponents);
            }
        }
    }
}
