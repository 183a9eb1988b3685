using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

// The bill of materials' shopping cart schemes (part 020's BOM view edits the job's cart and keeps
// named copies of it in a library): a scheme's settings, the library of schemes, and their display
// properties for the property grid.
namespace Daldaren.Shared.DisplayProperties.BillOfMaterials
{
    /// <summary>
    /// A shopping cart scheme: its name and identity (the cart's groups are held as its items).
    /// </summary>
    [Serializable]
    public class ShoppingCartProperties : PropertiesBase
    {
        public ShoppingCartProperties()
        {
            InitializeDefaultValues();
        }

        public string Name { get; set; }

        public Guid ID { get; set; }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            ID = Guid.NewGuid();
        }

        /// <summary>A copy with its own list of items (the same identity until reset).</summary>
        public ShoppingCartProperties CreateCopy()
        {
            ShoppingCartProperties copy = new ShoppingCartProperties();
            copy.Name = Name;
            copy.ID = ID;
            foreach (object item in this)
            {
                PropertiesBase properties = item as PropertiesBase;
                if (properties != null)
                    copy.Add((PropertiesBase)properties.Clone());
            }
            return copy;
        }
    }

    /// <summary>
    /// The library of shopping cart schemes, in the order the user keeps them.
    /// </summary>
    [Serializable]
    public class ShoppingCartPropertiesContainer : PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        /// <summary>The scheme of that name, or null.</summary>
        public ShoppingCartProperties Find(string name)
        {
            foreach (object item in this)
            {
                ShoppingCartProperties properties = item as ShoppingCartProperties;
                if (properties != null && properties.Name == name)
                    return properties;
            }
            return null;
        }
    }

    /// <summary>
    /// A shopping cart scheme as the property grid shows it.
    /// </summary>
    [Serializable]
    public class DisplayShoppingCartProperties : DisplayPropertiesBase
    {
        public DisplayShoppingCartProperties()
            : this(new ShoppingCartProperties())
        {
        }

        public DisplayShoppingCartProperties(ShoppingCartProperties properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public ShoppingCartProperties ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => ContainedProperties.Name;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => "Shopping Cart";

        /// <summary>A display copy over a copy of the scheme.</summary>
        public DisplayPropertiesBase CreateCopy()
        {
            return new DisplayShoppingCartProperties(ContainedProperties.CreateCopy());
        }

        /// <summary>Gives the scheme a new identity (a copy kept as a new scheme).</summary>
        public void ResetIDs()
        {
            ContainedProperties.ID = Guid.NewGuid();
        }
    }

    /// <summary>
    /// The library of shopping cart schemes as the property grid shows it.
    /// </summary>
    [Serializable]
    public class DisplayShoppingCartPropertiesContainer : DisplayPropertiesBase
    {
        public DisplayShoppingCartPropertiesContainer(ShoppingCartPropertiesContainer properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public ShoppingCartPropertiesContainer ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => "Shopping Cart Schemes";

        [Browsable(false)]
        public override string DisplayPropertyTypeName => "Shopping Cart Schemes";
    }
}
