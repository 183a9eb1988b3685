/*
 * Wraps one TrussLumberDefault under a material default scheme, lists and inserts its member
 * lumber settings, and is updated or deleted within a caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ITrussLumberDefaultProvider : IProvider
    {
        TrussLumberDefault TrussLumberDefault { get; }

        // Database
        ITrussLumberDefaultProvider Update(ITransactionProvider transaction, TrussLumberDefault item);
        void Delete(ITransactionProvider transaction, ITrussLumberDefaultProvider self);
        List<IMemberLumberSettingProvider> GetMemberLumberSettings();
        IMemberLumberSettingProvider Insert(ITransactionProvider transaction, MemberLumberSetting item);
    }
}
