/*
 * Pairs a FRIEND_INFO record with a bool IsFollow flag; the parameterless constructor leaves both
 * at their defaults.
 */
using Packet.Web;

public class ZZDP_Friend {

	private FRIEND_INFO friendData;
	private bool isFollow;

	public ZZDP_Friend() {
	}


	public ZZDP_Friend(FRIEND_INFO _data, bool _isFollow) {
		FriendData = _data;
		IsFollow = _isFollow;
	}

	public FRIEND_INFO FriendData {
		get {
			return friendData;
		}
		set {
			friendData = value;
		}
	}

	public bool IsFollow {
		get {
			return isFollow;
		}
		set {
			isFollow = value;
		}
	}
}
