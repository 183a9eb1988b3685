/*
 * Builds equality and hash code logic for T from a chosen set of members: each With or
 * WithEnumerable call compiles a member-access expression once, stores a matching pair of
 * comparison and hash functions, and returns the builder for chaining. Equals then requires the
 * same runtime type and agreement on every registered member, while GetHashCode folds the stored
 * hashes in registration order, so both must use the same registrations before instances are
 * compared or hashed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;


namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Provides a mechanism for correctly implementing equality.
    /// </summary>
    public class EqualityBuilder<T>
    {
        /// <summary>
        /// Parallel lists filled together by each registration; an empty builder treats any two
        /// same-typed non-null instances as equal.
        /// </summary>
        private readonly List<Func<T, T, bool>> _fieldOrPropertyComparisons;
        private readonly List<Func<T, int>> _hashCodeFunctions;

        public EqualityBuilder()
        {
            _fieldOrPropertyComparisons = new List<Func<T, T, bool>>();
            _hashCodeFunctions = new List<Func<T, int>>();
        }



        /// <exception cref="ArgumentException">Expression was invalid.</exception>
        public EqualityBuilder<T> With<TProperty>(Expression<Func<T, TProperty>> propertyOrField)
        {
            // Only member-access bodies pass, such as x => x.Name; a computed body like x => x.Id
            // + 1 is rejected.
            if (!(propertyOrField.Body is MemberExpression))
            {
                throw new ArgumentException("The given expression must be either a field or property expression of an object.");
            }
            


            var compiled = propertyOrField.Compile();
            Func<T, T, bool> equalityFunc = (left, right) =>
            {
                var leftValue = compiled(left);
                var rightValue = compiled(right);

                // Resolves to the static object.Equals, so two null values match and otherwise the
                // member's own Equals decides.
                return Equals(leftValue, rightValue);
            };
            _fieldOrPropertyComparisons.Add(equalityFunc);


            Func<T, int> hashFunc = obj =>
            {
                var value = compiled(obj);

                return (value == null) ? 0 : value.GetHashCode();
            };
            _hashCodeFunctions.Add(hashFunc);
            
            return this;
        }


        /// <exception cref="ArgumentException">Expression was invalid.</exception>
        public EqualityBuilder<T> WithEnumerable<TProperty>(Expression<Func<T, TProperty>> propertyOrField)
            where TProperty : IEnumerable
        {
            if (!(propertyOrField.Body is MemberExpression))
            {
                throw new ArgumentException("The given expression must be either a field or property expression of an object.");
            }

            var compiled = propertyOrField.Compile();
            Func<T, T, bool> equalityFunc = (left, right) =>
            {
                TProperty leftValue = compiled(left);
                TProperty rightValue = compiled(right);

                if (leftValue == null)
                {
                    return rightValue == null;
                }
                if (rightValue == null)
                {
                    return false;
                }

                // Protect against failing early on where possible for speed improvements
                int? leftLength = (leftValue is ICollection) ? ((ICollection)leftValue).Count : (int?)null;
                // When both sides are collections with different counts, for example arrays of 2
                // and 3 items, this returns false without enumerating.
                int? rightLength = (rightValue is ICollection) ? ((ICollection)rightValue).Count : (int?)null;
                if ((leftLength != null) && (rightLength != null) &&
                    (leftLength.Value != rightLength.Value))
                {
                    return false;
                }
                

                IEnumerator leftIterator = leftValue.GetEnumerator();
                IEnumerator rightIterator = rightValue.GetEnumerator();
                // Compares element by element in order, so {1,2} and {2,1} differ; whichever
                // sequence runs out first makes the result false.
                while(leftIterator.MoveNext())
                {
                    if (!rightIterator.MoveNext())
                    {
                        return false;
                    }

                    object leftEntity = leftIterator.Current;
                    object rightEntity = rightIterator.Current;
                    if (!Equals(leftEntity, rightEntity))
                    {
                        return false;
                    }
                }

                return !rightIterator.MoveNext();
            };
            _fieldOrPropertyComparisons.Add(equalityFunc);
            

            Func<T, int> hashFunc = obj =>
            {
                TProperty value = compiled(obj);


                int hashCode = 0;
                if (value != null)
                {
                    foreach (var entity in value)
                    {
                        // Same multiply-by-33 and XOR fold as GetHashCode, with null elements
                        // counted as 0 and a null sequence hashing to 0.
                        hashCode = ((hashCode << 5) + hashCode) ^ ((entity != null) ? entity.GetHashCode() : 0);
                    }
                }
                return hashCode;
            };
            _hashCodeFunctions.Add(hashFunc);


            return this;
        }


        public bool Equals(T left, T right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            if (ReferenceEquals(right, null))
            {
                return false;
            }
            if (left.GetType() != right.GetType())
            {
                return false;
            }

            // True only when no registered comparison fails, which with zero registrations is
            // always true.
            return !_fieldOrPropertyComparisons.Any(func => !func(left, right));
        }


        public int GetHashCode(T obj, int baseHashCode = 0)
        {
            int hashCode = baseHashCode;
            foreach (var func in _hashCodeFunctions)
            {
                // Each step is hash*33 XOR the member hash: from base 0, member hashes 7 then 3
                // give 7, then 231 XOR 3 = 228.
                hashCode = ((hashCode << 5) + hashCode) ^ func(obj);
            }
            return hashCode;
        }
    }
}
