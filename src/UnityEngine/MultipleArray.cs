/*
 * Stores tabular data as an array of single-key dictionaries, each acting as one named column
 * whose first value list holds that column's cells, with a row number indexing into those lists.
 * length, toString, getSingleStroke and getSingleDictionary read only the key and value list each
 * dictionary enumerates first, while getObject and containsKey search every key. push appends one
 * value per matching column, so rows stay aligned only when every column receives a value.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class MultipleArray
	{
		public int i;
		public Dictionary<string, List<object>>[] args;

		public MultipleArray()
		{
			args = new Dictionary<string, List<object>>[]
			{
			};
		}

		public MultipleArray(Dictionary<string, List<object>>[] args)
		{
			this.args = args;
		}

		public string toString()
		{
			string str = string.Empty;
			// An empty array means no columns, so the result is the empty string instead of an
			// index error on args[0].
			if (args.Length == 0)
			{
				return str;
			}
			List<List<object>> values = new List<List<object>>(args[0].Values);
			List<object> item = values[0];
			// The row count comes from the first column's list and every other column is read with
			// the same i, so a shorter column throws ArgumentOutOfRangeException. For columns id
			// [1, 2] and name [a, b] the output is "id : 1; name : a; id : 2; name : b; ".
			for (int i = 0; i < item.Count; i++)
			{
				for (int j = 0; j <= args.Length - 1; j++)
				{
					List<string> keys = new List<string>(args[j].Keys);
					List<List<object>> values1 = new List<List<object>>(args[j].Values);
					List<object> item1 = values1[0];
					str = str + keys[0] + " : " + item1[i] + "; ";
				}
			}
			return str;
		}

		public int length
		{
			get
			{
				if (args.Length == 0)
				{
					return 0;
				}
				List<List<object>> values = new List<List<object>>(args[0].Values);
				List<object> item = values[0];
				return item.Count;
			}
		}

		/// <summary>
		/// Returns the cell at index from the first dictionary, in array order, that has the key,
		/// or null when none has it; an index past that list's end throws.
		/// </summary>
		public object getObject(string type, int index = 0)
		{
			Dictionary<string, List<object>>[] dictionaryArrays = args;
			for (int i = 0; i < dictionaryArrays.Length; i++)
			{
				Dictionary<string, List<object>> strs = dictionaryArrays[i];
				if (strs.ContainsKey(type))
				{
					List<object> item = strs[type];
					return item[index];
				}
			}
			return null;
		}

		public void push(Dictionary<string, List<object>>[] parametrs)
		{
			List<Dictionary<string, List<object>>> dictionaries = new List<Dictionary<string, List<object>>>(args);
			Dictionary<string, List<object>>[] strs = parametrs;
			for (int i = 0; i < strs.Length; i++)
			{
				Dictionary<string, List<object>> item = strs[i];
				foreach (string strs1 in item.Keys)
				{
					if (containsKey(strs1) == null)
					{
						continue;
					}
					// The value appended is element 0 of the incoming list, so an empty list for a
					// known key throws, and keys no column has are skipped by the check above.
					containsKey(strs1).Add((item[strs1][0] == null ? null : item[strs1][0]));
				}
			}
			args = dictionaries.ToArray();
		}

		public List<object> containsKey(string key)
		{
			Dictionary<string, List<object>>[] dictionaryArrays = args;
			for (int i = 0; i < dictionaryArrays.Length; i++)
			{
				foreach (string keys in dictionaryArrays[i].Keys)
				{
					if (key != keys)
					{
						continue;
					}
					return args[i][key];
				}
			}
			return null;
		}

		public MultipleArray getSingleStroke(int index)
		{
			List<Dictionary<string, List<object>>> dictionaries = new List<Dictionary<string, List<object>>>();
			for (int i = 0; i < args.Length; i++)
			{
				List<string> strs = new List<string>(args[i].Keys);
				string item = strs[0];
				List<List<object>> values = new List<List<object>>(args[i].Values);
				List<object> list = values[0];
				dictionaries.Add(new Dictionary<string, List<object>>
				{
					{ item, new List<object>{list[index]} }
				});
			}
			return new MultipleArray(dictionaries.ToArray());
		}

		public Dictionary<string, object> getSingleDictionary(int index)
		{
			Dictionary<string, object> strs = new Dictionary<string, object>();
			for (int i = 0; i < args.Length; i++)
			{
				List<string> keys = new List<string>(args[i].Keys);
				string item = keys[0];
				List<List<object>> values = new List<List<object>>(args[i].Values);
				List<object> list = values[0];
				// Dictionary.Add throws ArgumentException if two columns share the same first key.
				strs.Add(item, list[index]);
			}
			return strs;
		}
	}
}
