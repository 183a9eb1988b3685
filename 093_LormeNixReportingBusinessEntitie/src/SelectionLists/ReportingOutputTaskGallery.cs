using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Common.Localization;

namespace LormeNix.Reporting.BusinessEntities.SelectionLists
{
    /// <summary>
    /// Represents a selectable output task gallery definition in Reporting.
    /// </summary>
    [Serializable]
    public class ReportingOutputTaskGallery : BaseLormeNixOwnedListEntity, ILocalizableEntity
    {
        #region Member Variables

        private int _sequence;
        private Guid? _usersId;
        private EntityCollection<OutputTask> _tasks;

        /// <summary>
        /// The localized texts are not serialized, so after deserialization they are unset until
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private string _uiName;
        [NonSerialized]
        private string _uiDescription;

        #endregion

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingOutputTaskGallery"/> class.
        /// </summary>
        public ReportingOutputTaskGallery()
        {
            // Both constructors create the task collection, so _tasks is never null after
            // construction.
            _tasks = new EntityCollection<OutputTask>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingOutputTaskGallery"/> class.
        /// </summary>
        /// <param name="id">Entity Id.</param>
        /// <param name="displayNameKey">Resource key for Entity Display Name.</param>
        /// <param name="description">Entity Description.</param>
        /// <param name="timestamp">Entity time stamp.</param>
        /// <param name="isUserDefined">Entity User Defined Flag.</param>
        /// <param name="isActive">Entity Active Flag.</param>
        /// <param name="sequence">The Entity Sequence.</param>
        /// <param name="usersId">The defining User Id.</param>
        public ReportingOutputTaskGallery(
            Guid id,
            string displayNameKey,
            string description,
            SqlBinary timestamp,
            bool isUserDefined,
            bool isActive,
            int sequence,
            Guid? usersId)
            : base(id, displayNameKey, description, timestamp, isUserDefined, isActive)
        {
            this._sequence = sequence;
            this._usersId = usersId;

            this._tasks = new EntityCollection<OutputTask>();
        }
        #endregion

        #region Properties
        #region InstanceProperties

        /// <summary>
        /// Gets or sets an ordering number. 
        /// </summary>
        /// <value>Sequence.</value>
        public int Sequence
        {
            get { return _sequence; }

            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged(nameof(Sequence));
                }
            }
        }



        /// <summary>
        /// Gets or sets the id of the user that defines. 
        /// </summary>
        /// <value>Users Id.</value>
        public Guid? UsersId
        {
            get { return _usersId; }

            set
            {
                if (_usersId != value)
                {
                    _usersId = value;
                    OnPropertyChanged(nameof(UsersId));
                }
            }
        }


        /// <summary>
        /// Gets enumerable of tasks available for this task gallery.
        /// </summary>
        /// <value>Tasks.</value>
        [SuppressMessage("Microsoft.Design", "CA1024", Justification = "Demand of iRising Interface")]
        [SuppressMessage("Microsoft.Design", "CA1044", Justification = "Demand of iRising Interface")]
        public IEnumerable<OutputTask> Tasks
        {
            // This is the live collection, the same instance GetEditableTasks returns, exposed
            // only as IEnumerable.
            get { return _tasks; }
        }

        /// <summary>
        /// Gets a value indicating whether gallery has tasks.
        /// </summary>
        /// <value>True if gallery has tasks..</value>
        public bool HasTasks
        {
            get { return _tasks.Count > 0; }
        }

        /// <summary>
        /// Gets the localization id.
        /// </summary>
        public Guid LocalizationId
        {
            get { return Id; }
        }

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        public string UiName
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, DisplayName); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); }
        }

        /// <summary>
        /// Gets the localized description.
        /// </summary>
        public string UiDescription
        {
            get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiDescription, Description); }
            set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiDescription), ref _uiDescription, value); }
        }

        #endregion

        #endregion

        #region Methods

        #region GetEditableTasks
        /// <summary>
        /// Gets an editable collection of tasks.
        /// </summary>
        /// <returns>An editable collection of tasks.</returns>
        public EntityCollection<OutputTask> GetEditableTasks()
        {
            return _tasks;
        }
        #endregion


        #region Compare
        /// <summary>
        /// Compare the sequence of one ReportingOutputTaskGallery entity to another.
        /// </summary>
        /// <param name="gallery1">Entity One to compare.</param>
        /// <param name="gallery2">Entity Two To Compare.</param>
        /// <returns>A 32-bit signed integer that indicates whether the first entity precedes, follows, or is in the same position 
        /// in the sort order as the second entity.
        /// If less than zero, the first entity precedes the second.
        /// If equal to zero, the first entity is in the same position as the second.
        /// If greater than zero, the first entity follows the second. .</returns>
        public static int CompareSequence(ReportingOutputTaskGallery gallery1, ReportingOutputTaskGallery gallery2)
        {
            if ((gallery1 != null) && (gallery2 != null))
            {
                // Galleries with a lower Sequence sort first. For example, 3 compared with 5 gives
                // -2.
                return gallery1.Sequence - gallery2.Sequence;
            }

            // A null gallery sorts before any non-null one, and two nulls compare equal.
            if (gallery2 != null)
            {
                return -1;
            }

            if (gallery1 != null)
            {
                return 1;
            }

            return 0;
        }
        #endregion

        #region Methods for DataMoverIntegration
        /// <summary>
        /// Overridden method for saving a XML.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement(nameof(ReportingOutputTaskGallery));
            writer.WriteElementString(nameof(this.Id), this.Id.ToString());
            writer.WriteElementString(nameof(DisplayNameKey), this.DisplayNameKey);
            writer.WriteElementString(nameof(DescriptionKey), this.DescriptionKey);
            // Nullable.ToString writes an empty string when UsersId is null.
            writer.WriteElementString(nameof(UsersId), this.UsersId.ToString());
            writer.WriteElementString(nameof(Sequence), this._sequence.ToString());
            writer.WriteElementString(nameof(IsUserDefined), this.IsUserDefined.ToString());
            writer.WriteElementString(nameof(IsActive), this.IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the given XML node.
        /// </summary>
        /// <param name="node">The XML node.</param>
        /// <returns>True if the entity was loaded.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1739", Justification = "Demand of iRising Interface")]
        public override bool LoadXml(XmlNode node)
        {
            // Resets keys, sequence, timestamp and flags before loading. UsersId and the task list
            // are not reset, so they keep their previous values when the XML has no element for
            // them.
            this.Initialise();
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.LocalName == nameof(ReportingOutputTaskGallery))
                {
                    Guid entityId = Guid.Empty;

                    for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                    {
                        XmlElement childElement = child as XmlElement;
                        if (childElement != null && !childElement.IsEmpty)
                        {
                            switch (childElement.LocalName)
                            {
                                case nameof(this.Id):
                                    Guid.TryParse(childElement.InnerText, out entityId);
                                    break;
                                case nameof(DisplayNameKey):
                                    DisplayNameKey = childElement.InnerText;
                                    break;
                                case nameof(DescriptionKey):
                                    DescriptionKey = childElement.InnerText;
                                    break;
                                case nameof(UsersId):
                                    // Unlike the other fields, this uses the Guid constructor,
                                    // which throws FormatException on malformed text instead of
                                    // skipping it.
                                    this._usersId = new Guid(childElement.InnerText);
                                    break;
                                case nameof(Sequence):
                                    if (int.TryParse(childElement.InnerText, out var groupSequence))
                                    {
                                        // A missing or unparseable Sequence leaves the -1 set by
                                        // Initialise.
                                        this._sequence = groupSequence;
                                    }

                                    break;
                                case nameof(IsUserDefined):
                                    if (bool.TryParse(childElement.InnerText, out var isUserDefined))
                                    {
                                        IsUserDefined = isUserDefined;
                                    }

                                    break;
                                case nameof(IsActive):
                                    if (bool.TryParse(childElement.InnerText, out var isActive))
                                    {
                                        IsActive = isActive;
                                    }

                                    break;
                            }
                        }
                    }

                    if (entityId != Guid.Empty)
                    {
                        _id = entityId;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets a collection of child ids defining each OutputTask related to this Gallery.
        /// </summary>
        /// <returns>A collection of child ids.</returns>
        public override IList<Guid> GetSortedRelationIds()
        {
            // Ids come in the current order of _tasks. The method never returns null; a gallery
            // without tasks gives an empty list.
            List<Guid> ids = new List<Guid>();
            if (_tasks != null && _tasks.Count > 0)
            {
                foreach (OutputTask task in _tasks)
                {
                    ids.Add(task.Id);
                }
            }

            return ids;
        }

        /// <summary>
        /// Sets a collection of child entities that constitute relations with this Gallery.
        /// </summary>
        /// <param name="relations">Child relations to this gallery.</param>
        public override void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            // The existing tasks are always dropped first. A null relations list therefore leaves
            // the gallery with no tasks.
            _tasks.Clear();

            if (relations != null)
            {
                // Cast throws InvalidCastException for any relation that is not an OutputTask. By
                // that point the old tasks are already cleared.
                _tasks.AddRange(relations.Cast<OutputTask>());
            }
        }
        #endregion

        /// <summary>
        /// Initialise state.
        /// </summary>
        private void Initialise()
        {
            // Initialise the instance variables.
            DisplayNameKey = string.Empty;
            DescriptionKey = string.Empty;

            // -1 marks a gallery loaded without a Sequence element. It sorts before galleries with
            // a non-negative sequence in CompareSequence.
            _sequence = -1;
            // Unlike the other list entities, a load also resets TimeStamp, to a null SqlBinary,
            // since the XML carries no timestamp.
            TimeStamp = new SqlBinary();

            IsUserDefined = true;
            IsActive = true;
        }
        #endregion
    }
}
