using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Data mover wrapper for a named colour, which the colour schemes depend on by its name. A
    /// named colour has no dependencies of its own.
    /// </summary>
    public class DataMoverNamedColour : DataMoverFrameImageEntity
    {
        private readonly NamedColourObject _namedColour;

        public DataMoverNamedColour(NamedColourObject namedColour, FrameImageSettingsContext context)
            : base(namedColour, context)
        {
            _namedColour = namedColour;
        }

        public override string EntityDisplayName
        {
            get { return _namedColour.Name; }
            set { _namedColour.Name = value; }
        }

        /// <summary>A named colour is keyed by its name and has no id.</summary>
        public override Guid EntityId
        {
            get { return Guid.Empty; }
        }

        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = null;
            return false;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _namedColour.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            return new DataMoverNamedColour((NamedColourObject)_namedColour.Clone(), _context);
        }
    }
}
