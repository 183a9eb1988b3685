/*
 * Manages payment terms that belong to a configuration block. It requires a term's description to
 * be unique within its block, exposes that check and a lookup of active term names through the
 * custom-function dispatch, and builds new active terms for a block. All data access goes through
 * the PaymentTermDAC reached by the MyDAC cast, which also turns reader rows into associate
 * properties.
 */
namespace LormeNix.Administration.BusinessLogic.Invoices
{
	using System;
	using System.Collections.Generic;
    using LormeNix.Common;
    using LormeNix.Administration.Resources;
    using LormeNix.Administration.BusinessEntities.Invoices;
    using LormeNix.Administration.DataAccess.Invoices;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
	using LormeNix.Infrastructure.Entity;
	using LormeNix.Infrastructure.DAC;

    using ConfigurationBlockBC = LormeNix.Common.ConfigurationBlockComponent.Logic.ConfigurationBlockBC; 

	public class PaymentTermBC : ConfigurationBlockItemBC<PaymentTerm>, IAssociatesProviderBC
	{
		public enum CustomFunction
		{
			/// <summary>
			/// parameters[0]= PaymentTerm.Id
			/// return: True or False, if Payment Term is being currently used
			/// </summary>
			IsPaymentTermInUsed,

			/// <summary>
			/// parameters[0]= PaymentTerm
			/// return: True or False, if Payment Term description is unique for branch id
			/// </summary>
			IsPaymentTermUniqueInBranch,

			/// <summary>
			/// parameters[0] = ConfigurationBlockId
			/// return:  IEnumerable<IdValuePair>
			/// </summary>
			GetActivePaymentTermNamesByBlockId
		}

		private const string DescriptionField = "Description";
		private const string PaymentTermDescriptionId = "PaymentTerm_NotUnique";
		private const string MinusSeperator = " - ";

		/// <summary>
		/// The generic entry point first verifies that the enum belongs to CustomFunction, so the
		/// cast to the typed overload is only reached for this class's functions.
		/// </summary>
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			this.VerifyCustomFunction<CustomFunction>(customFunction);
			return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object returnValue = null;

			// Each case verifies the type of the single parameter before casting parameters[0]. A
			// function without a case goes to VerifyNotImplementedFunction, and the result stays
			// null.
			switch (customFunction)
			{
				case CustomFunction.IsPaymentTermUniqueInBranch:
					this.VerifyParameters<PaymentTerm>(customFunction, parameters);
					returnValue = this.IsPaymentTermUnique((PaymentTerm)parameters[0]);
					break;
				case CustomFunction.GetActivePaymentTermNamesByBlockId:
					this.VerifyParameters<Guid>(customFunction, parameters);
					returnValue = this.GetActivePaymentTermNamesByBlockId((Guid)parameters[0]);
					break;
				default:
					this.VerifyNotImplementedFunction(customFunction);
					break;
			}

			return returnValue;
		}

		private IEnumerable<IdValuePair> GetActivePaymentTermNamesByBlockId(Guid blockId)
		{
			return MyDAC.GetActivePaymentTermNamesByBlockId(blockId);
		}

		internal bool IsPaymentTermUnique(PaymentTerm paymentTerm)
		{
			// A null term yields false without querying; otherwise the Id, block id and
			// description go to the DAC, which decides uniqueness.
			return paymentTerm != null && MyDAC.IsPaymentTermUnique(paymentTerm.Id, paymentTerm.ConfigurationBlockId, paymentTerm.Description);
		}

		internal List<PaymentTerm> GetPaymentTermsByConfigurationBlock(Guid blockId)
		{
			return MyDAC.GetPaymentTermsByConfigurationBlock(blockId);
		}

		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			PaymentTerm paymentTerm = entity as PaymentTerm;
			if (paymentTerm != null)
			{
				// A duplicate description adds one rule tied to the Description field with the
				// PaymentTerm_NotUnique key; otherwise the list stays empty.
				if (!MyDAC.IsPaymentTermUnique(paymentTerm.Id, paymentTerm.ConfigurationBlockId, paymentTerm.Description))
				{
					brokenRules.Add(new BrokenRule(paymentTerm, DescriptionField, PaymentTermDescriptionId));
				}
			}

			return brokenRules;
		}

		public static PaymentTerm CreatePaymentTerm(string description, IConfigurationBlock block)
		{
			// Returns null when no block is given; otherwise the term is created against that
			// block and starts active.
			PaymentTerm paymentTerm = null;
			if (block != null)
			{
				paymentTerm = new PaymentTerm(block);
				paymentTerm.Description = description;
				paymentTerm.IsActive = true;
			}

			return paymentTerm;
		}

		public static void CreateAndAddPaymentTerm(IConfigurationBlock block, EntityCollection<PaymentTerm> paymentTerms)
		{
			// Does nothing if either argument is null; otherwise appends an active term with an
			// empty description to the collection.
			if (block != null && paymentTerms != null)
			{
				PaymentTerm paymentTerm = CreatePaymentTerm(string.Empty, block);
				paymentTerms.Add(paymentTerm);
			}
		}

        #region DAC Import

		/// <summary>
		/// Casts the base DAC each time it is read, so it assumes the registered DAC is a
		/// PaymentTermDAC.
		/// </summary>
		private PaymentTermDAC MyDAC { get { return (PaymentTermDAC)this.DAC; } }

		#endregion

        #region Override Methods

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(PaymentTerm) };
        }

	    public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
	    {
	        return this.MyDAC.GetPaymentTermPropertiesFromDataReader(dataReader);
	    }

        #endregion
    }
}
