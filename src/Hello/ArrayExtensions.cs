using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hello {
    public static class ArrayExtensions {
        public static T[] Append<T>(this T[] array, T item) { throw new System.NotImplementedException(); }
        public static T Find<T>(this T[] array, Predicate<T> match) { throw new System.NotImplementedException(); }
        public static T[] FindAll<T>(this T[] array, Predicate<T> match) { throw new System.NotImplementedException(); }
        public static void ForEach<T>(this T[] array, Action<T> action) { }
        public static T Random<T>(this IList<T> list) { throw new System.NotImplementedException(); }
    }
}
