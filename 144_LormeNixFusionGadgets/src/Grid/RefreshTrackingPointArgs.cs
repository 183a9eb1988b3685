/*
 * Carries the names of entities that were locked or failed during a tracking point refresh,
 * together with the progress dialog reporting on it. The list can be replaced later, while the
 * dialog is fixed at construction.
 */
using System.Collections.Generic;

using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Fusion.Gadgets.Grid;

public class RefreshTrackingPointArgs
{
    private List<string> _lockedOrErronousEntities;
    private IProgressDialogWindowViewModel _dialogWindow;

    public RefreshTrackingPointArgs(List<string> lockedEntities, IProgressDialogWindowViewModel dialogWindow)
    {
        _lockedOrErronousEntities = lockedEntities;
        _dialogWindow = dialogWindow;
    }

    public List<string> LockedOrErroneousEntities
    {
        get { return _lockedOrErronousEntities; }
        set { _lockedOrErronousEntities = value; }
    }

    public IProgressDialogWindowViewModel DialogWindow
    {
        get { return _dialogWindow; }
    }
}
