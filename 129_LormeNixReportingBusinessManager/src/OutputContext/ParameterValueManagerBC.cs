using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessLogic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.OutputContext;

namespace LormeNix.Reporting.BusinessManagers.OutputContext
{
	/// <summary>
	/// Manages parameter values as children of a context; they are read through GetByParent with
	/// the parent's type and id.
	/// </summary>
	public class ParameterValueManagerBC : ChildEntityManagerBC<ParameterValue, ParameterValueManagerBC>
    {
        #region constructors

        public ParameterValueManagerBC() 
            : base()
        {

        }
        #endregion
		/// <summary>
		/// Computes necessary operations after entity read from database
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		protected override bool Realize(ParameterValue entity)
		{
			// Nothing further is worked out after a read, so every parameter value is accepted as
			// read.
			return true;
		}

        /// <summary>
        /// Clears the cache of parameter values.
        /// </summary>
        internal static void ClearCache()
        {
            // Clears the cache shared by the mapped instance, so every caller sees values reloaded
            // afterwards.
            ManagerBCMapper.Instance.GetManagerBC<ParameterValueManagerBC, ParameterValue>().Cache.Clear();
        }

    }
}
