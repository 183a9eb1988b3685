using System;
using System.Collections.Generic;
using System.Collections;
using Daldaren.Utilities;
using Daldaren.Serialization;
using Daldaren.Interfaces.BillOfMaterials.Enums;



namespace Daldaren.Interfaces.BillOfMaterials
{
    public class DisplayProductSpecificationChangeLog : ICollection<DisplayProductSpecificationChangeInfo>
    {
        List<DisplayProductSpecificationChangeInfo> _innerList = new List<DisplayProductSpecificationChangeInfo>();

        public DisplayProductSpecificationChangeLog()
        {
        }

        public DisplayProductSpecificationChangeLog(DisplayProductSpecificationChangeLog other)
        {
            _innerList.AddRange(other._innerList);
        }

        public bool TryGetOriginal(Daldaren.Shared.DisplayProperties.DisplayProductSpecification modified, out Daldaren.Shared.DisplayProperties.DisplayProductSpecification original)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                var container = _innerList[i];
                if (container.Modified.SameContents(modified))
                {
                    original = container.Original;
                    return true;
                }
            }
            original = null;
            return false;
        }

        public bool TryGetModified(Daldaren.Shared.DisplayProperties.DisplayProductSpecification original, out Daldaren.Shared.DisplayProperties.DisplayProductSpecification modified)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                var container = _innerList[i];
                if (container.Original.SameContents(original, false))
                {
                    modified = container.Modified;
                    return true;
                }
            }
            modified = null;
            return false;
        }

        #region ICollection<DisplayProductSpecificationChangeInfo> Members

        public int Count
        {
            get { return _innerList.Count; }
        }

        public void Add(DisplayProductSpecificationChangeInfo pair)
        {
            _innerList.Add(pair);
        }

        public bool Contains(DisplayProductSpecificationChangeInfo pairToCheck)
        {
            for (int i = _innerList.Count - 1; i >= 0; i--)
            {
                DisplayProductSpecificationChangeInfo info = _innerList[i];
                if (pairToCheck.Modified.SameContents(info.Modified) && pairToCheck.Original.SameContents(info.Original))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Remove(DisplayProductSpecificationChangeInfo pairToRemove)
        {
            for (int i = _innerList.Count - 1; i >= 0; i--)
            {
                DisplayProductSpecificationChangeInfo info = _innerList[i];
                if (pairToRemove.Modified.SameContents(info.Modified) && pairToRemove.Original.SameContents(info.Original))
                {
                    _innerList.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(DisplayProductSpecificationChangeInfo[] array, int arrayIndex)
        {
            _innerList.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public void Clear()
        {
            _innerList.Clear();
        }

        #endregion

        #region IEnumerable<DisplayProductSpecificationChangeInfo> Members

        public IEnumerator<DisplayProductSpecificationChangeInfo> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        public bool RemoveByModified(Daldaren.Shared.DisplayProperties.DisplayProductSpecification modified)
        {
            for (int i = _innerList.Count - 1; i >= 0; i--)
            {
                DisplayProductSpecificationChangeInfo info = _innerList[i];
                if (modified.SameContents(info.Modified))
                {
                    _innerList.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        public bool RemoveByOriginal(Daldaren.Shared.DisplayProperties.DisplayProductSpecification original)
        {
            for (int i = _innerList.Count - 1; i >= 0; i--)
            {
                DisplayProductSpecificationChangeInfo info = _innerList[i];
                if (original.SameContents(info.Original))
                {
                    _innerList.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }
    }

    [Serializable]
    public class HierarchicalBitfieldEnum<T> : Daldaren.Utilities.BitFieldEnum<T>
       where T : BitFieldEnum<T>
    {
        TypeAndCharacteristicCategories _category;

        public TypeAndCharacteristicCategories Category
        {
            get
            {
                return _category;
            }
        }

        protected HierarchicalBitfieldEnum()
          : base()
        {
        }

        public HierarchicalBitfieldEnum(IEnumerable<Daldaren.Utilities.BitFieldEnumMember> values)
          : base(values)
        {
        }

        public HierarchicalBitfieldEnum( Daldaren.LocalizedStrings.Strings.ID nameId, Guid id, string suffix=null, TypeAndCharacteristicCategories category = null)
          : base(Daldaren.LocalizedStrings.Strings.Text(nameId), id, suffix)
        {
            _category = category;
        }
        
    }
}

namespace Daldaren.Interfaces.BillOfMaterials.Enums
{
    using Daldaren.LocalizedStrings;
    using System.Runtime.Serialization;
    using Daldaren.Interfaces;

    [Serializable]
    public sealed class TypeAndCharacteristicCategories : Daldaren.Utilities.BitFieldEnum<TypeAndCharacteristicCategories>, IPersist, ISerializable
    {
        TypeAndCharacteristicCategories(Strings.ID nameId, Guid id, string suffix = null)
          : base(Strings.Text(nameId), id, suffix)
        {
        }

        TypeAndCharacteristicCategories(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>A 'Connecters' enumeration value.</summary>
        public static TypeAndCharacteristicCategories ConnectorsAttachmentType = new TypeAndCharacteristicCategories(Strings.ID.AttachmentAttribute_Connectors, new Guid("63DE0AD9-E10A-44DA-80C8-873A88248741"));
        /// <summary>A 'Standard beam' enumeration value.</summary>
        public static TypeAndCharacteristicCategories StandardBeamsLocation = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_Location, new Guid("B3FF85BA-66B8-41C9-8A58-D81E3A415874"));


        public static TypeAndCharacteristicCategories BeamsJustification = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_BeamJustification, new Guid("FE03E469-C394-4E54-9B85-50255A8CD36C"));
        /// <summary>A 'Block' enumeration value.</summary>
        public static TypeAndCharacteristicCategories BlockWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_Block, new Guid("672BAD80-D7EA-40AB-8974-48ED90AD0D42"));
        /// <summary>A 'FillerWall' enumeration value.</summary>
        public static TypeAndCharacteristicCategories FillerWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_FillerWall, new Guid("9459EE46-C1E3-4220-A401-AC931F3A0941"));
        /// <summary>A 'HeaderWall' enumeration value.</summary>
        public static TypeAndCharacteristicCategories HeaderWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_HeaderWall, new Guid("E89523BB-B904-4502-A55F-89F388F36D0A"));
        /// <summary>A 'PlatesWall' enumeration value.</summary>
        public static TypeAndCharacteristicCategories PlatesWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_PlatesWall, new Guid("57E4AAF5-FEFE-4F0E-8D59-03AE56B649C3"));
        /// <summary>A 'SillWall' enumeration value.</summary>
        public static TypeAndCharacteristicCategories SillWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_SillWall, new Guid("F6B26967-4355-4F8E-9766-0AB553892820"));
        /// <summary>A 'StudWall' enumeration value.</summary>
        public static TypeAndCharacteristicCategories StudWall = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_StudWall, new Guid("3AE6CFEA-B084-4DDC-B776-5D0B1DF2B7B1"));


        /// <summary>A 'Location' enumeration value.</summary>
        public static TypeAndCharacteristicCategories Location = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_Location, new Guid("2A812965-CA18-472F-85B2-67CEEB8CA19C"));
        /// <summary>A 'Bearing Type' enumeration value.</summary>
        public static TypeAndCharacteristicCategories BearingType = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_BearingType, new Guid("D226F6DB-127A-4A02-8F07-F6321F253225"));
        /// <summary>A 'Fabrication Type' enumeration value.</summary>
        public static TypeAndCharacteristicCategories FabricationType = new TypeAndCharacteristicCategories(Strings.ID.TypeCategory_FabricationType, new Guid("1D4295CA-A518-4179-92D4-20A90CC474F6"));
    }

}

namespace Daldaren.Interfaces.BillOfMaterials.Enums
{
    using System.Collections.Generic;
    using Daldaren.Shared.MemberClassifications;

    public static class MemberTypeHelper
    {
        public static IEnumerable<Type> GetMemberTypes()
        {
            yield return typeof(BeamMemberTypes);
            yield return typeof(CeilingMemberTypes);
            yield return typeof(ConnectorMemberTypes);
            yield return typeof(FloorMemberTypes);
            yield return typeof(LedgerMemberTypes);
            yield return typeof(PostMemberTypes);
            yield return typeof(RoofMemberTypes);
            yield return typeof(UserDefinedAppCatTypes);
            yield return typeof(WallMemberTypes);
        }
    }

}
