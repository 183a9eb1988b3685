/*
 * Adapts a member diagram style object to the data mover integration interface without deriving
 * from the frame image base, and uses a member image settings context when writing XML. Name, id
 * and the user-defined flag go straight to the wrapped style. Timestamps, relations and XML
 * loading are stubbed out as in the frame image wrappers, and no dependency lookup is offered.
 */
namespace LormeNix.Reporting.BusinessEntities.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlTypes;
    using LormeNix.Reporting.RawDataAccess.MemberImage;
    using LormeNix.Reporting.RawDataAccess.Objects;

    /// <summary>
    /// DataMover wrapper for a member diagram style.
    /// </summary>
    public class DataMoverMemberDiagramStyle : IDataMoverIntegration, ICloneable
    {
        /// <summary>
        /// The <see cref="MemberDiagramStyleObject"/>
        /// </summary>
        private readonly MemberDiagramStyleObject _diagramStyle;

        /// <summary>
        /// The <see cref="MemberImageSettingsContext"/> to save/load data.
        /// </summary>
        private readonly MemberImageSettingsContext _context;

        /// <summary>
        /// Creates a new style object for the id with a null context, so SaveToXml on such an
        /// instance passes null to WriteXml.
        /// </summary>
        public DataMoverMemberDiagramStyle(Guid id)
            : this(new MemberDiagramStyleObject(id), null)
        {
        }

        public DataMoverMemberDiagramStyle(MemberDiagramStyleObject diagramStyle, MemberImageSettingsContext context)
        {
            _diagramStyle = diagramStyle;
            _context = context;
        }

        public MemberDiagramStyleObject XmlEntity
        {
            get { return _diagramStyle; }
        }

        public MemberImageSettingsContext Context
        {
            get { return _context; }
        }

        public string EntityDisplayName
        {
            get { return _diagramStyle.Name; }
            set { _diagramStyle.Name = value; }
        }

        public Guid EntityId
        {
            get { return _diagramStyle.Id; }
        }

        /// <summary>
        /// Always reports null and ignores assignment.
        /// </summary>
        public SqlBinary EntityTimeStamp
        {
            get { return null; }
            set { }
        }

        public bool IsUserDefined
        {
            get { return _diagramStyle.IsUserDefined; }
            set { _diagramStyle.IsUserDefined = value; }
        }

        public void SaveToXml(System.Xml.XmlWriter writer)
        {
            _diagramStyle.WriteXml(writer, _context);
        }

        /// <summary>
        /// Always throws; instances are built from existing style objects instead.
        /// </summary>
        public bool LoadXml(System.Xml.XmlNode node)
        {
            throw new NotSupportedException();
        }

        public IList<Guid> GetSortedRelationIds()
        {
            return null;
        }

        public void LoadRelations(IList<IDataMoverIntegration> relations)
        {
        }

        public object Clone()
        {
            // Clones the style object and shares the same context.
            return new DataMoverMemberDiagramStyle((MemberDiagramStyleObject)_diagramStyle.Clone(), _context);
        }
    }
}
