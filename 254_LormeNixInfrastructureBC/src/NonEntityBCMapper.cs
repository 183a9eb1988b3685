/*
 * Single process-wide lookup of non-entity business controllers by class name and data context.
 * Retrieval and per-context removal both go to one TypeNameMapper built over
 * NonEntityBCCompositeFactory.Instance.
 */
using LormeNix.Foundation.Utilities.Runtime;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.BC
{
    public class NonEntityBCMapper
	{
		private static readonly NonEntityBCMapper _instance = new NonEntityBCMapper();
		/// <summary>
		/// Singleton..:):):)
		/// </summary>
		public static NonEntityBCMapper Instance
		{
			get { return _instance; }
		}

        readonly TypeNameMapper<IBusinessController> _mapper = new TypeNameMapper<IBusinessController>(NonEntityBCCompositeFactory.Instance);

		private NonEntityBCMapper()
		{
		}

		/// <summary>
		/// The name is the controller's class name, not an entity name as in BCMapper.
		/// </summary>
		public IBusinessController GetNonEntityBC(IDataContext context, string nonEntityBCClassName)
		{
			return _mapper.GetObject(context, nonEntityBCClassName);
		}

		public void RemoveContext(IDataContext context)
		{
			_mapper.RemoveContext(context);
		}
	}
}
