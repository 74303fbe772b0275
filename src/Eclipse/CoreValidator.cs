/*
 * Setter helpers that write a value into a field by reference and return true only when the stored
 * value changed; Clamp and Floor bound the value first, then defer to Different.
 */
using System;
using System.Collections.Generic;

namespace Eclipse
{
    /// <summary>
    /// Setters' checks: each stores the (clamped) value in the field and answers whether the field changed.
    /// </summary>
    public static class CoreValidator
    {
        public static bool Different<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            return true;
        }

        /// <summary>
        /// Clamp(ref f, 12, 0, 10) stores 10, and returns false if f already held 10.
        /// </summary>
        public static bool Clamp<T>(ref T field, T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                value = min;
            else if (value.CompareTo(max) > 0)
                value = max;

            return Different(ref field, value);
        }

        public static bool Floor<T>(ref T field, T value, T min) where T : IComparable<T>
        {
            return Different(ref field, value.CompareTo(min) < 0 ? min : value);
        }
    }
}
