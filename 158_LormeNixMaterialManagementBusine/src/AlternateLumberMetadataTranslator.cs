using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Translator to translate metadata into an <see cref="AlternateLumberMetadata"/> instance: the
    /// member lumber ids, one attribute each (memberLumberId1, memberLumberId2, ...).
    /// </summary>
    internal class AlternateLumberMetadataTranslator : MaterialMetadataTranslator
    {
        private const string _memberLumberIdAttrib = "memberLumberId";

        public AlternateLumberMetadataTranslator()
            : base(MaterialClassType.AlternateLumber)
        {
        }

        public override string GetMetadata(IMaterial material)
        {
            return GetMetadata(((AlternateLumber)material).HybridMembers.Select(lumber => lumber.Id));
        }

        public override string GetReplicaMetadata(object material)
        {
            return GetMetadata(((AlternateLumberItem)material).MemberLumberIDCollection);
        }

        public override IMaterialMetadata ParseMetadata(string metadata)
        {
            using (var sr = new StringReader(metadata))
            using (var reader = XmlReader.Create(sr))
            {
                reader.ReadToFollowing(propElementName);
                var result = new AlternateLumberMetadata();
                string id;
                for (int i = 1; (id = reader[_memberLumberIdAttrib + i]) != null; i++)
                {
                    result.MemberLumberIds.Add(new Guid(id));
                }
                return result;
            }
        }

        private string GetMetadata(IEnumerable<Guid> memberLumberIds)
        {
            var dictionary = new Dictionary<string, object>();
            int i = 1;
            foreach (var id in memberLumberIds)
            {
                dictionary.Add(_memberLumberIdAttrib + i++, id);
            }
            return CreatePropertiesXml(dictionary);
        }
    }
}
