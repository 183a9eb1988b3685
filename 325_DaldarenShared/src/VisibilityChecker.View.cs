using System;
using System.Collections;
using Daldaren.Shared.DrawingPrimitives;

// What part 020's drawing view reads of its visibility checker: a primitive checked on its own,
// and the entities the user shows or hides one by one (written from its callers; no part declares
// them).
namespace Daldaren.Shared
{
    /// <summary>
    /// An entity the user showed or hid in a view whatever its switches say.
    /// </summary>
    [Serializable]
    public class UserDefinedEntityVisibilityOverride
    {
        public UserDefinedEntityVisibilityOverride(Guid entityID, bool visible)
        {
            EntityID = entityID;
            Visible = visible;
        }

        public Guid EntityID { get; }

        public bool Visible { get; }
    }

    /// <summary>
    /// The entities the user showed or hid one by one in a view (the last setting of an entity
    /// counts).
    /// </summary>
    [Serializable]
    public class UserDefinedEntityVisibilityOverrideCollection : IEnumerable
    {
        /// <summary>
        /// The settings, oldest first (part 020's view clears them when its switches are reset).
        /// </summary>
        public ArrayList InnerList { get; } = new ArrayList();

        public int Count
        {
            get { return InnerList.Count; }
        }

        public void Add(UserDefinedEntityVisibilityOverride entry)
        {
            InnerList.Add(entry);
        }

        public IEnumerator GetEnumerator()
        {
            return InnerList.GetEnumerator();
        }

        /// <summary>
        /// The user's setting of the entity: true shown, false hidden, null none.
        /// </summary>
        public bool? GetVisibility(Guid entityID)
        {
            for (int i = InnerList.Count - 1; i >= 0; i--)
            {
                UserDefinedEntityVisibilityOverride entry = (UserDefinedEntityVisibilityOverride)InnerList[i];
                if (entry.EntityID == entityID)
                    return entry.Visible;
            }
            return null;
        }
    }

    public partial class VisibilityChecker
    {
        /// <summary>
        /// The entities the user showed or hid one by one; a hidden one's group is not shown.
        /// </summary>
        public UserDefinedEntityVisibilityOverrideCollection UserDefinedEntityVisibilityOverrides { get; } = new UserDefinedEntityVisibilityOverrideCollection();

        /// <summary>
        /// Whether the view shows the primitive, nothing left aside.
        /// </summary>
        public bool IsVisible(Primitive primitive)
        {
            return IsVisible(primitive, DrawingInfo.VisibilityModifiers.None);
        }
    }
}
