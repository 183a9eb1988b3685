/*
 * Maps type names found in data serialized by an older formula engine assembly onto the current
 * formula types during deserialization. BindToType handles only assemblies whose name starts with
 * the old engine's name. It rebuilds an assembly-qualified name and passes it through
 * ReplaceTypeName. ReplaceTypeName applies a fixed chain of renames and a lookup in a static map
 * built once in the static constructor. If no rename applies, the binder returns null.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    public sealed class FormulaEngineSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Each key is an exact old assembly-qualified name. The keys use the old NumberValue
        /// spelling because the lookup in ReplaceTypeName runs before the Value-to-Result renames.
        /// The generic instruction names map to their non-generic successors.
        /// </summary>
        static FormulaEngineSerializationBinder()
        {
            _typeNameMap = new TypeNameMap();
            _typeNameMap.Add("LormeNix.Infrastructure.FormulaEngine.IntegerValue, LormeNix.Infrastructure.FormulaEngine",
                             "LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add("LormeNix.Infrastructure.FormulaEngine.DecimalValue, LormeNix.Infrastructure.FormulaEngine",
                             "LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add(
                "LormeNix.Infrastructure.FormulaEngine.DifferenceInstruction`1[[LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine]], LormeNix.Infrastructure.FormulaEngine",
                "LormeNix.Infrastructure.FormulaEngine.DifferenceInstruction, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add(
                "LormeNix.Infrastructure.FormulaEngine.ProductInstruction`1[[LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine]], LormeNix.Infrastructure.FormulaEngine",
                "LormeNix.Infrastructure.FormulaEngine.ProductInstruction, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add(
                "LormeNix.Infrastructure.FormulaEngine.QuotientInstruction`1[[LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine]], LormeNix.Infrastructure.FormulaEngine",
                "LormeNix.Infrastructure.FormulaEngine.QuotientInstruction, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add(
                "LormeNix.Infrastructure.FormulaEngine.SumInstruction`1[[LormeNix.Infrastructure.FormulaEngine.NumberValue, LormeNix.Infrastructure.FormulaEngine]], LormeNix.Infrastructure.FormulaEngine",
                "LormeNix.Infrastructure.FormulaEngine.SumInstruction, LormeNix.Infrastructure.FormulaEngine");
            _typeNameMap.Add("LormeNix.Infrastructure.NumericalPrecision, LormeNix.Infrastructure.FormulaEngine",
                             "LormeNix.Infrastructure.Utilities.NumericalPrecision, LormeNix.Infrastructure.Utilities");

            // This target names another assembly and contains none of the later patterns, so it
            // passes the remaining steps unchanged.
            _typeNameMap.Add("LormeNix.Infrastructure.FormulaEngine.Formula, LormeNix.Infrastructure.FormulaEngine",
                             "Daldaren.Formulas.LegacyFormula, ServiceInterfaces");
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Returning null from a SerializationBinder leaves the type to the formatter's default
            // binding, so types from other assemblies pass through untouched.
            if (!assemblyName.StartsWith("LormeNix.Infrastructure.FormulaEngine"))
                return null;

            string assemblyQualifiedName = String.Format("{0}, {1}", typeName, assemblyName);
            string newName;
            // Type.GetType returns null rather than throwing if the rewritten name does not
            // resolve.
            if (ReplaceTypeName(assemblyQualifiedName, out newName))
                return Type.GetType(newName);
            else
                return null;
        }

        /// <summary>
        /// Each step rewrites the output of the previous one and sets newName, so the result
        /// reflects every step that matched. For example, the old engine's IntegerValue is mapped
        /// to NumberValue, then renamed to NumberResult. It then moves to
        /// LormeNix.Common.BusinessEntities.Formulas.NumberResult,
        /// LormeNix.Common.BusinessEntities.
        /// </summary>
        private bool ReplaceTypeName(string assemblyQualifiedName, out string newName)
        {
            newName = null;

            // These two renames run before the map lookup, so map keys must not contain
            // BaseInstruction or IIfInstruction.
            if (assemblyQualifiedName.Contains("BaseInstruction"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("BaseInstruction", "Instruction");
                newName = assemblyQualifiedName;
            }

            if (assemblyQualifiedName.Contains("IIfInstruction"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("IIfInstruction", "IfInstruction");
                newName = assemblyQualifiedName;
            }

            string mappedTypeName = null;
            if (_typeNameMap.TryGetValue(assemblyQualifiedName, out mappedTypeName))
            {
                assemblyQualifiedName = mappedTypeName;
                newName = assemblyQualifiedName;
            }

            // Replace changes every occurrence, including names nested inside generic type
            // arguments.
            if (assemblyQualifiedName.Contains("ResultValue"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("ResultValue", "Result");
                newName = assemblyQualifiedName;
            }

            if (assemblyQualifiedName.Contains("NumberValue"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("NumberValue", "NumberResult");
                newName = assemblyQualifiedName;
            }

            if (assemblyQualifiedName.Contains("BooleanValue"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("BooleanValue", "BooleanResult");
                newName = assemblyQualifiedName;
            }

            if (assemblyQualifiedName.Contains("StringValue"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("StringValue", "StringResult");
                newName = assemblyQualifiedName;
            }

            // The dotted namespace is replaced first, so type namespaces move to the Formulas
            // namespace, and only the remaining bare assembly name becomes
            // LormeNix.Common.BusinessEntities. Reversing the two would put the types in
            // LormeNix.Common.BusinessEntities instead.
            if (assemblyQualifiedName.Contains("LormeNix.Infrastructure.FormulaEngine"))
            {
                assemblyQualifiedName = assemblyQualifiedName.Replace("LormeNix.Infrastructure.FormulaEngine.",
                                                                      "LormeNix.Common.BusinessEntities.Formulas.");
                assemblyQualifiedName = assemblyQualifiedName.Replace("LormeNix.Infrastructure.FormulaEngine",
                                                                      "LormeNix.Common.BusinessEntities");
                newName = assemblyQualifiedName;
            }

            // Returns false when no step matched, which makes BindToType return null.
            return newName != null;
        }

        private static TypeNameMap _typeNameMap;

    }
}
