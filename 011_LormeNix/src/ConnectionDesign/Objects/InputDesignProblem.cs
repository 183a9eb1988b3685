/*
 * Holds one connector-selection problem: the methodology, region and connector type, one
 * supporting member, a list of supported members, seat-length requirements, an optional material
 * list and a trace file name. Callers add supported members through the interface's list. The
 * typed SupportedMembers view and GeometryOnly read that same list, so both reflect additions at
 * once. The interface's SupportingMember setter takes only this assembly's SupportingMember class.
 */
using LormeNix.ConnectorSelectionEngine.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    internal sealed class InputDesignProblem : IInputDesignProblem
    {

        /// <summary>
        /// A default supporting member is created here so SupportingMember is never null after
        /// construction. That member has no type, shape or properties object until the caller fills
        /// it in.
        /// </summary>
        public InputDesignProblem(DesignMethodology designMethodology, Region region, ConnectorType type)
        {
            _designMethodology = designMethodology;
            _region = region;
            _type = type;
            _supportingMember = new SupportingMember();
        }

        public ConnectorGroup ConnectorGroup
        {
            get
            {
                return _connectorGroup;
            }
            set
            {
                _connectorGroup = value;
            }
        }

        public ConnectorOption ConnectorOption
        {
            get
            {
                return _connectorOption;
            }
            set
            {
                _connectorOption = value;
            }
        }

        public DesignMethodology DesignMethodology
        {
            get
            {
                return _designMethodology;
            }
            set
            {
                _designMethodology = value;
            }
        }

        public Region Region
        {
            get
            {
                return _region;
            }
            set
            {
                _region = value;
            }
        }

        public Single RequiredSeatLength
        {
            get
            {
                return _requiredSeatLength;
            }
            set
            {
                _requiredSeatLength = value;
            }
        }

        public Single RequiredSeatLengthWithWebStiffeners
        {
            get
            {
                return _requiredSeatLengthWithWebStiffeners;
            }
            set
            {
                _requiredSeatLengthWithWebStiffeners = value;
            }
        }

        /// <summary>
        /// The interface exposes the live, mutable list, so members added through it become visible
        /// to the typed view and to GeometryOnly.
        /// </summary>
        IList<ISupportedMember> IInputDesignProblem.SupportedMembers
        {
            get
            {
                return _supportedMembers;
            }
        }
        /// <summary>
        /// Cast runs lazily on each enumeration. Every element in the list must therefore be a
        /// SupportedMember, or enumeration throws InvalidCastException.
        /// </summary>
        public System.Collections.Generic.IEnumerable<SupportedMember> SupportedMembers
        {
            get
            {
                return _supportedMembers.Cast<SupportedMember>();
            }
        }

        ISupportingMember IInputDesignProblem.SupportingMember
        {
            get
            {
                return this.SupportingMember;
            }
            set
            {
                // The setter casts to the concrete class, so any other ISupportingMember
                // implementation throws InvalidCastException. A null value passes the cast and is
                // stored as null.
                this.SupportingMember = (SupportingMember)value;
            }
        }

        public SupportingMember SupportingMember
        {
            get
            {
                return _supportingMember;
            }
            set
            {
                _supportingMember = value;
            }
        }

        public ConnectorType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public bool ReportFailedSolutions
        {
            get
            {
                return _reportFailedSolutions;
            }
            set
            {
                _reportFailedSolutions = value;
            }
        }

        public IEnumerable<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> MaterialList
        {
            get
            {
                return _materialList;
            }
            set
            {
                _materialList = value;
            }
        }

        /// <summary>
        /// The result is true only when every supported member carries zero downward and zero
        /// upward load. For example, one member with DownwardLoad 0 and UpwardLoad 250 gives false,
        /// and an empty list gives true.
        /// </summary>
        public Boolean GeometryOnly
        {
            get
            {
                foreach (SupportedMember member in this.SupportedMembers)
                {
                    // This compares exact float values, so even a tiny nonzero load counts as a
                    // load.
                    if (member.DownwardLoad != 0)
                    {
                        return false;
                    }
                    else if (member.UpwardLoad != 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string TraceFileName { get => _traceFileName; set => _traceFileName = value; }

        private ConnectorOption _connectorOption;
        private DesignMethodology _designMethodology;
        private Region _region;
        private Single _requiredSeatLength;
        private Single _requiredSeatLengthWithWebStiffeners;
        private SupportingMember _supportingMember;
        private ConnectorType _type;
        private bool _reportFailedSolutions;
        private IEnumerable<LormeNix.MaterialManagement.BusinessInterfaces.IMaterial> _materialList;
        private string _traceFileName;
        /// <summary>
        /// Starts as All, which is Even | Odd (0x03), until a caller sets another group.
        /// </summary>
        private ConnectorGroup _connectorGroup = ConnectorGroup.All;
        /// <summary>
        /// The list is created once and never replaced, because the interface offers no setter for
        /// it.
        /// </summary>
        private IList<ISupportedMember> _supportedMembers = new List<ISupportedMember>();
    }
}
