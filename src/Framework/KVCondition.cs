public class KVCondition
{
	public string leftArg;
	public string middleOps;
	public string rightArg;
}
