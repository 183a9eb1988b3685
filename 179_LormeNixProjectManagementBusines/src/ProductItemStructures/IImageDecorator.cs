using System;
using LormeNix.Foundation.Utilities;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Required in Single Ply Item which have members with the Tenoned Skin type obtained from Component data.
    ///
    public interface IImageDecorator
    {
        /// <summary>
        /// Supplies member polygons used to draw the item.
        /// </summary>
        IEnumerable<IPolygonMember> GetPolygonMembers();
        Guid Id { get; } //Gets a Universally unique identifier.
        bool IsColorInFieldFramedItem { get; }
    }
}
