/*
 * Extracts Guids from text by taking each double-quoted part in order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace GaldaFen.DataCollector.Extensions
{
    public static class StringExtensions
    {
        public static Guid[] ToGuidArray(this string text)
        {
            // The lazy .*? stops at the next quote, so text with two quoted Guids yields two
            // matches.
            var regex = new Regex("\"(.*?)\"", RegexOptions.IgnoreCase);
            var matches = regex.Matches(text);

            // Any quoted part that is not a Guid makes Guid.Parse throw.
            return matches.Cast<Match>().Where(match => match.Success).Select(match => Guid.Parse(match.Groups[1].Value)).ToArray();
        }
    }
}
