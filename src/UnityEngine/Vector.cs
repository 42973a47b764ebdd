/*
 * Wraps a List<T> in array-style operations such as push, pop, shift, splice, slice and sort, and
 * all of them work on the public args list. Most mutators change args in place. After that,
 * reverse, sort with a comparer and a changing splice return a new Vector built from a copy of the
 * whole list, while slice(0, 0) and a splice with nothing to do return this same object. sort with
 * options works on a copy and leaves args as it was. Compare gives the natural ordering used by
 * sort option 16.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Vector<T>
    {
        public List<T> args = new List<T>();

        public Vector(params T[] args)
        {
            this.args = new List<T>(args);
        }

        /// <summary>
        /// Fills the list with length default values, so new Vector&lt;int&gt;(3, true) holds 0, 0,
        /// 0.
        /// </summary>
        public Vector(int length, bool fix)
        {
            args = new List<T>(new T[length]);
        }

        public void deleteEntry(T obj)
        {
            if (args.Contains(obj) == true)
                args.Remove(obj);
        }

        /// <summary>
        /// Takes the last element. LastIndexOf finds that same final slot because no later element
        /// exists. An empty list makes Last throw InvalidOperationException.
        /// </summary>
        public T pop()
        {
            T lastNum = args.Last();
            args.RemoveAt(args.LastIndexOf(lastNum));
            return lastNum;
        }

        public void erase(int start, int count)
        {
            args.RemoveRange(start, count);
        }

        /// <summary>
        /// Appends each argument in order and returns the new count. Passing a null array appends
        /// one default(T), so push(null) on a Vector&lt;string&gt; binds null to the array and adds
        /// one null element.
        /// </summary>
        public uint push(params T[] target)
        {
            if (target == null)
            {
                target = new T[] {default(T)};
            }
            for (int i = 0; i < target.Length; i++)
            {
                args.Add(target[i]);
            }
            return (uint)length;
        }

        public int length
        {
            get
            {
                return args.Count;
            }

            // Grows by appending default(T) or shrinks by cutting from the end. With 3 elements,
            // length = 5 adds two defaults and length = 1 removes the last two. A negative value
            // makes RemoveRange throw.
            set
            {
                int size = args.Count;

                if (size < value)
                {
                    T clear_value = default(T);
                    for (int i = size; i < value; i++)
                    {
                        args.Add(clear_value);
                    }
                }
                else if (size > value)
                {
                    args.RemoveRange(value, ((args.Count) - (value)));
                }
            }
        }

        /// <summary>
        /// Every element is followed by ", ", including the last, so [1, 2] gives "1, 2, ". A null
        /// element makes arg.ToString() throw.
        /// </summary>
        public string toString()
        {
            string str = string.Empty;
            foreach (T arg in args)
            {
                str = str + arg.ToString() + ", ";
            }
            return str;
        }

        /// <summary>
        /// Returns the element at fromIndex, or default(T) when the index is out of range. For
        /// Vector&lt;int&gt;, indexOf(x) binds to this overload rather than the search one, because
        /// C# prefers the candidate that needs no default argument filled in.
        /// </summary>
        public T indexOf(int fromIndex)
        {
            return args.ElementAtOrDefault<T>(fromIndex);
        }

        public int indexOf(T searchElement, int fromIndex = 0)
        {
            return args.IndexOf(searchElement, fromIndex);
        }

        /// <summary>
        /// The separator follows every element, so [a, b] joined with "-" gives "a-b-". The default
        /// "" just concatenates.
        /// </summary>
        public string join(string sep = "")
        {
            string str = string.Empty;
            foreach (T arg in args)
            {
                str = str + arg.ToString() + sep;
            }
            return str;
        }

        public int lastIndexOf(T searchElement, int fromIndex = int.MaxValue)
        {
            // fromIndex is clamped to the last index, so the default int.MaxValue searches the
            // whole list backward.
            return args.LastIndexOf(searchElement, Math.Min(fromIndex, args.Count - 1));
        }

        /// <summary>
        /// Reverses args in place and hands back a separate list copy, so adding or removing in one
        /// doesn't affect the other.
        /// </summary>
        public Vector<T> reverse()
        {
            args.Reverse();
            return new Vector<T>(args.ToArray());
        }

        /// <summary>
        /// Unlike pop, an empty list returns default(T) instead of throwing.
        /// </summary>
        public T shift()
        {
            if (args.Count == 0)
                return default(T);

            T obj = args[0];
            args.RemoveAt(0);

            return obj;
        }

        public Vector<T> splice(uint startIndex = 0, uint deleteCount = 0, params T[] values)
        {
            // Casts the unsigned start to int and forwards to the signed overload below.
            return splice((int)startIndex, deleteCount, values);
        }

        public void insertIn (int indexer, T item)
        {
            this.args.Insert(indexer, item);
        }


        /// <summary>
        /// A negative start counts from the end: with 5 elements, -2 becomes 3. deleteCount
        /// elements are removed one at a time at that index, then values are inserted there in
        /// order, so [a, b, c, d] with splice(1, 2, x) becomes [a, x, d]. The returned Vector is a
        /// copy of the whole resulting list, not of the removed items.
        /// </summary>
        public Vector<T> splice(int startIndex = 0, uint deleteCount = 0, params T[] values)
        {
            if (startIndex < 0)
                startIndex = args.Count + startIndex;
            int index = startIndex;

            // A call without values still passes an empty, non-null params array, so this branch
            // runs and a copy comes back. this is returned only for deleteCount 0 with an explicit
            // null array.
            if ((deleteCount > 0) || (values != null))
            {
                if (deleteCount > 0)
                {
                    for (int i = (int)deleteCount; i > 0; i--)
                    {
                        args.RemoveAt(startIndex);
                    }
                }
                if (values != null)
                {
                    int valIndex = 0;
                    for (int i = values.Length; i > 0; i--)
                    {
                        args.Insert(index, values[valIndex]);
                        valIndex++;
                        index++;
                    }
                }


                return new Vector<T>(args.ToArray());
            }
            return this;
        }

        /// <summary>
        /// Copies the range [startIndex, endIndex), and an endIndex of 0 means to the end. On [a,
        /// b, c, d], slice(1) gives [b, c, d] and slice(1, 3) gives [b, c].
        /// </summary>
        public Vector<T> slice(int startIndex = 0, int endIndex = 0)
        {
            List<T> res = new List<T>();

            // Both zero returns this object itself, not a copy, so changes made through the result
            // change this Vector.
            if ((startIndex == 0) && (endIndex == 0))
                return this;

            if ((startIndex != 0) && (endIndex == 0))
            {
                for (int i = startIndex; i < args.Count; i++)
                    res.Add(args[i]);
            }
            else
            {
                for (int i = startIndex; i < endIndex; i++)
                    res.Add(args[i]);
            }
            return new Vector<T>(res.ToArray());
        }

        /// <summary>
        /// Each argument is inserted at index 0 in turn, so the arguments end up reversed at the
        /// front: unshift(x, y) on [a] gives [y, x, a]. Returns the new count.
        /// </summary>
        public int unshift(params T[] parametrs)
        {
            for (int i = 0; i < parametrs.Length; i++)
            {
                args.Insert(0, parametrs[i]);
            }
            return args.Count;
        }

        public Vector<T> sort<U>(IComparer<U> compareFunction)
        {
            // The comparer is cast with as. If it isn't an IComparer<T>, null is passed and
            // List.Sort uses T's default comparer. args is sorted in place before the copy is
            // made.
            args.Sort(compareFunction as System.Collections.Generic.IComparer<T>);
            return new Vector<T>(args.ToArray());
        }

        public Vector<T> sort(uint sortOptions = 0)
        {
            // Sorts a copy and leaves args untouched, and the result is always a new Vector.
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(args);
            switch (sortOptions)
            {
                case 0:
                    {
                        // Orders by ToString using ordinal comparison. Each sorted string takes the
                        // first remaining element with that string, so distinct elements that share
                        // a string all come back.
                        System.Collections.Generic.List<T> res = new System.Collections.Generic.List<T>();
                        System.Collections.Generic.List<string> tempList = new System.Collections.Generic.List<string>();
                            
                        foreach(T item in args) {
                            tempList.Add(item.ToString());
                        }
                            
                        tempList.Sort(StringComparer.Ordinal);
                        foreach (string temp in tempList)
                        {
                            int found = list.FindIndex(delegate(T item)
                            {
                                return item.ToString() == temp;
                            });

                            res.Add(list[found]);
                            list.RemoveAt(found);
                            
                        }
                        list = res;
                        break;
                    }
                case 1:
                    // Uses T's default comparer, which makes Sort throw InvalidOperationException
                    // when T doesn't implement IComparable.
                    list.Sort();
                    break;
                // Option 2 sorts as option 0, descending. Options 4 and 8, and any unlisted values,
                // keep the original order.
                case 2:
                    {
                        // sort(0) reads the unchanged args, so this gives option 0's order
                        // reversed.
                        list = new System.Collections.Generic.List<T>(sort(0).args);
                        list.Reverse();
                        break;
                    }
                case 4:
                    {
                        break;
                    }
                case 8:
                    {
                        break;
                    }
                case 16: // special compare
                    {
                        list.Sort(Compare);
                        break;
                    }
            }
            return new Vector<T>(list.ToArray());
        }

        /// <summary>
        /// Natural-order comparison for strings; two numbers compare by value, and any other
        /// non-string pair compares equal. Each string is cut into runs of digits or non-digits.
        /// Two runs that both start with a digit go through int.Parse and compare as numbers. All
        /// other runs compare with string.CompareTo.
        /// </summary>
        public int Compare(T x, T y)
        {
            if (Array.IsNumber(x) && Array.IsNumber(y))
                return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
            if (x is string == false)
                return 0;
            if (y is string == false)
                return 0;

            string s1 = x as string;
            string s2 = y as string;
            int len1 = s1.Length;
            int len2 = s2.Length;


            int marker1 = 0;
            int marker2 = 0;

            // Each pass cuts one run from each string, starting at that string's marker, and
            // compares the pair.
            while (marker1 < (double)len1 && marker2 < len2)
            {
                char ch1 = s1[marker1];
                char ch2 = s2[marker2];

                char[] space1 = new char[len1];
                int loc1 = 0;

                char[] space2 = new char[len2];
                int loc2 = 0;

                do
                {
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 < len1)
                    {
                        ch1 = s1[marker1];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 < len2)
                    {
                        ch2 = s2[marker2];
                    }
                    else break;
                } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                string str1 = new string(space1);
                string str2 = new string(space2);

                int result;

                // For "10" against "9", each string is a single digit run, so 10 compares above 9
                // and "9" sorts first.
                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                {
                    int first = int.Parse(str1);
                    int second = int.Parse(str2);
                    result = first.CompareTo(second);
                }
                else
                {
                    result = str1.CompareTo(str2);
                }

                if (result != 0)
                {
                    return result;
                }
            }
            // Reached when one string runs out with every compared run equal. "7" against "07"
            // compares 7 with 7, then returns 1 - 2 = -1.
            return len1 - len2;
        }

    }
}
