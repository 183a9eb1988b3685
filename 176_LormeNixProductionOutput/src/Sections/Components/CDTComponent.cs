/*
 * Abstract base for an output assembly component built from wood members. The constructor stores
 * the assembly record and copies its assembly type, and subclasses fill Members and implement
 * Write to emit the component at a given index. The extent properties are worked out again from
 * Members on every read, using each member's converted minimum and maximum coordinates. ShiftY
 * moves every member along Y, so extents read afterwards reflect the shift.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;

namespace LormeNix.Production.Output.Sections.Components
{
    public abstract class CDTComponent
    {
        protected string _name;
        protected OutputAssemblyType _componentType;
        protected List<CDTWoodMember> _members;
        protected List<CDTWoodMember> _excludedMembers;
        protected IOutputAssemblyRecord _baseAssemblyRecord;

        public abstract void Write(int index, CDTWriter writer);

        /// <summary>
        /// The record must be non-null, because its AssemblyType is read at once; Name, Members and
        /// ExcludedMembers stay null until they are set.
        /// </summary>
        public CDTComponent(IOutputAssemblyRecord assemblyRecord)
        {
            BaseAssemblyRecord = assemblyRecord;
            ComponentType = assemblyRecord.AssemblyType;
        }

        /// <summary>
        /// Every extent reads Members and throws on a null or empty list, as LINQ Max and Min do.
        /// Length is the largest member MaxX minus the smallest member MinX: for example, members
        /// spanning 10–50 and 20–80 give 80 − 10 = 70.
        /// </summary>
        public double Length
        {
            get { return Members.Max(m => m.MaxXValue.ConvertedValue) - MinX; }
        }

        public double Width
        {
            get { return Members.Max(m => m.MaxYValue.ConvertedValue) - MinY; }
        }

        public double Thickness
        {
            get { return Members.Max(m => m.MaxZValue.ConvertedValue) - MinZ; }
        }

        public double MinX
        {
            get { return Members.Min(m => m.MinXValue.ConvertedValue); }
        }

        /// <summary>
        /// Equals the largest member MaxX, computed as MinX + Length (10 + 70 = 80 in the example
        /// above); MaxY and MaxZ follow the same pattern.
        /// </summary>
        public double MaxX
        {
            get { return MinX + Length; }
        }

        public double MinY
        {
            get { return Members.Min(m => m.MinYValue.ConvertedValue); }
        }

        public double MaxY
        {
            get { return MinY + Width; }
        }

        public double MinZ
        {
            get { return Members.Min(m => m.MinZValue.ConvertedValue); }
        }

        public double MaxZ
        {
            get { return MinZ + Thickness; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public OutputAssemblyType ComponentType
        {
            get { return _componentType; }
            set { _componentType = value; }
        }

        public List<CDTWoodMember> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        public List<CDTWoodMember> ExcludedMembers
        {
            get { return _excludedMembers; }
            set { _excludedMembers = value; }
        }

        public IOutputAssemblyRecord BaseAssemblyRecord
        {
            get { return _baseAssemblyRecord; }
            set { _baseAssemblyRecord = value; }
        }

        /// <summary>
        /// Moves only Members; ExcludedMembers keep their positions.
        /// </summary>
        public void ShiftY(double shiftValue, CDTScheme scheme)
        {
            foreach (CDTWoodMember member in this.Members)
            {
                member.ShiftY(shiftValue, scheme);
            }
        }
    }
}
