using System;
using System.Data.SqlTypes;
using System.Reflection;
using System.Runtime.Serialization;

namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// Factory class for creating a Surrogate that is able to properly serialize SQL data types
    /// within other classes.  The Surrogate is used to properly handle the INullable implementation
    /// </summary>
    public static class SqlTypeSurrogateSelectorFactory
    {
        /// <summary>
        /// Create a surrogate selector which serializes SqlTypes including handling of SQL nulls
        /// </summary>
        /// <returns>Surrogate selector</returns>
        public static SurrogateSelector CreateSqlTypeSurrogateSelector()
        {
            // The returned selector only covers the SqlTypes listed below. Any other INullable
            // type is serialized the default way.
            var surrogateSelector = new SurrogateSelector();

            //Handle non-nullable properties declared as Sql Types.  Sql defines several dozen complex non-generic numeric
            //types, bit, date, etc. Add surrogates for each instead of one for each value type.
            AddSqlTypeSurrogate<SqlBinary>(surrogateSelector);
            AddSqlTypeSurrogate<SqlBoolean>(surrogateSelector);
            AddSqlTypeSurrogate<SqlByte>(surrogateSelector);
            AddSqlTypeSurrogate<SqlDateTime>(surrogateSelector);
            AddSqlTypeSurrogate<SqlDecimal>(surrogateSelector);
            AddSqlTypeSurrogate<SqlDouble>(surrogateSelector);
            AddSqlTypeSurrogate<SqlGuid>(surrogateSelector);
            AddSqlTypeSurrogate<SqlInt16>(surrogateSelector);
            AddSqlTypeSurrogate<SqlInt32>(surrogateSelector);
            AddSqlTypeSurrogate<SqlInt64>(surrogateSelector);
            AddSqlTypeSurrogate<SqlMoney>(surrogateSelector);
            AddSqlTypeSurrogate<SqlSingle>(surrogateSelector);
            AddSqlTypeSurrogate<SqlString>(surrogateSelector);

            return surrogateSelector;
        }

        /// <summary>
        /// A surrogate is registered for all streaming contexts, so it applies whatever the
        /// formatter's context states are.
        /// </summary>
        private static void AddSqlTypeSurrogate<TSqlType>(SurrogateSelector surrogateSelector)
            where TSqlType : INullable
        {
            surrogateSelector.AddSurrogate(typeof (TSqlType),
                                           new StreamingContext(StreamingContextStates.All),
                                           new SqlTypeSurrogateSelectorFactory.SqlTypeSurrogate<TSqlType>());
        }

        /// <summary>
        /// Generic surrogate we use to serialize any Sql type.
        /// </summary>
        /// <typeparam name="T">One of the system defined sql type, must implement INullable</typeparam>
        [Serializable]
        private sealed class SqlTypeSurrogate<T> : ISerializationSurrogate
            where T : INullable
        {
            public void GetObjectData(object obj,
                                      SerializationInfo info,
                                      StreamingContext context)
            {
                // The Value property is read only when the value is not null, because the SqlTypes
                // throw on Value when IsNull is true.
                var source = (T) obj;
                bool isNull = source.IsNull;
                PropertyInfo propertyInfo = typeof (T).GetProperty("Value");
                object value = isNull
                                   ? null
                                   : propertyInfo.GetValue(source, null);

                // Both entries are always written, and Value holds null when the SqlType is null.
                // SetObjectData relies on these two key names.
                info.AddValue("IsNull", isNull);
                info.AddValue("Value", value);
            }

            public object SetObjectData(object obj,
                                        SerializationInfo info,
                                        StreamingContext context,
                                        ISurrogateSelector selector)
            {
                // In the null case the object is returned unchanged. That object is the
                // uninitialized instance the formatter supplies, which reads as IsNull for these
                // SqlTypes.
                if ((bool) info.GetValue("IsNull", typeof (bool)))
                {
                    return obj;
                }

                var value = info.GetValue("Value", typeof (object));

                // The SqlType is rebuilt through the constructor that takes its underlying value.
                // For example, an int value of 5 becomes new SqlInt32(5). This needs T to have a
                // public single-argument constructor that matches the value's runtime type.
                return Activator.CreateInstance(typeof (T), value);
            }
        }
    }
}
