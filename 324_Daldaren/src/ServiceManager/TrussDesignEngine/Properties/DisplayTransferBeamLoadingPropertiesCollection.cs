/*
 * Display-side list of transfer beam loadings that wraps a TransferBeamLoadingPropertiesCollection
 * and keeps it in step with its DisplayLoadProperties children. The constructor that takes a
 * source copies it, builds one display child per item through the edit command, and then sorts.
 * After each add or property change, SortByNames clears the display names, sorts, numbers repeated
 * names and rebuilds ContainedCollection from the children. The New button calls
 * TransferBeamLoadingPropertiesActions, and each child gets a static Delete button.
 */
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;
using Daldaren.Engineering;

namespace Daldaren.ServiceManager.TrussDesignEngine.Properties
{
	[System.Serializable]
	public class DisplayTransferBeamLoadingPropertiesCollection : DisplayLoadPropertiesContainer
	{
		private TransferBeamLoadingPropertiesActions _actions;

		private TransferBeamLoadingPropertiesCollection _containedCollection;

		[Browsable(false)]
		public TransferBeamLoadingPropertiesCollection ContainedCollection
		{
			get
			{
				return _containedCollection;
			}
			set
			{
				_containedCollection = value;
			}
		}

		public DisplayTransferBeamLoadingPropertiesCollection(TransferBeamLoadingPropertiesCollection source, TransferBeamLoadingPropertiesActions actions)
		{
			_actions = actions;
			_containedCollection = new TransferBeamLoadingPropertiesCollection(source);
			CreateDisplayChildren();
			// Because this handler is set, any change to a child's property sorts and renumbers
			// the whole list.
			base.PropertyValueChanged = SortByNames;
			SortByNames(this);
		}

		/// <summary>
		/// Starts empty with only the New button, and creates no display children.
		/// </summary>
		public DisplayTransferBeamLoadingPropertiesCollection(TransferBeamLoadingPropertiesActions actions)
		{
			_actions = actions;
			_containedCollection = new TransferBeamLoadingPropertiesCollection();
			UpdateActionButtons();
		}

		public void SortByNames(IDisplayProperties props)
		{
			// Acts only when given a collection of this type. Each child's display name is cleared
			// before sorting, and names are renumbered after sorting.
			if (props is DisplayTransferBeamLoadingPropertiesCollection displayTransferBeamLoadingPropertiesCollection)
			{
				foreach (IDisplayProperties item in this)
				{
					((DisplayLoadProperties)item).UpdateDisplayName(null);
				}
				Sort();
				UpdateDisplayNames(displayTransferBeamLoadingPropertiesCollection);
				displayTransferBeamLoadingPropertiesCollection.UpdatedDisplayChildren();
			}
		}

		public void UpdateDisplayNames(DisplayTransferBeamLoadingPropertiesCollection displayCollection)
		{
			// Relies on the sort placing equal names next to each other: X, X, X, Y become X,
			// X(2), X(3), Y. The first of each run keeps its plain name, and the counter restarts
			// at 2 for each new run.
			int num = 2;
			if (displayCollection.Count == 0)
			{
				return;
			}
			string displayPropertyName = ((DisplayPropertiesBase)(displayCollection[0] as DisplayLoadProperties)).DisplayPropertyName;
			for (int i = 1; i < displayCollection.Count; i++)
			{
				DisplayLoadProperties displayLoadProperties = displayCollection[i] as DisplayLoadProperties;
				if (displayPropertyName.Equals(((DisplayPropertiesBase)displayLoadProperties).DisplayPropertyName))
				{
					string displayName = ((DisplayPropertiesBase)displayLoadProperties).DisplayPropertyName + "(" + num + ")";
					displayLoadProperties.UpdateDisplayName(displayName);
					num++;
				}
				else
				{
					num = 2;
					displayPropertyName = ((DisplayPropertiesBase)displayLoadProperties).DisplayPropertyName;
				}
			}
		}

		public override void UpdateAndSortChildrenNames()
		{
			SortByNames(this);
		}

		private void CreateDisplayChildren()
		{
			UpdateActionButtons();
			// Children are built from a copy of ContainedCollection, because
			// AddDisplayLoadProperties reaches UpdatedDisplayChildren, which clears and refills
			// ContainedCollection during this loop. If the command is unavailable, no children are
			// made and the final UpdatedDisplayChildren call leaves ContainedCollection empty.
			if (TrussDesignEngineUtility.Engine.GetCommand<EditTransferBeamLoadingCommand>((TrussDesignEngineCommandIdentifier)206) is EditTransferBeamLoadingCommand editTransferBeamLoadingCommand)
			{
				foreach (PropertiesBase item in new TransferBeamLoadingPropertiesCollection(ContainedCollection))
				{
					AddDisplayLoadProperties(editTransferBeamLoadingCommand.NewLoadProperties(null, null, item));
				}
			}
			UpdatedDisplayChildren();
		}

		internal void AddDisplayLoadProperties(DisplayLoadProperties displayLoadProps)
		{
			Add(displayLoadProps);
			UpdateActionButtons();
			SortByNames(this);
		}

		internal void UpdatedDisplayChildren()
		{
			// Refills the model list in the children's current order, so it follows the display
			// sort. Children whose base properties are null are skipped and get no parent or
			// Delete button.
			ContainedCollection.Clear();
			foreach (DisplayPropertiesBase item in this)
			{
				PropertiesBase baseProperties = item.GetBaseProperties();
				DisplayLoadProperties displayLoadProperties = item as DisplayLoadProperties;
				if (baseProperties != null)
				{
					ContainedCollection.Add(baseProperties);
					displayLoadProperties.ParentContainer = this;
					displayLoadProperties.UpdateActionButtons(new ObjectAction("Delete Transfer Beam Loading", (ActionType)3, TransferBeamLoadingPropertiesActions.DeleteLoadingPropertySet, (CommonActionOperation)3));
				}
			}
		}

		internal void UpdateActionButtons()
		{
			((System.Collections.CollectionBase)base.Actions).Clear();
			base.Actions.Add(new ObjectAction("New Transfer Beam Loading", (ActionType)3, _actions.AddLoadingPropertySet, (CommonActionOperation)1));
		}

		[Browsable(false)]
		public override string DisplayPropertyName => DisplayPropertyTypeName;

		[Browsable(false)]
		public override string DisplayPropertyTypeName => "Transfer Beam Loading";

		public override bool HasDynamicImage => true;

		public override Size ImageSize => new Size(800, 801);

		public override bool ForceImageSize => true;

		public override PropertiesBase GetBaseProperties()
		{
			// Returns the wrapped model collection itself, so callers see later rebuilds.
			return _containedCollection;
		}

		public override IDrawingPrimitive GetDrawingBuffer()
		{
			return new ImagePrimitiveCollection();
		}
	}
}
