/*
 * Wraps each value of an enum type with its name and a display string looked up from resources
 * under the key "<enum type name>_<value name>". BuildList gives one item per declared value,
 * sorted by display text. Create builds a single item and leaves the display string empty when the
 * value is not declared in the enum.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.View
{
    public class EnumItem<TEntity> : IEnumType
    {
        public TEntity Item { get; private set; }

        public string Name { get; private set; }

        public string ItemDisplayString { get; private set; }

        public EnumItem(TEntity enumItem, string itemDisplayString)
        {
            Item = enumItem;
            // For a declared value this is its member name; for an undeclared value ToString gives
            // the number as text.
            Name = enumItem.ToString();
            ItemDisplayString = itemDisplayString;
        }

        public bool IsMatch(string enumName)
        {
            // Ordinal, case-sensitive comparison against the stored name.
            return Name == enumName;
        }

        public static List<EnumItem<TEntity>> BuildList()
        {
            List<EnumItem<TEntity>> list = new List<EnumItem<TEntity>>();

            // Enum.GetValues throws ArgumentException when TEntity is not an enum type.
            foreach (TEntity item in Enum.GetValues(typeof(TEntity)))
            {
                string itemDisplayString = MaterialManagementUIHelpers.GetResourceString(string.Format("{0}_{1}", item.GetType().Name, item));
                list.Add(new EnumItem<TEntity>(item, itemDisplayString));
            }

            // Sort the items display string then return the list
            list.Sort((a, b) => { return string.Compare(a.ItemDisplayString, b.ItemDisplayString); });  
                     
            return list;
        }

        public static EnumItem<TEntity> Create(TEntity enumValue)
        {
            string enumItemDisplayString;

            if (!Enum.IsDefined(typeof(TEntity), enumValue))
            {
                enumItemDisplayString = string.Empty;
            }
            else
            {
                enumItemDisplayString = MaterialManagementUIHelpers.GetResourceString(string.Format("{0}_{1}", enumValue.GetType().Name, enumValue));
            }

            return new EnumItem<TEntity>(enumValue, enumItemDisplayString);
        }
    }
}
