namespace BelreNor.Parsers
{
	/// <summary>
	/// A "typedef ... ;" found in source, kept as its whole text.
	/// </summary>
	public class Typedef
	{
		public string RawDefinition { get; set; }

		public Typedef(string raw_definition)
		{
			RawDefinition = raw_definition;
		}

		public override bool Equals(object obj)
		{
			Typedef typedefObj = obj as Typedef;
			if(typedefObj == null) return false;
			else return RawDefinition == typedefObj.RawDefinition;
		}

		public override int GetHashCode()
		{
			return System.HashCode.Combine(RawDefinition);
		}
	}
}
