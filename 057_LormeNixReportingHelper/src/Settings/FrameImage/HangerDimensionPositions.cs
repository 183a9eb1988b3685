using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.Helper.Settings.FrameImage
{
    /// <summary>
    /// Describes a collection of positions for the hanger on each dimension.
    /// </summary>
    public class HangerDimensionPositions : ICloneable
    {
        /// <summary>
        /// The expected name of the root element for serialised hanger dimension positions.
        /// </summary>
        internal const string RootElementName = "HangerDimensionPositions";

        #region Fields

        private List<HangerDimensionPosition> _hangerDimensionPositions;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initialises a new instance of the <see cref="HangerDimensionPositions"/> class.
        /// </summary>
        public HangerDimensionPositions()
        {
            _hangerDimensionPositions = new List<HangerDimensionPosition>();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="HangerDimensionPositions"/> class.
        /// </summary>
        /// <param name="hangerDimensionPositionsXml">The serialised XML describing the dimension positions.</param>
        public HangerDimensionPositions(string hangerDimensionPositionsXml)
        {
            _hangerDimensionPositions = new List<HangerDimensionPosition>();

            // Null, empty or whitespace XML gives an empty collection; malformed XML makes LoadXml
            // throw.
            if (!string.IsNullOrWhiteSpace(hangerDimensionPositionsXml))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(hangerDimensionPositionsXml);

                XmlElement documentElement = document.DocumentElement;
                // A document with a different root name is ignored silently and yields an empty
                // collection, as do child elements with other names.
                if (documentElement.Name == RootElementName)
                {
                    foreach (XmlNode node in documentElement.ChildNodes)
                    {
                        if (node.Name == HangerDimensionPosition.RootElementName)
                        {
                            _hangerDimensionPositions.Add(new HangerDimensionPosition(node));
                        }
                    }
                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the collection of dimension positions.
        /// </summary>
        public List<HangerDimensionPosition> DimensionPositions { get { return _hangerDimensionPositions; } }

        #endregion Properties

        #region Methods

        #region Base Class Overrides

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only populated positions are listed, matching what ToXml writes; an empty set
            // formats as "{}".
            IEnumerable<string> dimensionNames = _hangerDimensionPositions.Where(position => position.IsPopulated()).Select(position => position.DimensionName);
            return string.Format("{{{0}}}", string.Join(", ", dimensionNames));
        }

        #endregion Base Class Overrides

        #region Public Methods

        /// <summary>
        /// Creates a deep copy of the instance.
        /// </summary>
        /// <returns>A deep copy of the instance.</returns>
        public object Clone()
        {
            // The copy goes through ToXml, so unpopulated positions are dropped, and an empty
            // collection serialises to null and returns as an empty instance.
            return new HangerDimensionPositions(ToXml());
        }

        /// <summary>
        /// Attempts to get the hanger dimension position for the given named dimension.
        /// </summary>
        /// <param name="name">The name of the dimension for which to get the hanger dimension position.</param>
        /// <param name="dimensionPosition">Receives the dimension position, if it can be located.</param>
        /// <returns>True if the dimension position can be located for the named dimension; otherwise, false.</returns>
        public bool TryGetHangerDimensionPosition(string name, out HangerDimensionPosition dimensionPosition)
        {
            dimensionPosition = null;

            foreach (HangerDimensionPosition hangerDimensionPosition in _hangerDimensionPositions)
            {
                // Names are compared exactly and case-sensitively; with duplicate names only the
                // first match is returned.
                if (hangerDimensionPosition.DimensionName == name)
                {
                    dimensionPosition = hangerDimensionPosition;
                    break;
                }
            }

            return dimensionPosition != null;
        }

        /// <summary>
        /// Attempts to get the hanger dimension position for the given named dimension, where the positions are populated.
        /// </summary>
        /// <param name="name">The name of the dimension for which to get the hanger dimension position.</param>
        /// <param name="hangerDimensionPosition">Receives the dimension position, if it can be located.</param>
        /// <returns>True if the dimension position can be located and is populated for the named dimension; otherwise, false.</returns>
        public bool TryGetPopulatedHangerDimensionPosition(string name, out HangerDimensionPosition hangerDimensionPosition)
        {
            return TryGetHangerDimensionPosition(name, out hangerDimensionPosition) && hangerDimensionPosition.IsPopulated();
        }

        /// <summary>
        /// Gets the data for the instance as XML.
        /// </summary>
        /// <returns>An XML string that represents the instance.</returns>
        public string ToXml()
        {
            // Returns null rather than an empty root element when there are no positions, which
            // the string constructor reads back as empty.
            if (_hangerDimensionPositions != null && _hangerDimensionPositions.Count > 0)
            {
                StringBuilder data = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(data))
                {
                    writer.WriteStartElement(RootElementName);

                    foreach (HangerDimensionPosition hangerDimensionPosition in _hangerDimensionPositions)
                    {
                        // Unpopulated positions are left out so that a round trip keeps only
                        // entries that carry a value.
                        if (hangerDimensionPosition.IsPopulated())
                        {
                            hangerDimensionPosition.ToXml(writer);
                        }
                    }

                    //End for root element 
                    writer.WriteEndElement();
                }

                return data.ToString();
            }

            return null;
        }

        /// <summary>
        /// Creates a new instance from self, prioritising the specified instance.  Returns a copy if no priority instance is specified.
        /// </summary>
        /// <param name="hangerPositions">An optional hanger dimension configuration that contributes overriding values to the new instance.</param>
        /// <returns>A new instance that contains the aggregation of configurations.</returns>
        public HangerDimensionPositions CreateHangerDimensionPositions(HangerDimensionPositions hangerPositions)
        {
            if (hangerPositions != null)
            {
                // The argument is cloned and receives this instance's values on top, so this
                // instance takes priority. For example, if the argument has Offset "10" and this
                // has Offset "20" with no Location, the result has Offset "20" and the argument's
                // Location.
                HangerDimensionPositions merge = (HangerDimensionPositions)hangerPositions.Clone();
                foreach (HangerDimensionPosition hangerPosition in _hangerDimensionPositions)
                {
                    HangerDimensionPosition matchPosition;
                    if (merge.TryGetHangerDimensionPosition(hangerPosition.DimensionName, out matchPosition))
                    {
                        matchPosition.MergePositions(hangerPosition);
                    }
                    else
                    {
                        // Dimensions found only in this instance are added as copies so that the
                        // result shares no objects with either source.
                        HangerDimensionPosition clone = (HangerDimensionPosition)hangerPosition.Clone();
                        merge.DimensionPositions.Add(clone);
                    }
                }
                return merge;
            }
            else
            {
                // With no other configuration this is just a copy, subject to the same loss of
                // unpopulated positions as Clone.
                return (HangerDimensionPositions)Clone();
            }
        }

        /// <summary>
        /// Creates a new configuration from the layers of existing configurations specified.
        /// </summary>
        /// <param name="hangerPositionsCollections">The collection of hanger dimensions, from highest to lowest priority.</param>
        /// <returns>The new configuration.</returns>
        public static HangerDimensionPositions MergeHangerDimensionPositionHierarchy(List<string> hangerPositionsCollections)
        {
            // The list goes from highest to lowest priority. Each later layer is passed in as the
            // base of the next merge, so only fields still empty are filled in from lower layers.
            // For example, layers A then B end up with A's values, plus B's values wherever A has
            // none.
            HangerDimensionPositions merge = new HangerDimensionPositions();
            foreach (string hangerPositionsCollection in hangerPositionsCollections)
            {
                // Blank layers are skipped and leave the merge so far unchanged; an empty list
                // gives an empty configuration.
                if (!string.IsNullOrWhiteSpace(hangerPositionsCollection))
                {
                    HangerDimensionPositions beingMerged = new HangerDimensionPositions(hangerPositionsCollection);

                    merge = beingMerged.CreateHangerDimensionPositions(merge);
                }
            }

            return merge;
        }

        #endregion Public Methods

        #endregion Methods
    }
}
