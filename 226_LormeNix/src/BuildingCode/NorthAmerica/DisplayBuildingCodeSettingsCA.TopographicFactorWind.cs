/*
 * Keeps two copies of seven topographic wind settings, an active set that is edited and a saved
 * set, and moves them to and from an embedded object. Saving makes the active values the saved
 * ones and pushes them into the embedded object. The saved values can also be written back into
 * that object, and the active set can be reloaded from it.
 */
using System;

namespace LormeNix.BuildingCode.NorthAmerica
{
	public partial class DisplayBuildingCodeSettingsCA : DisplayBuildingCodeSettingsNA
	{
		public partial class TopographicFactorWindProperties : ICloneable
		{
			/// <summary>
			/// Pushes all seven active values into the embedded object, overwriting what it held.
			/// </summary>
			private void CommitActiveStateToEmbeddedObject()
			{
				_embeddedObject.TopographicFactorWind = _topographicFactorWindActive;
				_embeddedObject.VectorFromHillPeak = _vectorFromHillPeakActive;
				_embeddedObject.HillWidth = _hillWidthActive;
				_embeddedObject.HeightOfHillorEscarpment = _heightOfHillOrEscarpmentActive;
				_embeddedObject.IsTopographicFactorWindUserDefined = _isTopographicFactorWindUserDefinedActive;
				_embeddedObject.TopologyShapeType = _topologyShapeTypeActive;
				_embeddedObject.WindHtAboveGrd = _heightAboveGroundActive;
			}

			/// <summary>
			/// Writes the saved values, not the active ones, into the embedded object, so it
			/// returns to the saved set.
			/// </summary>
			private void CommitEmbeddedObjectToPrevState()
			{
				_embeddedObject.TopographicFactorWind = _topographicFactorWindPrev;
				_embeddedObject.VectorFromHillPeak = _vectorFromHillPeakPrev;
				_embeddedObject.HillWidth = _hillWidthPrev;
				_embeddedObject.HeightOfHillorEscarpment = _heightOfHillOrEscarpmentPrev;
				_embeddedObject.IsTopographicFactorWindUserDefined = _isTopographicFactorWindUserDefinedPrev;
				_embeddedObject.TopologyShapeType = _topologyShapeTypePrev;
				_embeddedObject.WindHtAboveGrd = _heightAboveGroundPrev;
			}

			/// <summary>
			/// Reloads the active values from the embedded object, overwriting any edits made to
			/// them since.
			/// </summary>
			private void SyncActiveStateFromEmbeddedObject()
			{
				_topographicFactorWindActive = _embeddedObject.TopographicFactorWind;
				_vectorFromHillPeakActive = _embeddedObject.VectorFromHillPeak;
				_hillWidthActive = _embeddedObject.HillWidth;
				_heightOfHillOrEscarpmentActive = _embeddedObject.HeightOfHillorEscarpment;
				_isTopographicFactorWindUserDefinedActive = _embeddedObject.IsTopographicFactorWindUserDefined;
				_topologyShapeTypeActive = _embeddedObject.TopologyShapeType;
				_heightAboveGroundActive = _embeddedObject.WindHtAboveGrd;
			}

			internal void SaveData()
			{
				_topographicFactorWindPrev = _topographicFactorWindActive;
				_vectorFromHillPeakPrev = _vectorFromHillPeakActive;
				_hillWidthPrev = _hillWidthActive;
				_heightOfHillOrEscarpmentPrev = _heightOfHillOrEscarpmentActive;
				_isTopographicFactorWindUserDefinedPrev = _isTopographicFactorWindUserDefinedActive;
				_topologyShapeTypePrev = _topologyShapeTypeActive;
				_heightAboveGroundPrev = _heightAboveGroundActive;
				// Runs after the saved copy is updated, so the saved values and the embedded
				// object end up matching the active set.
				CommitActiveStateToEmbeddedObject();
			}

			public object Clone()
			{
				// Delegates to the copy constructor, passing this instance.
				return new TopographicFactorWindProperties(this);
			}
		}
	}
}
