/*
 * Wraps a colour scheme object for the data mover, passing its name and id through to that object
 * and writing it to XML through the shared frame image settings context. Dependencies come from
 * scanning every colour definition held in that context, so the context must already be filled
 * before they are asked for.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    public class DataMoverColourScheme : DataMoverFrameImageEntity
    {
        private readonly ColourSchemeObject _colourScheme;

        public DataMoverColourScheme(ColourSchemeObject colourScheme, FrameImageSettingsContext context)
            : base(colourScheme, context)
        {
            _colourScheme = colourScheme;
        }

        public override string EntityDisplayName
        {
            get { return _colourScheme.Name; }
            set { _colourScheme.Name = value; }
        }

        public override Guid EntityId
        {
            get { return _colourScheme.Id; }
        }

        /// <summary>
        /// Keys are the definition strings, not GUIDs, and each maps to the named colour wrapper
        /// type. Definitions of other schemes are skipped, and a definition used several times in
        /// this scheme is added once. Returns true only when at least one key was found.
        /// </summary>
        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = new Dictionary<object, Type>();

            IList<XmlEntity> colourDefinitions = _context.GetByType(typeof(ColourDefinitionObject));
            if (colourDefinitions != null)
            {
                foreach (XmlEntity entity in colourDefinitions)
                {
                    ColourDefinitionObject colourDefinition = entity as ColourDefinitionObject;
                    if (colourDefinition != null)
                    {
                        if (colourDefinition.ColourSchemeId != _colourScheme.Id)
                        {
                            continue;
                        }

                        // Empty definitions and those starting with '#' are not taken as
                        // references, so '#FF0000' is skipped while a value such as 'Brand' is
                        // kept as a named colour dependency.
                        if (string.IsNullOrEmpty(colourDefinition.Definition) || colourDefinition.Definition.StartsWith("#"))
                        {
                            continue;
                        }

                        if (!dependencyIds.ContainsKey(colourDefinition.Definition))
                        {
                            dependencyIds.Add(colourDefinition.Definition, typeof(DataMoverNamedColour));
                        }
                    }
                }
            }

            return dependencyIds.Count > 0;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _colourScheme.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            // Only the scheme object is cloned; the copy shares the same context.
            return new DataMoverColourScheme((ColourSchemeObject)_colourScheme.Clone(), _context);
        }

        public static DataMoverFrameImageEntity CreateColourSchemeWrapper(XmlEntity frameImageEntity, FrameImageSettingsContext context)
        {
            // The cast throws InvalidCastException when the entity is not a colour scheme object.
            return new DataMoverColourScheme(((ColourSchemeObject)frameImageEntity), context);
        }
    }
}
