using UnityEngine;

namespace Packet.Web
{
	//-----------------------------------------------------------------------------------------------
	//	무한 던전 입장
	public class ACK_INFINITE_ENTER
	{
		public int result;
		public int infiniteStamina;
		public long infiniteStaminaTime;
	}

	//-----------------------------------------------------------------------------------------------
	//	무한 던전 결과
	public class REQ_INFINITE_RESULT
	{
		public string uid;
		public int score;
		public int wave;
		public int incGold;
		public int incExp;
		public int ordernum;

		public string RestApiString() { return "RequestInfiniteResult"; }
	};

	public class ACK_INFINITE_RESULT
	{
		public int	result;
		public int	exp;
		public int	curGold;
		public int[] rewards;
		public int[] rewardCharacterId;
		public int[] rewardCharacterIdx;
	};

	//-----------------------------------------------------------------------------------------------
	//	캐릭터 레벨업
	public class REQ_CHARACTER_LEVEL_UP
	{
		public string	uid;
		public int		gold;
		public int		id;
		public int		index;
		public int		ordernum;

		public string RestApiString() { return "RequestCharacterLevelUp"; }
	};

	public class ACK_CHARACTER_LEVEL_UP
	{
		public int result;
		public int curExp;
	};
}
