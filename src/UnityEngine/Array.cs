using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Array
	{
		public List<object> args;

		public const uint CASEINSENSITIVE = 1;
		public const uint DESCENDING = 2;
		public const uint UNIQUESORT = 4;
		public const uint RETURNINDEXEDARRAY = 8;
		public const uint NUMERIC = 16;

		public Array(params System.Object[] args)
		{
			this.args = new List<object>(args);
		}

		public static Array Split(string target, string mainSep, params System.Object[] otherSep)
		{
			string[] splitter = new string[] {mainSep};
			
			if (otherSep != null)
			{	
				List<string> list = new List<string>(splitter);
				
				for (int i = 0; i < otherSep.Length; i++)
				{
					list.Add(otherSep[i].ToString());
				}
				
				splitter = list.ToArray();
			}
			
			
			
			// StringSplitOptions.None keeps empty entries, so "a,,b" split on "," gives "a", "",
			// "b".
			string[] arr = target.Split(splitter, System.StringSplitOptions.None);
			
			
			return new Array(arr);
		}

		public System.Object  getObjectFromIndex(int index)
		{
			// Index is 1-based, so 1 gives args[0] and 0 throws.
			return args[index - 1];
		}

		public System.Object  getObjectFromIndex(uint index)
		{
			return args[(int)index - 1];
		}

		public object getObjectFromIndex(string index)
		{
		    return string.Empty;
		}
		
		public int indexOf(object searchElement, double fromIndex = 0)
		{
			// A null search always returns -1, even when the list holds null.
			if (searchElement == null)
			{
				return -1;
			}
			
			bool items = false;
			int indexerOfItem = -1;
			
			for (int i = 0; i < args.Count; i++) {
				object item = args[i];
				
				indexerOfItem++;
				
				if ((indexerOfItem >= fromIndex) && object.Equals(item, searchElement)) {
					items = true;
					break;
				}
			}

			if (items == true) {
				return indexerOfItem;
			}
			
			return -1;
		}

		public uint push(System.Object target)
		{
			args.Add(target);
			
			
			return (uint)this.args.Count;
		}

		public System.Object  pop()
		{
			// An empty list throws here. args is then replaced by a new list, so anyone holding
			// the old list still sees the popped item.
			object value = args[args.Count() - 1];
			
			
			args = new List<object>(args.Take(args.Count() - 1));
			
			
			return value;
		}

		public void insertIn(int indexer, object item)
		{
			args.Insert(indexer, item);
		}


		public uint length
		{
			get
			{
				return (uint)args.Count;
			}
			set
			{
			// Resizing is done by Vector<object>'s length setter, and args takes the list it
			// leaves.
			Vector<object> v = new Vector<object>();
			v.args = args;
			v.length = (int)value;
			args = v.args;
			}
		}

		public void splice(int startIndex = 0, uint deleteCount = 0, params System.Object[] values)
		{
			// Start is taken as 1-based. Zero or a negative value then counts from the end, so
			// with 5 items a start of 0 becomes -1 and then 4, the last item.
			startIndex--;
			if (startIndex < 0)
			{
				startIndex = args.Count + startIndex;
			}
			
			int getStart = startIndex;
			
			if (deleteCount > 0)
			{
				for (int i = (int)deleteCount; i > 0; i--)
				{
					args.RemoveAt(startIndex);
				}
			}
			
			if (values != null )
			{
				int tmp = 0;
				
				for (int i = values.Length; i > 0; i--)
				{
					// Values are inserted one after another from the start position, so they keep
					// their given order.
					args.Insert(getStart, values[tmp]);
					tmp++;
					getStart++;
				}
			}
		}

		public void splice(uint startIndex = 0, uint deleteCount = 0, params System.Object[] values)
		{
			splice((int)startIndex, deleteCount, values);
		}

		public void splice(int startIndex = 0, int deleteCount = 0, params System.Object[] values)
		{
			splice(startIndex, (uint)deleteCount, values);
		}

		public Array slice(int startIndex = 0, int endIndex = 0)
		{
			List<object> tmpArr = args;
			List<object> endArr = new List<object>();
			
			// With both bounds zero this same instance is returned, not a copy. endIndex is
			// exclusive and zero means "to the end".
			if (startIndex == 0 && endIndex == 0)
			{
				return this;
			}
			else if (startIndex != 0 && endIndex == 0)
			{
				for (int i = startIndex; i < tmpArr.Count; i++)
				{
					endArr.Add(tmpArr[i]);
				}
			}
			else
			{
				for (int i = startIndex; i < endIndex; i++)
				{
					endArr.Add(tmpArr[i]);
				}
			}
			
			return new Array(endArr.ToArray());
		}

		public Array reverse()
		{
			List<object> tmpArr = args;
			// tmpArr is args itself, so this array is reversed too.
			tmpArr.Reverse();
			
			
			return new Array(tmpArr.ToArray());
		}

		public System.Object shift()
		{
			System.Object tmp = args[0];
			args.RemoveAt(0);
			
			return tmp;
		}

		public string[] toStringArray()
		{
			List<string> strHolder = new List<string>(); // create a holder for the strings only
			
			for (int i = 0; i < args.Count; i++)
			{
				System.Object tmp = args[i];
				// Items that are not strings are dropped.
				if (tmp is string)
				{
					strHolder.Add(tmp.ToString());
				}
			}
			
			return strHolder.ToArray();
		}

		public string join(string sep = "")
		{
			// Every item must be non-null, since ToString is called on each.
			return string.Join(sep, System.Array.ConvertAll(args.ToArray(), x => x.ToString()) );
		}

		public int unshift(params object[] parametrs)
		{
			for (int i = 0; i < parametrs.Length; i++)
			{
				// Each value goes to the front in turn, so unshift(a, b) on [c] gives [b, a, c].
				args.Insert(0, parametrs[i]);
			}
			
			return args.Count;
		}
		
		public string toString()
		{
			string toStr = string.Empty;
			
			for (int i = 0; i < args.Count; i++)
			{
				// The separator also follows the last item.
				toStr += args[i].ToString() + "; ";
			}
			
			return toStr;
		}

		public Array concat(params object[] parametrs)
		{
			List<object> result = new List<object>(args);
			for (int i = 0; i < parametrs.Length; i++)
			{
				// Each parameter must be an Array, otherwise arr is null and the loop throws.
				// Items are appended to a copy of this array, and that copy is returned.
				Array arr = parametrs[i] as Array;
				for(int j = 0; j < arr.args.Count; j++)
				{
					result.Add(arr.args[j]);
				}
			}
			return new Array(result.ToArray());
		}

		public int lastIndexOf(object searchElement, int fromIndex = 0)
		{
			int indexItem = 0;
			int index = 0;
			bool items = false;
			
			for (int i = 0; i < args.Count; i++)
			{
				object item = args[i];
				
				
				// The whole list is scanned, keeping the last match at or after fromIndex.
				if ((indexItem >= fromIndex) && object.Equals(item, searchElement))
				{
					items = true;
					index = indexItem;
				}
				indexItem++;
			}
			
			if (items)
			{
				return index;
			}
			return -1;
		}
		/// <summary>
		/// Сортирует элементы в массиве, используя метод сортировки по умолчанию (в лексикографическом порядке).
		/// </summary>
		/// <param name="sortOptions">Если не установлен ни один из параметров, метод сортировки будет лексикографическим по возрастанию.</param>
		/// <returns>Новый отсортированный массив.</returns>
		public Array sort(uint sortOptions = 0)
		{	
			List<object> tmpArr = new List<object>(args);
			
			
			// Options are matched as exact values, not as flags, so a combination such as 18
			// matches no case and returns a copy in the original order.
			switch (sortOptions)
			{
				case 0:
					// create temp arr
					List<object> temp = new List<object>();
					
					// create str holder
					List<string> strList = new List<string>();
					
					// convert
					for (int i = 0; i < args.Count; i++) {
						strList.Add(args[i].ToString());
					}
					
					// sort
					strList.Sort(StringComparer.Ordinal);
					
					// sorting
					for (int i = 0; i < strList.Count; ) {
						// Each sorted string is mapped back to the first remaining item with the same
						// text, and that item is taken out so the next match finds the next one.
						int found = tmpArr.FindIndex((o) => {
							return o.ToString() == strList[i];
						});
						object item = tmpArr[found];
						tmpArr.RemoveAt(found);
						
						temp.Add(item);
						i++;
					}
					
					// equal
					tmpArr = temp;
					break;

				case 1:
					// The default comparer needs every item to be comparable with the others, or
					// the sort throws.
					tmpArr.Sort();
					break;

				case 2:
					tmpArr = new List<object>(sort(0).args);
					tmpArr.Reverse();
					break;

				case 4:
					break;

				case 8:
					break;

				//Числовая сортировка
				case 16:
					tmpArr.Sort(Compare);
					break;

			}
			
			
			return new Array(tmpArr.ToArray());
		}

		public Array sortOn(System.Object fieldName, uint sortOptions)
		{
			List<object> tmpArr = new List<object>(args);
			// Items are ordered by the named property or field, read through reflection.
			Func<object, object> field = (o) => {
				var property = o.GetType().GetProperty(fieldName.ToString());
				return property != null ? property.GetValue(o) : o.GetType().GetField(fieldName.ToString()).GetValue(o);
			};
			
			switch (sortOptions)
			{
				case 0:
					// create temp arr
                    List<object> temp = new List<object> ();

				// create str holder
                    List<string> strList = new List<string> ();
					
					foreach (object arg in this.args) {
						strList.Add (field (arg).ToString ());
					}
					strList.Sort (StringComparer.Ordinal);
					
					// sorting
					foreach (string str in strList) {
						int found = tmpArr.FindIndex ((o) => {
							return field (o).ToString () == str;
						});
						temp.Add (tmpArr[found]);
						tmpArr.RemoveAt (found);
					}

				// equal
				tmpArr = temp;
				break;

				case 1:
					tmpArr.Sort ((x, y) => Comparer<object>.Default.Compare (field (x), field (y)));
					break;

				case 2:
					tmpArr = new List<object> (sortOn (fieldName, 0).args);
					tmpArr.Reverse ();
					break;

				case 4:
					break;

				case 8:
					break;

				//Числовая сортировка
				case 16:
					tmpArr.Sort ((x, y) => Compare (field (x), field (y)));
					break;
			}
			
			
			return new Array(tmpArr.ToArray());
		}

		/// <summary>
		/// Natural order for strings: each side is cut into runs of digits or non-digits, digit
		/// runs compare as int and other runs with string.CompareTo, so "item2" sorts before
		/// "item10". Two numbers compare by value. Otherwise, if either side is not a string the
		/// pair counts as equal, and a digit run beyond int range makes int.Parse throw.
		/// </summary>
		public int Compare(object x, object y) {
			if (IsNumber(x) && IsNumber(y)) {
				return Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
			}
			string StringX = x as string;
			if (StringX == null) {
				return 0;
			}
			
			string StringY = y as string;
			if (StringY == null) {
				return 0;
			}
			
			int iLenX = StringX.Length;
			int iLenY = StringY.Length;
			int index = 0;
			int posY = 0;
			
			while ((index < iLenX) && (posY < iLenY)) {
				char charX = StringX[index];
				char charY = StringY[posY];
				
				char[] charArrayX = new char[iLenX];
				int num1 = 0;
				
				char[] charArrayY = new char[iLenY];
				int num2 = 0;
				
				do {
					charArrayX[num1++] = charX;
					index++;
					
					if (index < iLenX) {
						charX = StringX[index];
					} else {
						break;
					}
				} while (Char.IsDigit(charX) == Char.IsDigit(charArrayX[0]));
				
				do {
					charArrayY[num2++] = charY;
					posY++;
					
					if (posY < iLenY) {
						charY = StringY[posY];
					} else {
						break;
					}
				} while (Char.IsDigit(charY) == Char.IsDigit(charArrayY[0]));
				
				// We could use a StringComparer here if comparing cultural.
				string subSX = new string(charArrayX);
				string subSY = new string(charArrayY);
				int result;
				
				if (Char.IsDigit(charArrayX[0]) && Char.IsDigit(charArrayY[0])) {
					int iNumX = int.Parse(subSX);
					int iNumY = int.Parse(subSY);
					result = iNumX.CompareTo(iNumY);
				} else {
					result = subSX.CompareTo(subSY);
				}
				
				if (result != 0) {
					return result;
				}
			}
			// Every compared run matched, so the shorter string sorts first.
			return (iLenX - iLenY);
		}

		internal static bool IsNumber(object o) {
			return o is int || o is uint || o is long || o is ulong || o is short || o is ushort
				|| o is byte || o is sbyte || o is float || o is double || o is decimal;
		}
	}
}
