using System.IO;
using System.Xml.Linq;
using Lormenix.Design;
using LormeNix.Foundation.Utilities.Xml;

namespace LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload
{
    /// <summary>
    /// A payload read back from the file the design trace wrote; the engine does not write such a
    /// payload out again. No part builds one yet.
    /// </summary>
    public class MemberPayload
    {
    }

    /// <summary>
    /// Writes a member's payload, under the design standard it was designed to, to an XML file of
    /// the design trace (its folder made where missing).
    /// </summary>
    public static class XmlPayloadSerializer
    {
        public static void Serialize(IMemberPayload payload, LormeNix.EngineeringInterfaces.DesignStandard designStandard, string fileName)
        {
            XElement element = new XmlRepresentationBuilder().CreateElement("Payload", payload);
            element.SetAttributeValue("DesignStandard", designStandard);
            string folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            element.Save(fileName);
        }
    }
}

namespace LormeNix.SingleMemberDesignEngine.NorthAmerica.Utilities
{
    /// <summary>
    /// The product properties (part 184) import this namespace and use none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.SingleMemberDesignEngine.NorthAmerica.Extensions
{
    /// <summary>
    /// The design engine (part 184) imports this namespace and uses none of its types. This holder
    /// only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.SingleMemberDesignEngine.Payload.NorthAmerica
{
    /// <summary>
    /// The support solutions (part 184) import this namespace and use none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}

namespace LormeNix.SingleMemberDesign.NorthAmerica.Properties
{
    /// <summary>
    /// The design engine (part 184) imports this namespace and uses none of its types. This holder
    /// only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
