using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;

namespace LormeNix.Reporting.BusinessEntities
{
    /// <summary>
    /// Entity that can be exported to XML and loaded back, together with the relations it depends
    /// on.
    /// </summary>
    public interface IDataMoverIntegration : ICloneable
    {
        /// <summary>
        /// Gets or sets the name of the entity.
        /// </summary>
        /// <value>The name of the entity.</value>
        string EntityDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the id of the entity.
        /// </summary>
        /// <value>The id of the entity.</value>
        Guid EntityId { get; }

        /// <summary>
        /// Gets the entity time stamp.
        /// </summary>
        /// <value>The entity time stamp.</value>
        SqlBinary EntityTimeStamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the entity is user or system defined.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is user defined; otherwise, <c>false</c>.
        /// </value>
        bool IsUserDefined { get; set; }

        /// <summary>
        /// Saves the Entity to an external Xml document via the XmlWriter provided.
        /// </summary>
        void SaveToXml(XmlWriter writer);

        /// <summary>
        /// Loads the Entity from the provided XmlNode.
        /// </summary>
        /// <returns></returns>
        bool LoadXml(XmlNode node);

        /// <summary>
        /// Gets a sorted list of relation Ids that represent the relations in the input relation collections.
        /// </summary>
        /// <returns>A Sorted list of Guids.</returns>
        IList<Guid> GetSortedRelationIds();

        /// <summary>
        /// Load relationship objects in the given order, this method will ensure that the relations are loaded in the
        /// same order as their ID's are listed by the GetSortedRelationIds method. This method may not complete all 
        /// relationships upon instantiation and may need to wait for some final load steps prior to completion. 
        /// </summary>
        /// <param name="relations">A Sorted list of entity relations.</param>
        void LoadRelations(IList<IDataMoverIntegration> relations);
    }
}
