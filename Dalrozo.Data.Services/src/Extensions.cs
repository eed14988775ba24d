using System;
using System.Linq;
using System.Linq.Expressions;

using Dalrozo.Data.DTOs;

namespace Dalrozo.Data.Services
{
	/// <summary>
	/// Include, Load and AsNoTracking forward to QueryableExtensionsProvider, which must be
	/// assigned before any of them is called or they throw NullReferenceException.
	/// </summary>
	public static class Extensions
	{
		// Convert a DTO.ID value (Entity absolute type) to the Model.FK_ID (a derivate class of Entity) target type
		// using this instance that provide a System.Type and the DTO Nullable<int> and enum special care.
		public static object ConvertValue(this object value, Type type)
		{
			// target type is bool
			if (type == typeof(bool))
			{
				return Convert.ToBoolean(value);
			}
			// target type is byte
			if (type == typeof(byte))
			{
				return Convert.ToByte(value);
			}
			// target type is char
			if (type == typeof(char))
			{
				return Convert.ToChar(value);
			}
			// target type is DateTime
			if (type == typeof(DateTime))
			{
				return Convert.ToDateTime(value);
			}
			// target type is decimal
			if (type == typeof(decimal))
			{
				return Convert.ToDecimal(value);
			}
			// target type is double
			if (type == typeof(double))
			{
				return Convert.ToDouble(value);
			}
			// target type is Int16
			if (type == typeof(Int16))
			{
				return Convert.ToInt16(value);
			}
			// target type is Int32
			if (type == typeof(Int32))
			{
				return Convert.ToInt32(value);
			}
			// target type is Int64
			if (type == typeof(Int64))
			{
				return Convert.ToInt64(value);
			}
			// target type is SByte
			if (type == typeof(SByte))
			{
				return Convert.ToSByte(value);
			}
			// target type is float
			if (type == typeof(float))
			{
				return Convert.ToSingle(value);
			}
			// target type is string
			if (type == typeof(string))
			{
				return Convert.ToString(value);
			}
			// target type is UInt16
			if (type == typeof(UInt16))
			{
				return Convert.ToUInt16(value);
			}
			// target type is UInt32
			if (type == typeof(UInt32))
			{
				return Convert.ToUInt32(value);
			}
			// target type is UInt64
			if (type == typeof(UInt64))
			{
				return Convert.ToUInt64(value);
			}
			// special case Nullable<int> as type
			if (type == typeof(Int32?))
			{
				// An empty string counts as no value here, so a blank form field becomes null
				// rather than failing in Convert.ToInt32.
				if (value == null || value.ToString() == String.Empty)
				{
					return null;
				}
				// Non-empty values go through the Int32 branch, so "12" becomes 12 and "abc"
				// throws FormatException.
				return value.ConvertValue(typeof(int));
			}
			// special case where target type is an enum
			if (type.IsGenericType == false && type.IsEnum)
			{
				return Enum.Parse(type, (string)value);
			}
			// Types not listed, including other nullable types, are returned unchanged without
			// conversion.
			return value;
		}

		public static IQueryableExtensionsProvider QueryableExtensionsProvider { get; set; }

		/// <summary>
		/// Specifies the related objects to include in the query results.
		/// </summary>
		/// <typeparam name="T">The type of the element.</typeparam>
		/// <typeparam name="TProperty">Type of the property.</typeparam>
		/// <param name="source">The source.</param>
		/// <param name="path">The property path expression.</param>
		/// <returns>
		/// A new System.Linq.IQueryable`1 with the defined query path.
		/// </returns>
		public static IQueryable<T> Include<T, TProperty>(this IQueryable<T> source,
			Expression<Func<T, TProperty>> path) where T : class
			=> QueryableExtensionsProvider.Include<T, TProperty>(source, path);

		public static void Load(this IQueryable source)
			=> QueryableExtensionsProvider.Load(source);

		public static IQueryable<T> AsNoTracking<T>(this IQueryable<T> source) where T : class
			=> QueryableExtensionsProvider.AsNoTracking<T>(source);
	}
}
