using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Reporting.Controls
{
	/// <summary>
	/// Extends PriorityBinding class to allow it to be constructed from markup
	/// </summary>
	public class PriorityBinding : MarkupExtension
	{
		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2)
		{
			// Each larger constructor chains to the next smaller one, so bindings are added in
			// argument order and that order sets their priority.
			_priorityBinding = new System.Windows.Data.PriorityBinding();

			_priorityBinding.Bindings.Add(binding1);
			_priorityBinding.Bindings.Add(binding2);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3) : this(binding1, binding2)
		{
			_priorityBinding.Bindings.Add(binding3);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4) : this(binding1, binding2, binding3)
		{
			_priorityBinding.Bindings.Add(binding4);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5) : this(binding1, binding2, binding3, binding4)
		{
			_priorityBinding.Bindings.Add(binding5);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6) : this(binding1, binding2, binding3, binding4, binding5)
		{
			_priorityBinding.Bindings.Add(binding6);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7) : this(binding1, binding2, binding3, binding4, binding5, binding6)
		{
			_priorityBinding.Bindings.Add(binding7);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8) : this(binding1, binding2, binding3, binding4, binding5, binding6, binding7)
		{
			_priorityBinding.Bindings.Add(binding8);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9) : this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8)
		{
			_priorityBinding.Bindings.Add(binding9);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10) : this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9)
		{
			_priorityBinding.Bindings.Add(binding10);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10, BindingBase binding11) : this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9, binding10)
		{
			_priorityBinding.Bindings.Add(binding11);
		}

		/// <summary>
		/// Constructs a Binding class with up to 12 bindings.
		/// </summary>
		public PriorityBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10, BindingBase binding11, BindingBase binding12) : this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9, binding10, binding11)
		{
			_priorityBinding.Bindings.Add(binding12);
		}

		public string BindingGroupName
		{
			get { return _priorityBinding.BindingGroupName; }
			set { _priorityBinding.BindingGroupName = value; }
		}

		/// <summary>
		/// Further bindings can be added here beyond the constructor arguments; they take the
		/// lowest priority.
		/// </summary>
		public Collection<BindingBase> Bindings
		{
			get { return _priorityBinding.Bindings; }
		}

		public int Delay
		{
			get { return _priorityBinding.Delay; }
			set { _priorityBinding.Delay = value; }
		}

		public object FallbackValue
		{
			get { return _priorityBinding.FallbackValue; }
			set { _priorityBinding.FallbackValue = value; }
		}

		public string StringFormat
		{
			get { return _priorityBinding.StringFormat; }
			set { _priorityBinding.StringFormat = value; }
		}

		public object TargetNullValue
		{
			get { return _priorityBinding.TargetNullValue; }
			set { _priorityBinding.TargetNullValue = value; }
		}

		/// <summary>
		/// Delegates entirely to the wrapped binding, so the result is the same as declaring a
		/// PriorityBinding element.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return _priorityBinding.ProvideValue(serviceProvider);
		}

		/// <summary>
		/// Created only in the constructors; because every constructor chains to the two-argument
		/// one, it is never null.
		/// </summary>
		private global::System.Windows.Data.PriorityBinding _priorityBinding;
	}
}
