/*
 * Two list holders for deflection results: DeflnPoints keeps 2D points and DeflnValues keeps
 * single floats. Each supports an in-place reset, copying from another instance, cloning, a binary
 * form through the MMDL primitive reader and writer, and undo/redo snapshots. Both write a 32-bit
 * count followed by the entries, with -1 standing for a null list. Neither stores anything through
 * the field-based persistence path.
 */
using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.Persistence.Utilities;
using System.Collections;
using LormeNix.Defaults;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class DeflnPoints : ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMemento
    {
        private List<Point2D> _points;

        public List<Point2D> points
        {
            get
            {
                return _points;
            }
            set
            {
                _points = value;
            }
        }

        /// <summary>
        /// Clears the existing list in place instead of replacing it, so any holder of the list
        /// reference sees it emptied. Only a null list gets a new one.
        /// </summary>
        public void Initialize()
        {
            if (this.points == null)
            {
                this.points = new List<Point2D>();
            }
            else
            { this.points.Clear(); }

        }

        /// <summary>
        /// Resets this list, then appends each point of from in order. Returning early when from is
        /// this keeps Initialize from clearing the source before it is read.
        /// </summary>
        public void Copy(DeflnPoints from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.Initialize();

            int iCount = from.points.Count;

            for (int i = 0; i < iCount; i++)
            {
                Point2D pt = from.points[i];
                this.points.Add(pt);
            }
        }

        /// <summary>
        /// MemberwiseClone copies the list reference. That reference on the clone is then replaced
        /// with the result of ShallowClone.
        /// </summary>
        public object Clone()
        {
            DeflnPoints clone = (DeflnPoints)this.MemberwiseClone();
            clone.points = (List<Point2D>)this.points.ShallowClone();

            return clone;
        }

        public DeflnPoints()
        {
            this.Initialize();
        }

        /// <summary>
        /// Reads the layout PrimitivesOut writes: an Int32 count, then x and y as Singles for each
        /// point. For example, 2, 1.0, 0.5, 3.0, 2.0 yields the points (1.0, 0.5) and (3.0, 2.0). A
        /// count of -1 leaves the current list as it is, and fileVersion is not consulted.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            int nCount = primitiveTypeReader.ReadInt32();
            if (nCount != -1)
            {
                this._points = new List<Point2D>(nCount);
                for (int i = 0; i < nCount; i++)
                {
                    float x = primitiveTypeReader.ReadSingle();
                    float y = primitiveTypeReader.ReadSingle();
                    this._points.Add(new Point2D(x, y));
                }
            }
        }

        /// <summary>
        /// Writes -1 for a null list so PrimitivesIn can tell it apart from an empty list, which
        /// writes 0 and no coordinates.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            if (_points == null)
            {
                primitiveTypeWriter.Write(-1);
            }
            else
            {
                primitiveTypeWriter.Write(_points.Count);
                foreach (var item in _points)
                {
                    primitiveTypeWriter.Write(item.x);
                    primitiveTypeWriter.Write(item.y);
                }
            }
        }

        /// <summary>
        /// No field data is read or written here; the primitive methods carry the whole state.
        /// </summary>
        void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {
        }

        IList IMMDLFormatterPersist.FieldsOut()
        {
            return null;
        }

        byte IMMDLFormatterPersist.CurrentClassVersion => 0;

        /// <summary>
        /// Snapshots the points as one array wrapped in an object array. SetData expects exactly
        /// this shape and reads element 0 back as a Point2D array.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            object[] stateData = new Point2D[][]
            {
                UndoRedoMemento.ToArraySafe(this._points)
            };

            return new UndoRedoMemento(stateData, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            object[] stateData = (object[])memento.StateData;
            _points = UndoRedoMemento.ToListSafe((Point2D[])stateData[0]);
        }
    }

    [Serializable]
    public sealed class DeflnValues : ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMemento
    {
        private List<float> _values;

        public List<float> values
        {
            get
            {
                return _values;
            }
            set
            {
                _values = value;
            }
        }

        public void Initialize()
        {
            if (this.values == null)
            {
                this.values = new List<float>();
            }
            else
            { this.values.Clear(); }

        }

        /// <summary>
        /// Same self-copy guard as DeflnPoints.Copy, and AddRange appends every value after the
        /// reset.
        /// </summary>
        public void Copy(DeflnValues from)
        {
            if (from == null || this == from)
            {
                return;
            }

            this.Initialize();

            this.values.AddRange(from.values);
        }

        public object Clone()
        {
            DeflnValues clone = (DeflnValues)this.MemberwiseClone();
            clone.values = (List<float>)this.values.ShallowClone();

            return clone;
        }

        public DeflnValues()
        {
            this.Initialize();
        }

        /// <summary>
        /// One Single per entry follows the Int32 count. A count of -1 leaves the list as it was.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            int nCount = primitiveTypeReader.ReadInt32();
            if (nCount != -1)
            {
                this._values = new List<float>(nCount);
                for (int i = 0; i < nCount; i++)
                {
                    float x = primitiveTypeReader.ReadSingle();
                    this._values.Add(x);
                }
            }
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            if (_values == null)
            {
                primitiveTypeWriter.Write(-1);
            }
            else
            {
                primitiveTypeWriter.Write(_values.Count);
                foreach (var item in _values)
                {
                    primitiveTypeWriter.Write(item);
                }
            }
        }

        void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {
        }

        IList IMMDLFormatterPersist.FieldsOut()
        {
            return null;
        }

        byte IMMDLFormatterPersist.CurrentClassVersion => 0;

        /// <summary>
        /// Same one-element snapshot shape as in DeflnPoints, here holding a float array.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            object[] stateData = new float[][]
            {
                UndoRedoMemento.ToArraySafe(this._values)
            };

            return new UndoRedoMemento(stateData, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            object[] stateData = (object[])memento.StateData;
            _values = UndoRedoMemento.ToListSafe((float[])stateData[0]);
        }
    }
}
