public enum EmptyProperties
{
	Empty = 999
}
