public enum BombProperties
{
	Bomb = 6012
}
