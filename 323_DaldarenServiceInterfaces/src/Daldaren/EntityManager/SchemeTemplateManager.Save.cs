using System;
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.EntityManager
{
    public static partial class SchemeTemplateManager
    {
        /// <summary>
        /// Saves the display settings' properties as a scheme of their settings type for the
        /// facility, under the name (part 020 saves a job's truss library choice so). A scheme of
        /// the same name is replaced when overwrite is set; otherwise it is kept and false is
        /// returned. False too for no properties, no name or no facility.
        /// </summary>
        public static bool SavePropertiesAsScheme(DisplayPropertiesBase displayProperties, string schemeName, bool overwrite, IFacilityAccessor facility)
        {
            if (displayProperties == null || string.IsNullOrWhiteSpace(schemeName) || facility == null)
            {
                return false;
            }

            PropertiesBase properties = displayProperties.GetBaseProperties();
            Scheme scheme = new Scheme(schemeName, properties == null ? null : (PropertiesBase)properties.Clone())
            {
                SchemeType = displayProperties.GetType(),
            };
            Tuple<string, Guid> key = Tuple.Create(displayProperties.GetType().ToString(), facility.FacilityID);
            lock (schemes)
            {
                List<Scheme> saved;
                if (!schemes.TryGetValue(key, out saved))
                {
                    saved = new List<Scheme>();
                    schemes.Add(key, saved);
                }

                int index = saved.FindIndex(existing => string.Equals(existing.Name, schemeName, StringComparison.CurrentCultureIgnoreCase));
                if (index >= 0)
                {
                    if (!overwrite)
                    {
                        return false;
                    }

                    saved[index] = scheme;
                }
                else
                {
                    saved.Add(scheme);
                }
            }

            return true;
        }
    }
}
