/*
 * Pseudo-property setting whose value is always one SubpropertyCollection, so the grid can expand
 * a subcomponent's settings under a parent component. Writes are discarded. ValueChanged
 * subscribers are attached to both this setting and the collection, so changes in nested settings
 * are also reported here. Each update first points the collection at the current component's
 * subcomponent.
 */
using System;
using System.ComponentModel;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Provides editor support for controlling display settings of a "virtual" subproperty collection.
	/// </summary>
	/// <typeparam name="TComponent"></typeparam>
	/// <typeparam name="TSubcomponent"></typeparam>
	public class SubpropertyCollectionPropertyDisplaySettings<TComponent, TSubcomponent> : PseudoPropertyDisplaySetting<TComponent, SubpropertyCollection<TComponent, TSubcomponent>>
	{
		private readonly SubpropertyCollection<TComponent, TSubcomponent> _subpropertyCollection;

		internal SubpropertyCollectionPropertyDisplaySettings(IDisplaySettings<TComponent> parent, string name, Func<TComponent, TSubcomponent> getComponentExpression) : base(name, null, null)
		{
			if (name == null) { throw new ArgumentNullException("name"); }
			if (getComponentExpression == null) { throw new ArgumentNullException("getComponentExpression"); }

			_subpropertyCollection = new SubpropertyCollection<TComponent, TSubcomponent>(parent, getComponentExpression);

			// Always returns the same collection instance, whichever component is asked.
			_getExpression = component => _subpropertyCollection;
			// Writes are accepted and ignored, because the collection itself is not replaceable.
			_setExpression = (component, value) => { };
		}

		public override event EventHandler<PropertyChangedEventArgs> ValueChanged
		{
			add
			{
				base.ValueChanged += value;
				_subpropertyCollection.ValueChanged += value;
			}
			remove
			{
				base.ValueChanged -= value;
				_subpropertyCollection.ValueChanged -= value;
			}
		}

		public SubpropertyCollection<TComponent, TSubcomponent> SubPropertyCollection { get { return _subpropertyCollection; } }

		protected override void OnUpdate(TComponent component)
		{
			// Runs before the base update, so the collection refers to the new subcomponent by the
			// time base processing happens.
			_subpropertyCollection.SetSubcomponent(component);
			base.OnUpdate(component);
		}
	}
}
