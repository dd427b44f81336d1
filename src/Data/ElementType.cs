public enum ElementType
{
	Invalid = -1, Fire, Water, Earth, Air, Neutral
}
