/*
 * A tie plate entity that is also a material entity, dependent on others, an entity container and
 * a model data provider. It holds a settable member, connection objects and a 3D reference
 * segment, and offers Fabricate, a bool-returning Delete and a plate markup detail query.
 */
using Daldaren.Material;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.DataAccess;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SearchAndView;

//file:ITiePlates.cs


namespace Daldaren.Entity
{
    /// <summary>
    /// An interface to be implemented by all tie plate item.
    /// </summary>
    /// 

    public interface ITiePlates : IEntity, IMaterialEntity, IDependOnOthers, IEntityContainer, IModelDataProvider
    {
        IMember Member { get; set; }
        ConnectionObjectList ConnectionObjects { get; set; }
        LineSeg3D RefSegment { get; set; }
        void Fabricate();
        bool Delete();
        IPlateMarkupDetail GetPlateMarkupDetails();
    }

}
