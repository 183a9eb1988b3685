using LormeNix.Persistence.Utilities;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A connection's copy, its replacement by another connection's data and its undo state, which
    /// the kinds of connection (a wood wall junction's) extend with their own fields.
    /// </summary>
    public partial class ConnectionObject
    {
        /// <summary>An empty connection, for the kinds' serialization constructors.</summary>
        protected ConnectionObject()
        {
        }

        /// <summary>A connection with the same structurals, contact points and kinds as the one given.</summary>
        protected ConnectionObject(ConnectionObject toCopy)
        {
            CopyState(toCopy.Supported, toCopy.Supporter, toCopy.worldIntersection, toCopy.Status,
                toCopy.TreatAsBearing, toCopy.SupporterSurface, toCopy.SupportedSurface, toCopy.Geometry);
        }

        /// <summary>A new connection that takes the data of the one given.</summary>
        public virtual IConnectionObject ReplaceFrom(IConnectionObject connectionObject)
        {
            return new ConnectionObject((ConnectionObject)connectionObject);
        }

        /// <summary>
        /// The connection's state for undo: supported, supporter, contact points, status, bearing
        /// flag, the two surfaces and the geometry, in that order.
        /// </summary>
        public virtual UndoRedoMemento GetData()
        {
            return new UndoRedoMemento(new object[]
            {
                Supported, Supporter, worldIntersection, Status, TreatAsBearing, SupporterSurface, SupportedSurface, Geometry
            });
        }

        /// <summary>Puts back the state GetData gave (its first eight entries).</summary>
        public virtual void SetData(UndoRedoMemento memento)
        {
            object[] state = memento.StateData;
            CopyState((IStructural)state[0], (IStructural)state[1], (Daldaren.Geometry.Point3D[])state[2], (ConnectionStatus)state[3],
                (bool)state[4], (ContactSurface)state[5], (ContactSurface)state[6], (ContactGeometry)state[7]);
        }

        private void CopyState(IStructural supported, IStructural supporter, Daldaren.Geometry.Point3D[] intersection, ConnectionStatus status,
            bool treatAsBearing, ContactSurface supporterSurface, ContactSurface supportedSurface, ContactGeometry geometry)
        {
            Supported = supported;
            Supporter = supporter;
            worldIntersection = intersection == null ? null : (Daldaren.Geometry.Point3D[])intersection.Clone();
            Status = status;
            TreatAsBearing = treatAsBearing;
            SupporterSurface = supporterSurface;
            SupportedSurface = supportedSurface;
            Geometry = geometry;
        }
    }
}
