// Stand-in for the DraririxKernel library, which can't be had: data points and their coordinates.
using System.Collections.Generic;

namespace DraririxKernel.Dataspace
{
    /// <summary>
    /// Values by dimension name; a missing key reads null. Travels as a JSON object.
    /// </summary>
    public class DataPoint : Dictionary<string, object>
    {
        public new object this[string key]
        {
            get
            {
                object value;
                return TryGetValue(key, out value) ? value : null;
            }
            set
            {
                base[key] = value;
            }
        }
    }

    public struct Coordinate
    {
        public Coordinate(string dimension, string value)
        {
            Dimension = dimension;
            Value = value;
        }

        public string Dimension { get; set; }

        public string Value { get; set; }
    }
}

namespace DraririxKernel.Repositories.DynamoDB
{
    public class SystemFields
    {
    }
}
