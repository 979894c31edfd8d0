using System;

namespace TorteNor.Db
{
    /// <summary>
    /// Immutable after construction, since all three fields are readonly and assigned only by the
    /// constructor.
    /// </summary>
    class DataType
    {
        internal readonly string Name;
        internal readonly long Size;
        internal readonly Type SystemType;

        /// <summary>
        /// Stores arguments unchecked, so null values and negative sizes are accepted.
        /// </summary>
        internal DataType(string name, long size, Type systemType)
        {
            Name = name;
            Size = size;
            SystemType = systemType;
        }
    }
}
