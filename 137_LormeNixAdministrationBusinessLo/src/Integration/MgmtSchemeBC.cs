/*
 * Manages MgmtScheme root entities. It rejects a save when the data layer reports the scheme name
 * as not unique, builds new and copied schemes with fixed defaults, and hands batch-load record
 * construction to MgmtSchemeDAC. Insert and update share one validation path. Both factory methods
 * are static, so callers can build entities without an instance.
 */
namespace LormeNix.Administration.BusinessLogic.Integration
{
	using System.Collections.Generic;
    using LormeNix.Administration.BusinessEntities.Integration;
    using LormeNix.Administration.DataAccess.Integration;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.Infrastructure.BC;
	using LormeNix.Infrastructure.DAC;
	using LormeNix.Infrastructure.Entity;
    using LormeNix.Foundation.Validation;
    using System;

    public class MgmtSchemeBC : RootEntityBC<MgmtScheme>, ICreateBatchLoadEntityBC
	{
		/// <summary>
		/// Resource key, not display text, passed to BrokenRule when the name check fails.
		/// </summary>
		private const string MgmtScheme_UniqueNameMessage = "MgmtScheme_UniqueNameMessage";
	    
		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();

			MgmtScheme mgmtScheme = entity as MgmtScheme;
			if (mgmtScheme != null)
			{
                // The DAC is looked up by entity type name; if it is not a MgmtSchemeDAC, the
                // uniqueness check is skipped and an empty list is returned.
                var dac = DACMapper.Instance.GetDAC(DataContext, typeof(MgmtScheme).Name) as MgmtSchemeDAC;

                if (dac != null && !dac.IsSchemeNameUnique(mgmtScheme))
                {
                    brokenRules.Add(new BrokenRule(MgmtScheme_UniqueNameMessage));
                }
			}

			return brokenRules;
		}

		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			return this.ValidateForDatabaseInsert(entity);
		}

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            return new MgmtScheme();
        }

	    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(MgmtScheme) };
	    }

		public static MgmtScheme CreateMgmtScheme(SchemeType schemeType)
		{
			return new MgmtScheme { IsActive = true, Name = string.Empty, XML = string.Empty, SchemeType = schemeType, OwnerDbId = 0, OwnerType = SchemeOwnerType.SystemAdmin };
		}

		public static MgmtScheme CopyMgmtScheme(MgmtScheme schemeToCopy)
		{
			if (schemeToCopy == null)
			{
				return null;
			}

			MgmtScheme copyScheme = new MgmtScheme();
			copyScheme = (MgmtScheme)schemeToCopy.Clone();
			// A fresh Id keeps the clone from colliding with the source, and the name is built by
			// formatting the resource pattern with the original name.
			copyScheme.Id = System.Guid.NewGuid();
			copyScheme.Name = string.Format(Resource.CopiedEntityNamePrefix, schemeToCopy.Name);

			return copyScheme;
		}

        #region ICreateBatchLoadEntity Members

        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return ((MgmtSchemeDAC)DAC).CreateBatchLoadEntity(dataReader);
        }

        #endregion
    }
}
