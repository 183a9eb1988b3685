/*
 * Describes one BTL processing operation: a key group, key, reference side and designation, plus
 * lists of reference plane positions, parameters, user attributes and comments. Parameters are
 * added through overloads that store either text alone or a double together with its formatted
 * text. Equality checks the scalar fields first and then treats the three lists as unordered
 * collections of matching elements. ProcessId, Priority and Comments take no part in equality or
 * hashing.
 */
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.BTL
{
    public class BTLProcessing
    {
        #region Public Properties
        public List<BTLPosition> ReferencePlane { get; set; } = new List<BTLPosition>();
        public List<BtlProcessParameter> Parameters { get; set; } = new List<BtlProcessParameter>();
        public List<BtlUserAttribute> UserAttributes { get; set; } = new List<BtlUserAttribute>();
        public List<string> Comments { get; set; } = new List<string>();

        public BTLProcessing()
        { }

        /// <summary>
        /// Only the key string is copied from BTLKey, and the designation falls back to the key's
        /// own designation when customDesignation is null or empty.
        /// </summary>
        public BTLProcessing(byte keyGroup, BTLKey key, BTLReferenceSide refSide, string customDesignation = "")
        {
            KeyGroup = keyGroup;
            Key = key.Key;
            Side = refSide;
            Designation = string.IsNullOrEmpty(customDesignation) ? key.Designation : customDesignation;
        }

        public byte KeyGroup { get; set; }

        public string Key { get; set; }

        public BTLReferenceSide Side { get; set; }

        public string Designation { get; set; }

        public int ProcessId { get; set; }

        public BtlProcessingQuality ProcessingQuality { get; set; }

        public int Priority { get; set; }

        public bool AutomaticRecess { get; set; }

        public bool Process { get; set; }
        #endregion Public Properties

        public string GetProcessKey()
        {
            // The side is written as its numeric enum value and the designation follows a run of
            // spaces. For example, group 1, key "010", a side whose value is 2 and designation
            // "Cut" give "1-010-2", then the spaces, then "Cut".
            return $"{KeyGroup}-{Key}-{(int)Side}         {Designation}";
        }

        public void AddDoubleProcessParameter(string parameterType, double value, string valueInString)
        {
            Parameters.Add(new BtlDoubleProcessParameter(parameterType, value, valueInString));
        }

        public void AddDoubleProcessParameter(string parameterType, double value, BTLJob btlJob, BTLHelpers helper)
        {
            // Keeps the raw double for tolerant comparison, and stores as text whatever
            // helper.ScaleNumber produces for the job's ScaleUnit.
            Parameters.Add(new BtlDoubleProcessParameter(parameterType, value, helper.ScaleNumber(value, btlJob.ScaleUnit)));
        }

        public void AddProcessParameter(string parameterType, string valueInString)
        {
            Parameters.Add(new BtlProcessParameter(parameterType, valueInString));
        }

        public void AddProcessParameter(string parameterType, long value)
        {
            // The long is kept only as its ToString text, so it is compared as a plain string
            // parameter.
            Parameters.Add(new BtlProcessParameter(parameterType, value.ToString()));
        }

        public override bool Equals(object obj)
        {
            BTLProcessing otherProcess = obj as BTLProcessing;
            if (otherProcess == null)
            {
                return false;
            }

            if (KeyGroup != otherProcess.KeyGroup) { return false; }
            if (Key != otherProcess.Key) { return false; }
            if (Side != otherProcess.Side) { return false; }
            if (Designation != otherProcess.Designation) { return false; }
            if (ProcessingQuality != otherProcess.ProcessingQuality) { return false; }
            if (AutomaticRecess != otherProcess.AutomaticRecess) { return false; }
            if (Process != otherProcess.Process) { return false; }
            // Matching runs one way only: each plane here needs some plane in the other list with
            // equal Coordinate and DirectionVector, and one plane there may match several planes
            // here.
            if (ReferencePlane.Count != otherProcess.ReferencePlane.Count || !ReferencePlane.All((plan) => { return otherProcess.ReferencePlane.Exists((otherPlan) => { return (otherPlan.Coordinate == plan.Coordinate && otherPlan.DirectionVector == plan.DirectionVector); }); })) { return false; }
            // The other list's element decides through its own Equals. A double parameter there
            // compares within tolerance and rejects plain parameters, while a plain one compares
            // type and text exactly.
            if (Parameters.Count != otherProcess.Parameters.Count || !Parameters.All((param) => { return otherProcess.Parameters.Exists((p) => { return p.Equals(param); }); })) { return false; }
            if (UserAttributes.Count != otherProcess.UserAttributes.Count || !UserAttributes.All((attribute) => { return otherProcess.UserAttributes.Exists((otherAttribute) => { return (otherAttribute.Name == attribute.Name && otherAttribute.Value == attribute.Value); }); })) { return false; }

            return true;
        }

        /// <summary>
        /// The anonymous type hashes the scalar fields and the list counts only, not the list
        /// references, so two equal operations holding distinct lists hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return new { KeyGroup, Key, Side, Designation, ReferencePlaneCount = ReferencePlane.Count, ParametersCount = Parameters.Count, ProcessingQuality, UserAttributesCount = UserAttributes.Count, AutomaticRecess, Process }.GetHashCode();
        }

        public void OrderParameters()
        {
            // Replaces the list with a new sorted list. OrderBy is stable, so parameters with the
            // same ParameterType keep their insertion order.
            Parameters = Parameters.OrderBy(p => p.ParameterType).ToList();
        }
    }
}
