public enum ItemTiles
{
	Bomb1 = 2001, Bomb2, Bomb3, Hint1, Hint2, Hint3, Hint4, Hint5
}
