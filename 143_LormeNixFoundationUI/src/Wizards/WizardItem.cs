/*
 * Pairs a wizard page type with its instance, which WizardLauncher creates on first use; all
 * constructors chain to the two-argument one.
 */
using System;

namespace LormeNix.Foundation.UI.Wizards
{
	public class WizardItem
	{
		#region Fields

		private Type _wizardType;
		private object _instance;

		#endregion

		#region CTors

		public WizardItem()
			: this(null, null)
		{
			
		}

		public WizardItem(Type wizardType)
			: this(wizardType, null)
		{
		}

		public WizardItem(Type wizardType, object instance)
		{
			_wizardType = wizardType;
			_instance = instance;
		}

		#endregion

		#region Properties

		public Type WizardType
		{
			get { return _wizardType; }
			set { _wizardType = value; }
		}

		public object Instance
		{
			get { return _instance; }
			set { _instance = value; }
		}

		#endregion
	}
}
