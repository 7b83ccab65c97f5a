// Stand-in for Boo.Lang.Runtime.RuntimeServices, the helpers that decompiled UnityScript calls for
// its dynamic equality, unboxing and coercion.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Equality as the script saw it: engine objects through the engine's == (a destroyed one equals null), numbers by value.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
			{
				if (lhs != null && !(lhs is UnityEngine.Object) || rhs != null && !(rhs is UnityEngine.Object)) return false;
				return (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			}
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		static bool IsNumber(object o) { return o is IConvertible && !(o is string) && !(o is bool) && !(o is char) && !(o is DateTime); }

		public static float UnboxSingle(object o) { return Convert.ToSingle(o, CultureInfo.InvariantCulture); }
		public static int UnboxInt32(object o) { return Convert.ToInt32(o, CultureInfo.InvariantCulture); }
		public static bool UnboxBoolean(object o) { return Convert.ToBoolean(o, CultureInfo.InvariantCulture); }

		public static bool ToBool(object o)
		{
			if (o == null) return false;
			if (o is bool) return (bool)o;
			if (o is UnityEngine.Object) return (UnityEngine.Object)o;
			if (o is string) return ((string)o).Length > 0;
			if (IsNumber(o)) return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
			return true;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (toType == typeof(UnityScript.Lang.Array) && value is IEnumerable) return new UnityScript.Lang.Array((IEnumerable)value);
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}
	}
}
