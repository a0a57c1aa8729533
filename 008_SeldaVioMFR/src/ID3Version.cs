/// <summary>
/// ID3 tag version 1 or 2, with Default as value zero.
/// </summary>
public enum ID3Version
{
	V1 = 1, V2 = 2, Default = 0
}
