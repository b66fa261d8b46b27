// Stand-in for UnityEngine.JsonUtility: writes and reads the fields Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Only the compact form is offered here. Unity also has ToJson(object, bool prettyPrint)
        /// for indented output, which this stub lacks.
        /// </summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || ElementType(t) != null) return "{}";
            var w = new Writer();
            w.Obj(obj, t, 0);
            return w.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var d = ParseRoot(json);
            object o = Create(type);
            Fill(o, type, d, 0);
            return o;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            Fill(objectToOverwrite, objectToOverwrite.GetType(), ParseRoot(json), 0);
        }

        // ---- type rules ----

        static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out FieldInfo[] cached)) return cached;
                var chain = new List<Type>();
                for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
                var list = new List<FieldInfo>();
                foreach (Type b in chain)
                {
                    // The engine's own object classes (Object, ScriptableObject, MonoBehaviour...) contribute no fields.
                    if (typeof(UnityEngine.Object).IsAssignableFrom(b) && IsUnityNamespace(b)) continue;
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (Supported(f.FieldType, true)) list.Add(f);
                    }
                }
                return fieldCache[t] = list.ToArray();
            }
        }

        static bool IsUnityNamespace(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

        static bool Supported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum) return true;
            Type et = ElementType(t);
            if (et != null) return allowCollection && Supported(et, false);
            return IsComposite(t);
        }

        // One-dimensional arrays and List<T>: their element type; otherwise null.
        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // A nested class/struct written as a JSON object: [Serializable] or an engine value type.
        static bool IsComposite(Type t)
        {
            // Fields whose type derives from UnityEngine.Object count as unsupported here, so they
            // are neither written nor read. Unity instead writes such a field as an object holding
            // the referenced object's instance ID.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsAbstract || t.IsInterface || t.IsPointer
                || t.IsByRef || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t)
                || typeof(UnityEngine.Object).IsAssignableFrom(t)) return false;
            string ns = t.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || IsUnityNamespace(t);
        }

        // Fields holding nested objects, which the depth guard cuts off.
        static bool IsDeep(Type t) { return IsComposite(ElementType(t) ?? t); }

        static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        sealed class Writer
        {
            readonly StringBuilder sb = new StringBuilder();

            public override string ToString() { return sb.ToString(); }

            // A null object is written with default field values, as Unity never writes null.
            public void Obj(object o, Type t, int depth)
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in Fields(t))
                {
                    if (depth >= MaxDepth && IsDeep(f.FieldType)) continue;
                    if (!first) sb.Append(',');
                    first = false;
                    Str(f.Name);
                    sb.Append(':');
                    object v = o != null ? f.GetValue(o) : f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null;
                    Value(v, f.FieldType, depth);
                }
                sb.Append('}');
            }

            void Value(object v, Type t, int depth)
            {
                Type et = ElementType(t);
                if (et != null)
                {
                    sb.Append('[');
                    int n = 0;
                    if (v != null)
                        foreach (object e in (IEnumerable)v)
                        {
                            if (n++ > 0) sb.Append(',');
                            Value(e ?? (et.IsValueType ? Activator.CreateInstance(et) : null), et, depth);
                        }
                    sb.Append(']');
                }
                else if (t == typeof(string)) Str((string)v ?? "");
                else if (t == typeof(char)) Str(v.ToString());
                else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
                else if (t == typeof(float)) Real(((float)v).ToString("R", Inv));
                else if (t == typeof(double)) Real(((double)v).ToString("R", Inv));
                else if (t.IsEnum) sb.Append(Convert.ToString(Convert.ChangeType(v, Enum.GetUnderlyingType(t), Inv), Inv));
                else if (t.IsPrimitive) sb.Append(Convert.ToString(v, Inv));
                else Obj(v, t, depth + 1);
            }

            // Whole numbers keep a ".0" as Unity writes them; NaN and infinities are written bare.
            void Real(string s) { sb.Append(s).Append(s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? ".0" : ""); }

            void Str(string s)
            {
                sb.Append('"');
                foreach (char c in s)
                {
                    int k = "\"\\\n\r\t\b\f".IndexOf(c);
                    if (k >= 0) sb.Append('\\').Append("\"\\nrtbf"[k]);
                    else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", Inv));
                    else sb.Append(c);
                }
                sb.Append('"');
            }
        }

        // ---- reading ----

        // Parsed JSON: Dictionary<string, object>, List<object>, string, bool, Num, or null.
        sealed class Num { public string Text; }

        static Dictionary<string, object> ParseRoot(string json)
        {
            var r = new Reader { s = json };
            object v = r.Value();
            r.Ws();
            if (r.p < json.Length) throw new ArgumentException("JSON parse error: The document root must not follow by other values.");
            if (!(v is Dictionary<string, object> d)) throw new ArgumentException("JSON must represent an object type.");
            return d;
        }

        static void Fill(object o, Type t, Dictionary<string, object> d, int depth)
        {
            foreach (FieldInfo f in Fields(t))
            {
                if (!d.TryGetValue(f.Name, out object j) || (depth >= MaxDepth && IsDeep(f.FieldType))) continue;
                if (TryRead(j, f.FieldType, f.GetValue(o), depth, out object v)) f.SetValue(o, v);
            }
        }

        // Converts a parsed JSON value to type t; false when the value is of the wrong kind.
        static bool TryRead(object j, Type t, object current, int depth, out object v)
        {
            v = null;
            Type et = ElementType(t);
            if (et != null)
            {
                if (!(j is List<object> a)) return false;
                IList list = t.IsArray ? (IList)Array.CreateInstance(et, a.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < a.Count; i++)
                {
                    if (!TryRead(a[i], et, null, depth, out object e)) e = et.IsValueType ? Activator.CreateInstance(et) : null;
                    if (t.IsArray) list[i] = e; else list.Add(e);
                }
                v = list;
                return true;
            }
            if (j is Num n) return ((t.IsPrimitive && t != typeof(bool)) || t.IsEnum) && TryNumber(n.Text, t, out v);
            if (j is string s) v = t == typeof(string) ? s : t == typeof(char) && s.Length > 0 ? (object)s[0] : null;
            if (j is bool b && t == typeof(bool)) v = b;
            if (v != null) return true;
            if (j is Dictionary<string, object> d && IsComposite(t))
            {
                v = current ?? Create(t);
                Fill(v, t, d, depth + 1);
                return true;
            }
            return false;
        }

        static bool TryNumber(string text, Type t, out object v)
        {
            v = null;
            try
            {
                Type u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
                if (u == typeof(float)) v = float.Parse(text, NumberStyles.Float, Inv);
                else if (u == typeof(double)) v = double.Parse(text, NumberStyles.Float, Inv);
                else if (long.TryParse(text, NumberStyles.Integer, Inv, out long l)) v = Convert.ChangeType(l, u, Inv);
                else if (ulong.TryParse(text, NumberStyles.Integer, Inv, out ulong ul)) v = Convert.ChangeType(ul, u, Inv);
                else v = Convert.ChangeType(double.Parse(text, NumberStyles.Float, Inv), u, Inv);
                if (t.IsEnum) v = Enum.ToObject(t, v);
                return true;
            }
            catch (OverflowException) { return false; }
            catch (InvalidCastException) { return false; }
        }

        sealed class Reader
        {
            public string s;
            public int p;

            static Exception Error(string what) { return new ArgumentException("JSON parse error: " + what); }
            public void Ws() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }
            public bool Eat(char c) { Ws(); if (p < s.Length && s[p] == c) { p++; return true; } return false; }
            void Expect(char c) { if (!Eat(c)) throw Error("Missing '" + c + "'."); }

            bool Word(string w) { bool ok = string.CompareOrdinal(s, p, w, 0, w.Length) == 0; if (ok) p += w.Length; return ok; }

            public object Value()
            {
                Ws();
                if (p >= s.Length) throw Error("Invalid value.");
                char c = s[p];
                if (c == '{')
                {
                    p++;
                    var d = new Dictionary<string, object>();
                    if (Eat('}')) return d;
                    do
                    {
                        Ws();
                        string key = Str();
                        Expect(':');
                        d[key] = Value();
                    } while (Eat(','));
                    Expect('}');
                    return d;
                }
                if (c == '[')
                {
                    p++;
                    var a = new List<object>();
                    if (Eat(']')) return a;
                    do a.Add(Value()); while (Eat(','));
                    Expect(']');
                    return a;
                }
                if (c == '"') return Str();
                if (Word("true")) return true;
                if (Word("false")) return false;
                if (Word("null")) return null;
                int start = p;
                while (p < s.Length && "+-.eE0123456789NaInfity".IndexOf(s[p]) >= 0) p++;
                string text = s.Substring(start, p - start);
                if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float, Inv, out _)) throw Error("Invalid value.");
                return new Num { Text = text };
            }

            string Str()
            {
                if (p >= s.Length || s[p] != '"') throw Error("Missing a name for object member.");
                p++;
                var sb = new StringBuilder();
                while (true)
                {
                    if (p >= s.Length) throw Error("Missing a closing quotation mark in string.");
                    char c = s[p++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    if (p >= s.Length) throw Error("Invalid escape character in string.");
                    char e = s[p++];
                    int k = "nrtbf".IndexOf(e);
                    if (k >= 0) sb.Append("\n\r\t\b\f"[k]);
                    else if (e != 'u') sb.Append(e);
                    else if (p + 4 <= s.Length && int.TryParse(s.Substring(p, 4), NumberStyles.HexNumber, Inv, out int code)) { sb.Append((char)code); p += 4; }
                    else throw Error("Incorrect hex digit after \\u escape in string.");
                }
            }
        }
    }
}
