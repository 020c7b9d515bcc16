// Stand-in for the MiniJSON library (XUtil.MiniJSON): JSON text to Hashtable/ArrayList/string/
// long/double/bool and back. Keys of any type are written as their ToString().
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace XUtil
{
    public static class MiniJSON
    {
        /// The decoded value, or null when the text is not JSON.
        public static object jsonDecode(string json)
        {
            if (json == null) return null;
            int at = 0;
            try
            {
                object value = parse(json, ref at);
                skip(json, ref at);
                return at == json.Length ? value : null;
            }
            catch (FormatException) { return null; }
            catch (IndexOutOfRangeException) { return null; }
        }

        public static string jsonEncode(object value)
        {
            var sb = new StringBuilder();
            write(sb, value);
            return sb.ToString();
        }

        static void skip(string s, ref int at) { while (at < s.Length && char.IsWhiteSpace(s[at])) at++; }

        static object parse(string s, ref int at)
        {
            skip(s, ref at);
            char c = s[at];
            if (c == '{')
            {
                var table = new Hashtable();
                at++;
                skip(s, ref at);
                if (s[at] == '}') { at++; return table; }
                while (true)
                {
                    skip(s, ref at);
                    string key = parse(s, ref at) as string ?? throw new FormatException();
                    skip(s, ref at);
                    if (s[at++] != ':') throw new FormatException();
                    table[key] = parse(s, ref at);
                    skip(s, ref at);
                    if (s[at] == ',') { at++; continue; }
                    if (s[at++] == '}') return table;
                    throw new FormatException();
                }
            }
            if (c == '[')
            {
                var list = new ArrayList();
                at++;
                skip(s, ref at);
                if (s[at] == ']') { at++; return list; }
                while (true)
                {
                    list.Add(parse(s, ref at));
                    skip(s, ref at);
                    if (s[at] == ',') { at++; continue; }
                    if (s[at++] == ']') return list;
                    throw new FormatException();
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                for (at++; s[at] != '"'; at++)
                {
                    if (s[at] != '\\') { sb.Append(s[at]); continue; }
                    char e = s[++at];
                    switch (e)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 't': sb.Append('\t'); break;
                        case 'r': sb.Append('\r'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u': sb.Append((char)int.Parse(s.Substring(at + 1, 4), NumberStyles.HexNumber)); at += 4; break;
                        default: sb.Append(e); break;
                    }
                }
                at++;
                return sb.ToString();
            }
            foreach (string word in new[] { "true", "false", "null" })
                if (string.CompareOrdinal(s, at, word, 0, word.Length) == 0)
                {
                    at += word.Length;
                    return word == "null" ? null : (object)(word == "true");
                }
            int start = at;
            while (at < s.Length && "+-0123456789.eE".IndexOf(s[at]) >= 0) at++;
            string number = s.Substring(start, at - start);
            if (number.Length == 0) throw new FormatException();
            if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out long whole)) return whole;
            return double.Parse(number, CultureInfo.InvariantCulture);
        }

        static void write(StringBuilder sb, object value)
        {
            if (value == null) sb.Append("null");
            else if (value is string str) write_string(sb, str);
            else if (value is bool b) sb.Append(b ? "true" : "false");
            else if (value is IDictionary table)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry pair in table)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    write_string(sb, pair.Key.ToString());
                    sb.Append(':');
                    write(sb, pair.Value);
                }
                sb.Append('}');
            }
            else if (value is IEnumerable list)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in list)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    write(sb, item);
                }
                sb.Append(']');
            }
            else if (value is Enum) write_string(sb, value.ToString());
            else if (value is IConvertible number && !(value is char)) sb.Append(number.ToString(CultureInfo.InvariantCulture));
            else write_string(sb, value.ToString());
        }

        static void write_string(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"') sb.Append("\\\"");
                else if (c == '\\') sb.Append("\\\\");
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c == '\t') sb.Append("\\t");
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            sb.Append('"');
        }
    }
}
