public class TileData
{
	public enum Type
	{
		NEW_JOKER = 7100, BOMB, BUBBLE, CANDY, HELICOPTER, METAL_B, METAL_R, METAL_W, ROCKET
	}
}
