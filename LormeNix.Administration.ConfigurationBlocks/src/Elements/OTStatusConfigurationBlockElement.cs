using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of order transaction statuses. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class OTStatusConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("28AB3776-8D25-4E1E-B7CE-CD6F33CABC03");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
