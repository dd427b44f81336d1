public enum ZZTileType
{
	BLANK = 999
}
