/*
 * Array helpers that never change the input array: SubArray, both Concat overloads and
 * ApplyForEach either build a new array or run an action on each element in index order.
 */
using System;

namespace Lorrorio.GMF.Flow.ArrayExtensions
{
    public static class ArrayExtentions
    {
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            // Array.Copy throws if index plus length runs past the end of data; a length of 0
            // gives an empty array.
            T[] result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }

        public static T[] Concat<T>(this T[] data, T toAdd)
        {
            // Each call allocates a new array one element longer, so appending in a loop copies
            // the whole array every time.
            T[] result = new T[data.Length + 1];
            Array.Copy(data, 0, result, 0, data.Length);
            result[data.Length] = toAdd;
            return result;
        }

        public static T[] Concat<T>(this T[] data, T[] toAdd)
        {
            T[] result = new T[data.Length + toAdd.Length];
            Array.Copy(data, result, data.Length);
            Array.Copy(toAdd, 0, result, data.Length, toAdd.Length);
            return result;
        }

        public static void ApplyForEach<T>(this T[] data, System.Action<T> action)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                action(data[i]);
            }
        }
    }
}
