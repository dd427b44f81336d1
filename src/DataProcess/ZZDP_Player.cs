using System;
using System.Collections.Generic;
using Packet.Web;

// 유저: 스태미나(스테이지, Blitz)와 충전 대기 시간, 가진 펫과 파티, 친구, 등급
public class ZZDP_Player
{
	public List<ZZDP_Pet> HasPets = new List<ZZDP_Pet>();
	public ZZDP_Pet[] EquipPets = new ZZDP_Pet[4];
	public int FeverPetIndex = -1;
	public int CurrentInventoryCount = 20;
	public ZZDP_Friends GameFriends = new ZZDP_Friends();
	public ZZDP_Friend SelectedFriend;
	public int Tier;
	public int Exp;

	public int MaxStamina = 5;
	public int Stamina;
	public int ServerStamina = 5;
	public int RestStaminaQueue = GameDefine.StaminaChargeTime;
	public DateTime LastStaminaTime = DateTime.Now;
	public int BlitzMaxStamina = 5;
	public int BlitzStamina;
	public int ServerBlitzStamina = 5;
	public int BlitzRestStaminaQueue = GameDefine.StaminaChargeTime;
	public DateTime BlitzLastStaminaTime = DateTime.Now;
	// 서버 시각 = ServerTime + (지금 - StartGameTime)
	public DateTime ServerTime = DateTime.Now;
	public DateTime StartGameTime = DateTime.Now;
	public float StageStartElapseTime;

	// playerexp 표를 따라 쌓인 경험치로 정해지는 등급
	public int Rank
	{
		get
		{
			int rank = 1;
			int exp = Exp;
			foreach (ZZData_PlayerExp item in ZZDataContainer_163.Instance.playerexp)
			{
				if (exp < item.nextExp) break;
				exp -= item.nextExp;
				rank = item.level + 1;
			}
			return rank;
		}
	}

	public float CalculateExpRate()
	{
		int exp = Exp;
		foreach (ZZData_PlayerExp item in ZZDataContainer_163.Instance.playerexp)
		{
			if (exp < item.nextExp) return exp / (float)item.nextExp;
			exp -= item.nextExp;
		}
		return 1f;
	}

	// 로그인 응답으로 채운다
	public void InitPlayerData()
	{
		ACK_LOGIN login = ZZGlobalSingletonData<ZZDP_ReceivedServer>.Instance.LoginPacket;
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);
		Tier = login.tier;
		CurrentInventoryCount = 20 + login.inventoryExtendCount * GameDefine.InventoryExtendCount;
		ServerStamina = login.stamina;
		LastStaminaTime = epoch.AddMilliseconds(login.staminaTime);
		ServerBlitzStamina = login.infiniteStamina;
		BlitzLastStaminaTime = epoch.AddMilliseconds(login.infiniteStaminaTime);
		ServerTime = epoch.AddMilliseconds(login.serverTime);
		StartGameTime = DateTime.Now;
		HasPets.Clear();
		foreach (CHARACTER_ELEMENT item in login.characters ?? new CHARACTER_ELEMENT[0])
			AddPetDataFromServer(item);
		UpdatePartyMemberFromServer(login.partyMembers ?? new int[0]);
		GameFriends = new ZZDP_Friends(login.friendInfos ?? new FRIEND_INFO[0], login.randomInfos ?? new FRIEND_INFO[0]);
		InitStamina();
		InitBlitzStamina();
	}

	public ZZDP_Pet AddPetDataFromServer(CHARACTER_ELEMENT _character)
	{
		ZZDP_Pet pet = new ZZDP_Pet(_character.id);
		pet.Uid = _character.uid;
		pet.Level = _character.level;
		pet.Exp = _character.exp;
		HasPets.Add(pet);
		return pet;
	}

	public void UpdatePartyMemberFromServer(int[] _partyMembers)
	{
		for (int i = 0; i < EquipPets.Length; ++i)
			EquipPets[i] = i < _partyMembers.Length ? HasPets.Find(item => item.Uid == _partyMembers[i]) : null;
	}

	public void InitStamina()
	{
		Stamina = ChargeStamina(ServerStamina, MaxStamina, LastStaminaTime, out RestStaminaQueue);
	}

	public void InitBlitzStamina()
	{
		BlitzStamina = ChargeStamina(ServerBlitzStamina, BlitzMaxStamina, BlitzLastStaminaTime, out BlitzRestStaminaQueue);
	}

	// 마지막 기록 뒤로 StaminaChargeTime 초마다 하나씩 찬다 (최대치까지)
	int ChargeStamina(int _stamina, int _max, DateTime _lastTime, out int _restTime)
	{
		int elapsed = Math.Max(0, (int)(ServerTime + (DateTime.Now - StartGameTime) - _lastTime).TotalSeconds);
		_restTime = GameDefine.StaminaChargeTime - elapsed % GameDefine.StaminaChargeTime;
		if (_stamina >= _max) return _stamina;
		return Math.Min(_max, _stamina + elapsed / GameDefine.StaminaChargeTime);
	}

	public void InitFeverPetIndex()
	{
		FeverPetIndex = -1;
	}

	public bool IsFeverSkillAvailable(string _skillName)
	{
		if (FeverPetIndex < 0 || EquipPets[FeverPetIndex] == null) return false;
		int id = EquipPets[FeverPetIndex].IDNumber;
		return ZZDataContainer_163.Instance.pets.Find(item => item.iD == id).activeSkill == _skillName;
	}

	public void DisablePassiveSkills(string _durationType)
	{
		foreach (ZZDP_Pet pet in EquipPets)
			if (pet != null)
				pet.DisablePassiveSkill(_durationType);
	}
}
