// What the thumbnail view (323's ThumbnailViewPresenter, 020's ThumbnailViewControl) reads of the
// model: the entities shown as thumbnails, the rules they can be grouped by, the groups and the
// job's container that keeps the groups.
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces.ThumbnailView;

namespace Daldaren.ServiceInterfaces.ThumbnailView
{
    /// <summary>
    /// An entity the thumbnail view shows (a traced drawing): it draws itself and names the rules
    /// it can be grouped by.
    /// </summary>
    public interface IModelThumbnail : IEntity, IDraw
    {
        /// <summary>
        /// The rules the thumbnail can be grouped by (a rule's object is the text or the entity
        /// its group stands for).
        /// </summary>
        IEnumerable<ThumbnailGroupRule> GroupRules { get; }
    }

    /// <summary>
    /// A rule a thumbnail can be grouped by: its name (what the "group by" menu lists) and the
    /// object the thumbnail's group stands for under it (a string, grouped by its text, or an
    /// entity, grouped by its ID).
    /// </summary>
    [Serializable]
    public class ThumbnailGroupRule
    {
        public ThumbnailGroupRule(string name, object groupObject)
        {
            Name = name;
            Object = groupObject;
        }

        public string Name { get; private set; }

        public object Object { get; private set; }
    }

    /// <summary>
    /// A group of thumbnails: its ID, its text and the thumbnails in it.
    /// </summary>
    [Serializable]
    public class ModelThumbnailGroup
    {
        private readonly List<IModelThumbnail> _thumbnails = new List<IModelThumbnail>();

        public ModelThumbnailGroup(Guid id, string text)
        {
            ID = id;
            Text = text;
        }

        public Guid ID { get; private set; }

        public string Text { get; set; }

        /// <summary>
        /// The thumbnails in the group.
        /// </summary>
        public IList<IModelThumbnail> Thumbnails
        {
            get { return _thumbnails; }
        }
    }

    /// <summary>
    /// The job's thumbnail groups (made by the user or by a "group by" rule), kept with the job:
    /// groups by ID, each with its thumbnails.
    /// </summary>
    [Serializable]
    public class ThumbnailContainer
    {
        private readonly List<ModelThumbnailGroup> _groups = new List<ModelThumbnailGroup>();

        /// <summary>
        /// The groups, in the order they were added.
        /// </summary>
        public IEnumerable<ModelThumbnailGroup> Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// The group with the ID.
        /// </summary>
        public bool TryGetGroup(Guid id, out ModelThumbnailGroup group)
        {
            group = _groups.FirstOrDefault(g => g.ID == id);
            return group != null;
        }

        /// <summary>
        /// The (first) group with the text.
        /// </summary>
        public bool TryGetGroup(string text, out ModelThumbnailGroup group)
        {
            group = _groups.FirstOrDefault(g => g.Text == text);
            return group != null;
        }

        /// <summary>
        /// Adds a group; a group whose ID is kept already is not added twice (it takes the new
        /// text and any thumbnails it lacks).
        /// </summary>
        public void AddGroup(ModelThumbnailGroup group)
        {
            if (group == null)
            {
                return;
            }
            ModelThumbnailGroup kept;
            if (TryGetGroup(group.ID, out kept))
            {
                if (!ReferenceEquals(kept, group))
                {
                    kept.Text = group.Text;
                    foreach (IModelThumbnail thumbnail in group.Thumbnails)
                    {
                        if (!kept.Thumbnails.Contains(thumbnail))
                        {
                            kept.Thumbnails.Add(thumbnail);
                        }
                    }
                }
                return;
            }
            _groups.Add(group);
        }

        /// <summary>
        /// The kept group with the group's ID takes its text (a group not kept is added).
        /// </summary>
        public void UpdateGroup(ModelThumbnailGroup group)
        {
            if (group == null)
            {
                return;
            }
            ModelThumbnailGroup kept;
            if (TryGetGroup(group.ID, out kept))
            {
                kept.Text = group.Text;
            }
            else
            {
                _groups.Add(group);
            }
        }

        /// <summary>
        /// Drops the group with the ID.
        /// </summary>
        public void RemoveGroup(Guid id)
        {
            _groups.RemoveAll(g => g.ID == id);
        }

        /// <summary>
        /// Puts the thumbnail in the group with the ID (once); nothing for a group not kept.
        /// </summary>
        public void AddEntity(IModelThumbnail thumbnail, Guid groupID)
        {
            ModelThumbnailGroup group;
            if (thumbnail != null && TryGetGroup(groupID, out group) && !group.Thumbnails.Contains(thumbnail))
            {
                group.Thumbnails.Add(thumbnail);
            }
        }

        /// <summary>
        /// Takes the thumbnail out of the group with the ID.
        /// </summary>
        public void RemoveEntity(IModelThumbnail thumbnail, Guid groupID)
        {
            ModelThumbnailGroup group;
            if (thumbnail != null && TryGetGroup(groupID, out group))
            {
                group.Thumbnails.Remove(thumbnail);
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A traced drawing (a PDF page) as the thumbnail view shows it: the user can make it
    /// selectable in the drawing views or not.
    /// </summary>
    public interface IPDFTrace : IModelThumbnail
    {
        /// <summary>
        /// Whether a pick in a drawing view selects the trace.
        /// </summary>
        bool Selectable { get; set; }
    }

    public partial interface IJob
    {
        /// <summary>
        /// The job's thumbnail groups.
        /// </summary>
        ThumbnailContainer ThumbnailContainer { get; }

        /// <summary>
        /// Whether the job has options (its option container holds any); the thumbnail view then
        /// offers grouping by option and by elevation.
        /// </summary>
        bool HasOptions { get; }
    }
}
