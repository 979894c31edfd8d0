using System;

namespace GALRANIA.Common
{
    /// <summary>
    /// Deserialize returns an ISerializable, so callers use the returned object rather than
    /// assuming the reader filled this instance.
    /// </summary>
    public interface ISerializable
    {
        Guid TypeId { get; }
        string Label { get; }

        /// <summary>
        /// Reads the implementing class 's data members from the specified reader.
        /// </summary>
        /// <param name="reader">reader.</param>
        ISerializable Deserialize(Deserializer reader);
        /// <summary>
        /// Writes the implemented class's Data members to the specified writer.
        /// </summary>
        /// <param name="writer">writer.</param>
        void Serialize(Serializer writer);
    }
}
