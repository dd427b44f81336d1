using System.Collections.Generic;

public class ZZDP_Tile
{
	public int Type = ZZDP_Stage.EmptyTile;
	public int TileCount;
	public int BombCount;
	public float SpawnTime;
	public float SpawnTimer = ZZDP_Stage.InvalidTime;
	public float DespawnTime;
	public float DespawnTimer = ZZDP_Stage.InvalidTime;
	public float VanishStartDelay;
	public float FountainDelay;
	public float ChangelingDelay;
	public float ChangelingTimer;
	public bool IsMove;
	public bool IsLoop;
	List<GimmickTiles> gimmicks = new List<GimmickTiles>();

	public ZZDP_Tile()
	{
	}

	public ZZDP_Tile(int _type)
	{
		Type = _type;
	}

	public bool CheckForGimmick(GimmickTiles _gimmick)
	{
		return gimmicks.Contains(_gimmick);
	}

	public void AddGimmick(GimmickTiles _gimmick)
	{
		if (!gimmicks.Contains(_gimmick))
			gimmicks.Add(_gimmick);
	}

	public void RemoveGimmick(GimmickTiles _gimmick)
	{
		gimmicks.Remove(_gimmick);
	}

	public void RemoveAllGimmicks()
	{
		gimmicks.Clear();
	}

	public void RemoveVaninshing()
	{
		SpawnTimer = DespawnTimer = ZZDP_Stage.InvalidTime;
	}

	// 짝을 맞출 수 있는 보통 타일 (스테이지 색 타일, Blitz 색 타일)
	public bool IsNormalTile()
	{
		return Type < ZZDP_Stage.EmptyTile || ZZDP_BlitzStage.isNormalTile(Type);
	}

	public bool IsSameElementType(ElementType _element)
	{
		return (ElementType)(Type % 1000 % 5) == _element;
	}

	public ZZDP_Tile CopyTile()
	{
		ZZDP_Tile tile = (ZZDP_Tile)MemberwiseClone();
		tile.gimmicks = new List<GimmickTiles>(gimmicks);
		return tile;
	}
}
