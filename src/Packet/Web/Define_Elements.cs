using System.Collections.Generic;

namespace Packet.Web
{
	//-----------------------------------------------------------------------------------------------
	//	무한 던전 입장 요청
	public class REQ_INFINITE_ENTER
	{
		public string	uid;
		public string	follow;			// 도우미로 데려가는 친구의 uid
		public bool		isFriend;

		public string RestApiString() { return "RequestInfiniteEnter"; }
	};

	//-----------------------------------------------------------------------------------------------
	//	패킷 안의 요소들
	public class PERSONAL_INFO
	{
		public string	nickname;
	};

	public class STAGE_RECORD
	{
		public int		stageIndex;
		public int		grade;
		public int		highScore;
	};

	public class CHARACTER_ELEMENT
	{
		public int		uid;			// 서버가 붙인 유저 캐릭터 번호
		public int		id;				// pets 테이블의 iD
		public int		level;
		public int		exp;
	};

	public class LEADER_INFO
	{
		public int		id;
		public int		exp;
	};

	public class LEADER_INFO_ELEMENT
	{
		public string			uid;
		public PERSONAL_INFO	personal;
		public LEADER_INFO		leader;
	};

	public class INFINITE_INFO
	{
		public string	uid;
		public int		ranking;
		public int		tier;
	};

	public class INFINITE_RANKING_ELEMENT
	{
		public string	nickname;
		public int		thumbnail;
		public int		accScore;
	};

	public class FRIEND_INFO
	{
		public string			uid;
		public PERSONAL_INFO	personal;
		public LEADER_INFO		leader;
		public INFINITE_INFO	infinite;
		public long				lastLoginTime;
	};

	public class STAGE_PROGRESS
	{
		public int		highClearIndex;
	};

	public class PROGRESS_INFO
	{
		public string			uid;
		public int				ranking;
		public PERSONAL_INFO	personal;
		public STAGE_PROGRESS	stage;
	};

	public class STAGE_RANKING_ELEMENT
	{
		public string	uid;
		public int		ranking;
		public int		highScore;
	};

	public class SEASON_INFO
	{
	};

	public class SEASON_REWARD_INFO
	{
		public int		tier;
		public int		tierRewardID;
	};

	public class PLAYER_INFO
	{
	};
}
