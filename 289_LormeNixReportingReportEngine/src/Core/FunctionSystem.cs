using System;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Call a function in a .NET class
    /// </summary>
    [Serializable][SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    internal class FunctionSystem : IExpr
    {
        #region Public Accessor

        /// <summary>
        /// Class containing the function
        /// </summary>
        public string Cls
        {
            get { return _className; }
            set { _className = value; }
        }

        /// <summary>
        /// Function name
        /// </summary>
        public string Func
        {
            get { return _function; }
            set { _function = value; }
        }


        /// <summary>
        /// Function arguments
        /// </summary>
        public IExpr[] Args
        {
            get { return _args; }
            set { _args = value; }
        }
        #endregion

        #region Instance Variables
        /// <summary>
        /// Calls a method on a .NET type found by name at evaluation time, using the runtime types
        /// of the evaluated arguments to pick the overload. The class name is resolved
        /// case-insensitively, and a type that cannot be found throws.
        /// </summary>
        string _className;
        string _function;
        IExpr[] _args; // arguments
        readonly TypeCode _returnTypeCode;

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public FunctionSystem(string className, string function, IExpr[] arguments, TypeCode returnType)
        {
            _className = className;
            _function = function;
            _args = arguments;
            // The declared return type is reported as the type code; the returned object is not
            // converted to it.
            _returnTypeCode = returnType;
        }
        #endregion

        #region IExpr Members

        ///<inheritdoc />
        public TypeCode GetTypeCode()
        {
            return _returnTypeCode;
        }

        ///<inheritdoc />
        public bool IsConstant()
        {
            return false;
        }

        ///<inheritdoc />
        public IExpr ConstantOptimization()
        {
            for (int i = 0; i < _args.GetLength(0); i++)
            {
                IExpr argExpr = _args[i];
                _args[i] = argExpr.ConstantOptimization();
            }
            // Only the arguments are folded; the call itself always runs at evaluation.
            return this;        // can't simplify
        }

        ///<inheritdoc />
        public object Evaluate(Report rpt, Row row)
        {
            object[] evalArgs = new object[_args.Length];

            //convert the arguments to objects
            int iArg = 0;
            bool bNullArg = false;
            foreach (IExpr expr in _args)
            {
                // Each argument is evaluated once, and these same values are passed to the method.
                evalArgs[iArg] = expr.Evaluate(rpt, row);
                if (evalArgs[iArg] == null) bNullArg = true;
                iArg++;
            }

            //Create a type array of all objects in the arg list
            Type[] argTypes;
            // Type.GetTypeArray rejects null elements, so nulls are swapped for a constant of the
            // argument's declared type code, but only for the overload lookup.
            if (bNullArg)
            {
                // here, we must replace null arguments with a typed null value
                // so that GetMethod will dig out the right function
                object[] overrideArgs = new object[evalArgs.Length];
                for (int i = 0; i < evalArgs.Length; i++)
                {
                    if (evalArgs[i] == null)
                        overrideArgs[i] = XmlUtil.GetConstFromTypeCode(_args[i].GetTypeCode());
                    else
                        overrideArgs[i] = evalArgs[i];
                }
                argTypes = Type.GetTypeArray(overrideArgs);
            }
            else
                argTypes = Type.GetTypeArray(evalArgs);

            //Get the class type from the function class name
            var cis = Type.GetType(_className, true, true);

            //Get the method
            var mi = XmlUtil.GetMethod(cis, _function, argTypes);

            //If the function is not found, the user is being lazy and not passing the correct parameters
            //post an error message so they can fix their report
            if (mi == null)
            {
                // The message lists the argument type names, for example Round(Double, String),
                // with ? for any type that is missing.
                var sb = new StringBuilder(_function + "(");
                if (argTypes != null)
                {
                    bool first = true;
                    foreach (Type t in argTypes)
                    {
                        if (first)
                            first = false;
                        else
                            sb.Append(", ");
                        if (t != null)
                            sb.Append(t.Name);
                        else
                            sb.Append("?");
                    }
                }
                sb.Append(")");

                throw new Exception(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FunctionSystem_MethodException"), sb.ToString(), _className));
            }

            //Returns the object returned from the function
            object o = mi.Invoke(cis, evalArgs);

            // The method receives the original arguments, nulls included. The replacement
            // constants only served the lookup.
            return o;
        }

        ///<inheritdoc />
        public double EvaluateDouble(Report rpt, Row row)
        {
            return Convert.ToDouble(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public decimal EvaluateDecimal(Report rpt, Row row)
        {
            return Convert.ToDecimal(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public int EvaluateInt32(Report rpt, Row row)
        {
            return Convert.ToInt32(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public string EvaluateString(Report rpt, Row row)
        {
            return Convert.ToString(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public DateTime EvaluateDateTime(Report rpt, Row row)
        {
            return Convert.ToDateTime(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        ///<inheritdoc />
        public bool EvaluateBoolean(Report rpt, Row row)
        {
            return Convert.ToBoolean(Evaluate(rpt, row), CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
