/*
 * Declares a callback taking a check state and its table decorator.
 */
namespace LormeNix.Infrastructure.UI.CustomControls.QueryBuilder
{
    public delegate void CheckBoxDelegateCommand(bool isChecked, TableDecorator tableDecorator);
}
