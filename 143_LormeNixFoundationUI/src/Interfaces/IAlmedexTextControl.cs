/*
 * Internal contract for a text control exposing old and new binding values, change and mouse
 * state, a lost-focus command and text selection.
 */
using System.Windows;

namespace LormeNix.Foundation.UI.Interfaces
{
    internal interface IAlmedexTextControl
    {
        void ExecuteLostFocusCommand();
        object[] NewBindingValues { get; set; }
        object[] OldBindingValues { get; set; }
        DependencyProperty BindingProperty { get; }
        bool HasTextValueChanged { get; }
        bool SelectAllTextOnDoubleClick { get; }
        bool IsMouseDown { get; }
        void SelectAll();
        void DeselectAll();
    }
}
