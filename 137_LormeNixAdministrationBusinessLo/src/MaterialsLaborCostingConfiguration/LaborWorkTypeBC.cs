/*
 * Validates labor work types on both insert and update with one shared rule: the name must not be
 * null, empty or only whitespace.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
	using System;
	using System.Collections.Generic;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Infrastructure.BC;
	using LormeNix.Foundation.Validation;
	using LormeNix.Infrastructure.Entity;

	public class LaborWorkTypeBC : RootEntityBC<LaborWorkType>
	{
		public enum CustomFunction
		{
			/// <summary>
			/// parameters[0]= LaborWorkType.Id
			/// return: true or false, if Labor Work Type is being currently used in Equipment Groups
			/// </summary>
			IsLaborWorkTypeInUse
		}

		/// <summary>
		/// Field name used to attach the required-field rule to the Name property.
		/// </summary>
		private const string LaborWorkTypeName = "Name";
		private const Int32 LengthOfNameProperty = 50;

		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			return this.ValidateBusinessRules(entity);
		}

		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			return this.ValidateBusinessRules(entity);
		}

		private List<BrokenRule> ValidateBusinessRules(BaseEntity entity)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();

			LaborWorkType laborWorkType = entity as LaborWorkType;
			if (laborWorkType != null)
			{
				// Trim makes a name of only spaces count as missing; for example, "   " fails
				// while " A " passes. Each failure adds one Validation_FieldIsRequired rule tied
				// to Name.
				if ((laborWorkType.Name == null) || string.IsNullOrEmpty(laborWorkType.Name.Trim()))
				{
					brokenRules.Add(new BrokenRule(laborWorkType, LaborWorkTypeName, "Validation_FieldIsRequired"));
				}
			}

			return brokenRules;
		}
	}
}
