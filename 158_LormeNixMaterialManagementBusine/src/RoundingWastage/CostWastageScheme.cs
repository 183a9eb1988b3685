/*
 * Represents a cost-consumption wastage scheme that owns a collection of CostWastageRule entities;
 * every constructor fixes the scheme type to CostConsumption, the default one by assigning
 * SchemeType and the others by passing it to the base. Outside code reads the rules through the
 * CostWastageRules enumerable, while internal callers fill them with Add or AddRange or take the
 * collection itself from GetCostWastageRules.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Data.SqlTypes;

namespace LormeNix.MaterialManagement.BusinessEntities.RoundingWastage
{
	[Serializable]
	public class CostWastageScheme : RoundingWastageScheme
	{
		/// <summary>
		/// Readonly and created with the scheme, so the reference never changes; only its contents
		/// do.
		/// </summary>
		private readonly EntityCollection<CostWastageRule> _costWastageRules = new EntityCollection<CostWastageRule>();

		#region Constructors

		public CostWastageScheme()
		{
			SchemeType = MaterialSchemeType.CostConsumption;
		}

		public CostWastageScheme(string name, IConfigurationBlock configurationBlock)
			: base(name, configurationBlock, MaterialSchemeType.CostConsumption)
		{
		}

		public CostWastageScheme(System.Guid schemesID, string name, string description, System.Guid configurationBlockID, bool isObsolete, SqlBinary timestamp)
			: base(schemesID, name, description, configurationBlockID, isObsolete, MaterialSchemeType.CostConsumption, timestamp)
		{
		}

		#endregion

		#region Properties

		public IEnumerable<CostWastageRule> CostWastageRules
		{
			get { return _costWastageRules; }
		}

		#endregion

		#region Helpers

		internal EntityCollection<CostWastageRule> GetCostWastageRules()
		{
			return _costWastageRules;
		}

		internal CostWastageScheme Copy()
		{
			// Works on the object returned by Clone and passes it, together with that clone's own
			// CostWastageRules, to ResetCloneObjectIDWithChildren.
			var wastageScheme = (CostWastageScheme)Clone();
			ResetCloneObjectIDWithChildren(wastageScheme, wastageScheme.CostWastageRules);
			return wastageScheme;
		}

		/// <summary>
		/// Add a single cost wastage rule
		/// </summary>
		/// <param name="rule"></param>
		internal void Add(CostWastageRule rule)
		{
			_costWastageRules.Add(rule);
		}

		/// <summary>
		/// Add a range of cost wastage rules
		/// </summary>
		/// <param name="rules"></param>
		internal void AddRange(IEnumerable<CostWastageRule> rules)
		{
			_costWastageRules.AddRange(rules);
		}

		#endregion
	}
}
