/*
 * Models a dimension annotation on a truss: direction, measurement and input settings, an offset,
 * a rectangle, and two pairs of member lines. The crossing point of each pair gives the
 * dimension's start and end points. Initialize, called by the constructor, resets the values and
 * fills each pair with fresh MLine objects, so the two slots that StartPoint, EndPoint and Copy
 * index into exist from construction. Copy writes into the existing rectangle and lines, while
 * Clone gives the copy its own arrays, lines and rectangle.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.TrussBase
{
    [Serializable]
    public class AlmedexDimension : IDimension
    {
        private bool _complete;
        private int _dirType;
        private int _measType;
        private float _offset;
        private InputType _inputType;
        private Rect2D _rect;
        private MLine[] _mlinePt1;
        private MLine[] _mlinePt2;
        public bool Complete
        {
            get { return _complete; }
            set { _complete = value; }
        }

        public int DirType
        {
            get { return _dirType; }
            set { _dirType = value; }
        }

        public int MeasType
        {
            get { return _measType; }
            set { _measType = value; }
        }

        public float Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public InputType InpType
        {
            get { return _inputType; }
            set { _inputType = value; }
        }

        public Rect2D Rect
        {
            get { return _rect; }
            set { _rect = value; }
        }

        public MLine[] MlinePt1
        {
            get { return _mlinePt1; }
            set { _mlinePt1 = value; }
        }

        public MLine[] MlinePt2
        {
            get { return _mlinePt2; }
            set { _mlinePt2 = value; }
        }

        public Point2D StartPoint
        {
            get
            {
                // The start point is where the first two lines of MlinePt1 cross; EndPoint does
                // the same with MlinePt2.
                Line line1 = MlinePt1[0].ln;
                Line line2 = MlinePt1[1].ln;
                return Intersect(line1, line2);
            }
        }

        public Point2D EndPoint
        {
            get
            {
                Line line1 = MlinePt2[0].ln;
                Line line2 = MlinePt2[1].ln;
                return Intersect(line1, line2);
            }
        }

        public AlmedexDimension()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            _complete = false;
            _dirType = 0;
            _measType = 0;
            _offset = 0.0f;
            _inputType = InputType.Auto;
            // An existing rectangle and existing arrays are reused instead of replaced, but new
            // MLine objects are put into slots 0 and 1 of both arrays every time.
            if (_rect == null)
                _rect = new Rect2D();
            else
                _rect.Initialize();
            if (MlinePt1 == null)
                MlinePt1 = new MLine[2];
            MlinePt1[0] = new MLine();
            MlinePt1[1] = new MLine();
            if (MlinePt2 == null)
                MlinePt2 = new MLine[2];
            MlinePt2[0] = new MLine();
            MlinePt2[1] = new MLine();
        }

        public virtual void Copy(AlmedexDimension from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            
            _complete = from.Complete;
            _dirType = from.DirType;
            _measType = from.MeasType;
            _offset = from.Offset;
            _inputType = from.InpType;
            _rect.Copy(from.Rect);
            // Only the first two lines of each pair are copied, matching the two slots Initialize
            // fills; both instances need non-null lines in those slots.
            for (int i = 0; i < 2; i++)
            {
                MlinePt1[i].Copy(from.MlinePt1[i]);
                MlinePt2[i].Copy(from.MlinePt2[i]);
            }
        }
        /// <summary>
        /// The clone gets its own arrays and its own copies of the MLine objects.
        /// </summary>
        public virtual object Clone()
        {
            AlmedexDimension clone = (AlmedexDimension)MemberwiseClone();
            clone._mlinePt1 = CloneLines(_mlinePt1);
            clone._mlinePt2 = CloneLines(_mlinePt2);
            clone._rect = _rect == null ? null : (Rect2D)_rect.Clone();
            return clone;
        }

        private static MLine[] CloneLines(MLine[] lines)
        {
            if (lines == null)
                return null;
            MLine[] copy = new MLine[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                // A null slot stays null in the copy instead of becoming a new MLine.
                if (lines[i] != null)
                {
                    copy[i] = new MLine();
                    copy[i].Copy(lines[i]);
                }
            }
            return copy;
        }

        private Point2D Intersect(Line line1, Line line2)
        {
            Point2D stPoint2D;
            // Each line is taken as A·x + B·y + C = 0 and the pair is solved by Cramer's rule. For
            // x − 2 = 0 (A=1, B=0, C=−2) and y − 3 = 0 (A=0, B=1, C=−3), d = 1, x = (0·−3 −
            // 1·−2)/1 = 2 and y = (−2·0 − (−3)·1)/1 = 3.
            float d = line1.A * line2.B - line2.A * line1.B;
            // Parallel or nearly parallel lines give a determinant within 0.0001 of zero; instead
            // of dividing, the method returns a Point2D from the parameterless constructor.
            if (Math.Abs(d) <= 0.0001)
            {
                stPoint2D = new Point2D();
            }
            else
            {
                float x = (line1.B * line2.C - line2.B * line1.C) / d;
                float y = (line1.C * line2.A - line2.C * line1.A) / d;
                stPoint2D = new Point2D(x, y);
            }

            return stPoint2D;
        }
    }
}
