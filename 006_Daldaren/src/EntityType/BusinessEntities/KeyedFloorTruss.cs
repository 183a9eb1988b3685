/*
 * Wraps a floor truss with two flags, whether its key entry is New or Changed and whether it marks
 * the Top or Bottom of the key. Values are set only by the constructors and exposed through
 * read-only properties, so an entry never changes after creation.
 */
using Daldaren.Entity;

namespace Daldaren.EntityType.BusinessEntities
{
	class KeyedFloorTruss
	{
		public enum KeyChangeType { New, Changed };
		public enum KeyDetailType { Top, Bottom };
		/// <summary>
		/// Being private, this leaves callers only the constructors that set every field.
		/// </summary>
		private KeyedFloorTruss ()
		{
		}
		public KeyedFloorTruss (IFloorTruss floorTruss, KeyChangeType keyChangeType, KeyDetailType keyDetailType)
		{
			containedFloorTruss = floorTruss;
			changeType = keyChangeType;
			detailType = keyDetailType;
		}
		/// <summary>
		/// Copies the wrapper's three fields, but the truss itself is shared by reference with the
		/// source entry.
		/// </summary>
		public KeyedFloorTruss (KeyedFloorTruss keyDetailKeyedEntity)
		{
			containedFloorTruss = keyDetailKeyedEntity.containedFloorTruss;
			changeType = keyDetailKeyedEntity.changeType;
			detailType = keyDetailKeyedEntity.detailType;
		}
		public IFloorTruss ContainedFloorTruss
		{
			get { return containedFloorTruss; }
		}
		public KeyChangeType ChangeType
		{
			get { return changeType; }
		}
		public KeyDetailType DetailType
		{
			get { return detailType; }
		}
		private IFloorTruss containedFloorTruss;
		private KeyChangeType changeType;
		private KeyDetailType detailType;
	}
}
