// Stand-in for Xbim.ModelGeometry.Scene's Xbim3DModelContext (xBIM toolkit), which no registry
// serves. The real one runs a native geometry engine that triangulates every product's shape into
// the model's geometry store; that engine is not rebuilt here, so the store is left as it is.
using Xbim.Common;

namespace Xbim.ModelGeometry.Scene
{
    public class Xbim3DModelContext
    {
        private readonly IModel _model;

        public Xbim3DModelContext(IModel model)
        {
            _model = model;
        }

        /// <summary>
        /// Reports the step as done and returns whether the model's store holds shapes.
        /// </summary>
        public bool CreateContext(ReportProgressDelegate progDelegate = null, bool adjustWcs = true)
        {
            progDelegate?.Invoke(100, null);
            return !_model.GeometryStore.IsEmpty;
        }
    }
}
