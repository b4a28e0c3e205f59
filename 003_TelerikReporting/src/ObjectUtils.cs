/*
 * Combines the hash codes of several values and compares two sequences item by item. Every hashing
 * overload goes through one loop. The loop starts from a seed, which is 17 unless one is passed
 * in. For each item it multiplies by 23 and then adds the item's hash. A null item adds nothing
 * but still applies the multiplier.
 */
namespace Telerik.Reporting
{
	using System.Collections;
	using System.Collections.Generic;

	internal static class ObjectUtils
	{
		private const int defaultBase = 17;

		public static int GetHashCode(params object[] args)
		{
			return ObjectUtils.GetHashCodeCore(defaultBase, args);
		}

		public static int GetHashCode(int hash, params object[] args)
		{
			return ObjectUtils.GetHashCodeCore(hash, args);
		}

		public static int GetHashCodeForItems<T>(ICollection<T> args)
		{
			return ObjectUtils.GetHashCodeCore(defaultBase, args);
		}

		public static int GetHashCodeForItems<T>(int hash, ICollection<T> args)
		{
			return ObjectUtils.GetHashCodeCore(hash, args);
		}

		public static int GetHashCodeForEnumerable(IEnumerable args)
		{
			return ObjectUtils.GetHashCodeCore(defaultBase, args);
		}

		public static int GetHashCodeForEnumerable(int hash, IEnumerable args)
		{
			return ObjectUtils.GetHashCodeCore(hash, args);
		}

		private static int GetHashCodeCore(int hash, IEnumerable args)
		{
			foreach (object key in args)
			{
				// Example: items with hashes 5 and 7 from seed 17 give (17*23+5)*23+7 = 9115.
				// Larger values wrap on overflow in the default unchecked context.
				hash *= 23;
				if (key != null)
				{
					hash += key.GetHashCode();
				}
			}
			
			return hash;
		}

		public static bool EnumerableOrderedEquals(IEnumerable enumA, IEnumerable enumB)
		{
			IEnumerator enumAEnumerator = enumA.GetEnumerator();
			IEnumerator enumBEnumerator = enumB.GetEnumerator();

			while (enumAEnumerator.MoveNext())
			{
				if (!enumBEnumerator.MoveNext())
				{
					return false;
				}

				// object.Equals counts two nulls as equal.
				if (!object.Equals(enumAEnumerator.Current, enumBEnumerator.Current))
				{
					return false;
				}
			}

			// A is exhausted here, so any item left in B means B is longer.
			if (enumBEnumerator.MoveNext())
			{
				return false;
			}

			return true;
		}
	}
}
