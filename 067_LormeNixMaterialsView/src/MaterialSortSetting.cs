/*
 * Loads and saves each organization's MaterialSortLookup through the organization settings
 * manager, keeping the serialized XML in one string field. A static map caches one lookup per
 * organization ID. LoadMaterialSortSetting has to run before SaveMaterialSortSetting, because
 * saving writes only a lookup that is already cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Materials.View
{
    [Serializable]
    public class MaterialSortSetting
    {
        [NonSerialized]
        public static readonly Guid ID = new Guid("3CFD493E-E3EB-483D-B60E-942B7AED4529");

        private const string ElementTag = "MaterialSort";
        private const string VersionTag = "Version";
        private static readonly Version _currentVersion = new Version(1, 0, 0, 0);

        /// <summary>
        /// Shared by all callers; an organization's entry is never replaced once added, so later
        /// loads return the same object that SaveToSetting updates in place.
        /// </summary>
        private static Dictionary<Guid, MaterialSortLookup> _criteria = new Dictionary<Guid, MaterialSortLookup>();

        public string Xml { get { return _xml; } }
        private string _xml;

        static internal MaterialSortLookup LoadMaterialSortSetting(IOrganization org)
        {
            MaterialSortLookup rvlu;
            if (_criteria.TryGetValue(org.Id, out rvlu))
            {
                return rvlu;
            }

            rvlu = null;
            var ms = OrgSettingsManagerBC.Get<MaterialSortSetting>(ID, org);
            if (ms != null && !string.IsNullOrEmpty(ms._xml))
            {
                try
                {
                    var xe = XElement.Parse(ms._xml);
                    var ver = new Version(xe.Attribute(VersionTag).Value);
                    if (ver == _currentVersion)
                    {
                        rvlu = MaterialSortLookup.FromXmlParent(xe).FirstOrDefault(c => c.OrganizationID == org.Id);
                    }
                }
                catch (Exception) { }
            }
            if (rvlu == null)
            {
                rvlu = new MaterialSortLookup(org.Id);
            }
            // The empty fallback lookup is cached too, so stored settings are not read again for
            // this organization.
            _criteria.Add(org.Id, rvlu);
            return rvlu;
        }

        static internal void SaveMaterialSortSetting(IOrganization org)
        {
            if(org == null) return;

            MaterialSortLookup v;
            if(!_criteria.TryGetValue(org.Id, out v))
            {
                return;
            }

            // Writes a MaterialSort element carrying the current version and this organization's
            // single Organization element, the shape the loader reads back.
            var xe = new XElement(
                ElementTag,
                new XAttribute(VersionTag, _currentVersion.ToString()),
                v.ToXml()
            );
            var ms = new MaterialSortSetting(xe.ToString());
            OrgSettingsManagerBC.Update<MaterialSortSetting>(ID, org, ms);
        }

        public MaterialSortSetting()
        {
            _xml = string.Empty;
        }

        public MaterialSortSetting(string xml)
        {
            _xml = xml;
        }
    }
}
