using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry.Objects;
using LormeNix.Persistence.Utilities;

namespace Daldaren.ServiceInterfaces.Options
{
	/// <summary>
	/// Holds an option entity's parent and its modification data by ID, so they can later be
	/// compared against the current state.
	/// </summary>
	[Serializable]
	public abstract class OptionModifyState : IOptionModifyState, ISpecializedUndoRedoMemento
	{
		IEntity ent;		
		IEntityParent _parent;
		Dictionary<int, IOptionModifyData> stateData;
		
		protected OptionModifyState()
		{
		}

		public OptionModifyState(IOptionModify entity)
		{
			ent = entity;
			_parent = ent.Parent;
			stateData = new Dictionary<int, IOptionModifyData>();
		}

		#region ISpecializedUndoRedoMemento implementations

		/// <summary>
		/// The order entity, parent, data must match what SetData unpacks. The values go into a new
		/// array, so later Add calls do not change this memento.
		/// </summary>
		UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
		{
			IOptionModifyData[] data = stateData.Values.ToArray();
			return new UndoRedoMemento(new object[] { this.ent, _parent, data });
		}

		void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
		{
			ent = (IOptionModify)((object[])memento.StateData)[0];
			_parent = (IEntityParent)((object[])memento.StateData)[1];
			IOptionModifyData[] data = (IOptionModifyData[])((object[])memento.StateData)[2];
			// Rebuilt keyed by each item's ID; two items with the same ID would throw here.
			stateData = new Dictionary<int, IOptionModifyData>();
			for(int i=0; i<data.Length; i++)
			{
				stateData.Add(data[i].ID, data[i]);
			}
		}
		#endregion ISpecializedUndoRedoMemento implementations

		#region IOptionModifyState implementations

		public IEntity Entity
		{
			get	{return ent;}
		}

		public IEntityParent Parent
		{
			get { return _parent;}
			// Null is ignored, so only IdentifyModifications can clear the parent.
			set
			{
				if (value != null)
				{
					_parent = value;
				}
			}
		}

		public void Add(IOptionModifyData value)
		{
			// A second value with the same ID replaces the first.
			stateData[value.ID] = value;
		}

		public IOptionModifyData this[int index]
		{
			get
			{
				// Returns null for an ID with no stored data.
				IOptionModifyData result;
				stateData.TryGetValue(index, out result);
				return result;
			}
			set
			{
				stateData[index] = value;
			}
		}

		/// <summary>
		/// Drops every entry equal to the current state, so Updates then yields only real changes.
		/// Returns true only when no entry differs and the parent is the same object.
		/// </summary>
		public bool IdentifyModifications(IOptionModifyState currentState)
		{
			// Loop through the data, get current data from currentState.
			// Compare data with currentState data. if they are equal
			// remove it from this state.  If not, keep it.
			// 
			bool noDifferences = true;
			// Keys are collected first because removing from a dictionary while enumerating it
			// throws.
			List<int> removeIfEqual = new List<int>();
			
			foreach (int key in stateData.Keys)
			{
				if (stateData[key].CompareContents(currentState[key]))
				{
					removeIfEqual.Add(key);
				}
				else
				{
					noDifferences = false;
				}
			}
			                                   
			foreach (int key in removeIfEqual)
			{
				stateData.Remove(key);
			}

			// For the current state, return false as long as it is not the same as the parent.
			// for now only parents that are not the same mean change.  We don't care about lost
			// or gained parent id.
			if(this._parent == currentState.Parent)
			{
				// Clearing the parent marks it as unchanged.
				this._parent = null;
			}
			else
			{
				noDifferences = false;
			}

			return noDifferences;
		}

		public IEnumerable<IOptionModifyData> Updates
		{
			get 
			{
				foreach (IOptionModifyData data in stateData.Values)
				{
					yield return data;
				}
			}
		}

		public virtual bool CheckForConflicts(int index)
		{
			// default position
			return false;
		}

		#endregion
	}
}
