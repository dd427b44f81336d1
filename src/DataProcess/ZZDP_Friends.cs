/*
 * Keeps a list of followed friends and a separate pool of candidates that are not followed, and
 * builds lists of ZZDP_Friend wrappers for display. The constructor fills both lists and wraps
 * each followed entry. GetShowSelectFriendList joins followed entries with random picks from the
 * pool. Follow and unfollow presses change the lists and then rebuild currentShowFriends.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ZZDP_Friends
{
    private List<ZZDP_Friend> currentShowFriends;
    private List<Packet.Web.FRIEND_INFO> followFriends = new List<Packet.Web.FRIEND_INFO>();

    private List<Packet.Web.FRIEND_INFO> randomFriends = new List<Packet.Web.FRIEND_INFO>();

    private List<ZZDP_Friend> followDpFriends = new List<ZZDP_Friend>();

    public ZZDP_Friends() { }

    //2014/11/21 フォローフレンドランダムフレンドの対象データを設定
    public ZZDP_Friends(Packet.Web.FRIEND_INFO[] _follow, Packet.Web.FRIEND_INFO[] _random)
    {
        followFriends.AddRange(_follow);
        randomFriends.AddRange(_random);
        foreach (var friend in followFriends)
        {
            // Matching is by uid, so a friend found in both arrays stays only in the follow list.
            // Find returns the first match, so one pool entry is removed for each followed friend.
            randomFriends.Remove(randomFriends.Find(item => item.uid == friend.uid));
        }
        followFriends.ForEach(item=>FollowDpFriends.Add(new ZZDP_Friend(item, true)));
    }

    public List<Packet.Web.FRIEND_INFO> FollowFriends
    {
        get { return followFriends; }
        set { followFriends = value; }
    }

    
    //2014/11/21 表示用リスト
    public List<ZZDP_Friend> CurrentShowFriends
    {
        get { return currentShowFriends; }
        set { currentShowFriends = value; }
    }

    // 2014/11/21 押下した時のデータリスト
    public List<ZZDP_Friend> FollowDpFriends
    {
        get { return followDpFriends; }
        set { followDpFriends = value; }
    }

    /// <summary>
    /// モーダルのフォローフレンドを取得
    /// </summary>
    /// <returns>フレンドのリスト</returns>
    public List<ZZDP_Friend> GetShowFollowFriendList()
    {
        currentShowFriends = new List<ZZDP_Friend>();
        for (int i = 0,l = followFriends.Count; i < l; i++)
        {
            currentShowFriends.Add(new ZZDP_Friend(followFriends[i], true));
        }
        return currentShowFriends;
    }

    /// <summary>
    /// 対象フレンドを取得
    /// </summary>
    /// <returns>フレンドのリスト</returns>
    public List<ZZDP_Friend> GetShowSelectFriendList()
    {
        currentShowFriends = new List<ZZDP_Friend>();
        // At most 20 followed entries are shown, and up to 5 random ones are added after them. For
        // example, 30 follows and 3 candidates give 23 entries.
        for (int i = 0, l = Mathf.Min(20,followFriends.Count); i < l; i++)
        {
            currentShowFriends.Add(new ZZDP_Friend(followFriends[i], true));
        }

        var random = GetRandomFriends();
        for (int i = 0; i < random.Length; i++)
        {
            currentShowFriends.Add(new ZZDP_Friend(random[i], false));
        }

        return currentShowFriends;
    }

    /// <summary>
    /// 五名のランダムフレンド取得
    /// </summary>
    /// <returns>随机回傳結果</returns>
    public Packet.Web.FRIEND_INFO[] GetRandomFriends()
    {
        List<Packet.Web.FRIEND_INFO> temp = new List<Packet.Web.FRIEND_INFO>();

        // Picks are drawn from a working copy, and each pick is removed from it. This keeps
        // randomFriends unchanged and means no friend is picked twice: 8 candidates give 5
        // distinct friends.
        temp.AddRange(randomFriends.ToArray());
        int count = Mathf.Min(5, temp.Count);
        Packet.Web.FRIEND_INFO[] result = new Packet.Web.FRIEND_INFO[count];
        for (int i = 0; i < count; i++)
        {
            // With int arguments the upper bound is excluded, so idx is always a valid index.
            int idx = UnityEngine.Random.Range(0, temp.Count);
            result[i] = temp[idx];
            temp.RemoveAt(idx);
        }
        return result;
    }

    /// <summary>
    /// ハートボタン押下時データ処理
    /// </summary>
    /// <param name="_followFriend">対象フレンド</param>
    public void ProcessFollowFriend(ZZDP_Friend _followFriend)
    {
        randomFriends.Remove(_followFriend.FriendData);
        FollowFriends.Add(_followFriend.FriendData);
        FollowDpFriends.Add(_followFriend);
        _followFriend.IsFollow = true;
        // The list is rebuilt with new wrappers and fresh random picks, so callers must read
        // CurrentShowFriends again.
        GetShowSelectFriendList();
    }

    /// <summary>
    /// アンフォローボタン押下時データ処理
    /// </summary>
    /// <param name="_unfollowFriend">対象フレンド</param>
    public void ProcessUnfollowFriend(ZZDP_Friend _unfollowFriend)
    {
        // The unfollowed friend is not put back into randomFriends.
        FollowFriends.Remove(_unfollowFriend.FriendData);
        FollowDpFriends.Remove(_unfollowFriend);
        GetShowSelectFriendList();
    }
}
