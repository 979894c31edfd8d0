namespace TorteNor.Db
{
    /// <summary>
    /// A table as the database lists it, with the forms of its name that a command may use.
    /// </summary>
    internal class TableName
    {
        internal readonly string Name;
        internal string SqlKey;

        internal TableName(string name)
        {
            Name = name;
            SqlKey = string.Empty;
        }

        internal string Key
        {
            get { return Name; }
        }

        internal string[] SqlKeys()
        {
            return new string[] { Name, "[" + Name + "]", "\"" + Name + "\"", "`" + Name + "`" };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
