/*
 * A modify-only option entity that can supply its default modify state.
 */
using Daldaren.Interfaces;

namespace Daldaren.ServiceInterfaces.Options;

public interface IOptionModifyOnly : IOptionModify, IOptionBase, IEntity, System.ICloneable, LormeNix.Settings.ISupportedModes, IEntityID
{
    IOptionModifyState GetDefaultState();
}
