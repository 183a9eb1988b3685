/*
 * Immutable payload for a project creation request; the tract flag is fixed at construction and
 * can only be read afterwards.
 */
namespace LormeNix.Common.UI.Events
{
    public class RequestProjectCreationEventArgs
    {
        private readonly bool _isTractProject;

        public RequestProjectCreationEventArgs(bool isTractProject)
        {
            _isTractProject = isTractProject;
        }

        public bool IsTractProject
        {
            get
            {
                return this._isTractProject;
            }
        }
    }
}
