/*
 * Splits the expression into tokens once, then evaluates it by recursive descent, with Or calling
 * And, And calling Compare and Compare calling Operand, all sharing the position pos. Identifiers
 * are read from GameContext on each evaluation. Listening registers a GameContext listener on each
 * identifier, and callbacks run only when a change turns the result from false to true, tracked in
 * lastResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Jalrinor.Cs
{
    /// <summary>
    /// A boolean expression over GameContext keys, e.g. "og_enemy_killed >= 3 && og_win == 0":
    /// comparisons (== != &gt; &gt;= &lt; &lt;=), &amp;&amp;, ||, !, brackets, numbers and quoted
    /// strings; a key or number alone is true when not zero or empty. Listeners are called when
    /// the expression becomes true.
    /// </summary>
    public class GameContextBoolCsExpression
    {
        /// <summary>
        /// Each match is one token after optional whitespace, with group 1 holding the token;
        /// numbers may have a leading minus and one decimal part.
        /// </summary>
        static readonly Regex sToken = new Regex(@"\s*(&&|\|\||==|!=|>=|<=|>|<|!|\(|\)|'[^']*'|""[^""]*""|-?[0-9]+(\.[0-9]+)?|[A-Za-z_][A-Za-z0-9_]*)");

        string expression;
        List<string> tokens;
        int pos;
        List<string> keys = new List<string>();
        List<Action<object[]>> callbacks = new List<Action<object[]>>();
        bool lastResult;

        public static GameContextBoolCsExpression Get(string expression)
        {
            GameContextBoolCsExpression exp = new GameContextBoolCsExpression();
            exp.expression = expression;
            return exp;
        }

        public void Parse()
        {
            tokens = new List<string>();
            keys.Clear();
            int at = 0;
            // The loop stops once only whitespace is left, so trailing spaces are not treated as a
            // bad token.
            while (at < expression.Length && expression.Substring(at).Trim().Length > 0)
            {
                Match m = sToken.Match(expression, at);
                if (!m.Success || m.Index != at)
                {
                    throw new FormatException("Bad expression: " + expression);
                }
                string token = m.Groups[1].Value;
                tokens.Add(token);
                // Identifiers become keys, and a name used twice is listed twice.
                if (char.IsLetter(token[0]) || token[0] == '_')
                {
                    keys.Add(token);
                }
                at += m.Length;
            }
        }

        public bool Evaluate()
        {
            if (tokens == null)
            {
                Parse();
            }
            // pos is reset because the parse position is kept between evaluations.
            pos = 0;
            return Truth(Or());
        }

        /// <summary>
        /// GameContext listeners are registered only for the first callback, using the keys Parse
        /// has found; the new callback is told at once if the expression is already true.
        /// </summary>
        public void StartListening(Action<object[]> listener)
        {
            if (callbacks.Count == 0)
            {
                foreach (string key in keys)
                {
                    GameContext.Instance.RegisterKvListener<object>(key, OnChange);
                }
            }
            callbacks.Add(listener);
            lastResult = Evaluate();
            if (lastResult)
            {
                listener(new object[] { expression });
            }
        }

        /// <summary>
        /// The key listeners are removed with the last callback; removal matches OnChange by
        /// delegate equality.
        /// </summary>
        public void StopListening(Action<object[]> listener)
        {
            callbacks.Remove(listener);
            if (callbacks.Count == 0)
            {
                foreach (string key in keys)
                {
                    GameContext.Instance.UnregisterKvListener<object>(key, OnChange);
                }
            }
        }

        void OnChange(string key, object oldValue, object newValue, params object[] messages)
        {
            bool result = Evaluate();
            // Fires only on a false-to-true change; a key listed twice runs this twice, but the
            // second run already sees lastResult true.
            if (result && !lastResult)
            {
                foreach (Action<object[]> callback in callbacks.ToArray())
                {
                    callback(new object[] { expression });
                }
            }
            lastResult = result;
        }

        object Or()
        {
            object left = And();
            while (Next("||"))
            {
                object right = And();
                left = Truth(left) || Truth(right);
            }
            return left;
        }

        object And()
        {
            object left = Compare();
            while (Next("&&"))
            {
                object right = Compare();
                left = Truth(left) && Truth(right);
            }
            return left;
        }

        object Compare()
        {
            object left = Operand();
            if (pos < tokens.Count)
            {
                string op = tokens[pos];
                if (op == "==" || op == "!=" || op == ">" || op == ">=" || op == "<" || op == "<=")
                {
                    pos++;
                    object right = Operand();
                    double a, b;
                    // Two numeric sides (bools count as 1 and 0) compare as doubles, otherwise as
                    // ordinal text; og_win == 0 with og_win false compares 0 with 0 and gives
                    // true.
                    int c = Number(left, out a) && Number(right, out b) ? a.CompareTo(b) : string.CompareOrdinal(Text(left), Text(right));
                    switch (op)
                    {
                        case "==": return c == 0;
                        case "!=": return c != 0;
                        case ">": return c > 0;
                        case ">=": return c >= 0;
                        case "<": return c < 0;
                        default: return c <= 0;
                    }
                }
            }
            return left;
        }

        object Operand()
        {
            string token = tokens[pos++];
            // ! applies to the next operand only, so !a == b means (!a) == b.
            if (token == "!")
            {
                return !Truth(Operand());
            }
            if (token == "(")
            {
                object inner = Or();
                Next(")");
                return inner;
            }
            if (token[0] == '\'' || token[0] == '"')
            {
                return token.Substring(1, token.Length - 2);
            }
            if (char.IsLetter(token[0]) || token[0] == '_')
            {
                // The value is typed by the GameContext property of this name when one exists,
                // otherwise it is the raw or DbInfo value.
                return GameContext.Instance.GetValue(token);
            }
            return double.Parse(token, CultureInfo.InvariantCulture);
        }

        bool Next(string token)
        {
            if (pos < tokens.Count && tokens[pos] == token)
            {
                pos++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Anything other than a bool is a number only if its text parses, so both an int 3 and the
        /// text '3' give 3.
        /// </summary>
        static bool Number(object value, out double d)
        {
            if (value is bool)
            {
                d = (bool)value ? 1 : 0;
                return true;
            }
            return double.TryParse(Text(value), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// Numbers are true when not zero, so the text '0' is false; other values are true when
        /// their text is not empty.
        /// </summary>
        static bool Truth(object value)
        {
            double d;
            if (Number(value, out d))
            {
                return d != 0;
            }
            return Text(value).Length > 0;
        }
    }
}
