// Stand-in for the ICU message formatter (Jeffijoe.MessageFormat.MessageFormatter): {x} arguments and {x, plural, ...} with # and =n.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Jeffijoe.MessageFormat
{
    public class MessageFormatter
    {
        private readonly CultureInfo _culture;

        /// <summary>
        /// Patterns are formatted straight from their text, so useCache has nothing to keep.
        /// </summary>
        public MessageFormatter(bool useCache, string locale)
        {
            // useCache is ignored and every call parses its pattern again, whereas the library
            // keeps parsed patterns when it is true.
            _culture = CultureInfo.GetCultureInfo(locale);
        }

        public string FormatMessage(string pattern, IDictionary<string, object> args)
        {
            return Format(pattern, args, null);
        }

        #region Formatting

        /// <summary>
        /// Formats literal text and {...} elements; number is the text that replaces # inside a
        /// plural branch (null outside one).
        /// </summary>
        private string Format(string pattern, IDictionary<string, object> args, string number)
        {
            var result = new StringBuilder();
            for (int i = 0; i < pattern.Length; i++)
            {
                var c = pattern[i];
                if (c == '{')
                {
                    var end = FindClosingBrace(pattern, i);
                    result.Append(FormatElement(pattern.Substring(i + 1, end - i - 1), args));
                    i = end;
                }
                else if (c == '}')
                {
                    throw new FormatException("Unexpected '}' at " + i + " in: " + pattern);
                }
                else if (c == '#' && number != null)
                {
                    result.Append(number);
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// One element without its outer braces: "x" or "x, plural, one {...} other {...}".
        /// </summary>
        private string FormatElement(string element, IDictionary<string, object> args)
        {
            var parts = element.Split(new[] { ',' }, 3);
            var name = parts[0].Trim();
            if (!args.TryGetValue(name, out var value))
            {
                throw new KeyNotFoundException("No value for argument '" + name + "'.");
            }

            var text = Convert.ToString(value, _culture);
            if (parts.Length == 1)
            {
                return text;
            }

            // Only plain arguments and plural are handled here; select, or a plural with an
            // offset, throws FormatException in this stub, while the library supports both.
            if (parts.Length < 3 || parts[1].Trim() != "plural")
            {
                throw new FormatException("Unsupported element: {" + element + "}");
            }

            var branch = SelectPluralBranch(parts[2], Convert.ToDecimal(value, _culture));
            return Format(branch, args, text);
        }

        /// <summary>
        /// Picks from "=0 {...} one {...} other {...}" the exact match, else the number's plural
        /// category, else "other".
        /// </summary>
        private static string SelectPluralBranch(string branches, decimal value)
        {
            // English, Swedish and German: "one" for exactly 1, everything else is "other".
            var category = value == 1 ? "one" : "other";
            string categoryBranch = null;
            string otherBranch = null;

            int i = 0;
            while (true)
            {
                while (i < branches.Length && char.IsWhiteSpace(branches[i]))
                {
                    i++;
                }
                if (i == branches.Length)
                {
                    break;
                }

                var start = i;
                while (i < branches.Length && branches[i] != '{' && !char.IsWhiteSpace(branches[i]))
                {
                    i++;
                }
                var selector = branches.Substring(start, i - start);

                while (i < branches.Length && char.IsWhiteSpace(branches[i]))
                {
                    i++;
                }
                if (i == branches.Length || branches[i] != '{')
                {
                    throw new FormatException("Plural selector '" + selector + "' has no {...} in: " + branches);
                }

                var end = FindClosingBrace(branches, i);
                var branch = branches.Substring(i + 1, end - i - 1);
                i = end + 1;

                if (selector.StartsWith("=") && decimal.Parse(selector.Substring(1), CultureInfo.InvariantCulture) == value)
                {
                    return branch;
                }
                if (selector == category)
                {
                    categoryBranch = branch;
                }
                if (selector == "other")
                {
                    otherBranch = branch;
                }
            }

            return categoryBranch ?? otherBranch ?? throw new FormatException("Plural has no 'other' branch: " + branches);
        }

        private static int FindClosingBrace(string pattern, int open)
        {
            var depth = 0;
            for (int i = open; i < pattern.Length; i++)
            {
                if (pattern[i] == '{')
                {
                    depth++;
                }
                else if (pattern[i] == '}' && --depth == 0)
                {
                    return i;
                }
            }

            throw new FormatException("Unclosed '{' at " + open + " in: " + pattern);
        }

        #endregion
    }
}
