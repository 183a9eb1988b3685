/*
 * Holds a hanger condition of type Note whose only data is a note string, taken from position 1 of
 * the parameter array when that position is present. The constructors chain from the default one,
 * which sets the type, a name taken from the type and an empty note. DataEquals compares the notes
 * alone.
 */
namespace LormeNix.ConnectionDesign.Data {
    using System;
    using LormeNix.ConnectionDesign.Objects;

    public class HangerNoteCondition : HangerCondition {

        #region Constants and Fields

        private string _note;

        #endregion Constants and Fields

        #region Public Properties

        public string Note {
            get {
                return _note;
            }
            set {
                _note = value;
            }
        }

        #endregion Public Properties

        public HangerNoteCondition()
        {
            ConditionType = HangerConditionType.Note;
            Name = HangerConditionType.Note.ToString();
            _note = string.Empty;
        }

        internal HangerNoteCondition(HangerConditionUsageType hangerConditionUsageType)
            : this() {
            ConditionUsageType = hangerConditionUsageType;
        }

        internal HangerNoteCondition(string name, HangerConditionUsageType hangerConditionUsageType)
            : this(hangerConditionUsageType) {
            Name = name;
        }

        internal HangerNoteCondition(string name, HangerConditionUsageType hangerConditionUsageType,
            string[] parameters)
            : this(name, hangerConditionUsageType) {
            if (parameters == null) {
                throw new ArgumentNullException(@"parameters");
            }

            if (parameters.Length > 1) {
                // Taken as is, without the Trim the offset condition's parser applies, so
                // surrounding spaces are kept.
                Note = parameters[1];
            }
        }

        #region XmlDatabaseObject Members

        public override bool DataEquals(Object obj) {
            if ((object)this == null || obj == null) {
                return false;
            }

            if (this.GetType() != obj.GetType()) {
                return false;
            }

            HangerNoteCondition condition = (HangerNoteCondition)obj;
            // String == compares by ordinal value, so a null note and an empty note differ; base
            // fields such as Name are not compared.
            if (Note == condition.Note) {
                return true;
            }

            return false;
        }

        #endregion XmlDatabaseObject Members
    }
}
