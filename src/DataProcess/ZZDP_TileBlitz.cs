// Blitz 모드에서 대기열에서 나온 타일
public class ZZDP_TileBlitz : ZZDP_Tile
{
	public ZZDP_TileBlitz(int _type) : base(_type)
	{
	}
}
