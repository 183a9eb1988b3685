/*
 * Groups location-analysis markers into drawing rows. It starts with one empty row per entry in
 * the stiffener list. A row-finding helper then places each analysis, taking the loads, the
 * stiffeners and this list's rows so far into account.
 */
using AlveRen;
using RenteVio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.DrawUtils
{
    public class DrawingLocationAnalysesList : IEnumerable<IEnumerable<LocationAnalysisInput>>
    {
        private List<List<LocationAnalysisInput>> _LocationAnalyses = new List<List<LocationAnalysisInput>>();

        /// <summary>
        /// When the input list is null or empty, only the empty rows from Init exist.
        /// </summary>
        public DrawingLocationAnalysesList(double stageLength, List<LocationAnalysisInput> locationAnalysesInput, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList, WebStiffenersList stiffenersList)
        {
            Init(stiffenersList);

            if (locationAnalysesInput != null && locationAnalysesInput.Count != 0)
                ArrangeForCollision(stageLength, locationAnalysesInput, payload, loadsList, stiffenersList);
        }

        private void Init(WebStiffenersList stiffenersList)
        {
            while (_LocationAnalyses.Count() < stiffenersList.Count())
                _LocationAnalyses.Add(new List<LocationAnalysisInput>());
        }

        private void ArrangeForCollision(double stageLength, List<LocationAnalysisInput> locationAnalysesInput, HorizontalMemberPayloadDTO payload, DrawingLoadsList loadsList, WebStiffenersList stiffenersList)
        {
            foreach (LocationAnalysisInput locationAnalysesInput_ in locationAnalysesInput)
            {
                // The analysis location becomes a fraction of the member through the payload, then
                // a distance along the stage. A window of 10 on each side of that point is what
                // gets checked for collisions.
                double locationX = DrawingUtils.GetRelativeLocation(payload, locationAnalysesInput_.location) * stageLength;
                // The list passes itself in while still being filled, so the helper sees the
                // analyses placed in earlier passes.
                int insertRow = DrawingUtils.DrawingRowsUnderSlopeAndLocationAnalysis(locationX - 10, locationX + 10, stageLength, payload, loadsList, stiffenersList, this);

                // The helper may return a row beyond those created so far, so empty rows are
                // appended until that index exists.
                while (_LocationAnalyses.Count <= insertRow)
                {
                    _LocationAnalyses.Add(new List<LocationAnalysisInput>());
                }

                _LocationAnalyses[insertRow].Add(locationAnalysesInput_);
            }
        }

        #region IEnumerable implementation
        public IEnumerator<IEnumerable<LocationAnalysisInput>> GetEnumerator()
        {
            return _LocationAnalyses.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
