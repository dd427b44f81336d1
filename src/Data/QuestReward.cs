public class QuestReward
{
	public string type;
	public string name;
	public int option;
}
