/*
 * Merges two coordinate sequences by dimension into a new list. Every entry of the second sequence
 * comes first, and a null value there takes the first sequence's value for the same dimension. The
 * first sequence's entries follow, but only for dimensions the second does not mention.
 */
using System.Collections.Generic;
using System.Linq;
using DraririxKernel.Dataspace;

namespace GaldaFen.DataCollector.Extensions
{
    public static class CoordinateExtensions
    {
        public static IEnumerable<Coordinate> Extend(this IEnumerable<Coordinate> sequence, IEnumerable<Coordinate> extendWith)
        {
            Coordinate[] seq = sequence as Coordinate[] ?? sequence.ToArray();

            List<Coordinate> result = new List<Coordinate>();

            foreach (var coordinate in extendWith)
            {
                // If the first sequence repeats a dimension, the earliest entry supplies the
                // fallback value.
                var c = seq.FirstOrDefault(x => x.Dimension == coordinate.Dimension);
                result.Add(new Coordinate(coordinate.Dimension, coordinate.Value ?? c.Value));
            }
            
            foreach (var coordinate in seq)
            {
                if (!extendWith.Any(c => c.Dimension == coordinate.Dimension))
                {
                    result.Add(new Coordinate(coordinate.Dimension, coordinate.Value));
                }
            }
            // Example: first {A=1, B=2} and second {B=null, C=3} give B=2, C=3, A=1.
            return result;
        }
    }
}
