/*
 * Single process-wide entry point that hands out business controllers by entity name for a data
 * context. Lookup and context removal both go to one TypeNameMapper built over BCFactory.Instance,
 * so callers never reach the factory directly.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities.Runtime;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Utilities.Factory;

namespace LormeNix.Infrastructure.BC
{
	public class BCMapper
	{
		private static readonly BCMapper _instance = new BCMapper();
		/// <summary>
		/// Singleton..:):):)
		/// </summary>
		public static BCMapper Instance
		{
			get { return _instance; }
		}

		readonly TypeNameMapper<IBusinessController> _mapper = new TypeNameMapper<IBusinessController>(BCFactory.Instance);

		private BCMapper()
		{
		}

		public IBusinessController GetBC(IDataContext context, string entityName)
		{
			return _mapper.GetObject(context, entityName);
		}

		public void RemoveContext(IDataContext context)
		{
			_mapper.RemoveContext(context);
		}
	}
}
