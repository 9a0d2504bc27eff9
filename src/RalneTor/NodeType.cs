namespace RalneTor
{
	/// <summary>
	/// Defines the type of the Node.
	/// </summary>
	public enum NodeType
	{
	    NULL,
	    LIST,
	    DICTIONARY,
	    /// <summary>
	    /// Empty containers use their own types, separate from LIST and DICTIONARY.
	    /// </summary>
	    EMPTY_DICTIONARY,
	    EMPTY_LIST,
	    VALUE,
	    NUMBER,
	    TEXT,
	    BOOL,
	}
}
