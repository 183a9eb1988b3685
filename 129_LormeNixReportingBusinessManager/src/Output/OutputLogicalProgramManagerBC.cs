/*
 * Manages logical output programs on top of the base parent manager. Loaded programs are localized
 * when realized, and imports and deletes are turned into change lists. Data-mover hooks supply
 * name checks, item lists, copies and display names. Delete collects removal changes for the
 * program's child mappings before its own, then commits them in one update. Scheme lookup hands
 * DeliveryDefinitionManagerBC a predicate that matches delivery definitions by program id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.SystemHelper;
namespace LormeNix.Reporting.BusinessManagers.Output
{
	public class OutputLogicalProgramManagerBC : BaseParentManagerBC<OutputLogicalProgram, OutputLogicalProgramManagerBC>
	{
		/// <summary>
		/// Both realize paths only localize the entity and return true, so a program never fails
		/// realization here.
		/// </summary>
		protected override bool Realize(OutputLogicalProgram entity)
		{
			EntityTranslationHelper.LocalizeEntity(entity);
			return true;
		}

		protected override bool RealizeBypassingCache(OutputLogicalProgram entity)
		{
			EntityTranslationHelper.LocalizeEntity(entity);
			return true;
		}

		/// <summary>
		/// Each incoming program is diffed against the stored program with the same Id through
		/// ManagerBCHelper.GetChanges. Nothing is saved here; the caller receives the combined
		/// change list.
		/// </summary>
		public IEnumerable<ChangedEntity> ImportPrograms(ICollection<OutputLogicalProgram> programs)
		{
			List<ChangedEntity> list = new List<ChangedEntity>();
			foreach (OutputLogicalProgram program in programs)
			{
				OutputLogicalProgram outputLogicalProgram = Get(program.Id);
				list.AddRange(ManagerBCHelper.GetChanges(outputLogicalProgram, program, Cache));
			}
			return list;
		}

		public IList GetAllItems()
		{
			return GetAllItems(null, Guid.Empty);
		}

		public override List<BrokenRule> Delete(OutputLogicalProgram outputLogicalProgram)
		{
			List<ChangedEntity> list = new List<ChangedEntity>();
			// The children are walked with the view's current-item cursor. The loop ends when
			// CurrentItem becomes null after moving past the last element.
			System.Windows.Data.ListCollectionView listCollectionView = new System.Windows.Data.ListCollectionView(ManagerBCHelper.GetChildren<OutputProgramMapping>(outputLogicalProgram));
			listCollectionView.MoveCurrentToFirst();
			EntityCache<OutputProgramMapping> cache = CacheFactory.GetCache<OutputProgramMapping>();
			while (listCollectionView.CurrentItem != null)
			{
				// The mapping is passed with a null target state, as the program itself is below,
				// so the changes describe it going away. They are computed against the mapping
				// cache rather than this manager's Cache.
				list.AddRange(new List<ChangedEntity>(ManagerBCHelper.GetChanges(listCollectionView.CurrentItem as OutputProgramMapping, null, cache)));
				listCollectionView.MoveCurrentToNext();
			}
			// The program's own change is appended last, so its mappings come before it in the
			// committed list.
			list.AddRange(new List<ChangedEntity>(ManagerBCHelper.GetChanges(outputLogicalProgram, null, Cache)));
			// All collected changes go through one UpdateChangesInternal call, and any broken
			// rules from it are returned to the caller.
			return UpdateChangesInternal(list);
		}

		/// <summary>
		/// Differences in "_isActive" are ignored when entities are compared.
		/// </summary>
		public override HashSet<string> ComparisonFieldsToIgnore => new HashSet<string>(new string[1] { "_isActive" });

		/// <summary>
		/// Uniqueness is decided by the IsNameUnique custom function. Without a transaction
		/// manager, the name is reported as not unique.
		/// </summary>
		public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
		{
			if (transactionManager != null)
			{
				return (bool)transactionManager.ExecuteCustomFunction((Enum)OutputLogicalProgramBC.CustomFunction.IsNameUnique, typeof(OutputLogicalProgram), entity);
			}
			return false;
		}

		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			// OfType keeps only returned items that implement IDataMoverIntegration.
			return transactionManager.GetAllItems(typeof(OutputLogicalProgram)).OfType<IDataMoverIntegration>().ToList();
		}

		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			// Returns a clone carrying the new id, so copyEntity itself is left unchanged. It
			// returns null when the copy isn't a program or the id is Guid.Empty.
			if (copyEntity is OutputLogicalProgram outputLogicalProgram && id != Guid.Empty)
			{
				OutputLogicalProgram outputLogicalProgram2 = outputLogicalProgram.Clone() as OutputLogicalProgram;
				outputLogicalProgram2.Id = id;
				return outputLogicalProgram2;
			}
			return null;
		}

		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			OutputLogicalProgram outputLogicalProgram = entity as OutputLogicalProgram;
			// The format is just EntityDisplayName with no parameters. A null or non-program
			// entity yields an empty string.
			displayNameFormat = outputLogicalProgram?.EntityDisplayName ?? string.Empty;
			parameters = null;
		}

		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			return TransferProviderType.System;
		}

		public static List<OutputScheme> FindSchemesWhichUseLogicalProgram(OutputLogicalProgram logicalProgram)
		{
			return DeliveryDefinitionManagerBC.FindParentSchemesWhichUseLogicalEntity(logicalProgram, ReferencesLogicalProgram);
		}

		/// <summary>
		/// A null delivery definition never matches.
		/// </summary>
		private static bool ReferencesLogicalProgram(DeliveryDefinition deliveryDefinition, OutputLogicalProgram logicalProgram)
		{
			if (deliveryDefinition != null)
			{
				return deliveryDefinition.OutputLogicalProgramId == logicalProgram.Id;
			}
			return false;
		}
	}
}
