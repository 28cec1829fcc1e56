// Stand-in for the Boo runtime (Boo.Lang.Runtime.RuntimeServices) that compiled UnityScript code calls.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // The value as the given type: itself when it already is one, else converted.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType == typeof(object) || toType.IsInstanceOfType(value)) return value;
            Type target = Nullable.GetUnderlyingType(toType) ?? toType;
            if (target == typeof(string)) return Format(value);
            if (target.IsEnum) return Enum.ToObject(target, UnboxInt64(value));
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                if (value is string && target != typeof(bool) && target != typeof(char)) value = Number((string)value);
                return Convert.ChangeType(value, target, Inv);
            }
            MethodInfo op = FindConversion(target, value.GetType(), target) ?? FindConversion(value.GetType(), value.GetType(), target);
            if (op != null) return op.Invoke(null, new object[] { value });
            throw new InvalidCastException("Cannot coerce " + value.GetType() + " to " + toType);
        }

        // A user-defined implicit or explicit conversion from `from` (or a base of it) to `to`, declared on `owner`.
        static MethodInfo FindConversion(Type owner, Type from, Type to)
        {
            foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(m.ReturnType)) return m;
            }
            return null;
        }

        // Equality as UnityScript's ==: numbers by value across types, else Equals.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (lhs == null) return rhs.Equals(null);
            if (rhs == null) return lhs.Equals(null);
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                if (IsIntegral(lhs) && IsIntegral(rhs)) return Convert.ToDecimal(lhs, Inv) == Convert.ToDecimal(rhs, Inv);
                return Convert.ToDouble(lhs, Inv) == Convert.ToDouble(rhs, Inv);
            }
            return lhs.Equals(rhs);
        }

        public static int UnboxInt32(object value)
        {
            if (value is int) return (int)value;
            return Convert.ToInt32(NumberOf(value), Inv);
        }

        public static long UnboxInt64(object value)
        {
            if (value is long) return (long)value;
            return Convert.ToInt64(NumberOf(value), Inv);
        }

        // String concatenation as UnityScript's +, the other side printed as Unity prints it.
        public static string op_Addition(string lhs, string rhs)
        {
            return string.Concat(lhs, rhs);
        }

        public static string op_Addition(string lhs, object rhs)
        {
            return string.Concat(lhs, Format(rhs));
        }

        public static string op_Addition(object lhs, string rhs)
        {
            return string.Concat(Format(lhs), rhs);
        }

        // Invariant culture; float with 7 significant digits and double with 15, as Unity's Mono prints them (1 -> "1", 0.5 -> "0.5").
        static string Format(object value)
        {
            if (value == null) return string.Empty;
            if (value is string) return (string)value;
            if (value is float) return ((float)value).ToString("G7", Inv);
            if (value is double) return ((double)value).ToString("G15", Inv);
            IFormattable f = value as IFormattable;
            return f != null ? f.ToString(null, Inv) : value.ToString();
        }

        static object NumberOf(object value)
        {
            if (value == null) throw new InvalidCastException("Cannot unbox null to a number");
            string s = value as string;
            return s != null ? Number(s) : value;
        }

        // A numeric string as long, or as double when it has a fraction or exponent.
        static object Number(string s)
        {
            long l;
            if (long.TryParse(s, NumberStyles.Integer, Inv, out l)) return l;
            return double.Parse(s, NumberStyles.Float, Inv);
        }

        static bool IsNumber(object v)
        {
            return IsIntegral(v) || v is float || v is double || v is decimal;
        }

        static bool IsIntegral(object v)
        {
            return v is int || v is long || v is short || v is byte || v is sbyte || v is uint || v is ulong || v is ushort;
        }
    }
}
