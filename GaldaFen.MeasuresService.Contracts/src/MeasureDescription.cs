/*
 * A name and value pair tagged with a Kind; all three are data members, and none is required.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    public class MeasureDescription
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public Kind Kind { get; set; }
    }
}
