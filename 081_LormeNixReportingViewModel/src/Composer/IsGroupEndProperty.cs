using System.ComponentModel;

using LormeNix.Reporting.ComposerModel.Document;

namespace LormeNix.Reporting.ViewModel.Composer
{
	internal class IsGroupEndProperty : ReflectedComposerProperty
	{
		public override bool IsReadOnly
		{
			get
			{
				// Non-container sources are always editable.
				bool result = false;
				ReportBlockContainer blockContainer = Source as ReportBlockContainer;

				if (blockContainer != null)
				{
					// The IsGroupEnd property is read-only when the block container has no context group head.
					if (blockContainer.ContextGroupHead == null)
					{
						result = true;
					}
				}

				return result;
			}
		}

		#region Public Methods

		public IsGroupEndProperty(ComposerItem source, PropertyDescriptor propertyInfo)
			: base(source, propertyInfo)
		{
		}

		#endregion
	}
}
