// 3 이하는 시간 제한, 그 위는 횟수 제한 스테이지
public enum StageRule
{
	Empty, Rule_Basic, Rule_Time = Rule_Basic, Rule_Concentration_Time, Rule_Concentration_Instant_Time,
	Rule_Time_Count_lose_time_lose_life_to_status = Rule_Concentration_Instant_Time, Rule_Drop_Once = Rule_Concentration_Instant_Time,
	NormalTurn, Rule_Concentration_Count, Rule_Concentration_Instant_Count
}
