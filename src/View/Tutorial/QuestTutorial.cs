public enum QuestTutorial
{
	QT_3 = 3, QT_12 = 12
}
