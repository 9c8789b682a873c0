/*
 * Extension helpers over a GraphQL reply's error array: one joins all messages into one text, and
 * two test whether any message contains given substrings. A null array counts as no errors.
 */
using GraphQL.Common.Response;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mango.Extensions
{
    public static class GraphQLErrorExtension
    {
        public static string GetErrorMessage(this GraphQLError[] errors)
        {
            if (errors == null)
            {
                return string.Empty;
            }

            var message = string.Empty;

            foreach (var error in errors)
            {
                // Each message gets a trailing newline, so errors A and B give A, newline, B,
                // newline, and an empty array gives an empty string.
                message += error.Message + Environment.NewLine;
            }

            return message;
        }

        public static bool Contains(this GraphQLError[] errors, string message)
        {
            // string.Contains is ordinal and case-sensitive, so the casing must match exactly.
            return errors != null && errors.Any(x => x.Message.Contains(message));
        }

        public static bool Contains(this GraphQLError[] errors, List<string> messages)
        {
            return errors != null && errors.Any(x => messages.Any(y => x.Message.Contains(y)));
        }
    }
}
