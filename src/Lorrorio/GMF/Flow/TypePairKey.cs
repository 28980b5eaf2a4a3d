/*
 * Dictionary key made of two Types, equal only when both match in the same order.
 */
using System;

namespace Lorrorio.GMF.Flow
{
    public class TypePairKey
    {
        public readonly Type First;
        public readonly Type Second;

        public TypePairKey(Type first, Type second)
        {
            First = first;
            Second = second;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as TypePairKey);
        }

        public bool Equals(TypePairKey key)
        {
            if (key == null)
            {
                return false;
            }

            return First == key.First && Second == key.Second;
        }

        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so this is First ^ (0x11 * Second). (A, B) and (B,
            // A) therefore need not share a hash as they would under a plain XOR.
            return First.GetHashCode() ^ 0x11 * Second.GetHashCode();
        }
    }
}
