using System.IO;
using System.Runtime.Serialization;

namespace GaiaDrawingEnginee
{
    internal static class CloneExtension
    {
        /// <summary>
        /// Deep copy through DataContractSerializer; the DataContext is no data member, so the copy
        /// gets the source's.
        /// </summary>
        internal static T Copy<T>(this T source) where T : DrawingElement
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                T copy = (T)serializer.ReadObject(stream);
                copy.DataContext = source.DataContext;
                return copy;
            }
        }
    }
}
