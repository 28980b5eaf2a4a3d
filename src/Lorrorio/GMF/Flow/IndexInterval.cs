/*
 * Integer index interval with both ends included, with tests for containment and overlap and with
 * value equality. Equals, GetHashCode and == all compare only the two bounds, so separate objects
 * with the same bounds are equal. Nothing checks that FirstIndex is at most LastIndex.
 */
namespace Lorrorio.GMF.Flow
{
    public class IndexInterval
    {
        public readonly int FirstIndex;
        public readonly int LastIndex;

        public IndexInterval(int first, int last)
        {
            FirstIndex = first;
            LastIndex = last;
        }

        public int Interval
        {
            get
            {
                // Difference of the bounds, not a count: [3, 7] gives 4 although it covers five
                // indices.
                return LastIndex - FirstIndex;
            }
        }

        /// <summary>
        /// Proper containment only. [5, 7] in [4, 9] is true, but [4, 9] in [4, 9] is false,
        /// because the last test uses the overloaded != that compares bounds.
        /// </summary>
        public bool IsSubRangeOf(IndexInterval other)
        {
            return other != null &&
                FirstIndex >= other.FirstIndex &&
                LastIndex <= other.LastIndex &&
                this != other;
        }

        public bool IsSuperRangeOf(IndexInterval other)
        {
            return other != null && other.IsSubRangeOf(this);
        }

        /// <summary>
        /// True when this interval starts at or before other's start and reaches it. Touching ends
        /// count: [2, 5] against [5, 8] is true, and so is any interval that fully covers other.
        /// </summary>
        public bool OverlapsOnLeftOf(IndexInterval other)
        {
            return other != null &&
                LastIndex >= other.FirstIndex &&
                FirstIndex <= other.FirstIndex;
        }

        /// <summary>
        /// Mirror of the left test: [6, 10] against [2, 6] is true because the ends touch at 6.
        /// </summary>
        public bool OverlapsOnRightOf(IndexInterval other)
        {
            return other != null &&
                LastIndex >= other.LastIndex &&
                FirstIndex <= other.LastIndex;
        }

        /// <summary>
        /// Either side check, or this lying inside other, as with [5, 7] against [4, 9].
        /// </summary>
        public bool Overlaps(IndexInterval other)
        {
            return other != null &&
                (OverlapsOnLeftOf(other) || OverlapsOnRightOf(other) || IsSubRangeOf(other));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any object that is not an IndexInterval becomes null here, which the typed overload
            // rejects.
            return Equals(obj as IndexInterval);
        }

        public bool Equals(IndexInterval i)
        {
            if ((object)i == null)
            {
                return false;
            }

            return FirstIndex == i.FirstIndex &&
                LastIndex == i.LastIndex;
        }

        /// <summary>
        /// Order matters. [1, 2] gives (391+1)*23+2 = 9018, while [2, 1] gives (391+2)*23+1 = 9040.
        /// The arithmetic wraps on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + FirstIndex;
            hash = hash * 23 + LastIndex;

            return hash;
        }
    

        /// <summary>
        /// The object casts keep the null checks from calling this operator again. Two nulls are
        /// equal through ReferenceEquals.
        /// </summary>
        public static bool operator ==(IndexInterval lhs, IndexInterval rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }
            
            if ((object)lhs == null || (object)rhs == null)
            {
                return false;
            }
            
            return lhs.FirstIndex == rhs.FirstIndex && lhs.LastIndex == rhs.LastIndex;
        }

        public static bool operator !=(IndexInterval lhs, IndexInterval rhs)
        {
            return !(lhs == rhs);
        }
    }
}
