#region <<Using Directives>>
using System;
#endregion

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Collections for holding entities that add properties.
	/// </summary>
	[Serializable]
	public class CompositePropertyCollection : DisplayPropertiesCollection
	{
		#region <<Fields>>
		private bool? readOnly;
		private CompositeDisplayProperties baseProps;
		#endregion
		#region <<Properties>>
		/// <summary>
		/// Gets or sets a value indicating whether [is read only].
		/// If not set, the ReadOnly property of the individual DisplayProperties is entirely respected.
		/// </summary>
		/// <value><c>true</c> if [is read only]; otherwise, <c>false</c>.</value>
		public bool? ReadOnly
		{
			get { return this.readOnly; }
			set { this.readOnly = value; }
		}        
		#endregion
		#region <<Constructors>>
		/// <summary>
		/// Initializes a new instance for the given composite.
		/// </summary>
		/// <param name="baseProperties">The base property wich this is a part of.</param>
		public CompositePropertyCollection(CompositeDisplayProperties baseProperties)
		{
			this.baseProps = baseProperties;
		}
		#endregion
		#region <<Overrides>>
		/// <summary>
		/// Adds the specified property.
		/// </summary>
		/// <param name="property">The property.</param>
		public override void Add(IDisplayProperties property)
		{
			// Events are registered before the item is stored, so the parent composite reacts to
			// the child's name, add and delete events.
			if (property is DisplayPropertiesBase)
			{
				baseProps.RegisterDelegates((DisplayPropertiesBase)property);
			}
			else if (property is ExpandableProperty)
			{
				ExpandableProperty exp = property as ExpandableProperty;
				baseProps.RegisterDelegates(exp.Property);
			}
			base.Add(property);
		}
		#endregion 
	}
}
