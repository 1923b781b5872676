// Small replacement for the NiceJson library: JSON text parsed into nodes read through indexers
// and casts. Built twice, as NiceJson and (with GSS defined) as GSSNiceJson.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

#if GSS
namespace GSSNiceJson
#else
namespace NiceJson
#endif
{
    public abstract class JsonNode
    {
        public virtual JsonNode this[string key] => throw new InvalidOperationException("Not a JSON object: " + this);

        public virtual JsonNode this[int index] => throw new InvalidOperationException("Not a JSON array: " + this);

        public virtual bool ContainsKey(string key) => false;

        public static JsonNode ParseJsonString(string jsonString)
        {
            var parser = new Parser(jsonString);
            JsonNode node = parser.Value();
            parser.End();
            return node;
        }

        /// <summary>The node as JSON text, one member or element a line, indented by depth.</summary>
        public string ToJsonPrettyPrintString() => Pretty(string.Empty);

        internal virtual string Pretty(string indent) => ToString();

        internal static string Block(string open, IEnumerable<string> lines, string close, string indent) =>
            open + "\n" + string.Join(",\n", lines) + "\n" + indent + close;

        /// <summary>The text of a string, number or boolean value; null for anything else.</summary>
        internal virtual string Text => null;

        private static string Required(JsonNode node) => node?.Text ?? throw new InvalidCastException("Not a JSON value: " + node);

        public static explicit operator string(JsonNode node) => node?.Text;

        public static explicit operator int(JsonNode node) => int.Parse(Required(node), NumberStyles.Integer, CultureInfo.InvariantCulture);

        public static explicit operator float(JsonNode node) => float.Parse(Required(node), NumberStyles.Float, CultureInfo.InvariantCulture);

        public static explicit operator bool(JsonNode node) => bool.Parse(Required(node));
    }

    public class JsonArray : JsonNode
    {
        private readonly List<JsonNode> items = new List<JsonNode>();

        public int Count => items.Count;

        public override JsonNode this[int index] => items[index];

        internal void Add(JsonNode item) => items.Add(item);

        public override string ToString() => "[" + string.Join(",", items) + "]";

        internal override string Pretty(string indent) =>
            items.Count == 0 ? "[]" : Block("[", items.ConvertAll(item => indent + "  " + item.Pretty(indent + "  ")), "]", indent);
    }

    public class JsonObject : JsonNode
    {
        private readonly Dictionary<string, JsonNode> fields = new Dictionary<string, JsonNode>();

        public override JsonNode this[string key] => fields[key];

        public override bool ContainsKey(string key) => fields.ContainsKey(key);

        internal void Add(string key, JsonNode value) => fields[key] = value;

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, JsonNode> field in fields) parts.Add(JsonBasic.Quote(field.Key) + ":" + field.Value);
            return "{" + string.Join(",", parts) + "}";
        }

        internal override string Pretty(string indent)
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, JsonNode> field in fields)
                lines.Add(indent + "  " + JsonBasic.Quote(field.Key) + ": " + field.Value.Pretty(indent + "  "));
            return lines.Count == 0 ? "{}" : Block("{", lines, "}", indent);
        }
    }

    /// <summary>A string, number, boolean or null.</summary>
    public class JsonBasic : JsonNode
    {
        private readonly string text;
        private readonly bool isString;

        internal JsonBasic(string text, bool isString)
        {
            this.text = text;
            this.isString = isString;
        }

        internal override string Text => text;

        internal static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
                sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return sb.Append('"').ToString();
        }

        public override string ToString() => text == null ? "null" : isString ? Quote(text) : text;
    }

    internal class Parser
    {
        private readonly string s;
        private int i;

        internal Parser(string s) { this.s = s; }

        private FormatException Error(string what) => new FormatException("JSON: " + what + " at " + i);

        private char Peek()
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i == s.Length) throw Error("unexpected end");
            return s[i];
        }

        private void Expect(char c)
        {
            if (Peek() != c) throw Error("expected '" + c + "'");
            i++;
        }

        internal void End()
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i < s.Length) throw Error("text after the value");
        }

        internal JsonNode Value()
        {
            char c = Peek();
            if (c == '{')
            {
                var obj = new JsonObject();
                i++;
                if (Peek() == '}') { i++; return obj; }
                do
                {
                    string key = String();
                    Expect(':');
                    obj.Add(key, Value());
                } while (Comma('}'));
                return obj;
            }
            if (c == '[')
            {
                var array = new JsonArray();
                i++;
                if (Peek() == ']') { i++; return array; }
                do array.Add(Value()); while (Comma(']'));
                return array;
            }
            if (c == '"') return new JsonBasic(String(), true);
            foreach (string word in new[] { "true", "false", "null" })
                if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
                {
                    i += word.Length;
                    return new JsonBasic(word == "null" ? null : word, false);
                }
            int start = i;
            while (i < s.Length && "+-.0123456789eE".IndexOf(s[i]) >= 0) i++;
            string number = s.Substring(start, i - start);
            if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) throw Error("bad value");
            return new JsonBasic(number, false);
        }

        private bool Comma(char close)
        {
            char c = Peek();
            i++;
            if (c == ',') return true;
            if (c == close) return false;
            i--;
            throw Error("expected ',' or '" + close + "'");
        }

        private string String()
        {
            Expect('"');
            var sb = new StringBuilder();
            while (true)
            {
                if (i >= s.Length) throw Error("unterminated string");
                char c = s[i++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (i >= s.Length) throw Error("unterminated string");
                char e = s[i++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 't': sb.Append('\t'); break;
                    case 'r': sb.Append('\r'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 > s.Length) throw Error("bad escape");
                        sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
