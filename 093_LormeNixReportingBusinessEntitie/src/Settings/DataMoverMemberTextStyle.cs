using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Data mover wrapper for a member text style, which the diagram styles depend on by its id.
    /// A member text style has no dependencies of its own.
    /// </summary>
    public class DataMoverMemberTextStyle : DataMoverFrameImageEntity
    {
        private readonly MemberTextStyleObject _memberTextStyle;

        public DataMoverMemberTextStyle(MemberTextStyleObject memberTextStyle, FrameImageSettingsContext context)
            : base(memberTextStyle, context)
        {
            _memberTextStyle = memberTextStyle;
        }

        public override string EntityDisplayName
        {
            get { return _memberTextStyle.Name; }
            set { _memberTextStyle.Name = value; }
        }

        public override Guid EntityId
        {
            get { return _memberTextStyle.Id; }
        }

        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = null;
            return false;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _memberTextStyle.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            return new DataMoverMemberTextStyle((MemberTextStyleObject)_memberTextStyle.Clone(), _context);
        }
    }
}
