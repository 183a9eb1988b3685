/*
 * Groups the member records of one module into WUP components, works out the module's bounding box
 * from all records, and writes them as a block between MODUL and ENDMODUL lines. The constructor
 * builds each component, moves every component so the module's minimum corner becomes the origin,
 * and sorts the list. Write then prints a header from the stored bounds, followed by the
 * components in ascending X, then Y, order. TranslateX moves only the module bounds, not its
 * components.
 */
using LormeNix.Production.Output.WUP.Layers;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.WUP.Layers.Components
{
    public class WUPModul
    {
        private const string START_MODULE_SIGNATURE = "MODUL";
        private const string END_MODULE_SIGNATURE = "ENDMODUL";
        private List<WUPComponent> _components = new List<WUPComponent>();
        private double _length;
        private double _width;
        private double _height;
        private double _minX;
        private double _maxX;
        private double _minY;
        private double _maxY;
        private double _minZ;
        private double _maxZ;
        private string _memberName;
        private double _startPosition;

        /// <summary>
        /// memberRecords must hold at least one record, because Min and Max throw on an empty
        /// sequence; it is enumerated once for building and six more times for the bounds.
        /// </summary>
        public WUPModul(IEnumerable<IOutputMemberRecord> memberRecords,
            IOutputAssemblyRecord baseAssemblyRecord, 
            Guid? panelId, 
            WUPScheme scheme,
            List<IOutputAssemblyObstructionRecord> obstructionRecords,
            List<IOutputAssemblyObstructionRecord> liftingPoints)
        {
            foreach (IOutputMemberRecord record in memberRecords)
            {
                WUPComponent component = WUPComponent.GetComponent(record, panelId, scheme, obstructionRecords, liftingPoints, 1);
                // Records for which GetComponent returns null are left out of the list but still
                // count toward the bounds below.
                if (component != null)
                {
                    _components.Add(component);
                }
            }

            double minX = memberRecords.Min(m => m.GetMemberMinX());
            double maxX = memberRecords.Max(m => m.GetMemberMaxX());
            double minY = memberRecords.Min(m => m.GetMemberMinY());
            double maxY = memberRecords.Max(m => m.GetMemberMaxY());
            double minZ = memberRecords.Min(m => m.GetMemberMinZ());
            double maxZ = memberRecords.Max(m => m.GetMemberMaxZ());

            _minX = minX;
            _maxX = maxX;
            _minY = minY;
            _maxY = maxY;
            _minZ = minZ;
            _maxZ = maxZ;
            // Sizes are the span of the bounds: a minX of 100 and a maxX of 2500 give a length of
            // 2400.
            _length = maxX - minX;
            _width = maxY - minY;
            _height = maxZ - minZ;
            _memberName = baseAssemblyRecord.NameExternal;
            // The start position keeps the untranslated minimum Z, even though the components are
            // shifted on the next line.
            _startPosition = minZ;
            // Shifting by the negative minimum puts each component relative to the module's lower
            // corner, so a component at X 2600 in a module starting at 100 ends up at 2500.
            _components.ForEach(c => c.Translate(-MinX, -MinY, -MinZ));
            // Stored order is wall marker weight, then X descending, Y ascending and Z descending.
            // Write re-sorts by X and Y, so this order settles only ties there (OrderBy is stable)
            // and what Components returns.
            _components = _components.OrderBy(c => WUPCommonHelper.GetWallMarkerWeight(c.Marker))
				.ThenByDescending(c => c.MinX)
				.ThenBy(c => c.MinY)
                .ThenByDescending(c => c.MinZ).ToList();
        }

        public List<WUPComponent> Components
        {
            get
            {
                return _components;
            }
        }

        public double MinX
        {
            get
            {
                return _minX;
            }
        }

        public double MaxX
        {
            get
            {
                return _maxX;
            }
        }

        public double MinY
        {
            get
            {
                return _minY;
            }
        }

        public double MaxY
        {
            get
            {
                return _maxY;
            }
        }

        public double MinZ
        {
            get
            {
                return _minZ;
            }
        }

        public double MaxZ
        {
            get
            {
                return _maxZ;
            }
        }

        public void Write(WUPWriter writer)
        {
            //write the header
            writer.Write(START_MODULE_SIGNATURE.PadRight(10));
            // START_MODULE_SIGNATURE padded to 10 gives MODUL followed by five spaces before the
            // first value.
            writer.Write(writer.GetOutputRoundedValue(_length, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_width, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_height, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_minX, 9) + ",");
            writer.Write(writer.GetOutputRoundedValue(_minY, 9) + ",");
            // Names over 10 characters get exactly 11 leading spaces, since PadLeft targets 11
            // plus the length, so a 13-character name becomes 24 characters. Shorter names are
            // right-aligned in 10, so W7 gets 8 spaces.
            if (_memberName.Length > 10)
            {
                writer.Write(_memberName.PadLeft(11 + _memberName.Length) + ",");
            }
			else{
				writer.Write(_memberName.PadLeft(10) + ",");
            }
            // This is the constructor's minimum Z, which TranslateX does not change.
            writer.Write(writer.GetOutputRoundedValue(_startPosition, 9) + ";");
            writer.WriteLine("");

            //write the components
            foreach (WUPComponent component in _components.OrderBy(c => c.MinX).ThenBy(c => c.MinY))
            {
                component.Write(writer);
            }

            //write the end thing
            writer.WriteLine(END_MODULE_SIGNATURE + ";");
        }

        public void TranslateX(double xAmount)
        {
            // The components and _length are left unchanged, so only the MinX written in the
            // header moves.
            _minX += xAmount;
            _maxX += xAmount;
        }
    }
}
