namespace Daldaren.ServiceInterfaces.ThumbnailView {
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using LocalizedStrings;
  using LormeNix.DisplayProperties;
  using Daldaren.Interfaces;
  using Daldaren.ServiceInterfaces.Options;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties.Options;
  using Daldaren.Shared.UI;

  /// <summary>
  ///   Manages the presentation of model entities in the thumbnail view.
  /// </summary>
  public class ThumbnailViewPresenter : IViewPresenter {
    private readonly List<IModelThumbnail> _items = new List<IModelThumbnail>();
    private readonly HashSet<string> _groupByRules = new HashSet<string>();
    private readonly HashSet<string> _thumbnailType = new HashSet<string>();
    private HashSet<string> _newGroupByRules = new HashSet<string>();
    private IViewRouterEx _viewRouter = null;
    private bool _updateAllEntities = true;
    private readonly string _optionString = Strings.Text(Strings.ID.Option_GroupByRule);
    private readonly string _elevationString = Strings.Text(Strings.ID.Elevation_GroupByRule);

    /// <summary>
    ///   Gets all the IModelThumbnails that match the given rule and groups those thumbnails accordingly.
    /// </summary>
    /// <returns> The groups that were updated. </returns>
    /// <param name="ruleName"> Name of the rule. </param>
    public IEnumerable<ModelThumbnailGroup> GroupByRule(string ruleName) {
      // Holds every group this call touched; a group appears once even when several thumbnails
      // land in it.
      var updatedGroups = new HashSet<ModelThumbnailGroup>();
      // The option and elevation rule names are localized strings, so they only match when the
      // caller passes the same localized text that GetGroupByRules appended.
      if (ruleName == _optionString) {
        GroupWhere(OptionType.Option);
      }
      else if (ruleName == this._elevationString) {
        // The elevation grouping also lists the option container itself, under the primary
        // elevation name, as a group beside the engineered elevation options.
        var container = this.ViewRouter.JobPortalEx().Job.OptionContainer;
        updatedGroups.Add(new ModelThumbnailGroup(container.ID, container.Properties.PrimaryElevationName));
        GroupWhere(OptionType.Elevation);
      }
      else {
        foreach (var item in this._items) {
          if (item.GroupRules.Any(g => g.Name == ruleName)) {
            // Only the first rule with this name is used when a thumbnail carries several with the
            // same name.
            var r = item.GroupRules.First(x => x.Name == ruleName);
            ModelThumbnailGroup group = null;
            // A string rule object groups by its text, so equal strings share one group; a new
            // group gets a fresh Guid because the text has no ID of its own.
            if (r.Object is string stringObject) {
              if (!this.Container.TryGetGroup(stringObject, out group)) {
                group = new ModelThumbnailGroup(System.Guid.NewGuid(), stringObject);
                this.Container.AddGroup(@group);
              }
            }
            else if (r.Object is IEntity entityObject) {
              // An entity rule object groups by the entity's ID, so two entities with the same
              // name still get separate groups.
              if (!this.Container.TryGetGroup(entityObject.ID, out group)) {
                group = new ModelThumbnailGroup(entityObject.ID, entityObject.EntityName);
                this.Container.AddGroup(@group);
              }
            }
            // Rule objects that are neither a string nor an entity are skipped and the thumbnail
            // joins no group.
            if (group != null) {
              group.Thumbnails.Add(item);
              updatedGroups.Add(group);
            }
          }
        }
      }

      return updatedGroups;

      // Option groups are built fresh on each call and are never added to the container, unlike
      // rule groups.
      void GroupWhere(OptionType type) {
        foreach (var option in
          this.ViewRouter.JobPortalEx().Job.OptionContainer.Entities.Filter<IOption>(true,
            (o) => o.Properties.OptionType == type)) {
          updatedGroups.Add(new ModelThumbnailGroup(option.ID, option.Properties.Name));
        }
      }
    }

    /// <summary>
    ///   Notify the model that the group has had its text changed to reflect this.
    /// </summary>
    /// <param name="group"> Group that has changed </param>
    public void HandleGroupTextChanged(ModelThumbnailGroup group) {
      this.Container.UpdateGroup(group);
    }

    /// <summary>
    ///   Notify the model that a new group was created.
    /// </summary>
    /// <param name="group"> Group that was added. </param>
    public void HandleGroupAdded(ModelThumbnailGroup group) {
      this.Container.AddGroup(group);
    }

    /// <summary>
    ///   Notifies the model that a group was removed.
    /// </summary>
    /// <param name="groupID"> Group that was removed. </param>
    public void HandleGroupRemoved(System.Guid groupID) {
      this.Container.RemoveGroup(groupID);
    }

    /// <summary>
    ///   Handles the case when thumbnail is removed from a group.
    /// </summary>
    public void HandleItemRemoveFromGroup(IModelThumbnail item, System.Guid groupID) {
      this.Container.RemoveEntity(item, groupID);
    }

    /// <summary>
    ///   Handles the case when thumbnail is added into a group.
    /// </summary>
    public void HandleItemAddedIntoGroup(IModelThumbnail item, System.Guid groupID) {
      this.Container.AddEntity(item, groupID);
    }

    /// <summary>
    ///   Handles the case when thumbnail are enabled or disabled for select.
    /// </summary>
    public void ItemContext_EnableDisableSelectability(
      IEnumerable<Daldaren.Shared.UI.ThumbnailListView.ThumbnailItemData> selectedItems, bool makeSelectable) {
      foreach (var selitem in selectedItems) {
        // IDs that do not resolve to a PDF trace are ignored.
        if (this.Job.FindChildEntity(selitem.ID, true) is IPDFTrace ent) {
          ent.Selectable = makeSelectable;
        }
      }
    }

    /// <summary>
    ///   Updates the state of the object with the latest information from the model.
    /// </summary>
    public void Update() {
      // The recent rule set only covers rules found during this one update.
      this._newGroupByRules.Clear();
      // The first pull after construction or Flush asks for all entities so the item list is
      // rebuilt from scratch; later pulls get only the changes.
      var changes = this._viewRouter.PullEntityChanges(this._updateAllEntities);
      if (changes.Any()) {
        foreach (var change in changes) {
          if (change.EntityChanged is IModelThumbnail entity) {
            this.UpdateData(entity, change.ActionChanged, change.ChangeType);
          }

          //// Checking if it is a container. If true then find all the nested thumbnails and update according to the change token.
          if (change.EntityChanged is IEntityContainer entityContainer && change.ActionChanged != EntityAction.Changed) {
            foreach (var item in entityContainer.Entities.Filter<IModelThumbnail>(true)) {
              this.UpdateData(item, change.ActionChanged, change.ChangeType);
            }
          }
        }
      }

      // Cleared only after a pull has finished, so a Flush in between makes the next update pull
      // everything again.
      this._updateAllEntities = false;
    }

    /// <summary>
    /// Change types other than edit, delete and create are ignored, and changeType is not used
    /// here.
    /// </summary>
    private void UpdateData(IModelThumbnail entity, EntityAction action, EntityChangeType changeType) {
      switch (action) {
        case EntityAction.Changed:
          this.ThumbnailUpdated?.Invoke(this, new ModelThumbnailEventArgs(entity));
          break;
        case EntityAction.Deleted:
          this._items.Remove(entity);
          this.ThumbnailRemoved?.Invoke(this, new ModelThumbnailEventArgs(entity));
          break;
        case EntityAction.Added:
          this._items.Add(entity);

          //// It stores all unique ThumbnailTypeName instead of storing all thumbnails.
          //// If not a duplicate, then add its groups to the group rules list.
          ////No need to recheck the groups for each thumbnail of the same type.
          if (!this._thumbnailType.Contains(entity.EntityTypeName)) {
            foreach (var group in entity.GroupRules) {
              if (!this._groupByRules.Contains(group.Name)) {
                this._groupByRules.Add(group.Name);
                this._newGroupByRules.Add(group.Name);
              }
            }

            this._thumbnailType.Add(entity.EntityTypeName);
          }

          this.ThumbnailAdded?.Invoke(this, new ModelThumbnailEventArgs(entity));
          break;
      }
    }

    /// <summary>
    ///   Gets all the group by rules for the given type.
    /// </summary>
    /// <param name="recent"> Specify whether to return the most recently used or all. </param>
    /// <returns> The group by rules. </returns>
    public IEnumerable<string> GetGroupByRules(bool recent = false) {
      // Recent gives the rules first seen in the last Update; otherwise every rule seen since the
      // last Flush.
      IEnumerable<string> groupByRules = recent ? this._newGroupByRules : this._groupByRules;

      // The option and elevation rules are offered only when the job has options; GroupByRule
      // matches them by the same strings.
      if (this.Job.HasOptions) {
        groupByRules = groupByRules.Append(this._optionString);
        groupByRules = groupByRules.Append(this._elevationString);
      }

      return groupByRules;
    }

    public event ModelThumbnailEventHandler ThumbnailAdded;
    public event ModelThumbnailEventHandler ThumbnailRemoved;
    public event ModelThumbnailEventHandler ThumbnailUpdated;

    /// <summary>
    ///   Thumbnail container
    /// </summary>
    private ThumbnailContainer Container => this.Job.ThumbnailContainer;

    private IJob Job => this._viewRouter.JobPortal.Job;

    /// <summary>
    ///   Gets all the current groups.
    /// </summary>
    public IEnumerable<ModelThumbnailGroup> Groups => this.Container.Groups;

    /// <summary>
    ///   Gets all the current items.
    /// </summary>
    public IEnumerable<IModelThumbnail> Items => this._items;

    /// <summary>
    ///   Gets or sets the parent.
    /// </summary>
    public IViewRouter ViewRouter {
      get => this._viewRouter;
      // The setter throws an invalid cast if the router is not an IViewRouterEx.
      set => this._viewRouter = (IViewRouterEx)value;
    }

    /// <summary>
    ///   Sent when the display properties are updated.
    /// </summary>
    /// <param name="updatedProperties">
    ///   properties
    /// </param>
    public void DisplayPropertiesUpdated(IDisplayProperties updatedProperties) {
    }

    /// <summary>
    ///   Flushes all entities in memory.
    /// </summary>
    public void Flush() {
      // Clearing the type set as well makes the rules get read again once the items come back
      // after the next full pull.
      this._items.Clear();
      this._newGroupByRules.Clear();
      this._thumbnailType.Clear();
      this._groupByRules.Clear();
      this._updateAllEntities = true;
    }

    /// <summary>
    ///   Delegate definition for the items added and removed events.
    /// </summary>
    /// <param name="sender"> Sender of this event. </param>
    /// <param name="e"> Arguments for this event. </param>
    public delegate void ModelThumbnailEventHandler(object sender, ModelThumbnailEventArgs e);

    /// <summary>
    ///   Event arguments.
    /// </summary>
    public class ModelThumbnailEventArgs : System.EventArgs {
      public ModelThumbnailEventArgs(IModelThumbnail thumbnail) {
        this.Thumbnail = thumbnail;
      }

      public ModelThumbnailEventArgs(IModelThumbnail thumbnail, ModelThumbnailGroup group) {
        this.Thumbnail = thumbnail;
        this.Group = group;
      }

      /// <summary>
      ///   Thumbnail
      /// </summary>
      public IModelThumbnail Thumbnail { get; private set; }

      /// <summary>
      ///   Group
      /// </summary>
      public ModelThumbnailGroup Group { get; private set; }
    }
  }
}
