public enum TileType
{
	None = 999, Wall = 6000, Ghost = 8000, GhostOsmosis, Blood01, Blood02, Blood03, Slime, MinionSword, MinionSkill, Gun, SwordDirectional
}
