/*
 * A serializable name and value pair, both strings, exchanged by data contract and left out of
 * code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts.Filters
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    public class FilterItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
