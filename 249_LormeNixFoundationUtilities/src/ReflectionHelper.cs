using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Reflection helpers; field lists and attribute arrays are cached in static concurrent
	/// dictionaries for the life of the process.
	/// </summary>
	public static class ReflectionHelper
	{
		#region Types
		/// <summary>The delegate used to callback filtering routines when performing filtered reflection.</summary>
		/// <typeparam name="T">Specifies the generic type of the parameter to the callback filtering routine.</typeparam>
		/// <param name="field">A <see cref="FieldInfo"/> representing the info of a field to test with the filter.</param>
		/// <param name="parameter">A parameter of the filtering operation, supplied by the callee.</param>
		/// <returns>Returns <value>true</value> if the field in question was included in the result of the operation.</returns>
		public delegate bool FilterFields<T>(FieldInfo field, T parameter);
		#endregion
		#region Static Fields
		/// <summary>
		/// Keyed by runtime type handle, so each loaded type has its own cached field list.
		/// </summary>
		private static readonly ConcurrentDictionary<string, FieldInfo[]> _fieldsInType = new ConcurrentDictionary<string, FieldInfo[]>();
		/// <summary>
		/// Entries are never removed, so every member ever queried stays referenced by the cache.
		/// </summary>
		private static readonly ConcurrentDictionary<MemberInfo, Attribute[]> _customAttributeCache = new ConcurrentDictionary<MemberInfo, Attribute[]>();
		#endregion
		#region Public Methods
		public static T GetCustomAttribute<T>(MemberInfo memberInfo) where T : Attribute
		{
			return GetCustomAttributes(memberInfo).OfType<T>().FirstOrDefault();
		}

		public static IEnumerable<Attribute> GetCustomAttributes(MemberInfo memberInfo)
		{
			// Attributes are read without inheritance, so attributes on overridden base members
			// are not seen here.
			return _customAttributeCache.GetOrAdd(memberInfo, key => memberInfo.GetCustomAttributes(false).Cast<Attribute>().ToArray());
		}

		/// <summary>Gets a <see cref="FieldInfo"/> attribute from a <see cref="Type"/> by its name.</summary>
		/// <typeparam name="T">Specifies the type of attribute to be fetched.</typeparam>
		/// <param name="type">Specifies the type of the class containing the field from which the attribute will be fetched.</param>
		/// <param name="fieldName">Specifies the name of the field of which the attribute will be fetched.</param>
		/// <returns>The attribute, including all its data, that was found, else <value>null</value> if it does not exist.</returns>
		public static T GetCustomAttribute<T>(Type type, string fieldName) where T : Attribute
		{
			// Throws IndexOutOfRangeException rather than returning null when the field does not
			// exist, because GetField indexes the result.
			return GetCustomAttribute<T>(GetField(type, fieldName));
		}

		/// <summary>Gets a <see cref="FieldInfo"/> attribute from a <see cref="Type"/> by its name.</summary>
		/// <typeparam name="T">Specifies the type of attribute to be fetched.</typeparam>
		/// <param name="type">Specifies the type of the class containing the field from which the attribute will be fetched.</param>
		/// <param name="inherit">Specifies whether or not the inheritance chain should be examined for the attribute.</param>
		/// <returns>The attribute, including all its data, that was found, else <value>null</value> if it does not exist.</returns>
		public static T GetCustomAttribute<T>(Type type, bool inherit) where T : Attribute
		{
			// Unlike the member overload, this reads the type directly and honours the inherit
			// flag, bypassing the cache.
			return (T)type.GetCustomAttributes(typeof(T), inherit).FirstOrDefault();
		}

		/// <summary>Determines whether a <see cref="Type"/> has an attribute by its name.</summary>
		/// <typeparam name="T">Specifies the type of the attribute to be queried for.</typeparam>
		/// <param name="type">Specifies the type of the class containing the field to be queried for the attribute.</param>
		/// <returns><value>true</value> if the attribute could be found, else <value>false</value> if not.</returns>
		public static bool HasCustomAttribute<T>(MemberInfo memberInfo) where T : Attribute
		{
			// Returns false only when the attribute is absent; a missing member still throws from
			// the lookup.
			return (GetCustomAttribute<T>(memberInfo) != null);
		}

		/// <summary>Determines whether a <see cref="Type"/> has an attribute by its name.</summary>
		/// <typeparam name="T">Specifies the type of the attribute to be queried for.</typeparam>
		/// <param name="type">Specifies the type of the class containing the field to be queried for the attribute.</param>
		/// <param name="fieldName">Specifies the name of the field to be queried for the attribute.</param>
		/// <returns><value>true</value> if the attribute could be found, else <value>false</value> if not.</returns>
		public static bool HasCustomAttribute<T>(Type type, string fieldName) where T : Attribute
		{
			return (HasCustomAttribute<T>(GetField(type, fieldName)));
		}
		
		/// <summary>Gets the value of a <see cref="Type"/> property by its name.</summary>
		/// <param name="target">The instance of the <see cref="Type"/>.</param>
		/// <param name="propertyName">Specifies the name of the property to fetch.</param>
		/// <returns>An <see cref="Object"/> representing the value of the property that was found, else <value>null</value> if it does not exist.</returns>
		public static object GetPropertyValue(object target, string propertyName)
		{
			// Public and non-public instance properties are both reachable; a missing property
			// throws MissingMethodException rather than returning null.
			return target.GetType().InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty, null, target, new object[] {});
		}

		/// <summary>Sets the value of a <see cref="Type"/> property by its name.</summary>
		/// <param name="target">The instance of the <see cref="Type"/>.</param>
		/// <param name="propertyName">Specifies the name of the property to fetch.</param>
		/// <param name="value">Specifies the value to be set.</param>
		/// <returns>An <see cref="Object"/> representing the target of the setting.</returns>
		public static object SetPropertyValue(object target, string propertyName, object value)
		{
			return target.GetType().InvokeMember(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty, null, target, new object[] {value});
		}

		/// <summary>Gets the value of a <see cref="FieldInfo"/> field by its name.</summary>
		/// <param name="target">The instance of the <see cref="Type"/> containing the field.</param>
		/// <param name="fieldName">Specifies the name of the field to fetch.</param>
		/// <returns>An <see cref="Object"/> representing the value of the field, else <value>null</value> if the field does not exist.</returns>
		public static object GetFieldValue(object target, string fieldName)
		{
			// A missing field throws from GetField rather than returning null.
			FieldInfo info = GetField(target.GetType(), fieldName);
			return info.GetValue(target);
		}

		/// <summary>Sets the value of a <see cref="FieldInfo"/> field by its name.</summary>
		/// <param name="target">The instance of the <see cref="Type"/> containing the field.</param>
		/// <param name="fieldName">Specifies the name of the field to fetch.</param>
		/// <param name="value">The value to be set.</param>
		public static void SetFieldValue(object target, string fieldName, object value)
		{
			FieldInfo info = GetField(target.GetType(), fieldName);
			info.SetValue(target, value);
		}

		/// <summary>Gets the element that is contained within a generic container's <see cref="Type"/>.</summary>
		/// <param name="genericType">Specifies the type of the generic container.</param>
		/// <returns>A <see cref="Type"/> representing the element type of the generic container.</returns>
		public static Type GetGenericArgumentType(Type genericType)
		{
			// Returns only the first generic argument; a non-generic type throws
			// IndexOutOfRangeException.
			return genericType.GetGenericArguments()[0];
		}

		/// <summary>Get the name of an object's type.</summary>
		/// <param name="obj">Specifies the object.</param>
		/// <returns>A <see cref="string"/> containing the name of the object's type.</returns>
		public static string GetName(object obj)
		{
			return obj.GetType().Name;
		}
		
		/// <summary>Creates an object from given type.</summary>
		/// <param name="assembly">The name of the assembly containing the <see cref="Type"/>, including its exact named path.</param>
		/// <param name="type">The name of the class type to be created.</param>
		/// <returns>A new instance of <see cref="Object"/> containing an instance of the requested type.</returns>
		public static object CreateObject(string assembly, string type)
		{
			// Loads the assembly by path into the load-from context; CreateInstance returns null
			// if the type name is not found.
			return Assembly.LoadFrom(assembly).CreateInstance(type);
		}
		
		/// <summary>Creates an object from given type.</summary>
		/// <param name="type">A <see cref="Type"/> that defines the object to create.</param>
		/// <param name="constructorParams">An array of objects that will serve as arguments to the class constructor.</param>
		/// <returns>A new instance of <see cref="Object"/> containing an instance of the requested type.</returns>
		public static object CreateObject(Type type, object[] constructorParams)
		{
			// Constructor types are inferred from runtime argument types, so a null argument
			// is left to the default binder and a derived argument may not match the declared parameter.
			Type[] types = Type.EmptyTypes;
			if (constructorParams != null)
			{
				types = new Type[constructorParams.Length];
				for (int index = 0; index < constructorParams.Length; index++)
				{
					if (constructorParams[index] == null) return Activator.CreateInstance(type, constructorParams);
					types[index] = constructorParams[index].GetType();
				}
			}
			// GetConstructor returns null when no exact match exists, which makes Invoke throw
			// NullReferenceException.
			return type.GetConstructor(types).Invoke(constructorParams);
		}
		
		/// <summary>Determines whether one <see cref="Type"/> is a derivative of another.</summary>
		/// <param name="derivedType">The type of the possibly derived type.</param>
		/// <param name="baseType">The type of the possible base type.</param>
		/// <returns><value>true</value> if the types derive from each other, <value>false</value> if not.</returns>
		public static bool Inherits(Type derivedType, Type baseType)
		{
			// IsSubclassOf is false for the same type and for interfaces.
			return derivedType.IsSubclassOf(baseType);
		}

		/// <summary>Determines whether one <see cref="Type"/> is a derivative of another.</summary>
		/// <param name="baseType">The type of the possible base type.</param>
		/// <param name="type">The type of the possibly derived type.</param>
		/// <returns><value>true</value> if the types derive from each other, <value>false</value> if not.</returns>
		public static bool IsBaseType(Type baseType, Type type)
		{
			// Walks up the base chain from type; since IsSubclassOf already covers all ancestors,
			// this is true exactly when type itself derives from baseType.
			Type t = type;
			for (; t != null && 
				 				!t.IsSubclassOf(baseType); 
				 				t = t.BaseType)
			{
			}
			
			return t != null;				
		}

		/// <summary>Invokes a method on the instance of the specified object.</summary>
		/// <param name="target">The instance of a <see cref="Type"/>.</param>
		/// <param name="method">The name of the method to call.</param>
		/// <param name="arguments">The arguments to be passed to the method.</param>
		/// <returns>An <see cref="Object"/> representing a return value of the method</returns>
		public static object InvokeInstanceMethod(object target, string method, object[] arguments)
		{
			// Overloads are resolved by the runtime types of the arguments.
			return target.GetType().InvokeMember(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, target, arguments);
		}

		/// <summary>Invokes a static method on a <see cref="Type"/>.</summary>
		/// <param name="targetType">The type of the class containing the static method to be called.</param>
		/// <param name="method">The name of the method to be called.</param>
		/// <param name="arguments">The arguments to be passed to the method.</param>
		/// <returns>An <see cref="Object"/> representing a return value of the method</returns>
		public static object InvokeStaticMethod(Type targetType, string method, object[] arguments)
		{
			// Without Static or Public flags the binder finds nothing, so this relies on the
			// default binding of InvokeMember for the given flags.
			return targetType.InvokeMember(method, BindingFlags.InvokeMethod, null, null, arguments);
		}

		/// <summary>Calls a static property on a <see cref="Type"/>.</summary>
		/// <param name="targetType">The type of the class containing the static method to be called.</param>
		/// <param name="propertyName">The name of the method to be called.</param>
		/// <returns>An <see cref="Object"/> representing a return value of the method</returns>
		public static object GetStaticPropertyValue(Type targetType, string propertyName)
		{
			// Passes only GetProperty, with no Static or Public flags.
			return targetType.InvokeMember(propertyName, BindingFlags.GetProperty, null, null, null);
		}

		/// <summary>Determines whether the types of two objects are the same.</summary>
		/// <param name="source">An <see cref="Object"/> that identifies on the of two objects to test.</param>
		/// <param name="target">An <see cref="Object"/> that identifies on the of two objects to test.</param>
		/// <returns><value>true</value> if the types are the same, else <value>false</value> if they are not.</returns>
		public static bool HasSameType(object source, object target)
		{
			return source.GetType() == target.GetType();
		}

		/// <summary>Adds an event handler to event of an object.</summary>
		/// <param name="obj">The object containing the event.</param>
		/// <param name="eventName">Specifies the name of the event.</param>
		/// <param name="eventHandler">Specifies the event handler to be added or removed.</param>
		/// <param name="isAdd">Specifies whether to add or remove.</param>
		public static void AddRemoveEventHandler(object obj, string eventName, Delegate eventHandler, bool isAdd)
		{
			// A missing event yields null info and then a NullReferenceException below.
			EventInfo info = obj.GetType().GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (isAdd)
			{
				info.AddEventHandler(obj, eventHandler);
			}
			else
			{
				info.RemoveEventHandler(obj, eventHandler);
			}
		}

		/// <summary>Gets a list of property names for the given object.</summary>
		/// <param name="obj">The object.</param>
		/// <returns>A list of property names for the given object.</returns>
		public static List<string> GetPropertyNames(object obj)
		{
			List<string> list = new List<string>();
			PropertyInfo[] objProps = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			if (objProps != null)
			{
				foreach (PropertyInfo info in objProps)
				{
					list.Add(info.Name);
				}
			}
	
			return list;
		}

		/// <summary>
		/// Scans public and non-public instance properties with a case-sensitive name match.
		/// </summary>
		public static bool HasProperty(object obj, string propertyName)
		{
			PropertyInfo[] objProps = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

			if (objProps != null)
			{
				foreach (PropertyInfo info in objProps)
				{
					// The third argument false means a case-sensitive comparison.
					if (string.Compare(propertyName, info.Name, false) == 0)
						return true;
				}
			}

			return false;
		}

		/// <summary>Gets an array of all the fields contained in an object.</summary>
		/// <param name="obj">Specifies the object.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object.</returns>
		public static FieldInfo[] GetFields(object obj)
		{
			return (GetFields(obj.GetType()));
		}

		/// <summary>Gets an array of all the fields contained in an object and filters the fields through a user defined method.</summary>
		/// <param name="obj">Specifies the object.</param>
		/// <param name="filterMethod">Specifies a pointer to a user-defined method to filter fields.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object that meet the criteria established in the user-defined method.</returns>
		public static FieldInfo[] GetFields(object obj, Predicate<FieldInfo> filterMethod)
		{
			return (GetFields(obj.GetType(), filterMethod));
		}

		/// <summary>Gets an array of all the fields contained in an object and filters the fields through a user defined method with user defined parameter data.</summary>
		/// <typeparam name="T">Specifies the generic type which will be passed to the callback filtering method.</typeparam>
		/// <param name="obj">Specifies the object.</param>
		/// <param name="filterMethod">Specifies a reference to a callback method which will filter the fields within this method.</param>
		/// <param name="parameter">Specifies the data of the type established with <typeparamref name="T"/> which will be passed to the callback filtering method.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object that meet the criteria established in the user-defined method.</returns>
		public static FieldInfo[] GetFields<T>(object obj, FilterFields<T> filterMethod, T parameter)
		{
			return (GetFields<T>(obj.GetType(), filterMethod, parameter));
		}

		/// <summary>Gets an array of all the fields contained in an object.</summary>
		/// <param name="type">Specifies the type of an object.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object.</returns>
		public static FieldInfo[] GetFields(Type type)
		{
			// Recursion into BaseType passes null for interfaces, which land here and throw.
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}

			// base case.
			if (type.Equals(typeof(System.Object)))
			{
				// Object has no instance fields, which also ends the recursion up the base chain.
				return new FieldInfo[0];
			}
			
			// Do not refetch fields for the same type.
			return _fieldsInType.GetOrAdd(type.TypeHandle.Value.ToString(),
			                              key =>
			                              {
			                              	// Make sure to include the fields of the base type, if there is one.
			                              	List<FieldInfo> all = new List<FieldInfo>();
			                              	// Base fields come first, so indexes keep declaration
			                              	// order from the root type down.
			                              	all.AddRange(GetFields(type.BaseType));

			                              	// Add the fields for this type.
			                              	all.AddRange(type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance));
			                              	// The same array instance is returned to every caller,
			                              	// so callers must not modify it.
			                              	return all.ToArray();
			                              });
		}

		/// <summary>Gets an array of all the fields contained in an object and filters the fields through a user defined method.</summary>
		/// <param name="type">Specifies the type of an object.</param>
		/// <param name="filterMethod">Specifies a pointer to a user-defined method to filter fields.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object that meet the criteria established in the user-defined method.</returns>
		public static FieldInfo[] GetFields(Type type, Predicate<FieldInfo> filterMethod)
		{
			if (filterMethod == null)
			{
				throw new ArgumentNullException("filterMethod");
			}

			// FindAll copies, so filtering never alters the cached array.
			return Array.FindAll(GetFields(type), filterMethod);
		}

		/// <summary>Gets an array of all the fields contained in an object and filters the fields through a user defined method with user defined parameter data.</summary>
		/// <typeparam name="T">Specifies the generic type which will be passed to the callback filtering method.</typeparam>
		/// <param name="type">Specifies the type of an object.</param>
		/// <param name="filterMethod">Specifies a reference to a callback method which will filter the fields within this method.</param>
		/// <param name="parameter">Specifies the data of the type established with <typeparamref name="T"/> which will be passed to the callback filtering method.</param>
		/// <returns>An <see cref="FieldInfo"/> array of all the fields contained in the object that meet the criteria established in the user-defined method.</returns>
		public static FieldInfo[] GetFields<T>(Type type, FilterFields<T> filterMethod, T parameter)
		{
			FieldInfo[] fields = GetFields(type);
			var addFields = new List<FieldInfo>();

			foreach (FieldInfo field in fields)
			{
				// Filter order follows the cached order, base fields first.
				if (filterMethod(field, parameter)) addFields.Add(field);
			}

			return addFields.ToArray();
		}

		/// <summary>Gets a field contained in an object using the name of the field.</summary>
		/// <param name="type">Specifies the type of an object.</param>
		/// <param name="fieldName">Specifies the name of a field contained in the object.</param>
		/// <remarks>
		/// Note that this method is case-sensitive and does not perform wildcard matching of the name.
		/// </remarks>
		/// <returns>The <see cref="FieldInfo"/> that was found.</returns>.
		public static FieldInfo GetField(Type type, string fieldName)
		{
			if (fieldName == null) throw new ArgumentNullException("fieldName");
			// If base and derived declare fields with the same name, the base field is found
			// first.
			return GetFields(type, info => info.Name == fieldName)[0];
		}

		/// <summary>Gets a field contained in an object using the name of the field.</summary>
		/// <param name="obj">Specifies the object.</param>
		/// <param name="fieldName">Specifies the name of a field contained in the object.</param>
		/// <returns>The <see cref="FieldInfo"/> that was found.</returns>.
		public static FieldInfo GetField(Object obj, string fieldName)
		{
			if (obj == null) throw new ArgumentNullException("obj");
			return GetField(obj.GetType(), fieldName);
		}

		/// <summary>Gets a property name using a compile time safe method.</summary>
		/// <typeparam name="TClass">Specifies the type of the class.</typeparam>
		/// <typeparam name="TProperty">Specifies the type of the class' property.</typeparam>
		/// <param name="accessingPropertyExpression">Specifies a lambda expression of the class' property.</param>
		/// <returns>A <see cref="string"/> of the property name from the parameterized expression.</returns>
		/// <example>
		/// ReflectionHelper.GetPropertyName((Person p) => p.EmailAddress)
		/// </example>
		public static string GetPropertyName<TClass, TProperty>(Expression<Func<TClass, TProperty>> accessingPropertyExpression)
		{
			if (accessingPropertyExpression == null)
				throw new ArgumentNullException();

			// Only a direct property access qualifies; fields and conversions such as boxing to
			// object are rejected.
			var expression = accessingPropertyExpression.Body as MemberExpression;
			if (expression != null && expression.Member.MemberType == MemberTypes.Property)
				return expression.Member.Name;

			throw new ArgumentException("Wrong expression.");
		}
		#endregion
	}
}
