using LormeNix.FramingModel.Interfaces;
using LormeNix.FramingModel.Interfaces.DesignProperty;
using LormeNix.Integration.Nimbus.PamirModels;

namespace LormeNix.Integration.Nimbus.Export.DesignProperty
{
    /// <summary>
    /// Used when we need to add the value of a design property to a total over 
    /// a collection of entities, e.g. sum the total weight of all IOpening 
    /// in a model.
    /// Use only when IModelDesignPropertyDescriptionForExport.ModelDesignPropertyDescription 
    /// is a ModelDesignPropertyDescriptionCalculated.
    /// 
    /// Call per entity with TrySum()
    /// </summary>
    interface IModelDesignPropertyCalculator<T>
    {
        /// <summary>
        /// Add the given design property value to the running sum
        /// </summary>
        void TrySum(T entity);

        /// <summary>
        /// Create a design property model for the total and add it to the
        /// adapaters ExportDesignPropertyCollection.
        /// </summary>
        void SetTotal(ModelDesignPropertyAdapter designPropertyAdapter);
    }
}
