/*
 * A list of filter items marked as a data contract, so it can be sent wherever such a list is
 * expected.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts.Filters
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    public class FilterValues : List<FilterItem>
    {
        /// <summary>
        /// Copies the given items into the new list in their enumeration order.
        /// </summary>
        public FilterValues(IEnumerable<FilterItem> collection) : base(collection)
        {
        }

        public FilterValues()
        {
        }
    }
}
