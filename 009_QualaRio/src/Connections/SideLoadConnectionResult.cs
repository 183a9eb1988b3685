/*
 * Wraps the outcome of one side-load connection check: a model, two tag strings and a status.
 * Passing a model marks the result valid, while passing a status leaves the model null.
 */
using System;

namespace QualaRio.Connections
{
    [Serializable]
    public class SideLoadConnectionResult
    {
        public enum ConnectionStatus
        {
            /// <summary>
            /// valid is 0, so the parameterless constructor also yields a valid status, with a null
            /// model.
            /// </summary>
            valid = 0,
            load_too_large,
            invalid_position_end,
            invalid_position_notch_left,
            invalid_position_notch_right,
        };
        SideLoadConnectionModel _model;
        string _tag;
        string _loadtag;
        ConnectionStatus _status;

        public SideLoadConnectionModel model { get { return _model; } set { _model = value; } }
        public string tag { get { return _tag; } set { _tag = value; } }
        public string loadtag { get { return _loadtag; } set { _loadtag = value; } }
        public ConnectionStatus status { get { return _status; } set { _status = value; } }

        public SideLoadConnectionResult() { 
        }
        public SideLoadConnectionResult(SideLoadConnectionModel model) { 
            this.model = model;
            this.status = ConnectionStatus.valid;
        }
        /// <summary>
        /// Any status, even valid, leaves model null here.
        /// </summary>
        public SideLoadConnectionResult(ConnectionStatus status) { 
            model = null;
            this.status = status;
        }
    }
}
