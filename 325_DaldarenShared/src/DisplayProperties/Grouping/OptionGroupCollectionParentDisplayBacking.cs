/*
 * Roots the grouping tree: a list of OptionGroupCollectionDisplayBacking items plus the
 * TrussGroupingPropertiesContainer that every node below reaches through its parent reference.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionGroupCollectionParentDisplayBacking : GroupingContainerList
    {
        private TrussGroupingPropertiesContainer
            _trussGroupingPropertiesContainer;

        /// <summary>
        /// RemoveMode and Dirty are plain flags; nothing in this class reads or changes them after
        /// construction.
        /// </summary>
        private bool _removeMode = false;
        private bool _dirty = false;

        public TrussGroupingPropertiesContainer TrussGroupingPropertiesContainer
        {
            get { return _trussGroupingPropertiesContainer; }
            set { _trussGroupingPropertiesContainer = value;}
        }

        public bool RemoveMode
        {
            get { return _removeMode; }
            set { _removeMode = value; }
        }

        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        /// <summary>
        /// Supplies a newly constructed properties container, so the container is never null after
        /// this constructor.
        /// </summary>
        public OptionGroupCollectionParentDisplayBacking() :
            this(new TrussGroupingPropertiesContainer())
        {
        }

        public OptionGroupCollectionParentDisplayBacking(TrussGroupingPropertiesContainer container)
        {
            _trussGroupingPropertiesContainer = container;
        }

        /// <summary>
        /// The copy shares the source's properties container and gets a CreateCopy of each
        /// grouping, in order. Those copies keep the source list as their parent, because their
        /// copy constructors carry the parent reference over.
        /// </summary>
        public OptionGroupCollectionParentDisplayBacking(OptionGroupCollectionParentDisplayBacking sourceGroupingsList)
            : this(sourceGroupingsList.TrussGroupingPropertiesContainer)
        {
            _trussGroupingPropertiesContainer = sourceGroupingsList.TrussGroupingPropertiesContainer;
            foreach (OptionGroupCollectionDisplayBacking grouping in sourceGroupingsList)
            {
                this.Add(grouping.CreateCopy());
            }
        }

        private OptionGroupCollectionParentDisplayBacking(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }
    }
}
