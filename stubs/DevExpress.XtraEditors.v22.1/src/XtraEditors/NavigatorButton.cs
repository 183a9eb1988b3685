// Stand-in for DevExpress.XtraEditors.NavigatorButton, NavigatorButtonType, NavigatorButtonsTextLocation and the click
// event's arguments (DevExpress.XtraEditors.v22.1): one button of a ControlNavigator.
using System;

namespace DevExpress.XtraEditors
{
    public enum NavigatorButtonType
    {
        First,
        PrevPage,
        Prev,
        Next,
        NextPage,
        Last,
        Append,
        Remove,
        Edit,
        EndEdit,
        CancelEdit,
        Custom
    }

    public enum NavigatorButtonsTextLocation
    {
        None,
        Begin,
        Center,
        End
    }

    public class NavigatorButton
    {
        public NavigatorButton(NavigatorButtonType buttonType)
        {
            ButtonType = buttonType;
        }

        public NavigatorButtonType ButtonType { get; }

        public string Hint { get; set; }

        public bool Visible { get; set; } = true;

        public int ImageIndex { get; set; } = -1;
    }

    public class NavigatorButtonClickEventArgs : EventArgs
    {
        public NavigatorButtonClickEventArgs(NavigatorButton button)
        {
            Button = button;
        }

        public NavigatorButton Button { get; }

        public bool Handled { get; set; }
    }

    public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);
}
