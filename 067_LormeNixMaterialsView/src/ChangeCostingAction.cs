/*
 * Defines a fixed set of cost-change operations as single shared strategy objects. Each action
 * carries a localized display name, a flag for whether the price-based-on choice applies, and the
 * format in which the entered change is to be read. Its ApplyChange combines a current value with
 * that change. The static constructor creates one instance of each private subclass and exposes
 * all of them through Actions. Callers pick an action through the public static fields or by
 * enumerating Actions.
 */
namespace LormeNix.Materials.View
{
  using LormeNix.MaterialManagement.Resources;
  using LormeNix.Materials.ModelAccess;
  using System.Collections.Generic;

  public abstract class ChangeCostingAction : HandleBase
  {
    private readonly string _name;

    /// <summary>
    /// Filled once by the static constructor in the order Add, Subtract, Multiply, Divide, Replace,
    /// PercentageIncrease, PercentageDecrease.
    /// </summary>
    private static readonly ChangeCostingAction[] _actions;

    public static readonly ChangeCostingAction Add;
    public static readonly ChangeCostingAction Subtract;
    public static readonly ChangeCostingAction Multiply;
    public static readonly ChangeCostingAction Divide;
    public static readonly ChangeCostingAction Replace;
    public static readonly ChangeCostingAction PercentageIncrease;
    public static readonly ChangeCostingAction PercentageDecrease;

    /// <summary>
    /// False only for Replace, the one action whose result ignores the current value.
    /// </summary>
    public abstract bool PriceBasedOnEnabled { get; }

    /// <summary>
    /// Tells how the entered change is read: Currency for Add, Subtract and Replace, Factor for
    /// Multiply and Divide, Percentage for the two percentage actions.
    /// </summary>
    public abstract ChangeValueFormat ValueFormat { get; }

    public string Name
    {
      get { return _name; }
    }

    public ChangeCostingAction(string name)
    {
      _name = name;
    }

    /// <summary>
    /// Returns the new value computed from the current value and the entered change; each subclass
    /// supplies its own arithmetic.
    /// </summary>
    public abstract float ApplyChange(float value, float change);

    private class AddAction : ChangeCostingAction
    {
      public AddAction()
        : base(Resource.ChangeCostingActionsEnum_Add)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Currency; }
      }

      public override float ApplyChange(float value, float change)
      {
        return value + change;
      }
    }

    private class SubtractAction : ChangeCostingAction
    {
      public SubtractAction()
        : base(Resource.ChangeCostingActionsEnum_Subtract)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Currency; }
      }

      public override float ApplyChange(float value, float change)
      {
        return value - change;
      }
    }

    private class MultiplyAction : ChangeCostingAction
    {
      public MultiplyAction()
        : base(Resource.ChangeCostingActionsEnum_Multiply)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Factor; }
      }

      public override float ApplyChange(float value, float change)
      {
        return value * change;
      }
    }

    private class DivideAction : ChangeCostingAction
    {
      public DivideAction()
        : base(Resource.ChangeCostingActionsEnum_Divide)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Factor; }
      }

      public override float ApplyChange(float value, float change)
      {
        // Float division, so a change of 0 yields infinity, or NaN when value is also 0, rather
        // than throwing an exception.
        return value / change;
      }
    }

    private class ReplaceAction : ChangeCostingAction
    {
      public ReplaceAction()
        : base(Resource.ChangeCostingActionsEnum_Replace)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return false; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Currency; }
      }

      public override float ApplyChange(float value, float change)
      {
        // Ignores value entirely and returns the entered change.
        return change;
      }
    }

    private class PercentageIncreaseAction : ChangeCostingAction
    {
      public PercentageIncreaseAction()
        : base(Resource.ChangeCostingActionsEnum_PercentageIncrease)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Percentage; }
      }

      public override float ApplyChange(float value, float change)
      {
        // change is a percentage of value: a value of 200 with a change of 10 gives 200 + 20 =
        // 220.
        return value + (value * (change/100));
      }
    }

    private class PercentageDecreaseAction : ChangeCostingAction
    {
      public PercentageDecreaseAction()
        : base(Resource.ChangeCostingActionsEnum_PercentageDecrease)
      {
      }

      public override bool PriceBasedOnEnabled
      {
        get { return true; }
      }

      public override ChangeCostingAction.ChangeValueFormat ValueFormat
      {
        get { return ChangeValueFormat.Percentage; }
      }

      public override float ApplyChange(float value, float change)
      {
        // Mirror of the increase: a value of 200 with a change of 10 gives 180, and a change above
        // 100 makes the result negative.
        return value - (value * (change / 100));
      }
    }


    /// <summary>
    /// Runs before the type is first used. The array is built after all seven fields are assigned,
    /// so it holds no nulls.
    /// </summary>
    static ChangeCostingAction()
    {
      Add = new AddAction();
      Subtract = new SubtractAction();
      Multiply = new MultiplyAction();
      Divide = new DivideAction();
      Replace = new ReplaceAction();
      PercentageIncrease = new PercentageIncreaseAction();
      PercentageDecrease = new PercentageDecreaseAction();

      _actions = new ChangeCostingAction[] { Add, Subtract, Multiply, Divide, Replace, PercentageIncrease, PercentageDecrease };
    }

    public static IEnumerable<ChangeCostingAction> Actions
    {
      get { return _actions; }
    }

    public enum ChangeValueFormat
    {
      /// <summary>
      /// Input will be interpreted as a currency value
      /// </summary>
      Currency,

      /// <summary>
      /// Input will be interpreted as a factor
      /// </summary>
      Factor,

      /// <summary>
      /// Input will be interpreted as a percentage
      /// </summary>
      Percentage
    }
  }
}
