// Stand-in for the game server's user record: the login answer's state plus the lists the server keeps.
using System.Collections.Generic;
using Packet.Web;

namespace GameServer
{
	public class User
	{
		public string uid;
		public ACK_LOGIN state;		// cash, gold, stamina and its time, Blitz stamina and high score/wave, quests, party, ...
		public List<CHARACTER_ELEMENT> pets = new List<CHARACTER_ELEMENT>();
		public List<STAGE_RECORD> stages = new List<STAGE_RECORD>();
		public List<GIFT_INFO> gifts = new List<GIFT_INFO>();
		public List<string> follows = new List<string>();
		public Dictionary<string, int> orders = new Dictionary<string, int>();	// unpaid order id -> cash it buys
		public int nextPetUid = 1;
		public long lastLoginTime;

		public CHARACTER_ELEMENT Pet(int _uid) { return pets.Find(p => p.uid == _uid); }

		public LEADER_INFO Leader()
		{
			CHARACTER_ELEMENT pet = state.partyMembers != null && state.partyMembers.Length > 0 ? Pet(state.partyMembers[0]) : null;
			pet = pet ?? (pets.Count > 0 ? pets[0] : null);
			return pet == null ? new LEADER_INFO() : new LEADER_INFO { id = pet.id, exp = pet.exp };
		}
	}
}
