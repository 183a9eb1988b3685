using System.Collections.Generic;
using LormeNix.Management.Projects.EntityFramework.Models.Actions;

namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
  /// <summary>
  /// Represents the context of the current action.
  /// </summary>
  public struct ActionContext
  {
    /// <summary>
    /// Gets the empty action context.
    /// </summary>
    public static ActionContext Empty = new ActionContext();

    /// <summary>
    /// Initializes a new instance of the <see cref="ActionContext"/> class.
    /// </summary>
    /// <param name="type">The type of action to perform.</param>
    /// <param name="keys">The keys for the current item.</param>
    public ActionContext(ActionContextType type, ContextKeys keys)
    {
      Type = type;
      Keys = keys;
    }

    /// <summary>
    /// Gets the type of action to perform.
    /// </summary>
    public ActionContextType Type { get; }

    /// <summary>
    /// Gets the keys to identify the model through the actions.
    /// </summary>
    public ContextKeys Keys { get; }
  }


  /// <summary>
  /// Specifies the actions that are excluded when performing commands.
  /// </summary>
  public class ActionExclusions : HashSet<ActionType>, IActionExclusions
  {
  }

  internal static class ActionModelExtensions
  {
    internal static ActionContext FromStructureModel(this StructureActionsModel structure)
    {
      // Each model's pair of id properties becomes ContextKeys in the order shown, with the
      // underscored id first and then the plain id. The context type says which kind of entity
      // those keys belong to.
      return new ActionContext(ActionContextType.Structure, new ContextKeys(structure.Structures_Id, structure.StructuresId));
    }

    internal static ActionContext FromTransactionModel(this TransactionActionsModel transaction)
    {
      return new ActionContext(ActionContextType.OrderTransaction, new ContextKeys(transaction.Transactions_Id, transaction.TransactionsId));
    }

    internal static ActionContext FromProjectModel(this ProjectActionsModel project)
    {
      return new ActionContext(ActionContextType.Project, new ContextKeys(project.Projects_Id, project.ProjectsId));
    }


  }

}
