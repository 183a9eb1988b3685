using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Common.BusinessEntities.ConditionalFormatting
{
	#region Class - ConditionalFormattingSet
	/// <summary>
	/// Holds a list of packets, grouped by the type of formatting that is held within the set.
	/// </summary>
	public class ConditionalFormattingSet
	{
		#region Fields

		/// <summary>
		/// Holds the types of conditional formatting that are currently on this control.
		/// </summary>
		private HashSet<ConditionalFormattingType> _conditionalFormattingCurrentTypes;

		/// <summary>
		/// All properties that are formatted.
		/// </summary>
		private List<int> _allPropertiesFormatted;

		/// <summary>
		/// All packets held in this set.
		/// </summary>
		private Dictionary<ConditionalFormattingType, List<ConditionalFormattingPacket>> _conditionalFormattingPacketDictionary;

		/// <summary>
		/// Types of formatting that are used by this control.
		/// </summary>
		private Dictionary<ConditionalFormattingType, List<int>> _propertiesFormattedByType;

		/// <summary>
		/// Holds all of the conditional formatting for the control.
		/// </summary>
		private EnhancedObservableCollection<ConditionalFormattingPacket> _allPackets;

		/// <summary>
		/// the set of all business property metadata available for formatting.
		/// </summary>
		private EnhancedObservableCollection<BusinessPropertyMetadata> _availableBusinessProperties;
		#endregion #Fields

		#region Constructors
		/// <summary>
		/// Constructor for creating just a blank set.
		/// </summary>
		public ConditionalFormattingSet()
		{
			// AllPackets must be set before the dictionaries are built, because the build reads
			// from it. The current types are derived from those dictionaries, so that call comes
			// after.
			AllPackets = new EnhancedObservableCollection<ConditionalFormattingPacket>();
			InitializePacketsDictionaryAndPropertiesFormatted();
			SetConditionalFormattingCurrentTypes();
			AvailableBusinessProperties = new EnhancedObservableCollection<BusinessPropertyMetadata>();
		}

		/// <summary>
		/// Constructor for a blank set with the business properties that can be formatted.
		/// </summary>
		/// <param name="availableBusinessProperties">List of available business properties with which to associate the conditional formatting.</param>
		public ConditionalFormattingSet(
			List<BusinessPropertyMetadata> availableBusinessProperties)
		{
			AllPackets = new EnhancedObservableCollection<ConditionalFormattingPacket>();
			InitializePacketsDictionaryAndPropertiesFormatted();
			SetConditionalFormattingCurrentTypes();
			AvailableBusinessProperties = new EnhancedObservableCollection<BusinessPropertyMetadata>(availableBusinessProperties);
		}

		/// <summary>
		/// Constructor for the ConditionalFormattingSet
		/// </summary>
		/// <param name="properties">All possible properties that packets can reference</param>
		/// <param name="packetsObservableCollection">All the packets in the formatting set</param>
		public ConditionalFormattingSet(IList<BusinessPropertyMetadata> properties, IList<ConditionalFormattingPacket> packetsObservableCollection)
		{
			// The packets are copied into a new collection, so adding to the caller's list later
			// does not change this set.
			AllPackets = new EnhancedObservableCollection<ConditionalFormattingPacket>(packetsObservableCollection);
			InitializePacketsDictionaryAndPropertiesFormatted();
			SetConditionalFormattingCurrentTypes();
			AvailableBusinessProperties = new EnhancedObservableCollection<BusinessPropertyMetadata>(properties);
		}
		#endregion #Constructors

		#region Properties
		/// <summary>
		/// The list of available packets to this formatting set.
		/// </summary>
		public EnhancedObservableCollection<ConditionalFormattingPacket> AllPackets
		{
			get { return _allPackets; }
			set { _allPackets = value; }
		}
		/// <summary>
		/// Returns a list of available business properties with which to format this control.
		/// </summary>
		public EnhancedObservableCollection<BusinessPropertyMetadata> AvailableBusinessProperties
		{
			get { return _availableBusinessProperties; }
			set { _availableBusinessProperties = value; }
		}

		/// <summary>
		/// Dictionary of packets keyed at their type, for easier viewing in the back end
		/// </summary>
		public Dictionary<ConditionalFormattingType, List<ConditionalFormattingPacket>> ConditionalFormattingPacketDictionary
		{
			get { return _conditionalFormattingPacketDictionary; }
			private set { _conditionalFormattingPacketDictionary = value; }
		}

		/// <summary>
		/// Holds a hashset of all  types for this control
		/// </summary>
		public HashSet<ConditionalFormattingType> ConditionalFormattingCurrentTypes
		{
			get
			{
				return _conditionalFormattingCurrentTypes;
			}
		}

		/// <summary>
		/// Holds a list of the ConditionalFormattingIds for all the
		/// properties that are formatted on this control.
		/// </summary>
		public List<int> AllPropertiesFormatted
		{
			get { return _allPropertiesFormatted; }
		}

		/// <summary>
		/// Dictionary that holds all the properties that are formatted by 
		/// the keyed type.
		/// </summary>
		public Dictionary<ConditionalFormattingType, List<int>> PropertiesFormattedByType
		{
			get { return _propertiesFormattedByType; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Causes the packets associated with this set to be synchronized to the packets from the passed in set.
		/// </summary>
		/// <param name="newSet">ConditionalFormattingSet : passed in set of packets that will be used to compare with the current set.</param>
		public void Reset(ConditionalFormattingSet newSet)
		{
			// The packets are replaced first so that the dictionaries and type set rebuilt below
			// reflect the new contents.
			AllPackets.Reset(newSet.AllPackets);
			InitializePacketsDictionaryAndPropertiesFormatted();
			SetConditionalFormattingCurrentTypes();

			AvailableBusinessProperties.Reset(newSet.AvailableBusinessProperties);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Initializes the Packetdictionary, PropertiesFormatted
		/// </summary>
		private void InitializePacketsDictionaryAndPropertiesFormatted()
		{
			_allPropertiesFormatted = new List<int>();
			_propertiesFormattedByType = new Dictionary<ConditionalFormattingType, List<int>>();
			_conditionalFormattingPacketDictionary = new Dictionary<ConditionalFormattingType, List<ConditionalFormattingPacket>>();

			foreach (ConditionalFormattingPacket formattingPacket in AllPackets)
			{
				// A packet with a database id is treated as stored. New packets are grouped by
				// type but do not add ids to the lists.
				bool LoadedFromBackend = formattingPacket.ConditionalFormattingId.HasValue;

				// Packets are grouped by type. For example, two BackgroundColor packets with ids 4
				// and 7 give one key holding both packets and the id list [4, 7].
				if (_conditionalFormattingPacketDictionary.ContainsKey(formattingPacket.FormattingType))
				{
					_conditionalFormattingPacketDictionary[formattingPacket.FormattingType].Add(formattingPacket);

					if (LoadedFromBackend)
					{
						// The key is added when the first packet of a type is seen, and only if
						// that packet is stored; otherwise the first stored packet of that type
						// adds it here.
						if (!_propertiesFormattedByType.ContainsKey(formattingPacket.FormattingType))
						{
							_propertiesFormattedByType.Add(formattingPacket.FormattingType, new List<int>());
						}
						_propertiesFormattedByType[formattingPacket.FormattingType].Add((int)formattingPacket.ConditionalFormattingId);
					}
				}
				else
				{
					_conditionalFormattingPacketDictionary.Add(formattingPacket.FormattingType, new List<ConditionalFormattingPacket> { formattingPacket });

					if (LoadedFromBackend)
					{
						_propertiesFormattedByType.Add(formattingPacket.FormattingType, new List<int> { (int)formattingPacket.ConditionalFormattingId });
					}
				}

				if (LoadedFromBackend)
				{
					// The id list for each type may hold duplicates, but the combined list holds
					// each id only once.
					if (!_allPropertiesFormatted.Contains((int)formattingPacket.ConditionalFormattingId))
					{
						_allPropertiesFormatted.Add((int)formattingPacket.ConditionalFormattingId);
					}
				}
			}
		}

		/// <summary>
		/// Sets the ConditionalFormattingCurrentTypes to the types the packetDictionary has
		/// </summary>
		private void SetConditionalFormattingCurrentTypes()
		{
			// An empty dictionary gives an empty set rather than null, so callers can always
			// enumerate the result.
			_conditionalFormattingCurrentTypes = ConditionalFormattingPacketDictionary.Any() ? new HashSet<ConditionalFormattingType>(ConditionalFormattingPacketDictionary.Keys) : new HashSet<ConditionalFormattingType>();
		}
		#endregion #Private Methods

	}
	#endregion #Class - ConditionalFormattingSet
}
