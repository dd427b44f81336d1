public enum BaseTiles
{
	NeutralEnemy = 1006, RedEnemy, GreenEnemy, BlueEnemy
}
