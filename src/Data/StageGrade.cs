public enum StageGrade
{
	NotShow = -2, NotEntered, Zero, One, Two, Three
}
