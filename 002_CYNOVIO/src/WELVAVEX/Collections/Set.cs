using System;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace WELVAVEX.Collections
{
	/// <summary>
	/// Represents a mathematical set.
	/// </summary>
	/// <typeparam name="T">Enum type</typeparam>
	public class Set<T> : IFormattable, IEnumerable<T>
	{
		/// <summary>
		/// the type of the Enum.
		/// </summary>
		protected Type enumtype;
		/// <summary>
		/// this dictionary contains the values of this set.
		/// </summary>
		protected SortedDictionary<int, T> setenums;

		/// <summary>
		/// Initializes a new instance of the <see cref="Set"/> class with the specified items.
		/// </summary>
		/// <param name="enumitems">The specified items.</param>
		/// <exception cref="ArgumentException">Thrown if <see cref="T"/> is not an <see cref="Enum"/>.</exception>
		public Set(params T[] enumitems)
		{
			// Items are keyed by the enum's GetHashCode, which is its underlying value. Enum
			// members that share a value collapse to one entry, and enumeration follows numeric
			// order.
			setenums = new SortedDictionary<int, T>();
			if (!typeof(T).IsEnum)
				throw new ArgumentException(String.Format("enumtype should be an Enum type but is [{0}]", enumtype));
			enumtype = typeof(T);
			Add(enumitems);
		}
		/// <summary>
		/// Gets the count of items in this set.
		/// </summary>
		/// <value>the item count.</value>
		public int Count
		{
			get { return setenums.Count; }
		}
		/// <summary>
		/// Checks if the given items are valid.
		/// </summary>
		/// <param name="enumitems">The enum items.</param>
		protected virtual void CheckEnumParams(params T[] enumitems)
		{
			if (enumitems == null)
			{
				throw new ArgumentNullException("Param must not be null");
			}
		}
		/// <summary>
		/// Gets or sets the enums of this set.
		/// </summary>
		/// <value>The enums.</value>
		public T[] Enums
		{
			get
			{
				T[] v = new T[setenums.Count];
				setenums.Values.CopyTo(v, 0);
				return v;
			}
			set
			{
				Clear();
				Add(value);
			}
		}
		/// <summary>
		/// Returns if a given subset is a subset of this set (or equal to it).
		/// </summary>
		/// <param name="enumitems">The enum items.</param>
		/// <returns>Whether all items are contained.</returns>
		public Boolean Contains(params T[] enumitems)
		{
			CheckEnumParams(enumitems);
			bool contained = true;
			foreach (T item in enumitems)
				contained = contained && setenums.ContainsKey(item.GetHashCode());
			return contained;
		}
		/// <summary>
		/// Returns if a given subset is equal to this set.
		/// </summary>
		/// <param name="enumitems">The enum items.</param>
		/// <returns>Whether the subset is equal or not.</returns>
		public Boolean ContainsExact(params T[] enumitems)
		{
			CheckEnumParams(enumitems);
			// The length check counts repeats, so passing the same item twice can make an equal
			// set compare as unequal.
			return (enumitems.Length == setenums.Count && Contains(enumitems));
		}
		/// <summary>
		/// Used for checking whether this set is empty.
		/// </summary>
		/// <returns>Whether this set is empty.</returns>
		public Boolean IsEmpty()
		{
			return setenums.Count == 0;
		}
		/// <summary>
		/// Adds a given subset to this set.
		/// </summary>
		/// <param name="enumitems">The elements to add.</param>
		public void Add(params T[] enumitems)
		{
			CheckEnumParams(enumitems);
			foreach (T item in enumitems)
				if (!setenums.ContainsKey(item.GetHashCode()))
					setenums.Add(item.GetHashCode(), item);
		}
		/// <summary>
		/// Removes a given subset from this set.
		/// </summary>
		/// <param name="enumitems">The elements to remove.</param>
		public void Remove(params T[] enumitems)
		{
			CheckEnumParams(enumitems);
			foreach (T item in enumitems)
				if (setenums.ContainsKey(item.GetHashCode()))
					setenums.Remove(item.GetHashCode());
		}
		/// <summary>
		/// Computes the complement of this set.
		/// </summary>
		public void Complement()
		{
			foreach (T e in Enum.GetValues(typeof(T)))
			{
				// toggle
				if (Contains(new T[] { e }))
				{
					Remove(new T[] { e });
				}
				else
				{
					Add(new T[] { e });
				}
			}
		}
		/// <summary>
		/// Removes all elements from this set.
		/// </summary>
		public void Clear()
		{
			setenums.Clear();
		}
		/// <summary>
		/// Adds all possible elements to this set.
		/// </summary>
		public void AddAll()
		{
			foreach (T e in Enum.GetValues(typeof(T)))
				if (e.GetType().Equals(typeof(T)))
					if (!setenums.ContainsKey(e.GetHashCode()))
						setenums.Add(e.GetHashCode(), e);
		}
		/// <summary>
		/// Computes the union of two sets. (Not direct operator overloads because of different overloads for different sets)
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>The union of both sets.</returns>
		public Set<T> Join(Set<T> OtherSet)
		{
			Set<T> result = new Set<T>();
			result.Add(Enums);
			result.Add(OtherSet.Enums);
			return result;
		}
		/// <summary>
		/// Computes the relative complement of two sets. (A\B, Not direct operator overloads because of different overloads for different sets)
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>The relative complement of both sets.</returns>
		public Set<T> Minus(Set<T> OtherSet)
		{
			Set<T> result = new Set<T>();
			result.Add(Enums);
			result.Remove(OtherSet.Enums);
			return result;
		}
		/// <summary>
		/// Computes the intersection of both sets. (Not direct operator overloads because of different overloads for different sets)
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>The intersection of both sets.</returns>
		public Set<T> Intersect(Set<T> OtherSet)
		{
			Set<T> result = new Set<T>();
			foreach (T item in Enums)
				if (OtherSet.Contains(new T[] { item }))
					result.Add(new T[] { item });
			return result;
		}
		/// <summary>
		/// Computes the symmetric difference of both sets. (Not direct operator overloads because of different overloads for different sets)
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>The symmetric difference of the both sets.</returns>
		public Set<T> XOR(Set<T> OtherSet)
		{
			Set<T> result = new Set<T>();
			foreach (T item in Enum.GetValues(typeof(T)))
				if (Contains(new T[] { item }) ^ OtherSet.Contains(new T[] { item }))
					result.Add(new T[] { item });
			return result;
		}
		/// <summary>
		/// Creates a clone of this set.
		/// </summary>
		/// <returns>The newly created object.</returns>
		public Set<T> Clone()
		{
			Set<T> result = new Set<T>();
			result.Add(Enums);
			return result;
		}
		/// <summary>
		/// Determines whether the other set has common elements.
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>whether the other set has common elements.</returns>
		public bool IsOverlapping(Set<T> OtherSet)
		{
			// ContainsExact with no items is true only when the intersection is empty.
			return !Intersect(OtherSet).ContainsExact();
		}
		/// <summary>
		/// Determines whether this set is a subset of the other set.
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>
		/// 	<c>true</c> if this set is a subset; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSubsetOf(Set<T> OtherSet)
		{
			return OtherSet.Contains(Enums);
		}
		/// <summary>
		/// Determines whether this object is a strict subset of another object.
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>
		/// 	<c>true</c> if this set is a strict subset; otherwise, <c>false</c>.
		/// </returns>
		public bool IsStrictSubsetOf(Set<T> OtherSet)
		{
			return OtherSet.Contains(Enums) && !OtherSet.ContainsExact(Enums);
		}
		/// <summary>
		/// Determines whether this object persists all elements of a given set.
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>
		/// 	<c>true</c> if all elements were found; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSupersetOf(Set<T> OtherSet)
		{
			return Contains(OtherSet.Enums);
		}
		/// <summary>
		/// Determines whether this object is a strict superset of another object.
		/// </summary>
		/// <param name="OtherSet">The other set.</param>
		/// <returns>
		/// 	<c>true</c> if this set is a strict superset; otherwise, <c>false</c>.
		/// </returns>
		public bool IsStrictSupersetOf(Set<T> OtherSet)
		{
			return Contains(OtherSet.Enums) && !ContainsExact(OtherSet.Enums);
		}
		/// <summary>
		/// Determines whether the two objects are equal sets.
		/// </summary>
		/// <param name="objA">The one set.</param>
		/// <param name="objB">The other set.</param>
		/// <returns><c>true</c> if both are sets with the same elements; otherwise, <c>false</c>.</returns>
		public static bool Equals(Object objA, Object objB)
		{
			// Equality relies on ContainsExact, so the two sets must have the same count and this
			// set must contain every item of the other.
			return ((objA is Set<T>) && (objB is Set<T>) && ((Set<T>)objA).ContainsExact(((Set<T>)objB).Enums));
		}
		/// <summary>
		/// Determines whether the specified System.Object is equal to this instance.
		/// </summary>
		/// <param name="obj">The System.Object to compare with this instance.</param>
		/// <returns><c>true</c> if the specified System.Object is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(Object obj)
		{
			return Equals(this, obj);
		}
		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			// This hash comes from object identity. Sets that compare equal can give different
			// hashes, so they are unreliable as dictionary keys.
			return base.GetHashCode();
		}
		/// <summary>
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">comma separated list of values.</param>
		/// <returns>value set.</returns>
		public static T[] Parse(String value)
		{
			// Split keeps surrounding spaces. Enum.Parse trims them, so ToString's "A, B" output
			// parses back.
			String[] input = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			T[] result = new T[input.Length];
			for (int i = 0; i < input.Length; i++)
				result[i] = (T)Enum.Parse(typeof(T), input[i]);
			return result;
		}
		/// <summary>
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">comma separated list of values.</param>
		/// <returns>value set.</returns>
		public static Set<T> FromString(String value)
		{
			Set<T> result = new Set<T>();
			result.Add(Parse(value));
			return result;
		}
		/// <summary>
		/// Gets all enums between both values including.
		/// </summary>
		/// <param name="low">The low value.</param>
		/// <param name="high">The high value.</param>
		/// <returns>the appendant value set.</returns>
		public static Set<T> FromRange(T low, T high)
		{
			Array enums = Enum.GetValues(typeof(T));
			int a = Array.IndexOf(enums, low);
			int b = Array.IndexOf(enums, high);
			// Position in GetValues follows the sorted underlying values, not declaration order.
			if (b < a)
				throw new ArgumentException(String.Format("low ({0}:{1}) must not be bigger than high ({2}:{3})", a, low, b, high));
			Set<T> result = new Set<T>();
			for (int i = a; i <= b; i++)
				result.Add((T)enums.GetValue(i));
			return result;
		}
		/// <summary>
		/// Parses the and adds all values.
		/// </summary>
		/// <param name="value">The string to parse.</param>
		public void ParseAdd(String value)
		{
			Add(Parse(value));
		}
		/// <summary>
		/// Checks if this type is a valid flagged enum.
		/// </summary>
		public static void CheckFlagged()
		{
			if (!IsFlags())
				throw new InvalidEnumArgumentException("FlagsAttribute missing");
		}
		/// <summary>
		/// Determines whether this enum is a flags enum.
		/// </summary>
		/// <returns><c>true</c> if it is a flags enum; otherwise, <c>false</c>.</returns>
		public static Boolean IsFlags()
		{
			return Attribute.IsDefined(typeof(T), typeof(FlagsAttribute));
		}
		/// <summary>
		/// Converts this set to a flagged enum.
		/// </summary>
		/// <returns>The calculated flagged enum.</returns>
		public T ToFlaggedEnum()
		{
			CheckFlagged();
			ulong flags = 0;
			foreach (T val in Enums)
				flags |= Convert.ToUInt64(val);
			return (T)Enum.Parse(typeof(T), flags.ToString());
		}
		/// <summary>
		/// Converts a flagged enum into a Set assuming that each flagged bit is
		/// represented by an enum value.
		/// </summary>
		/// <param name="value">flags.</param>
		/// <returns>Enum Set.</returns>
		public static Set<T> FromFlaggedEnum(T value)
		{
			CheckFlagged();
			Set<T> result = new Set<T>();
			Array values = Enum.GetValues(typeof(T));
			ulong val = Convert.ToUInt64(value);
			foreach (T v in values)
			{
				ulong v1 = Convert.ToUInt64(v);
				// A zero-valued member always matches, and so does any combined member whose bits
				// are all set.
				if ((v1 & val) == v1)
					result.Add(v);
			}
			return result;
		}
		/// <summary>
		/// Performs an implicit conversion from <see cref="WELVAVEX.Collections.Set&lt;T&gt;"/> to <see cref="System.String"/>.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator String(Set<T> s)
		{
			return s.ToString();
		}
		/// <summary>
		/// Returns the string representation of this set.
		/// </summary>
		/// <returns>The string.</returns>
		public override String ToString()
		{
			return ToString("G", null);
		}

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==(Set<T> s1, Set<T> s2)
		{
			return Object.ReferenceEquals(s1, s2) || Equals(s1, s2);
		}
		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=(Set<T> s1, Set<T> s2)
		{
			return !(Object.ReferenceEquals(s1, s2) || Equals(s1, s2));
		}
		/// <summary>
		/// Implements the operator &lt;.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator <(Set<T> s1, Set<T> s2)
		{
			return s1.IsStrictSubsetOf(s2);
		}
		/// <summary>
		/// Implements the operator &lt;=.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator <=(Set<T> s1, Set<T> s2)
		{
			return s1.IsSubsetOf(s2);
		}
		/// <summary>
		/// Implements the operator &gt;.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator >(Set<T> s1, Set<T> s2)
		{
			return s1.IsStrictSupersetOf(s2);
		}
		/// <summary>
		/// Implements the operator &gt;=.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator >=(Set<T> s1, Set<T> s2)
		{
			return s1.IsSupersetOf(s2);
		}
		/// <summary>
		/// Implements the operator +.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static Set<T> operator +(Set<T> s1, Set<T> s2)
		{
			return s1.Join(s2);
		}
		/// <summary>
		/// Implements the operator -.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static Set<T> operator -(Set<T> s1, Set<T> s2)
		{
			return s1.Minus(s2);
		}
		/// <summary>
		/// Implements the operator *.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static Set<T> operator *(Set<T> s1, Set<T> s2)
		{
			return s1.Intersect(s2);
		}
		/// <summary>
		/// Implements the operator ^.
		/// </summary>
		/// <param name="s1">The s1.</param>
		/// <param name="s2">The s2.</param>
		/// <returns>The result of the operator.</returns>
		public static Set<T> operator ^(Set<T> s1, Set<T> s2)
		{
			return s1.XOR(s2);
		}
		/// <summary>
		/// Implements the operator ~.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns>The result of the operator.</returns>
		public static Set<T> operator ~(Set<T> s)
		{
			Set<T> c = s.Clone();
			c.Complement();
			return c;
		}

		/// <summary>
		/// Formats the value of the current instance using the specified format.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="formatProvider">The provider to use to format the value.</param>
		/// <returns>The value of the current instance in the specified format.</returns>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			if (setenums.Count > 0)
			{
				StringBuilder result = new StringBuilder();
				foreach (T item in setenums.Values)
				{
					result.Append(item.ToString() + ", ");
				}
				// This drops the last ", " separator.
				result.Remove(result.Length - 2, 2);
				return result.ToString();
			}
			else
				return "";
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return setenums.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<T>)this).GetEnumerator();
		}
	}
}
