/// <summary>
/// Plain serializable row linking a sound name to an event name with a play delay.
/// </summary>
[System.Serializable]
public class ZZData_SoundTable {

	public string soundName;
	public string eventName;
	public float playDelay;
}
