/*
 * Static string helpers that escape text for use inside a JSON string literal, turn literal
 * backslash-n pairs back into newlines, and pick one of three noun forms for a count.
 */
using System.Text;

namespace EcoFarm.Core {
	public static class StringUtils {
		public static string CleanForJson(this string s) {
			if (string.IsNullOrEmpty(s)) {
				return string.Empty;
			}

			var length = s.Length;
			var sb = new StringBuilder(length + 4);
			for (var i = 0; i < length; i++) {
				var c = s[i];
				switch (c) {
					case '\"':
						sb.Append('\\');
						sb.Append(c);
						continue;
					case '\\':
						sb.Append('\\');
						sb.Append(c);
						continue;
					case '/':
						sb.Append('\\');
						sb.Append(c);
						continue;
					case '\b':
						sb.Append("\\b");
						continue;
					case '\t':
						sb.Append("\\t");
						continue;
					case '\n':
						sb.Append("\\n");
						continue;
					case '\f':
						sb.Append("\\f");
						continue;
					case '\r':
						sb.Append("\\r");
						continue;
				}

				if (c < ' ') {
					sb.Append("\\u");
					sb.Append(((int) c).ToString("X4"));
				} else {
					sb.Append(c);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Undoes the newline escape above. s must not be null, because Replace is called on it
		/// directly.
		/// </summary>
		public static string EscapeLineBreak(this string s) {
			return s.Replace("\\n", "\n");
		}

    /// <summary>
    /// titles holds three forms. n = 1 or 21 picks index 0; n = 3 or 24 picks index 1; n = 11, 12
    /// or 25 picks index 2.
    /// </summary>
    public static string DeclOfNum(int n, string[] titles) {  
      return titles[ (n%10==1 && n%100!=11) ? 0 : ((n%10>=2 && n%10<=4 && (n%100<10 || n%100>=20)) ? 1 : 2)];  
    }
  }
}
