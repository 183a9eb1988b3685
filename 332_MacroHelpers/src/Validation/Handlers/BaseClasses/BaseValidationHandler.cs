using System;
using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.BaseClasses
{
	public abstract class BaseValidationHandler
	{
		/// <summary>
		/// Is children nodes atleast
		/// </summary>
		public virtual bool HasChildNodes => true;


		public abstract ValidationCategory Category { get; }

		public abstract bool UtilizesBaselineFile { get; }


		/// <summary>
		/// General nodes that exist at a program level, these only get used when the user has selected to save ALL validation items. Just destinctly for 'PROGRAM' capture test
		/// </summary>
		public virtual IEnumerable<IMacroValidationNode> ValidationNodes_Program()
		{
			// Yields nothing by default; handlers that have program-level nodes override this.
			yield break;
		}

		/// <summary>
		/// All nodes for this Items type
		/// </summary>
		public abstract IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view);
		public abstract IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view);
		public abstract bool IsMyValidation(IMacroValidationNode node);
		public abstract BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null);

		/// <summary>
		/// By default each node is its own group, so CreateValidation gets one node at a time.
		/// </summary>
		public virtual IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
		{
			foreach (var node in nodes)
			{
				yield return new List<IMacroValidationNode> { node };
			}
		}

		/// <summary>
		/// A null name means this handler writes no baseline file.
		/// </summary>
		public virtual string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
		{ 
			fileData = null;
			return null;
		}

		public virtual object GetValidationData_SelectedEntities(IViewRouter view)
		{
			return null;
		}
		public virtual object GetValidationData_Job(IViewRouter view)
		{
			return null;
		}
		public virtual object GetValidationData_Program()
		{
			return null;
		}

		/// <summary>
		/// Groups items by key while keeping their first-seen order inside each list. An empty
		/// collection gives an empty dictionary, and a null key makes the Dictionary throw.
		/// </summary>
		protected Dictionary<TK, List<TV>> Partition<TK, TV>(IEnumerable<TV> collection, Func<TV, TK> getKey)
		{
			var result = new Dictionary<TK, List<TV>>(); 

			foreach (var item in collection)
			{
				var key = getKey.Invoke(item);

				if (!result.TryGetValue(key, out var list))
				{
					list = new List<TV>();
					result[key] = list;
				}

				list.Add(item);
			}
			
			return result;
		}
	}
}
