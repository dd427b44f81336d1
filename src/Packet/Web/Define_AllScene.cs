using UnityEngine;
using System.Collections.Generic;

namespace Packet.Web
{
	//-----------------------------------------------------------------------------------------------
	// 	응답하는 패킷 인자가 조금 다르지만 로그인 request로 간주
	public class REQ_LOGIN
	{
		public string uid;
		
		public string accountid;			// (클라이언트 실행) device에서 토근을 받아왔음
		public string old_accountid;		// (필요할 경우에만) 기존 계정을 저장 한 값을 전달해 줌

		public string gameid;
		public string hostid;
		public string platform;
		public string ip;
		public string username;	
		public string sessionid;		
		public string deviceid;
		public string app_channel;		// 유저가 플레이 하는 앱 채널
		public string sdk_version;		// device에서 SDK 버전을 받아옴
		public string udid;				// 단말기 정보
		public string login_channel;	// 유저가 로그인 한 채널
		public string pay_channel;		// 유저가 결제를 시도 한 채널
		public string mac_addr;			// 단말기의 mac 주소
		public string os_name;			// 단말기 OS
		public string os_ver;

		public string RestApiString() { return "RequestLogin"; }
	};

	public class ACK_LOGIN
	{
		public int	result;
		public int	majorVersion;
		public int	minorVersion;
		
		public PERSONAL_INFO	personal;
		public STAGE_RECORD[]	stageRecords;
		public CHARACTER_ELEMENT[] characters;
		public FRIEND_INFO[] friendInfos;
		public FRIEND_INFO[] randomInfos;
		
		public SEASON_REWARD_INFO	seasonRewardInfo;
		public SEASON_INFO			seasonInfo;
		
		public Dictionary<string, object> sauthVerify;
		
		public int cash;						//(실제 지불 화폐)
		public int gold;						//(인 앱 획득 화폐)
		
		public int	inventoryExtendCount;
		public int	tutorialStep;
		public int	ordernum;
		
		public int	tier;					// 무한 능력치 등급
		public int	stamina;
		public long	staminaTime;

		public int	infiniteStamina;
		public long	infiniteStaminaTime;

		public long	serverTime;
		
		public int	infiniteHighScore;
		public int	infiniteHighWave;
		public int[] doneQuests;
		public int[] partyMembers;
		public int[] items;
		public int[] rewards;

		// 해당 캐릭터 유저 누적 스테이지 종합 기록
		public int	stageHighClearIndex;
		public int	accGoldFromStage;			// 스테이지 획득 골드 총계
		public int	accFiveCombo;				// 5 연쇄 폭파(4블럭 보옥, 5블럭 선물상자, 서클) 누적 수
		public int	accStagePlay;				// 스테이지 플레이 수
		public int	accStageClear;				// 스테이지 성공 수
		public int	accStar;					// 별 획득 수
		public int	accInfinitePlayCount;		// 무한 랭킹전 플레이 수
		public int	accInfiniteScore;			// 무한 랭킹전 점수
		public int	accAttendance;				// 출석 누적
		public bool	isAttendance;				// 출석 현황
		public int	giftCount;					// 선물 갯수 
	};

	//-----------------------------------------------------------------------------------------------
	//	등록 요청
	public class REQ_REGISTER
	{
		public string	uid;
		public string	nickname;
		public string	platform;
		public string	pushToken;
		public REQ_LOGIN	sauthArgs;

		public string RestApiString() { return "RequestRegister"; }
	};

	public class ACK_REGISTER
	{
		public int result;
		public string nickname;
	};

	//-----------------------------------------------------------------------------------------------
	//	튜토리얼 스텝
	public class REQ_TUTORIAL_STEP
	{
		public string	uid;
		public int		step;

		public string RestApiString() { return "RequestTutorialStep"; }
	};

	public class ACK_TUTORIAL_STEP
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	랭커 정보 요청
	public class REQ_INFINITE_LOBBY
	{
		public string	uid;
		public string RestApiString() { return "RequestInfiniteLobby"; }
	};

	public class ACK_INFINITE_LOBBY
	{
		public int	result;
		public INFINITE_INFO[] totalTop3s;
		public INFINITE_INFO[] totalMyArounds;
		public int	totalRanking;
		public int	tierRanking;
		public PLAYER_INFO[] playerInfos;
	};

	//-----------------------------------------------------------------------------------------------
	//	랭커 순위
	public class REQ_INFINITE_RANKING
	{
		public string	uid;
		public int		tier;
		public int		offset;
		public int		count;
		public string RestApiString() { return "RequestInfiniteRanking"; }
	};
	
	public class ACK_INFINITE_RANKING
	{
		public int result;
		public INFINITE_INFO[] rankings;
		public PLAYER_INFO[] playerInfos;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 클리어
	public class REQ_STAGE_COMPLETE
	{
		public string	uid;
		public int		stageIndex;
		public int		grade;
		public int		score;
		public int		incGold;
		public int		stageComboCount;
		public int		ordernum;
		public int[]		doneQuests;
		public int[]		consumeItems;

		public string RestApiString() { return "RequestStageComplete"; }
	};

	public class ACK_STAGE_COMPLETE
	{
		public int		result;
		public int		stageClearWeight;

		public int		prevRanking;
		public int		currRanking;

		public int		neighborRankingPos;
		public STAGE_RANKING_ELEMENT[] neighborRanking;

		public LEADER_INFO_ELEMENT[] leaderInfos;

		public int[]	doneQuests;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 제일 높은 점수 기록
	public class REQ_STAGE_MY_RANKING
	{
		public string	uid;
		public int		stageIndex;
		public string RestApiString() { return "RequestStageMyRanking"; }
	};

	public class ACK_STAGE_MY_RANKING
	{
		public int		result;

		public int		myRanking;
		public STAGE_RANKING_ELEMENT[] stageNearRanking;

		public LEADER_INFO_ELEMENT[] leaderInfos;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 탑 점수
	public class REQ_STAGE_TOP_RANKING
	{
		public string	uid;
		public int		stageIndex;
		public string RestApiString() { return "RequestStageTopRanking"; }
	};

	public class ACK_STAGE_TOP_RANKING
	{
		public int		result;
		public STAGE_RANKING_ELEMENT[] stageTopRanking;
		public LEADER_INFO_ELEMENT[] leaderInfos;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 입장
	public class REQ_STAGE_ENTER
	{
		public string	uid;
		public int		stageIndex;
		public int[]		consumeItems;

		public string RestApiString() { return "RequestStageEnter"; }
	};

	public class ACK_STAGE_ENTER
	{
		public int	result;
		public int	stageStamina;
		public long	stageStaminaTime;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 진행도
	public class REQ_STAGE_PROGRESS
	{
		public string	uid;
		public int		offset;
		public int		count;

		public string RestApiString() { return "RequestStageProgress"; }
	};

	public class ACK_STAGE_PROGRESS
	{
		public int	result;
		public PROGRESS_INFO[] players;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 플레이어 내 정보
	public class REQ_STAGE_PROGRESS_MY_INFO
	{
		public string	uid;
		public string RestApiString() { return "RequestStageProgressMyInfo"; }
	};

	public class ACK_STAGE_PROGRESS_MY_INFO
	{
		public int	result;
		public int	ranking;
		public PROGRESS_INFO player;
	};

	//-----------------------------------------------------------------------------------------------
	//	현금 뽑기 10회미만
	public class REQ_GACHA_CASH
	{
		public string	uid;
		public int ordernum;
		public string RestApiString() { return "RequestGachaCash"; }
	};

	public class ACK_GACHA_CASH
	{
		public int	result;
		public CHARACTER_ELEMENT character;
	};

	//-----------------------------------------------------------------------------------------------
	//	현금 뽑기 10회
	public class REQ_GACHA_CASH_10
	{
		public string	uid;
		public int ordernum;
		public string RestApiString() { return "RequestGachaCash10"; }
	};

	public class ACK_GACHA_CASH_10
	{
		public int	result;
		public CHARACTER_ELEMENT[] characters;
	};

	//-----------------------------------------------------------------------------------------------
	//	골드 뽑기 10회미만
	public class REQ_GACHA_GOLD
	{
		public string	uid;
		public int ordernum;
		public string RestApiString() { return "RequestGachaGold"; }
	};

	public class ACK_GACHA_GOLD
	{
		public int	result;
		public CHARACTER_ELEMENT character;
	};

	//-----------------------------------------------------------------------------------------------
	//	캐릭터 뽑기 10회미만
	public class REQ_GACHA_CHARACTER
	{
		public string	uid;
		public int		ordernum;
		public int[]	offering;
		public string RestApiString() { return "RequestGachaCharacter"; }
	};

	public class ACK_GACHA_CHARACTER
	{
		public int	result;
		public CHARACTER_ELEMENT character;
	};

	//-----------------------------------------------------------------------------------------------
	//	파티 구성원 변경
	public class REQ_PARTY_CHANGE
	{
		public string	uid;
		public int[]	partyMembers;
		
		public string RestApiString() { return "RequestPartyChange"; }
	};
	
	public class ACK_PARTY_CHANGE
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	캐릭터 진화 요청
	public class REQ_CHARACTER_EVOLUTION
	{
		public string	uid;
		public int		ordernum;
		public int		evolutionChara;
		public int		offeringChara1;
		public int		offeringChara2;
		
		public string RestApiString() { return "RequestEvolution"; }
	};
	
	//-----------------------------------------------------------------------------------------------
	//	캐릭터 진화 요청
	public class ACK_CHARACTER_EVOLUTION
	{
		public int	result;
		public CHARACTER_ELEMENT character;
	};

	//-----------------------------------------------------------------------------------------------
	//	인게임 아이템 구매
	public class REQ_ITEM_BUY_IN_STAGE
	{
		public string	uid;
		public int		purchaseCode;
		public string RestApiString() { return "RequestItemBuyInStage"; }
	}

	public class ACK_ITEM_BUY_IN_STAGE
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	스태미아 충전
	public class REQ_CHARGE_STAMINA
	{
		public string	uid;
		public int		gold;
		public int		cash;
		public int		stamina;
		public string RestApiString() { return "RequestChargeStamina"; }
	};

	public class ACK_CHARGE_STAMINA
	{
		public int	result;
		public int	stageStamina;
		public long	stageStaminaTime;
	};

	//-----------------------------------------------------------------------------------------------
	//	무한 스태미아 충전
	public class REQ_CHARGE_INFINITE_STAMINA
	{
		public string	uid;
		public int		gold;
		public int		cash;
		public int		stamina;
		public string RestApiString() { return "RequestChargeInfiniteStamina"; }
	};
	
	public class ACK_CHARGE_INFINITE_STAMINA
	{
		public int	result;
		public int	infiniteStamina;
		public long	infiniteStaminaTime;
	};

	//-----------------------------------------------------------------------------------------------
	//	골드 구매
	public class REQ_PURCHASE_GOLD
	{
		public string	uid;
		public int		cash;
		public int		gold;
		public string RestApiString() { return "RequestGameGoldPurchase"; }
	}

	public class ACK_PURCHASE_GOLD
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	스테이지 컨티뉴
	public class REQ_STAGE_CONTINUE
	{
		public string	uid;
		public int		cash;
		public string RestApiString() { return "RequestStageContinue"; }
	}

	public class ACK_STAGE_CONTINUE
	{
		public int	result;
	};
	
	//-----------------------------------------------------------------------------------------------
	//	탈회
	public class REQ_DEREGISTER
	{
		public string	uid;
		public string RestApiString() { return "RequestDeregister"; }
	}
	
	public class ACK_DEREGISTER
	{
		public int	result;
	};
	
	//-----------------------------------------------------------------------------------------------
	//	캐릭터 수용갯수 확장
	public class REQ_INVENTORY_EXTEND
	{
		public string	uid;
		public int		ordernum;
		public string RestApiString() { return "RequestInventoryExtend"; }
	}
	
	public class ACK_INVENTORY_EXTEND
	{
		public int	result;
		public int	inventoryExtendCount;
	};
	
	//-----------------------------------------------------------------------------------------------
	//	플레이어 재화 갱신
	public class REQ_UPDATE_PLAYER_STATE
	{
		public string	uid;
		public string RestApiString() { return "RequestUpdatePlayerState"; }
	}
	
	public class ACK_UPDATE_PLAYER_STATE
	{
		public int	result;
		public PLAYER_STATE playerState;
		
		public class PLAYER_STATE
		{
			public int cash;
			public int gold;
		}
	};
	
	//-----------------------------------------------------------------------------------------------
	//	친구 신청
	public class REQ_FOLLOW
	{
		public string	uid;
		public string	follow;
		public int		ordernum;
		public string RestApiString() { return "RequestFollow"; }
	}

	public class ACK_FOLLOW
	{
		public int	result;
	};
	
	//-----------------------------------------------------------------------------------------------
	//	친구 취소
	public class REQ_UNFOLLOW
	{
		public string	uid;
		public string	follow;
		public int		ordernum;
		public string RestApiString() { return "RequestUnfollow"; }
	}

	public class ACK_UNFOLLOW
	{
		public int	result;
	};
	
	//-----------------------------------------------------------------------------------------------
	//	주문 번호 갱신
	public class REQ_ITEM_ORDER_ID
	{
		public string	uid;
		public string	nuid;					// 보낼 필요 없다함
		public string	account_id;				// 계정
		public string	gameid;					// 고정 값 "<GAME_ID>"
		public int		hostnum;				// 서버번호(클라이언트 실행함)
		public string	pay_channel;			// 유저가 결재할 떄 선택한 결재 채널
		public string	app_channel;			// 유저가 게임 할 때 선택한 어플리케이션 채널
		public string	platform;				// 플랫폼, Android Or Ios
		public string	unum;					// 월드 유저 고유 번호 (배정만 하는 형태)
		public string	udid;					// 사용자 단말 고유 아이디
		public string	username;				// 유저 닉네임 
		public int		aid;					// 어플리케이션 아이디 (배정만 하는 형태)
		public string	userip;					// 접속자 아이피
		public string	sn;						// 시리얼 넘버
		public string	devname;				// 사용자기기 이름 (id)
		public string	goodsid;				// 상품명의 id
		public string	goodsinfo;				// 상품 설명
		public int		goodscount;				// 지급되는 상품 개수
		public float	originalmoney;			// 원가 가격
		public float	ordermoney;				// 결재할 가격
		public int		amount;					// deprecate 2014.02.18 goodscount로변경됨
		public string	currency;
		public string	appid;					// 어플리케이션 아이디
		public int		goodsindex;				// 상품별 인덱스
		public string  did;						// device id

		public string RestApiString() { return "RequestItemOrderID"; }
	}

	public class ACK_ITEM_ORDER_ID
	{
		public int	result;
		public string	orderid;
	};

	//-----------------------------------------------------------------------------------------------
	//	인 앱 결재 검증
	public class REQ_ITEM_PURCHASE_RESULT
	{
		public string	uid;
		public string	nuid;					// 보낼 필요 없다함
		public string	account_id;				// 계정
		public string	gameid;					// 고정 값 "<GAME_ID>"
		public int		hostnum;				// 서버번호(클라이언트 실행함)
		public string	pay_channel;			// 유저가 결재할 떄 선택한 결재 채널
		public string	app_channel;			// 유저가 게임 할 때 선택한 어플리케이션 채널
		public string	platform;				// 플랫폼, Android Or Ios
		public string	unum;					// 월드 유저 고유 번호 (배정만 하는 형태)
		public string	udid;					// 사용자 단말 고유 아이디
		public string	username;				// 유저 닉네임 
		public int		aid;					// 어플리케이션 아이디 (배정만 하는 형태)
		public string	userip;					// 접속자 아이피
		public string	sn;						// 시리얼 넘버
		public string	devname;				// 사용자기기 이름 (id)
		public string	goodsid;				// 상품명의 id
		public string	goodsinfo;				// 상품 설명
		public int		goodscount;				// 지급되는 상품 개수
		public float	originalmoney;			// 원가 가격
		public float	ordermoney;				// 결재할 가격
		public int		amount;					// deprecate 2014.02.18 goodscount로변경됨
		public string	currency;
		public string	appid;					// 어플리케이션 아이디
		public string	receiptdata;			// inapp dependent data
		public int		goodsindex;				// 상품별 인덱스

		public string RestApiString() { return "RequestItemPurchaseResult"; }
	}

	public class ACK_ITEM_PURCHASE_RESULT
	{
		public int	result;
		public int	mpayResultRet;			// 다음 재화 계산에 맞는 결재 내용
		public string paymoney;				// 해당 gold, cash로 환전되는 원금 단위가 없는 문자열
	};

	//-----------------------------------------------------------------------------------------------
	// 서버 시작되기 전에 게임서버로 부터 밸류 테이블 받아옴
	public class REQ_GAME_VALUETABLE
	{
		public string RestApiString() { return "RequestGameValueTable"; }
	}

	public class ACK_GAME_VALUETABLE
	{
		public int	result;
		public Dictionary<string, object> valuetable;
	};

	//-----------------------------------------------------------------------------------------------
	//	선물 조회
	public class GIFT_INFO
	{
		public string	uid;
		public string	_id;
		public string	message;
		public int		code;
		public int		value;
		public long		create;
		public long		expire;
	};

	public class REQ_GIFT_ALL
	{
		public string	uid;
		public string RestApiString() { return "RequestGiftAll"; }
	}

	public class ACK_GIFT_ALL
	{
		public int	result;
		public GIFT_INFO[] gifts;
	};

	//-----------------------------------------------------------------------------------------------
	//	선물 수령
	public class REQ_GIFT_APPLY
	{
		public string	uid;
		public string	_id;
		public string RestApiString() { return "RequestGiftApply"; }
	};

	public class ACK_GIFT_APPLY
	{
		public int	result;
		public int	characteridx;
	};

	//-----------------------------------------------------------------------------------------------
	//	디버그 모드 설정
	public class REQ_DEBUG_ON
	{
		public string	uid;
		public string RestApiString() { return "RequestDebugOn"; }
	};

	public class ACK_DEBUG_ON
	{
		public int	result;
	};

	public class REQ_DEBUG_OFF
	{
		public string	uid;
		public string RestApiString() { return "RequestDebugOff"; }
	};

	public class ACK_DEBUG_OFF
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	무한 던전 재도전 제한 초기화
	public class REQ_TESTING_INFINITE_RESET
	{
		public string	uid;
		public string RestApiString() { return "RequestTestingInfiniteReset"; }
	};

	public class ACK_TESTING_INFINITE_RESET
	{
		public int	result;
	};

	//-----------------------------------------------------------------------------------------------
	//	테스트용 푸쉬 메시지
	public class REQ_TEST_PUSH_MSG
	{
		public string msg;
		public string RestApiString() { return "RequestTestPushMsg"; }
	};
}
