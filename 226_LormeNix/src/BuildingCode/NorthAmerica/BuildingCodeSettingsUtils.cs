/*
 * Maps wood grade strings to float values, grouped first by a depth key and then by size. A
 * PosiSizeTable owns a list of GradeTable entries, and its find overloads pick one table in one of
 * two ways. Text keys use an exact match on Depth. When the first table's Depth starts with a
 * digit, every Depth is parsed as a number and indexed by floor depth. The chosen GradeTable then
 * resolves a grade through fGetValue. Both classes copy deeply, so a clone shares no lists with
 * its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry.Objects;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Objects.Creators;
using LormeNix.Engineering.BuildingCode.NBCC;

namespace LormeNix.BuildingCode.NorthAmerica
{
    [Serializable]
    public class GradeTable : ICloneable
    {
        #region Fields

        /// <summary>
        /// Parallel to _woodGrades: the value at index i belongs to the grade at index i, so
        /// GradeToForce needs an entry for every WoodGrades index.
        /// </summary>
        private List<float> _gradeToForce;
        private List<string> _woodGrades;
        private String _depth;

        #endregion

        #region Properties

        public List<float> GradeToForce
        {
            get { return _gradeToForce; }
            set { _gradeToForce = value; }
        }
        public List<string> WoodGrades
        {
            get { return _woodGrades; }
            set { _woodGrades = value; }
        }
        public string Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        #endregion
        #region Public Methods 
        /// <summary>
        /// Matches by case-sensitive substring and keeps the last hit, since the loop never breaks.
        /// A result of exactly 0 triggers a second scan with sDef; that covers no match, a null s,
        /// or a matched grade whose stored value is 0. Example: grades ["No.1","No.2"] with values
        /// [10,8], s "No.3", sDef "No.2" returns 8. If neither string matches, the result is 0.
        /// </summary>
        public float fGetValue(string s, string sDef)
        {
            float fReturn = 0.0f;
            for (int i = 0; i < this.WoodGrades.Count; ++i)
            {
                // the wood grade found
                if (s != null && this.WoodGrades[i].Contains(s))
                {
                    fReturn = this.GradeToForce[i];
                }
            }
            // if not found, use default value
            if (fReturn == 0.0f)
            {
                for (int i = 0; i < WoodGrades.Count; ++i)
                {
                    if (sDef != null && this.WoodGrades[i].Contains(sDef))
                    {
                        fReturn = this.GradeToForce[i];
                    }
                }
            }
            return fReturn;
        }
        #endregion
        public GradeTable()
        {
            Initialize();
        }
        #region ICloneable Members

        public virtual void Initialize()
        {
            GradeToForce = new List<float>();
            WoodGrades = new List<string>();
            Depth = "";
        }
        public virtual object Clone()
        {
            GradeTable aClone = new GradeTable();
            aClone.Copy(this);
            return aClone;
        }

        /// <summary>
        /// Copies elements into this table's own lists, so later edits to either table do not reach
        /// the other. Self-copy is skipped because Clear would first empty the source as well.
        /// </summary>
        public virtual void Copy(GradeTable from)
        {
            if (from == null || this == from) 
                return;

            Depth = from.Depth;
            GradeToForce.Clear();
            GradeToForce.AddRange(from.GradeToForce);
            WoodGrades.Clear();
            WoodGrades.AddRange(from.WoodGrades);
        }

        #endregion
        
    }

    [Serializable]
    public class PosiSizeTable : ICloneable
    {
        #region Fields

        private float _sizeCutoff;
        private string _sizeDescription;
        private List<GradeTable> _gradeTables;

        #endregion

        #region Properties

        public float SizeCutoff
        {
            get { return _sizeCutoff; }
            set { _sizeCutoff = value; }
        }

        public string SizeDescription
        {
            get { return _sizeDescription; }
            set { _sizeDescription = value; }
        }
        public List<GradeTable> GradeTables
        {
            get { return _gradeTables; }
            set { _gradeTables = value; }
        }
        /// <summary>
        /// Returns the first table whose Depth equals sPosi exactly, or null. sPosi must be
        /// non-null, because Equals is called on it.
        /// </summary>
        public GradeTable find(string sPosi)
        {
            GradeTable aReturn = null;
            for (int i = 0; i < GradeTables.Count; ++i)
            {
                GradeTable aGradeTable = GradeTables[i];
                if (sPosi.Equals(aGradeTable.Depth))
                {
                    aReturn = aGradeTable;
                    break;
                }
            }

            return aReturn;
        }

        public GradeTable find(float floorDepth)
        {
            if (!IsKeyMapDepth())
                return null;

            // float.Parse uses the current culture. Once the first Depth is numeric, every Depth
            // must parse. The index from GetLowerBoundIndex is applied to _gradeTables in the same
            // order the depths were read.
            var depths = _gradeTables.Select(aGradeTable => float.Parse(aGradeTable.Depth));
            return _gradeTables[BuildingCodeSettingsUtilsNA.GetLowerBoundIndex(floorDepth, depths.ToList())];
        }

        /// <summary>
        /// Numeric keys ignore sPosi and use floorDepth; text keys ignore floorDepth and use sPosi.
        /// </summary>
        public GradeTable find(string sPosi, float floorDepth)
        {
            if (!IsKeyMapDepth())
                return find(sPosi);

            return find(floorDepth);
        }

        public bool IsKeyMapDepth()
        {
            // Decides the key style from the first character of the first table only. At least one
            // table with a non-empty Depth is required, otherwise the indexing throws.
            return Char.IsDigit(GradeTables[0].Depth[0]);
        }

        #endregion

        #region ICloneable Members 

        public PosiSizeTable()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            SizeCutoff = 0;
            SizeDescription = "";
            GradeTables = new List<GradeTable>();
        }
        public virtual object Clone()
        {
            PosiSizeTable aClone = new PosiSizeTable();
            aClone.Copy(this);
            return aClone;
        }

        public virtual void Copy(PosiSizeTable from)
        {
            if (from == null || this == from) 
                return;

            SizeCutoff = from.SizeCutoff;
            SizeDescription = from.SizeDescription;
            GradeTables.Clear();
            // Each GradeTable is cloned, so the copy owns independent tables instead of references
            // to the source's.
            from.GradeTables.ForEach(delegate(GradeTable item)
            {
                GradeTables.Add((GradeTable)item.Clone());
            });
        }

        #endregion
    }
}
