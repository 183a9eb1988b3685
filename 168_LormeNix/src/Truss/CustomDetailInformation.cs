/*
 * Holds a custom detail's saved text, the variables decoded from it and a condition for showing it
 * on a truss drawing. The constructor stores the text and truss, then decodes: the text is split
 * on '$', its second section lists '|'-separated variables as name+value+integer with an optional
 * prompt, and an optional third section holds the condition as a number. Both copy methods rebuild
 * from the same text and then merge in or replace the variables. Equivalence compares the saved
 * text plus a two-way match of the variable sets.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;

namespace LormeNix.Truss
{
    [Serializable()]
    public class CustomDetailInformation : ICustomDetailInformation, IEquatable<ICustomDetailInformation>
    {
        #region Fields (3)

        private string _savedInfo;
        private CustomDetailCondition _detailCondition;
        private VariableCollection _variables;

        /// <summary>
        /// Not serialized, so it is null after binary deserialization; decoding is skipped whenever
        /// it is null.
        /// </summary>
        [NonSerialized()]
        private Truss _truss;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDetailInformation"/> class.
        /// </summary>
        /// <param name="truss">The truss.</param>
        /// <param name="savedInfo">The saved info.</param>
        public CustomDetailInformation(Truss truss, string savedInfo)
        {
            _savedInfo = savedInfo;
            _truss = truss;
            _variables = new VariableCollection();
            // Runs after the collection exists, because decoding adds to Variables and checks it
            // for names already present.
            DecodeSavedInformation();
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// Gets the saved info.
        /// </summary>
        /// <value>The saved info.</value>
        public String SavedInfo
        {
            get { return _savedInfo; }
        }

        /// <summary>
        /// Gets the truss.
        /// </summary>
        /// <value>The truss.</value>
        public Truss Truss
        {
            get { return _truss; }
        }

        /// <summary>
        /// Gets the Variables.
        /// </summary>
        /// <value>The Variables.</value>
        public VariableCollection Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }

        /// <summary>
        /// Gets the series of conditions that make this custom detail appropriate to show on a truss drawing.
        /// </summary>
        public CustomDetailCondition DetailCondition
        {
            get { return _detailCondition; }
            set { _detailCondition = value; }
        }

        #endregion Properties

        #region Methods (6)

        /// <summary>
        /// Creates the same copy as this one
        /// </summary>
        /// <returns></returns>
        public ICustomDetailInformation CreateCopy()
        {
            // Building from the same text re-decodes its variables first, so names decoded from
            // the text keep their decoded values and only extra variables held by this instance
            // are copied in.
            CustomDetailInformation copy = new CustomDetailInformation(this._truss, this._savedInfo);
            foreach (Variable var in this.Variables)
            {
                if (copy.Variables[var.Name] == null)
                    copy.Variables.Add(new Variable(var));
            }
            // Overrides whatever condition the copy decoded from the text.
            copy.DetailCondition = this.DetailCondition;
            return copy;
        }

        public ICustomDetailInformation DeepCopy()
        {
            CustomDetailInformation copy = new CustomDetailInformation(this._truss, this._savedInfo);
            // Drops the freshly decoded variables so the copy ends up with exactly this instance's
            // variables, edited values included.
            copy.Variables.Clear();
            foreach (Variable var in this.Variables)
            {
                copy.Variables.Add(new Variable(var));
            }
            copy.DetailCondition = this.DetailCondition;

            return copy;

        }

        /// <summary>
        /// Returns if equal to.
        /// </summary>
        /// <param name="infoToCheck">the other object to check with</param>
        /// <returns>true if are same</returns>
        public bool IsEquivalent(ICustomDetailInformation infoToCheck)
        {
            // Passing false requires each variable to be matched through the collection's IndexOf
            // rather than by the looser comparison.
            return IsEquivalentIgnoringVariableValues(infoToCheck, false);
        }

        /// <summary>
        /// Check to see if the custom details are the same, but allow for modified variable values.
        /// </summary>
        /// <param name="infoToCheck">The info to check.</param>
        /// <param name="ignoreVariableValues">if set to <c>true</c> [ignore variable values].</param>
        /// <returns></returns>
        public bool IsEquivalentIgnoringVariableValues(ICustomDetailInformation infoToCheck, bool ignoreVariableValues)
        {
            bool compareResult = true;
            // A null argument or any other implementation of the interface is never equivalent.
            CustomDetailInformation compareTo = infoToCheck as CustomDetailInformation;
            if (compareTo == null)
                return false;
            if (_savedInfo != compareTo.SavedInfo)
                compareResult = false;
            else
            {
                // Collection sizes are never compared; each side is checked for containment in the
                // other. For example, {A, B} and {A, B, B} still match when B matches B.
                foreach (Variable var in compareTo.Variables)
                {
                    if (ignoreVariableValues)
                    {
                        bool foundVar = false;
                        foreach (Variable myVar in this.Variables)
                        {
                            if (var.EqualsIgnoringVariableValues(myVar, ignoreVariableValues))
                            {
                                foundVar = true;
                                break;
                            }
                        }
                        if (!foundVar)
                            return false;
                    }
                    else if (Variables.IndexOf(var) < 0)
                        return false;
                }

                // The second pass catches variables that exist only in this instance, which the
                // first pass cannot see.
                foreach (Variable var in Variables)
                {
                    if (ignoreVariableValues)
                    {
                        bool foundVar = false;
                        foreach (Variable compareVar in compareTo.Variables)
                        {
                            if (var.EqualsIgnoringVariableValues(compareVar, ignoreVariableValues))
                            {
                                foundVar = true;
                                break;
                            }
                        }
                        if (!foundVar)
                            return false;

                    }
                    else if (compareTo.Variables.IndexOf(var) < 0)
                        return false;
                }
            }
            return compareResult;
        }

        #region ISerializable Members

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        #endregion

        #region IEquatable<ICustomDetailInformation> Members

        /// <summary>
        /// Equality is the same as IsEquivalent, so variable values count.
        /// </summary>
        public bool Equals(ICustomDetailInformation infoToCheck)
        {
            return IsEquivalent(infoToCheck);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decodes the saved information.
        /// </summary>
        private void DecodeSavedInformation()
        {
            // Reset first so an early return leaves the condition at None.
            _detailCondition = CustomDetailCondition.None;
            if (Truss == null || Variables == null)
                return;
            
            // Text before the first '$' is not read by this decoder. For
            // "x$W+12.5+3+Width|H+6+1$2", W gets 12.5, 3 and the prompt "Width", H gets 6 and 1,
            // and the condition becomes 2.
            string[] detailTypes = _savedInfo.Split(new char[] { '$' });
            // Text without any '$' yields no variables and keeps the condition at None.
            if (detailTypes.Length < 2)
                return;

            string[] overlayVariables = detailTypes[1].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string varInfo in overlayVariables)
            {
                string[] varParams = varInfo.Split(new char[] { '+' });
                // Entries with fewer than three '+' parts are skipped silently.
                if (varParams.Length < 3) continue;
                // When a name appears more than once, the first occurrence wins.
                if (Variables[varParams[0]] != null)
                {
                    continue;
                }
                // The value and the integer are parsed with Convert, so text that does not parse
                // raises an exception that this method does not catch.
                Variable myVar = new Variable(varParams[0], Convert.ToSingle(varParams[1]), (int)Convert.ToInt16(varParams[2]));

                if (varParams.Length > 3)
                {
                    myVar.prompt = varParams[3];
                }
                Variables.Add(myVar);
            }

            // Only this section is guarded; a missing or unparsable condition leaves it at None.
            if (detailTypes.Length > 2)
            {
                try
                {
                    _detailCondition = (CustomDetailCondition)Convert.ToInt16(detailTypes[2]);
                }
                catch
                {
                    _detailCondition = CustomDetailCondition.None;
                }
            }
        }

        #endregion

        #endregion Methods
    }
}
