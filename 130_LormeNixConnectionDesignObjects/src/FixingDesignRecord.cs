using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;
using LormeNix.Geometry;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Class containing a result of a fastener.
    /// </summary>
    /// <remarks>
    /// A fastener is the fundamental resulting entity in a design. It is the result of saving
    /// a fixing design (simple or engineered).
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("{FixingTitle}; PassedDesign: {PassedDesign}")]
    [XmlRepresentable]
    public class FixingDesignRecord : IFixingDesignRecord, ICloneable
    {
        public FixingDesignRecord()
        {
        }

        /// <summary>
        /// Builds a short label from ConnectorList, with one summary for connectors into the
        /// supporting member ("Girder") and one for all others ("Truss"). Each side starts from its
        /// first connector, e.g. "Girder: 4-X". A later connector whose description is already
        /// contained in the text rewrites it as "Girder: X", which drops the quantity. A connector
        /// with a different description clears that side, and the side then stays cleared for the
        /// rest of the loop.
        /// </summary>
        public string GetConnectionDescription()
        {
            string girderConnectorDescription = string.Empty;
            string trussConnectorDescription = string.Empty;
            bool moreThanOneTypeFastenerGirder = false;
            bool moreThanOneTypeFastenerTruss = false;
            foreach (ConnectorDesignRecord connector in ConnectorList)
            {
                // Once the girder side is flagged as mixed, supporting-member connectors fall
                // through to the else branch. From then on they are summarised as "Truss" entries.
                if (connector.IntoSupportingMember && !moreThanOneTypeFastenerGirder)
                {
                    if (girderConnectorDescription == string.Empty)
                    {
                        girderConnectorDescription = string.Format("{0}: {1}-{2}", "Girder", connector.QuantityRequired, connector.ConnectorDescription);
                    }
                    else
                    {
                        // This is a substring match on the text built so far, not an equality
                        // test. It also passes when one description is contained in a longer one,
                        // or in the "Girder" prefix.
                        if (girderConnectorDescription.Contains(connector.ConnectorDescription))
                        {
                            girderConnectorDescription = string.Format("{0}: {1}", "Girder", connector.ConnectorDescription);
                        }
                        else
                        {
                            moreThanOneTypeFastenerGirder = true;
                            girderConnectorDescription = string.Empty;
                        }
                    }
                }
                else
                {
                    if (!moreThanOneTypeFastenerTruss)
                    {
                        if (trussConnectorDescription == string.Empty)
                        {
                            trussConnectorDescription = string.Format("{0}: {1}-{2}", "Truss", connector.QuantityRequired, connector.ConnectorDescription);
                        }
                        else
                        {
                            if (trussConnectorDescription.Contains(connector.ConnectorDescription))
                            {
                                trussConnectorDescription = string.Format("{0}: {1}", "Truss", connector.ConnectorDescription);
                            }
                            else
                            {
                                moreThanOneTypeFastenerTruss = true;
                                trussConnectorDescription = string.Empty;
                            }
                        }
                    }
                }
            }

            string result = string.Empty;
            // The truss summary only appears next to a girder summary. A truss-only result, or a
            // result where both sides are mixed, falls back to FixingTitle.
            if (girderConnectorDescription != string.Empty && trussConnectorDescription != string.Empty)
            {
                result = string.Format("{0}, {1}", girderConnectorDescription, trussConnectorDescription);
            }
            else if (girderConnectorDescription != string.Empty)
            {
                result = girderConnectorDescription;
            }
            else
            {
                result = FixingTitle;
            }

            return result;
        }

        #region ICloneable implementation

        /// <summary>
        /// Makes a new record from this one. FailureLog, the capacities, the anti-split plate
        /// information and both construct fixing informations are cloned when they are not null.
        /// The lists and the map are new containers, but they hold the same items. HangerArea,
        /// TraceNotes and the other reference values are shared with the source.
        /// </summary>
        public object Clone()
        {
            var clone = new FixingDesignRecord();
            clone.FixingId = FixingId;
            clone.FixingTitle = FixingTitle;
            clone.FixingDescription = FixingDescription;
            clone.FixingIndex = FixingIndex;
            clone.BracketQuantity = BracketQuantity;
            clone.InstallationGap = InstallationGap;
            clone.PassedDesign = PassedDesign;
            clone.IsNail = IsNail;
            clone.Mount = Mount;
            clone.SolutionNotes = SolutionNotes;
            clone.CatalogNote = CatalogNote;
            clone.FailureLog = FailureLog != null ? (DesignFailureLog)this.FailureLog.Clone() : null;
            clone.HangerArea = HangerArea;
            clone.Capacities = Capacities != null ? (ICapacities)((ICloneable)this.Capacities).Clone() : null;
            clone.OverallCapacities = OverallCapacities != null ? (ICapacities)((ICloneable)this.OverallCapacities).Clone() : null;
            clone.IsBlockHeel = IsBlockHeel;
            clone.RequiredWebFillersAndStiffeners = this.RequiredWebFillersAndStiffeners;
            clone.AntiSplitPlateInformation = AntiSplitPlateInformation != null ? (IAntiSplitPlateInformation)((ICloneable)this.AntiSplitPlateInformation).Clone() : null;
            clone.IsAntiSplitPlateRequired = IsAntiSplitPlateRequired;
            clone.SupportMaterial = this.SupportMaterial;
            clone.LeftFlangeType = LeftFlangeType;
            clone.RightFlangeType = RightFlangeType;
            clone.PositionMode = this.PositionMode;
            clone.ConnectionDesignType = ConnectionDesignType;
            clone.SupportedMaterialTypes = SupportedMaterialTypes;
            clone.SupportingMaterialTypes = SupportingMaterialTypes;
            clone.FixingMessage = FixingMessage;
            clone.ProcessedCapacityCheckingMode = ProcessedCapacityCheckingMode;
            // Point2D items are added to the clone's own list, so later adds or removes on either
            // list do not affect the other.
            clone.SupportingCentreLocationPoints.AddRange(SupportingCentreLocationPoints);
            clone.SupportedCentreLocationPoints.AddRange(SupportedCentreLocationPoints);
            clone.GirderFixCondition = GirderFixCondition;
            clone.BoltedHanger = BoltedHanger;
            clone.AddPlyBolt = AddPlyBolt;
            clone.SupportedConstructFixingInformation = SupportedConstructFixingInformation != null ? (IConstructFixingInformation)((ICloneable)this.SupportedConstructFixingInformation).Clone() : null;
            clone.SupportingConstructFixingInformation = SupportingConstructFixingInformation != null ? (IConstructFixingInformation)((ICloneable)this.SupportingConstructFixingInformation).Clone() : null;

            foreach (string s in _trussFixConditions)
            {
                clone.TrussFixConditions.Add(s);
            }

            // ConnectorDesignRecord instances are shared, not cloned. Changing a connector through
            // the clone also changes it in the source.
            foreach (ConnectorDesignRecord r in this.ConnectorList)
            {
                clone.ConnectorList.Add(r);
            }

            foreach (Guid guid in this.RemovedFasteners)
            {
                clone.RemovedFasteners.Add(guid);
            }

            // The map gets new entries, but each entry holds the same key and the same List of
            // timber groups. Editing a group list through either record is seen by both.
            foreach (KeyValuePair<IEngineeredConstruct, List<ITimberGroupInfo>> entry in this.TimberGroupListMap)
            {
                clone.TimberGroupListMap.Add(entry.Key, entry.Value);
            }
            clone.HangerDialogDetailsNotePostFix = this.HangerDialogDetailsNotePostFix;

            return clone;
        }
        

        #endregion

        #region Copy value from another

        /// <summary>
        /// Copies value from another fix design record.
        /// </summary>
        /// <param name="from">
        /// The source record.
        /// </param>
        public void Copy(FixingDesignRecord from)
        {
            // A null source, or a copy onto itself, does nothing. Without the self check, the
            // Clear calls below would empty the lists before they were read back.
            if (from == null || this == from)
            {
                return;
            }

            this.FixingId = from.FixingId;
            this.FixingTitle = from.FixingTitle;
            this.FixingDescription = from.FixingDescription;
            this.FixingIndex = from.FixingIndex;
            this.BracketQuantity = from.BracketQuantity;
            this.InstallationGap = from.InstallationGap;
            this.PassedDesign = from.PassedDesign;
            this.IsNail = from.IsNail;
            this.Mount = from.Mount;
            this.SolutionNotes = from.SolutionNotes;
            this.CatalogNote = from.CatalogNote;
            this.FailureLog = from.FailureLog != null ? (DesignFailureLog)from.FailureLog.Clone() : null;
            this.HangerArea = from.HangerArea;
            this.Capacities = from.Capacities != null ? (ICapacities)((ICloneable)from.Capacities).Clone() : null;
            this.OverallCapacities = from.OverallCapacities != null ? (ICapacities)((ICloneable)from.OverallCapacities).Clone() : null;
            this.IsBlockHeel = from.IsBlockHeel;
            this.RequiredWebFillersAndStiffeners = from.RequiredWebFillersAndStiffeners;
            this.AntiSplitPlateInformation = from.AntiSplitPlateInformation != null ? (IAntiSplitPlateInformation)((ICloneable)from.AntiSplitPlateInformation).Clone() : null;
            this.IsAntiSplitPlateRequired = from.IsAntiSplitPlateRequired;
            this.SupportMaterial = from.SupportMaterial;
            this.LeftFlangeType = from.LeftFlangeType;
            this.RightFlangeType = from.RightFlangeType;
            this.PositionMode = from.PositionMode;
            this.ConnectionDesignType = from.ConnectionDesignType;
            this.SupportedMaterialTypes = from.SupportedMaterialTypes;
            this.SupportingMaterialTypes = from.SupportingMaterialTypes;
            this.FixingMessage = from.FixingMessage;
            this.ProcessedCapacityCheckingMode = from.ProcessedCapacityCheckingMode;
            this.SupportingCentreLocationPoints.Clear();
            this.SupportingCentreLocationPoints.AddRange(from.SupportingCentreLocationPoints);
            this.SupportedCentreLocationPoints.Clear();
            this.SupportedCentreLocationPoints.AddRange(from.SupportedCentreLocationPoints);
            this.GirderFixCondition = from.GirderFixCondition;
            this.TrussFixConditions.Clear(); 
            this.TrussFixConditions.AddRange(from.TrussFixConditions);
            // This delegates to ConnectorRecordCollection.Copy. Clone, by contrast, adds the same
            // connector references.
            this.ConnectorList.Copy(from.ConnectorList);
            this.RemovedFasteners.Clear();
            foreach (Guid guid in from.RemovedFasteners)
            {
                this.RemovedFasteners.Add(guid);
            }
            this.TimberGroupListMap.Clear();
            foreach (KeyValuePair<IEngineeredConstruct, List<ITimberGroupInfo>> entry in from.TimberGroupListMap)
            {
                // As in Clone, the timber group lists are shared between the two records, not
                // duplicated.
                this.TimberGroupListMap.Add(entry.Key, entry.Value);
            }
            this.HangerDialogDetailsNotePostFix = from.HangerDialogDetailsNotePostFix;
            this.BoltedHanger = from.BoltedHanger;
            this.AddPlyBolt = from.AddPlyBolt;
            // The construct fixing informations are rebuilt through
            // ConstructFixingInformation.Copy, not Clone. A null source gives null here.
            SupportedConstructFixingInformation = CopyFrom(from.SupportedConstructFixingInformation);
            SupportingConstructFixingInformation = CopyFrom(from.SupportingConstructFixingInformation);
        }

        /// <summary>
        /// Returns a new ConstructFixingInformation filled from the given one, or null when the
        /// given one is null.
        /// </summary>
        private IConstructFixingInformation CopyFrom(IConstructFixingInformation fromConstructFixingInformation)
        {
            IConstructFixingInformation toConstructFixingInformation= null;
            if (fromConstructFixingInformation != null)
            {
                toConstructFixingInformation = new ConstructFixingInformation();
                toConstructFixingInformation.Copy(fromConstructFixingInformation);
            }

            return toConstructFixingInformation;
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Converts this output record into its string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the fixing description.
        /// </returns>
        public override string ToString()
        {
            // Returns the description, not the title, so an empty description shows as an empty
            // string.
            return _fixingDescription;
        }

        #endregion

        #region Implementation of IFixingDesignRecord

        /// <summary>
        /// Fixing ID.
        /// </summary>
        [XmlElement]
        public Guid FixingId
        {
            get
            {
                return _fixingId;
            }
            set
            {
                _fixingId = value;
            }
        }

        /// <summary>
        /// Fixing title.
        /// </summary>
        [XmlElement]
        public string FixingTitle
        {
            get
            {
                return _fixingTitle;
            }
            set
            {
                _fixingTitle = value;
            }
        }

        /// <summary>
        /// Description of the fixing.
        /// </summary>
        [XmlElement]
        public string FixingDescription
        {
            get
            {
                return _fixingDescription;
            }
            set
            {
                _fixingDescription = value;
            }
        }

        /// <summary>
        /// Sort-able index of resulting fixing.
        /// </summary>
        [XmlElement]
        public int FixingIndex
        {
            get
            {
                return _fixingIndex;
            }
            set
            {
                _fixingIndex = value;
            }
        }

        /// <summary>
        /// Quantity of brackets needed at given angles.
        /// </summary>
        [XmlElement]
        public int BracketQuantity
        {
            get
            {
                return _bracketQuantity;
            }
            set
            {
                _bracketQuantity = value;
            }
        }

        /// <summary>
        /// Length of the installation gap.
        /// </summary>
        [XmlElement]
        public float InstallationGap
        {
            get
            {
                return _installationGap;
            }
            set
            {
                _installationGap = value;
            }
        }

        /// <summary>
        /// Indicates whether the set of fasteners is a passed fixing based on structural configuration and loading.
        /// </summary>
        [XmlElement]
        public bool PassedDesign
        {
            get
            {
                return _passedDesign;
            }
            set
            {
                _passedDesign = value;
            }
        }

        /// <summary>
        /// Failure log for this fixing.
        /// </summary>
        [XmlElement]
        public DesignFailureLog FailureLog
        {
            get
            {
                return _failureLog;
            }
            set
            {
                _failureLog = value;
            }
        }

        /// <summary>
        /// Explicit interface view. The interface only reads the log; callers set it through the
        /// class property.
        /// </summary>
        IDesignFailureLog IFixingDesignRecord.FailureLog
        {
            get
            {
                return FailureLog;
            }
        }

        /// <summary>
        /// List of all fastener choices in this fixing.
        /// </summary>
        [XmlEnumerableElement]
        public ConnectorRecordCollection ConnectorList
        {
            get
            {
                return _connectorList;
            }
            set
            {
                _connectorList = value;
            }
        }

        /// <summary>
        /// Explicit interface view of the same collection, exposed read-only through the interface.
        /// </summary>
        IConnectorRecordCollection IFixingDesignRecord.ConnectorList
        {
            get
            {
                return ConnectorList;
            }
        }

        /// <summary>
        /// Indicates if this fixing uses nails.
        /// </summary>
        [XmlElement]
        public bool IsNail
        {
            get
            {
                return _isNail;
            }

            set
            {
                _isNail = value;
            }
        }

        /// <summary>
        /// Hanger mounting.
        /// </summary>
        public Mount Mount
        {
            get
            {
                return _mount;
            }

            set
            {
                _mount = value;
            }
        }
        /// <summary>
        /// Capacities produced by the result.
        /// </summary>
        [XmlEnumerableElement]
        public ICapacities Capacities
        {
            get
            {
                return _capacities;
            }

            set
            {
                _capacities = value;
            }
        }


        /// <summary>
        /// The overall capacities produced by the result.
        /// </summary>
        [XmlEnumerableElement]
        public ICapacities OverallCapacities
        {
            get
            {
                return _overallCapacities;
            }

            set
            {
                _overallCapacities = value;
            }
        }

        /// <summary>
        /// Area of the hanger under the support after installation.
        /// </summary>
        public List<PointF> HangerArea
        {
            get
            {
                return _hangerArea;
            }

            set
            {
                _hangerArea = value;
            }
        }

        /// <summary>
        /// Non standard solution notes generated by the design as required.
        /// </summary>
        [XmlElement]
        public string SolutionNotes
        {
            get
            {
                return _solutionNotes;
            }

            set
            {
                _solutionNotes = value;
            }
        }

        public string CatalogNote
        {
            get
            {
                return _catalogNote;
            }

            set
            {
                _catalogNote = value;
            }
        }

        /// <summary>
        /// List of GUIDs to removed fasteners.
        /// </summary>
        [XmlEnumerableElement]
        public List<Guid> RemovedFasteners
        {
            get
            {
                return _removedFasteners;
            }

            set
            {
                _removedFasteners = value;
            }
        }

        /// <summary>
        /// Indicates if this fixing is secured by a block heel.
        /// </summary>
        [XmlElement]
        public bool IsBlockHeel
        {
            get
            {
                return _isBlockHeel;
            }

            set
            {
                _isBlockHeel = value;
            }
        }

        /// <summary>
        /// Required web fillers and stiffeners.
        /// </summary>
        [XmlElement]
        public WebFillerStiffener RequiredWebFillersAndStiffeners
        {
            get { return _requiredWebFillersAndStiffeners; }
            set { _requiredWebFillersAndStiffeners = value; }
        }

        /// <summary>
        /// Anti Split Plate information.
        /// </summary>
        public IAntiSplitPlateInformation AntiSplitPlateInformation
        {
            get { return _antiSplitPlateInformation; }
            set { _antiSplitPlateInformation = value; }
        }

        /// <summary>
        /// Indicates whether an anti split plate is required.
        /// </summary>
        [XmlElement]
        public bool IsAntiSplitPlateRequired
        {
            get
            {
                return _isAntiSplitPlateRequired;
            }

            set
            {
                _isAntiSplitPlateRequired = value;
            }
        }

        /// <summary>
        /// How support is made.
        /// </summary>
        [XmlElement]
        public SupportMaterial SupportMaterial
        {
            get { return _supportMaterial; }
            set { _supportMaterial = value; }
        }

        /// <summary>
        /// Supported material types.
        /// </summary>
        [XmlElement]
        public DataMaterialType SupportedMaterialTypes
        {
            get
            {
                return _supportedMaterialTypes;
            }
            set
            {
                _supportedMaterialTypes = value;
            }
        }
        /// <summary>
        /// Supporting material types.
        /// </summary>
        [XmlElement]
        public DataMaterialType SupportingMaterialTypes
        {
            get
            {
                return _supportingMaterialTypes;
            }
            set
            {
                _supportingMaterialTypes = value;
            }
        }

        /// <summary>
        /// Left flange type if the truss is double flanged, else it is left flange for single flanged.
        /// </summary>
        [XmlElement]
        public FlangeType LeftFlangeType
        {
            get
            {
                return _leftFlangeType;
            }
            set
            {
                _leftFlangeType = value;
            }
        }

        /// <summary>
        /// Right flange type if the truss is double flanged, else it is left flange for single flanged.
        /// </summary>
        [XmlElement]
        public FlangeType RightFlangeType
        {
            get
            {
                return _rightFlangeType;
            }
            set
            {
                _rightFlangeType = value;
            }
        }

        /// <summary>
        /// Position mode.
        /// </summary>
        [XmlElement]
        public PositionMode PositionMode
        {
            get
            {
                return _positionMode;
            }
            set
            {
                _positionMode = value;
            }
        }

        /// <summary>
        /// The type of fixing.
        /// </summary>
        [XmlElement]
        public ConnectionDesignType ConnectionDesignType
        {
            get
            {
                return _connectionDesignType;
            }

            set
            {
                _connectionDesignType = value;
            }
        }

        /// <summary>
        /// Notes to the designer.
        /// </summary>
        [XmlElement]
        public string FixingMessage
        {
            get
            {
                return _fixingMessage;
            }
            set
            {
                _fixingMessage = value;
            }
        }

        /// <summary>
        /// Processed capacity checking mode.
        /// </summary>
        [XmlElement]
        public CapacityCheckingMode ProcessedCapacityCheckingMode
        {
            get { return _processedCapacityCheckingMode; }
            set { _processedCapacityCheckingMode = value; }
        }

        /// <summary>
        /// List of supporting centroids.
        /// </summary>
        [XmlEnumerableElement]
        public List<Point2D> SupportingCentreLocationPoints
        {
            get { return _supportingCentreLocationPoints; }
            set { _supportingCentreLocationPoints = value; }
        }

        /// <summary>
        /// List of supported centroids.
        /// </summary>
        [XmlEnumerableElement]
        public List<Point2D> SupportedCentreLocationPoints
        {
            get { return _supportedCentreLocationPoints; }
            set { _supportedCentreLocationPoints = value; }
        }

        /// <summary>
        /// Builds a new dictionary on every read, so adding to the result does not change this
        /// record. It holds at most one entry: the first timber group of the first map entry. Both
        /// loop paths break after one pass. If that first list is empty, the result is empty even
        /// when later entries have groups.
        /// </summary>
        public Dictionary<IEngineeredConstruct, ITimberGroupInfo> TimberGroups
        {
            get
            {
                Dictionary<IEngineeredConstruct, ITimberGroupInfo> result = new Dictionary<IEngineeredConstruct, ITimberGroupInfo>();
                if (_timberGroupListMap != null && _timberGroupListMap.Count > 0)
                {
                    foreach (KeyValuePair<IEngineeredConstruct, List<ITimberGroupInfo>> entry in _timberGroupListMap)
                    {
                        if (entry.Value.Count <= 0)
                        {
                            break;
                        }

                        result.Add(entry.Key, entry.Value[0]);
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// There is no setter, so Copy and Clone fill this map in place. Callers can still change
        /// the returned dictionary directly.
        /// </summary>
        public Dictionary<IEngineeredConstruct, List<ITimberGroupInfo>> TimberGroupListMap
        {
            get
            {
                return this._timberGroupListMap;
            }
        }

        public string GirderFixCondition
        {
            get
            {
                return _girderFixCondition;
            }

            set
            {
                _girderFixCondition = value;
            }
        }

        public List<string> TrussFixConditions
        {
            get
            {
                return _trussFixConditions;
            }

            set
            {
                _trussFixConditions = value;
            }
        }

        /// <summary>
        /// Indicates whether Hanger is bolt type or nail type
        /// </summary>
        [XmlElement]
        public bool BoltedHanger
        {
            get
            {
                return _boltedHanger;
            }
            set
            {
                _boltedHanger = value;
            }
        }

        /// <summary>
        /// Indicates whether Hanger is with/without plybolt
        /// </summary>

        [XmlElement]
        public bool AddPlyBolt
        {
            get 
            {
                return _addPlyBolt;
            }
            set
            {
                _addPlyBolt = value;
            }
        }

        /// <summary>
        /// Supported Construct's IConstructFixingInformation.
        /// </summary>
        [XmlElement]
        public IConstructFixingInformation SupportedConstructFixingInformation
        {
            get 
            {
                return _supportedConstructFixingInformation;
            }
            set
            {
                _supportedConstructFixingInformation = value;
            }
        }

        /// <summary>
        /// Supporting Construct's IConstructFixingInformation.
        /// </summary>
        [XmlElement]      
        public IConstructFixingInformation SupportingConstructFixingInformation
        {
            get
            {
                return _supportingConstructFixingInformation;
            }
            set
            {
                _supportingConstructFixingInformation = value;
            }
        }

        /// <summary>
        /// Trace notes received during calculations.
        /// </summary>
        [XmlEnumerableElement]
        public List<string> TraceNotes
        {
            get
            {
                return this._traceNotes;
            }
            set
            {
                this._traceNotes = value;
            }
        }

        /// <summary>
        /// Internal only, so this is carried across by Clone and Copy but is not part of
        /// IFixingDesignRecord.
        /// </summary>
        internal string HangerDialogDetailsNotePostFix
        {
            get { return _hangerDialogDetailsNotePostFix; }
            set { _hangerDialogDetailsNotePostFix = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// GUID of this fixing.
        /// </summary>
        private Guid _fixingId = Guid.Empty;

        /// <summary>
        /// Short description for description.
        /// </summary>
        private string _fixingTitle = string.Empty;

        /// <summary>
        /// Details of this fixing.
        /// </summary>
        private string _fixingDescription = string.Empty;

        /// <summary>
        /// Sort-able index of resulting fixing.
        /// </summary>
        private int _fixingIndex = 0;

        /// <summary>
        /// Quantity of brackets needed at given angles.
        /// </summary>
        private int _bracketQuantity = 0;

        /// <summary>
        /// Installation gap.
        /// </summary>
        private float _installationGap = 0.0f;

        /// <summary>
        /// Indicates whether the set of fasteners is a passed fixing based on structural configuration and loading.
        /// </summary>
        private bool _passedDesign = false;

        /// <summary>
        /// Indicates if nails are used.
        /// </summary>
        private bool _isNail = false;

        /// <summary>
        /// Failure log.
        /// </summary>
        private DesignFailureLog _failureLog = new DesignFailureLog();

        /// <summary>
        /// List of connector choices and options in this fixing.
        /// </summary>
        private ConnectorRecordCollection _connectorList = new ConnectorRecordCollection();

        /// <summary>
        /// Mounting.
        /// </summary>
        private Mount _mount;

        /// <summary>
        /// Capacities.
        /// </summary>
        private ICapacities _capacities;

        /// <summary>
        /// Area of the hanger under the support after installation.
        /// </summary>
        private List<PointF> _hangerArea;

        /// <summary>
        /// Calculation Notes.
        /// </summary>
        private string _solutionNotes = string.Empty;

        /// <summary>
        /// Notes necessary to obtain in-situ data.
        /// </summary>
        private string _catalogNote = string.Empty;

        /// <summary>
        /// List of GUIDs to be removed fasteners.
        /// </summary>
        private List<Guid> _removedFasteners = new List<Guid>();

        /// <summary>
        /// Indicates whether cut maybe needed to fit the hanger under the block heel.
        /// </summary>
        private bool _isBlockHeel = false;

        /// <summary>
        /// Required web filler and stiffeners 
        /// </summary>
        private WebFillerStiffener _requiredWebFillersAndStiffeners;

        /// <summary>
        /// Anti-Split Plate information.
        /// </summary>
        private IAntiSplitPlateInformation _antiSplitPlateInformation;

        /// <summary>
        /// Indicates whether anti split plate maybe needed to be used.
        /// </summary>
        private bool _isAntiSplitPlateRequired = false;

        /// <summary>
        /// There is no initializer, so this holds the enum's default value until it is set.
        /// </summary>
        private SupportMaterial _supportMaterial;

        /// <summary>
        /// Supported material types.
        /// </summary>
        private DataMaterialType _supportedMaterialTypes;

        /// <summary>
        /// Supporting material types.
        /// </summary>
        private DataMaterialType _supportingMaterialTypes;

        /// <summary>
        /// Left flange type if the truss is double flanged, else it is left flange for single flanged.
        /// </summary>
        private FlangeType _leftFlangeType;

        /// <summary>
        /// Right flange type if the truss is double flanged, else it is left flange for single flanged.
        /// </summary>
        private FlangeType _rightFlangeType;

        /// <summary>
        /// Position mode.
        /// </summary>
        private PositionMode _positionMode;

        /// <summary>
        /// Type of fixing.
        /// </summary>
        private ConnectionDesignType _connectionDesignType = ConnectionDesignType.Standard;

        /// <summary>
        /// Notes to the designer in the case when fixing is not valid.
        /// </summary>
        private string _fixingMessage = string.Empty;

        /// <summary>
        /// Processed capacity checking mode.
        /// </summary>
        CapacityCheckingMode _processedCapacityCheckingMode;

        /// <summary>
        /// List of supporting centroids.
        /// </summary>
        private List<Point2D> _supportingCentreLocationPoints = new List<Point2D>();
        
        /// <summary>
        /// List of supported centroids.
        /// </summary>
        private List<Point2D> _supportedCentreLocationPoints = new List<Point2D>();
        
        /// <summary>
        /// Mapping from Engineered Construct to list of timber groups used by a particular fixing
        /// </summary>
        private Dictionary<IEngineeredConstruct, List<ITimberGroupInfo>> _timberGroupListMap = new Dictionary<IEngineeredConstruct, List<ITimberGroupInfo>>();

        /// <summary>
        /// The 'Fix Condition' for the Girder
        /// </summary>
        private string _girderFixCondition = string.Empty;

        /// <summary>
        /// The 'fix Condition' of all the Trusses
        /// </summary>
        private List<string> _trussFixConditions = new List<string>();

        /// <summary>
        /// The Trace Notes
        /// </summary>
        private List<string> _traceNotes;

        /// <summary>
        /// Indicates whether Hanger bolted or using nails
        /// </summary>
        private bool _boltedHanger;

        /// <summary>
        /// Overall capacities
        /// </summary>
        private ICapacities _overallCapacities;

        /// <summary>
        /// Indicates whether Hanger with/withoutplybolt
        /// </summary>
        private bool _addPlyBolt;

        /// <summary>
        /// Supported Construct's IConstructFixingInformation.
        /// </summary>
        private IConstructFixingInformation _supportedConstructFixingInformation;

        /// <summary>
        /// Supporting Construct's IConstructFixingInformation.
        /// </summary>
        private IConstructFixingInformation _supportingConstructFixingInformation;

        /// <summary>
        /// The post fix to be appended to details notes.
        /// </summary>
        private string _hangerDialogDetailsNotePostFix = string.Empty;

        #endregion
    }
}
