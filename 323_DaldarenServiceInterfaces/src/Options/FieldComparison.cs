/*
 * Holds one named field with an old and a new value, kept as object so values of any type fit; all
 * three are set once in the constructor.
 */
namespace Daldaren.ServiceInterfaces.Options
{
	public class FieldComparison
	{
		private string fieldName;
		private object oldValue;
		private object newValue;

		public FieldComparison(string fieldName, object oldValue, object newValue)
		{
			this.fieldName = fieldName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public string FieldName
		{
			get { return fieldName; }
		}

		public object OldValue
		{
			get { return oldValue; }
		}

		public object NewValue
		{
			get { return newValue; }
		}
	}
}
