using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// Object collection class containing MemberOption objects.
    /// </summary>
    public class EntityTypeMemberOptionCollection : Collection<EntityTypeMemberOption>
    {
        /// <summary>
        ///Returns the MemberOption object associated with the specified EntityTypeMember.
        /// </summary>
        public EntityTypeMemberOption this[EntityTypeMember mbrType]
        {
            // Returns the first option with that Type; AddMember keeps Types unique, but Add and
            // Insert do not.
            get
            {
                return this.FirstOrDefault(mbr => mbr.Type == mbrType);
            }
        }
        /// <summary>
        /// Returns the specified MemberOption.
        /// </summary>
        public EntityTypeMemberOption this[int index]
        {
            get
            {
                // Hides the base indexer with a read-only one; an out-of-range index throws
                // ArgumentOutOfRangeException.
                return base[index];
            }
        }

        #region convert to/from XML

        /// <summary>
        /// Generates a new EntityTypeMemberOptionCollection object based on the provided XML string.
        /// </summary>
        /// <param name="membersXML">String containing XML data.</param>
        /// <returns>A new EntityTypeMemberOptionCollection object.</returns>
        internal static EntityTypeMemberOptionCollection FromXML(EntityTypeUsageCategory usageCat, string membersXML)
        {
            EntityTypeMemberOptionCollection newMemberOptions = null;

            if (string.IsNullOrWhiteSpace(membersXML))
            {
                throw new System.Xml.XmlException("Empty XML string.");
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(membersXML);

            /* get the start of the collection container XML element ("<TypeMemberOptions>")  */
            XmlElement collectionElement = doc.DocumentElement;
            if (collectionElement == null)
            {
                string errMsg = string.Format("Missing XML element tag ('{0}').", XmlTags.XmlTypeMemberOptionCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            if (collectionElement.Name != XmlTags.XmlTypeMemberOptionCollectionHeader)
            {
                string errMsg = string.Format("Unexpected XML element tag ('{0}').  Expected tag '{1}'.", collectionElement.Name, XmlTags.XmlTypeMemberOptionCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            /* get the expected collection count "Count="X"" */
            XmlAttribute countElement = (XmlAttribute)collectionElement.Attributes.GetNamedItem(XmlTags.XmlTypeMemberOptionCollectionCount);
            if (countElement == null)
            {
                string errMsg = string.Format("Missing XML attribute ('{0}') in element '{1}'.", XmlTags.XmlTypeMemberOptionCollectionCount, XmlTags.XmlTypeMemberOptionCollectionHeader);
                throw new System.Xml.XmlException(errMsg);
            }

            // Convert.ToInt32 throws FormatException or OverflowException for bad or out-of-range
            // text, not XmlException.
            int expectedCollCount = System.Convert.ToInt32(countElement.Value);

            /* get each MemberOption XML element in the collection */
            newMemberOptions = new EntityTypeMemberOptionCollection();
            // Each child node is cast to XmlElement, so a comment or text node in the list throws
            // InvalidCastException.
            foreach (XmlElement memberElement in collectionElement.ChildNodes)
            {
                EntityTypeMemberOption newMember = EntityTypeMemberOption.FromXML(usageCat, memberElement.OuterXml);
                // AddMember drops a second option with the same Type, so a repeated Type makes the
                // count check below fail.
                newMemberOptions.AddMember(newMember);
            }

            // Runs before the defaults fix-up, so that fix-up never sees a collection whose size
            // disagrees with Count.
            if (newMemberOptions.Count != expectedCollCount)
            {
                string errMsg = "Number of EntityTypes defined in the collection does not match the collection's Count value.";
                throw new System.Xml.XmlException(errMsg);
            }

            // ensure that all the member defaults are in this collection
            foreach (var member in newMemberOptions)
            {
                // A DefaultType that names no member in this collection is redirected to the first
                // member's Type.
                if (!newMemberOptions.Contains(member.DefaultType))
                {
                    // Index 0 exists here whenever the loop body runs, because the loop only
                    // iterates a non-empty collection.
                    member.DefaultType = newMemberOptions[0].Type;
                }
            }

            return newMemberOptions;
        }


        /// <summary>
        /// Converts the EntityTypeMemberOptionCollection to an XML formatted string.
        /// </summary>
        /// <param name="membersColl">EntityTypeMemberOptionCollection object to convert to an XML formatted string.</param>
        /// <returns>A XML formatted string that represents the object.</returns>
        internal static string ToXML(EntityTypeMemberOptionCollection membersColl)
        {
            if (membersColl == null)
            {
                // A null collection gives an empty string, which FromXML then rejects as an empty
                // XML string.
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();

            /* create the parent element ("<TypeMemberOptions>") */
            XmlElement parentElement = doc.CreateElement(XmlTags.XmlTypeMemberOptionCollectionHeader);

            /* create and set the Count attribute value */
            parentElement.SetAttribute(XmlTags.XmlTypeMemberOptionCollectionCount, membersColl.Count.ToString());

            /* now convert each individual MemberOption object and add its XML data to the parent document */
            foreach (EntityTypeMemberOption member in membersColl)
            {
                string memberXml = EntityTypeMemberOption.ToXML(member);
                if (string.IsNullOrWhiteSpace(memberXml))
                {
                    // If any member yields empty XML, the whole collection serialises to an empty
                    // string.
                    return string.Empty;
                }

                XmlDocumentFragment docFrag1 = doc.CreateDocumentFragment();
                docFrag1.InnerXml = memberXml;

                parentElement.AppendChild(docFrag1);
            }
            /* done with all the object conversions - return */

            doc.AppendChild(parentElement);

            return doc.OuterXml;
        }
        #endregion

        #region public properties and methods

        /// <summary>
        /// Adds the specified MemberOption object to the collection.
        /// Does nothing if the collection already contains this MemberOption.
        /// </summary>
        /// <param name="member">MemberOption object to add.</param>
        internal void AddMember(EntityTypeMemberOption member)
        {
            if (member == null)
            {
                throw new System.ArgumentNullException("The MemberOption object to be added is null.");
            }

            // Types are unique by this check; a second option with the same Type is dropped
            // silently with no error.
            if (!this.Contains(member.Type))
            {
                this.Add(member);
            }
        }

        /// <summary>
        /// Adds a collection of MemberOption objects to the collection.
        /// </summary>
        internal void AddRange(IEnumerable<EntityTypeMemberOption> coll)
        {
            if (coll == null)
            {
                throw new System.ArgumentNullException("The MemberOption Collection to be added is null.");
            }

            foreach (EntityTypeMemberOption aMember in coll)
            {
                this.AddMember(aMember);
            }
        }

        /// <summary>
        /// Returns the MemberOption object for the specified member type.
        /// </summary>
        public EntityTypeMemberOption Find(EntityTypeMember mbrType)
        {
            return this[mbrType];
        }
        /// <summary>
        /// Returns the MemberOption object for the specified member name.
        /// </summary>
        public EntityTypeMemberOption Find(string name)
        {
            // Name match ignores case using the current culture; the first match wins even if
            // names repeat.
            return this.FirstOrDefault(mbr => string.Compare(mbr.TypeName, name, true) == 0);
        }
        /// <summary>
        /// Returns true if a MemberOption object with the specified Type exists in the collection, false otherwise.
        /// </summary>
        public bool Contains(EntityTypeMember mbrType)
        {
            return this.Find(mbrType) != null;
        }
        /// <summary>
        /// Returns true if a MemberOption object with the specified Name exists in the collection, false otherwise.
        /// </summary>
        public bool Contains(string name)
        {
            return this.Find(name) != null;
        }

        /// <summary>
        /// Returns the next masterward MemberType that should be used in cases where the current default member type should be overridden.
        /// </summary>
        public EntityTypeMemberOption FindMasterDefaultMember()
        {
            // The first option whose DefaultType points to itself, or null if there is none.
            return this.FirstOrDefault(mbr => mbr.Type == mbr.DefaultType);
        }

        /// <summary>
        /// Swaps two member types in this collection.
        /// </summary>
        /// <param name="index1">Index of the first member.</param>
        /// <param name="index2">Index of the second member.</param>
        /// <returns>Returns true if the member positions were swapped, false if not.</returns>
        internal bool SwapMemberTypePositions(int index1, int index2)
        {
            bool swapMade = false;

            // Out-of-range indexes return false instead of throwing; equal indexes count as a swap
            // and leave the order unchanged.
            if (index1 >= 0 && index1 < this.Count &&
                   index2 >= 0 && index2 < this.Count)
            {
                // Swaps through Items directly, so SetItem overrides are not run for the swap.
                EntityTypeMemberOption member = this.Items[index1];
                Items[index1] = Items[index2];
                Items[index2] = member;
                swapMade = true;
            }
            return swapMade;
        }

        /// <summary>
        /// Finds the first visible member type.  This is used in cases where no valid member type has been defined.
        /// </summary>
        /// <returns>The first valid member type encountered in the collection.</returns>
        internal EntityTypeMember FirstVisibleMemberType()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this.Items[i].Visible)
                {
                    return this.Items[i].Type;
                }
            }
            // The fallback when the collection is empty or has no visible member.
            return EntityTypeMember.None;
        }

        /// <summary>
        /// Returns a deep copy of this collection and its members.
        /// </summary>
        /// <returns>A new EntityTypeMemberOptionCollection object that is a deep copy of this one.</returns>
        public EntityTypeMemberOptionCollection Copy()
        {
            EntityTypeMemberOptionCollection newColl = new EntityTypeMemberOptionCollection();
            foreach (EntityTypeMemberOption member in this)
            {
                // AddMember keeps the first option of each Type, so a source holding duplicate
                // Types gives a shorter copy.
                newColl.AddMember(member.Copy());
            }
            return newColl;
        }
        #endregion
    }
}
