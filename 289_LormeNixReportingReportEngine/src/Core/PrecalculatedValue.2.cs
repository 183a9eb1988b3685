/*
 * Holds one precalculated entry read from XML, made of a key expression and a data set variable
 * value. At run time the key is evaluated once and turned into a string. The variable is then
 * evaluated in every chunk and stored in that chunk's PrecalculatedValues map under that string.
 * FinalPass is passed on to both parts when they were present in the XML.
 */
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Common;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class PrecalculatedValue : ReportLink
	{
        public const string ElementXmlTag = "PrecalculatedValue";
        const string KeyXmlTag = "Key";
        const string DataSetVariableValueXmlTag = "DataSetVariableValue";

        private EvaluationExpression _key;
        public EvaluationExpression Key
        {
            get
            {
                return _key;
            }
        }

        private DataSetVariableValue _dataSetVariableValue;
        public DataSetVariableValue DataSetVariableValue
        {
            get
            {
                return _dataSetVariableValue;
            }
        }

        internal PrecalculatedValue(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            _key = null;
            _dataSetVariableValue = null;

            // Only element children are inspected, and other element names are skipped silently. A
            // missing Key or DataSetVariableValue leaves its field null, and a repeated one
            // replaces the earlier.
            foreach (XmlNode child in node.ChildNodes)
                if (child.NodeType == XmlNodeType.Element)
                {
                    switch (child.LocalName)
                    {
                        case KeyXmlTag:
                            _key = new EvaluationExpression(reportDefinition, this, child, null);
                            break;
                        case DataSetVariableValueXmlTag:
                            _dataSetVariableValue = new DataSetVariableValue(reportDefinition, this, child);
                            break;
                    }
				}
        }

        internal void RunEvaluate(Report report, Row row)
        {
			//  compute the key for the page
			Dictionary<string, DataValueDefn> fields = new Dictionary<string, DataValueDefn>();
			// The key uses the fields of the chunk that is current on entry, so every chunk below
			// gets the same key string.
			GetAllFieldValues(fields, report.CurrentChunk(), row);
            Item item = _key.Evaluate(report, fields);
            string word = item.ToString();

            // Add to all the chunks
            int chunkCount = report.NumberOfChunks();
            for (int i = 0; i < chunkCount; i++)
            {
                // Each chunk is made current before evaluating, so the variable value is computed
                // per chunk while the key stays fixed.
                report.PositionInChunk(i);
                _dataSetVariableValue.Evaluate(report, row);

                Chunk chunk = report.CurrentChunk();
                // A key already present in a chunk is logged as error 67 and the first stored
                // value is kept, instead of Add throwing.
                if (chunk.PrecalculatedValues.ContainsKey(word))
                    report.Log.LogError(67, string.Format(CultureInfo.CurrentCulture, Resources.EngineResourceHelper.GetResourceString("PrecalculatedValue_MultipleKeys"), _key.OriginalText, _key.OriginalText));
                else
                    chunk.PrecalculatedValues.Add(word, _dataSetVariableValue.CurrentValue.Value);
            }
        }


        internal override void FinalPass()
        {
            // Both parts are optional in the XML, hence the null checks.
            if (_key != null)
                _key.FinalPass();
            if (_dataSetVariableValue != null)
                _dataSetVariableValue.FinalPass();
        }
	}
}
