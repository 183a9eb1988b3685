/*
 * Code-behind for a formula lookup control that exposes its view model, the selected formula, and
 * a change command with an optional parameter as dependency properties. SelectedFormula binds
 * two-way by default. When it changes while keyboard focus is inside the control, the command runs
 * with the explicit parameter or, if that is unset, with the new formula. Values pushed in by a
 * binding while focus is elsewhere do not run the command.
 */
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Common.UI.UserControls.Formulas
{
  public partial class FormulaLookUpUC : UserControl, IFormulaLookUpUC
  {
    public FormulaLookUpUC()
    {
      // Loads the XAML-defined visual tree; it must run before the control's named parts are used.
      InitializeComponent();
    }

    public FormulaLookUpViewModel ViewModel
    {
      get
      {
        return (FormulaLookUpViewModel)GetValue(ViewModelProperty);
      }

      set
      {
        SetValue(ViewModelProperty, value);
      }
    }

    // Using a DependencyProperty as the backing store for ViewModel.  
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", 
        typeof(FormulaLookUpViewModel), 
        typeof(FormulaLookUpUC), 
        new PropertyMetadata());

    public Formula SelectedFormula
    {
      get
      {
        return (Formula)GetValue(SelectedFormulaProperty);
      }
      set
      {
        SetValue(SelectedFormulaProperty, value);
      }
    }
    
    // Using a DependencyProperty as the backing store for SelectedFormula.  
    public static readonly DependencyProperty SelectedFormulaProperty =
        DependencyProperty.Register("SelectedFormula", 
        typeof(Formula), 
        typeof(FormulaLookUpUC),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnSelectedFormulaChanged)));

    /// <summary>
    /// Static callback registered in the SelectedFormula metadata; d is always a FormulaLookUpUC
    /// because the property is registered on that type.
    /// </summary>
    private static void OnSelectedFormulaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      FormulaLookUpUC editor = (FormulaLookUpUC)d;

      //To avoid raising the event when setting the control, which calls the binded Setter for the SelectedFormula property.
      if (editor.IsKeyboardFocusWithin)
      {
        ICommand command = editor.SelectedFormulaChangedCommand;
        // An unset parameter falls back to the new formula, which may itself be null when the
        // selection is cleared.
        object parameter = editor.GetValue(SelectedFormulaChangedCommandParameterProperty) ?? e.NewValue;

        // With no command bound, the change is silently accepted.
        if (command != null)
        {
          command.Execute(parameter);
        }
      }
    }
    public ICommand SelectedFormulaChangedCommand
    {
      get
      {
        return (ICommand)GetValue(SelectedFormulaChangedCommandProperty);
      }
      set
      {
        SetValue(SelectedFormulaChangedCommandProperty, value);
      }
    }
    // Using a DependencyProperty as the backing store for SelectedFormulaChangedCommand.  
    public static readonly DependencyProperty SelectedFormulaChangedCommandProperty =
        DependencyProperty.Register("SelectedFormulaChangedCommand", 
        typeof(ICommand), 
        typeof(FormulaLookUpUC), 
        new PropertyMetadata());

    public object SelectedFormulaChangedCommandParameter
    {
      get
      {
        return (object)GetValue(SelectedFormulaChangedCommandParameterProperty);
      }
      set
      {
        SetValue(SelectedFormulaChangedCommandParameterProperty, value);
      }
    }

    // Using a DependencyProperty as the backing store for SelectedFormulaChangedCommandParameter.  
    public static readonly DependencyProperty SelectedFormulaChangedCommandParameterProperty =
        DependencyProperty.Register("SelectedFormulaChangedCommandParameter", 
        typeof(object), 
        typeof(FormulaLookUpUC), 
        new PropertyMetadata());
  }
}
