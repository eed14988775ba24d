namespace Dalrozo.Data
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A comparer to test equality of items
    /// </summary>
    /// <typeparam name="T">The type</typeparam>
    public class InlineComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// The GetEquals method
        /// </summary>
        private readonly Func<T, T, bool> getEquals;

        /// <summary>
        /// The GetHashCode method
        /// </summary>
        private readonly Func<T, int> getHashCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineComparer{T}" /> class.
        /// </summary>
        /// <param name="equals">The equals comparer to execute.</param>
        /// <param name="hashCode">The hash code comparer to execute.</param>
        public InlineComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
        {
            // Both delegates must be non-null, since every call goes straight to them.
            this.getEquals = equals;
            this.getHashCode = hashCode;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="x">First value to compare.</param>
        /// <param name="y">Second value to compare.</param>
        /// <returns>
        ///   <c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(T x, T y)
        {
            // Must agree with the hash delegate: items judged equal here need equal hash codes, or
            // HashSet and Distinct treat them as different.
            return this.getEquals(x, y);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">The object that will be used to generate the hashcode.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public int GetHashCode(T obj)
        {
            // Hash-based callers check this first and only call Equals when the hashes match, so a
            // hash that varies between equal items hides duplicates.
            return this.getHashCode(obj);
        }
    }
}
