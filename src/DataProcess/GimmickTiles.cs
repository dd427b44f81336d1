public enum GimmickTiles
{
	Wall = 6000, WallRed, WallGreen, WallBlue, Key, VanishingWall, KeyRed = 6008, KeyGreen, KeyBlue, Xenocide, Bomb,
	Freeze = 7000, Frost = Freeze, Concentration, ConcentrationInstant, Vanishing, Fountain, Changeling, AreaClear
}
