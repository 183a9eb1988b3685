/*
 * Lists the option-manager icons as an internal enum. Each member carries an ImageArchive
 * attribute naming an .ico entry under the optionManager prefix.
 */
using Daldaren.Shared;

namespace Shared.UI.PropertyGrid.OptionManager
{
    internal enum OptionManagerIcon
    {
        [ImageArchive("optionManager.Delete.ico")]
        Delete,

        [ImageArchive("optionManager.AddSubOption.ico")]
        AddSubOption,

        [ImageArchive("optionManager.Duplicate.ico")]
        Duplicate,

        [ImageArchive("optionManager.Clear.ico")]
        Clear,

        [ImageArchive("optionManager.ExcludeChecked.ico")]
        ExcludeChecked,

        [ImageArchive("optionManager.ExcludeUnchecked.ico")]
        ExcludeUnchecked,
    }
}
