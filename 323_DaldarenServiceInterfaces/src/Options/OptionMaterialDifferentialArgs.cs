/*
 * Pairs a set of differential flags with a list of excluded entities; both are fixed by the
 * constructor, though the list can still be changed through the returned reference.
 */
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DisplayProperties.Options.ElevationPricing;

namespace Daldaren.ServiceInterfaces.Options
{
	public class OptionMaterialDifferentialArgs
	{
		private OptionMaterialDifferentialFlags flags;
		private List<IEntity> excludedEntites;

		public OptionMaterialDifferentialFlags DifferentialFlags
		{
			get { return flags; }
		}

		public List<IEntity> ExcludedEntities
		{
			get { return excludedEntites; }
		}
		
		public OptionMaterialDifferentialArgs(OptionMaterialDifferentialFlags flags, List<IEntity> excludedEntites)
		{
			this.excludedEntites = excludedEntites;
			this.flags = flags;
		}
	}
}
