/*
 * Bundles the inputs for a project planner run: the planner nodes, a progress dialog view model,
 * whether a project is being created, the shell id and a base entity. The nodes are copied into a
 * private list at construction and exposed read-only. Later changes to the caller's sequence
 * therefore do not reach this object, though the node objects themselves are shared.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs.MultiFamily;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
   public class ProjectPlannerArgs
   {
      private readonly IProgressDialogWindowViewModel _progressDialogWindowViewModel;
      private readonly bool _creatingProject;
      private readonly Guid _shellId;
      private readonly BaseEntity _baseEntity;

      public ProjectPlannerArgs(IEnumerable<ProjectPlannerNode> projectPlannerNodes,
         IProgressDialogWindowViewModel progressDialogWindowViewModel, bool creatingProject, Guid shellId, BaseEntity baseEntity)
      {
         // The list is ready here because field initializers run before the constructor body, even
         // though it is declared below. A null sequence makes AddRange throw
         // ArgumentNullException.
         _projectPlannerNodes.AddRange(projectPlannerNodes);
         _progressDialogWindowViewModel = progressDialogWindowViewModel;
         _creatingProject = creatingProject;
         _shellId = shellId;
         _baseEntity = baseEntity;
      }

      private readonly List<ProjectPlannerNode> _projectPlannerNodes = new List<ProjectPlannerNode>();

      /// <summary>
      /// The list is exposed as IReadOnlyCollection, so callers cannot add or remove nodes through
      /// this property.
      /// </summary>
      public IReadOnlyCollection<ProjectPlannerNode> ProjectPlannerNodes => _projectPlannerNodes;
      public IProgressDialogWindowViewModel ProgressDialogViewModel => _progressDialogWindowViewModel;
      public bool CreatingProject => _creatingProject;
      public Guid ShellId => _shellId;
      public BaseEntity BaseEntity => _baseEntity;
   }
}
