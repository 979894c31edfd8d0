namespace TorteNor.Db
{
    /// <summary>
    /// A column of a table with the name of its data type.
    /// </summary>
    internal class Field
    {
        internal readonly string Name;
        internal readonly string DataTypeName;

        internal Field()
            : this(string.Empty, string.Empty)
        {
        }

        internal Field(string name, string dataTypeName)
        {
            Name = name;
            DataTypeName = dataTypeName;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
