// Blitz 모드의 적 타일 (blitzwavetable 한 줄)
public class ZZDP_TileEnemy : ZZDP_Tile
{
	public string Name;
	public ElementType Color;
	public int Hp;
	public int MaxHp;
	public int EnemySize;
	public int ResourceSize;
	public int Exp;
	public int Gold;
	public string ItemName;
	public int ItemValue;

	public ZZDP_TileEnemy(ZZData_BlitzWaveTable _data)
	{
		Name = _data.name;
		Hp = MaxHp = _data.hp;
		EnemySize = ResourceSize = _data.size;
		Exp = _data.exp;
		Gold = _data.gold;
		switch (_data.color)
		{
			case "R": Type = (int)BaseTiles.RedEnemy; Color = ElementType.Fire; break;
			case "G": Type = (int)BaseTiles.GreenEnemy; Color = ElementType.Earth; break;
			case "B": Type = (int)BaseTiles.BlueEnemy; Color = ElementType.Water; break;
			default: Type = (int)BaseTiles.NeutralEnemy; Color = ElementType.Neutral; break;
		}
		// item 은 "time:5" 꼴
		if (!string.IsNullOrEmpty(_data.item))
		{
			string[] item = _data.item.Split(':');
			ItemName = item[0];
			ItemValue = int.Parse(item[1]);
		}
	}

	public ZZDP_TileEnemy CopyTileEnemy()
	{
		return (ZZDP_TileEnemy)CopyTile();
	}

	public void ProcessItem()
	{
		if (ItemName == "time")
			ZZGlobalSingletonData<ZZDP_Game>.Instance.TimeRemaining += ItemValue;
	}
}
