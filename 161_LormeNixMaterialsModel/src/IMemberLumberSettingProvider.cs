/*
 * Wraps one MemberLumberSetting held under a truss lumber default, with update and delete inside a
 * caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IMemberLumberSettingProvider : IProvider
    {
        MemberLumberSetting MemberLumberSetting { get; }

        // Database
        IMemberLumberSettingProvider Update(ITransactionProvider transaction, MemberLumberSetting item);
        void Delete(ITransactionProvider transaction, IMemberLumberSettingProvider self);
    }
}
