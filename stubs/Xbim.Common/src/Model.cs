// Stand-in for Xbim.Common (xBIM toolkit), which no registry serves: the model, its collection of
// entity instances and its transactions, as the IFC export (part 035) calls them. The model keeps
// its instances in memory; a transaction that is disposed without a commit takes back the
// instances made while it was open.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xbim.Common
{
    /// <summary>
    /// An entity of a model.
    /// </summary>
    public interface IPersistEntity
    {
        IModel Model { get; }

        /// <summary>
        /// The entity's number in its model (#1, #2, …).
        /// </summary>
        int EntityLabel { get; }
    }

    /// <summary>
    /// The base of the entities a model makes.
    /// </summary>
    public abstract class PersistEntity : IPersistEntity
    {
        public IModel Model { get; internal set; }

        public int EntityLabel { get; internal set; }
    }

    /// <summary>
    /// A model: its instances, which can be deleted.
    /// </summary>
    public interface IModel
    {
        IEntityCollection Instances { get; }

        Step21.StepFileHeader Header { get; }

        Geometry.IGeometryStore GeometryStore { get; }

        void Delete(IPersistEntity entity);
    }

    /// <summary>
    /// The instances of a model; New makes one and keeps it.
    /// </summary>
    public interface IEntityCollection : IEnumerable<IPersistEntity>
    {
        T New<T>() where T : PersistEntity, new();

        T New<T>(Action<T> init) where T : PersistEntity, new();

        IEnumerable<T> Where<T>(Func<T, bool> condition);

        T FirstOrDefault<T>();
    }

    /// <summary>
    /// A transaction: Commit keeps its changes; disposing it uncommitted takes back the instances
    /// it made.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        void Commit();
    }

    /// <summary>
    /// A model held in memory.
    /// </summary>
    public class MemoryModel : IModel
    {
        private readonly InstanceCollection _instances;

        public MemoryModel()
        {
            _instances = new InstanceCollection(this);
        }

        public IEntityCollection Instances
        {
            get { return _instances; }
        }

        public Step21.StepFileHeader Header { get; } = new Step21.StepFileHeader();

        public Geometry.IGeometryStore GeometryStore { get; } = new Geometry.InMemoryGeometryStore();

        public void Delete(IPersistEntity entity)
        {
            _instances.Remove(entity);
        }

        public ITransaction BeginTransaction(string name)
        {
            return _instances.BeginTransaction(name);
        }

        private sealed class InstanceCollection : IEntityCollection
        {
            private readonly MemoryModel _model;
            private readonly List<IPersistEntity> _items = new List<IPersistEntity>();
            private readonly List<Transaction> _open = new List<Transaction>();
            private int _lastLabel;

            internal InstanceCollection(MemoryModel model)
            {
                _model = model;
            }

            public T New<T>() where T : PersistEntity, new()
            {
                var entity = new T { Model = _model, EntityLabel = ++_lastLabel };
                _items.Add(entity);
                foreach (Transaction transaction in _open)
                    transaction.Created.Add(entity);
                return entity;
            }

            public T New<T>(Action<T> init) where T : PersistEntity, new()
            {
                T entity = New<T>();
                init(entity);
                return entity;
            }

            public IEnumerable<T> Where<T>(Func<T, bool> condition)
            {
                return _items.OfType<T>().Where(condition);
            }

            public T FirstOrDefault<T>()
            {
                return _items.OfType<T>().FirstOrDefault();
            }

            internal void Remove(IPersistEntity entity)
            {
                _items.Remove(entity);
            }

            internal ITransaction BeginTransaction(string name)
            {
                var transaction = new Transaction(this, name);
                _open.Add(transaction);
                return transaction;
            }

            public IEnumerator<IPersistEntity> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private sealed class Transaction : ITransaction
            {
                private readonly InstanceCollection _owner;
                private bool _ended;

                internal Transaction(InstanceCollection owner, string name)
                {
                    _owner = owner;
                    Name = name;
                }

                internal string Name { get; }

                internal List<IPersistEntity> Created { get; } = new List<IPersistEntity>();

                public void Commit()
                {
                    _ended = true;
                    _owner._open.Remove(this);
                }

                public void Dispose()
                {
                    if (_ended)
                        return;
                    _ended = true;
                    _owner._open.Remove(this);
                    foreach (IPersistEntity entity in Created)
                        _owner.Remove(entity);
                }
            }
        }
    }
}
