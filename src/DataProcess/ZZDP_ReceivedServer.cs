/*
 * Holds the latest server responses (rankings, stage results, lobby, season, gacha, gift and login
 * packets, plus a downloaded AssetBundle) in one object derived from ZZGlobalSingletonData, so one
 * handler can store a packet and other code can read it later. Every property is a plain get/set
 * pass-through with no validation, so readers see null until something has been stored, and each
 * write replaces the earlier value. GetCharacterDataAsset depends on DownloadedResource having
 * been assigned first.
 */
using UnityEngine;
using System.Collections.Generic;
using Packet.Web;

public class ZZDP_ReceivedServer : ZZGlobalSingletonData<ZZDP_ReceivedServer> {
    /// <summary>
    /// Raw ranking rows as string-keyed dictionaries with no schema, so readers must know the keys
    /// and cast each value themselves.
    /// </summary>
    Dictionary<string, object>[] usersRanking;
    Dictionary<string, object>[] previousUsersRanking;
    Dictionary<string, object>[] outrunUsers;
    PROGRESS_INFO[] storyModeRanking;
    ACK_STAGE_TOP_RANKING stageRankingTop;
    ACK_STAGE_MY_RANKING stageRankingMy;
    ACK_STAGE_COMPLETE stageComplete;
    INFINITE_RANKING_ELEMENT[] blitzRanking;
    /// <summary>
    /// Two fields share the ACK_INFINITE_RANKING type but are stored separately, so a writer must
    /// pick the matching property; setting one never updates the other.
    /// </summary>
    ACK_INFINITE_RANKING infinityRanking;
    ACK_INFINITE_RANKING infinityTireRanking;
    CHARACTER_ELEMENT[] characters;
    ACK_INFINITE_LOBBY infinityLobby;
    FRIEND_INFO[] randomFriends;
    SEASON_INFO seasonInfo;
    SEASON_REWARD_INFO seasonRewardInfo;
    Dictionary<string, object> sauthVerify;
    Dictionary<string, object> gameValueTable;
    ACK_GACHA_CASH_10 multiGacha;
    ACK_STAGE_PROGRESS_MY_INFO stageProgressMyInfo;
    ACK_GIFT_ALL giftAll;
    ACK_LOGIN loginPacket;
    /// <summary>
    /// Read back by GetCharacterDataAsset; it stays null until DownloadedResource is assigned,
    /// which that method treats as nothing to load.
    /// </summary>
    AssetBundle downloadedResource;

    #region - Property
    public Dictionary<string, object>[] UsersRanking {
        get { return usersRanking; }
        set { usersRanking = value; }
    }

    public Dictionary<string, object>[] PreviousUsersRanking {
        get { return previousUsersRanking; }
        set { previousUsersRanking = value; }
    }

    public Dictionary<string, object>[] OutrunUsers {
        get { return outrunUsers; }
        set { outrunUsers = value; }
    }

    public PROGRESS_INFO[] StoryModeRanking {
        get { return storyModeRanking; }
        set { storyModeRanking = value; }
    }

    public ACK_STAGE_TOP_RANKING StageRankingTop {
        get { return stageRankingTop; }
        set { stageRankingTop = value; }
    }

    public ACK_STAGE_MY_RANKING StageRankingMy {
        get { return stageRankingMy; }
        set { stageRankingMy = value; }
    }

    public ACK_STAGE_COMPLETE StageComplete {
        get { return stageComplete; }
        set { stageComplete = value; }
    }

    public INFINITE_RANKING_ELEMENT[] BlitzRanking {
        get { return blitzRanking; }
        set { blitzRanking = value; }
    }

    public ACK_INFINITE_RANKING InfinityRanking {
        get { return infinityRanking; }
        set { infinityRanking = value; }
    }

    public ACK_INFINITE_RANKING InfinityTireRanking {
        get { return infinityTireRanking; }
        set { infinityTireRanking = value; }
    }

    public CHARACTER_ELEMENT[] Characters {
        get { return characters; }
        set { characters = value; }
    }

    public ACK_INFINITE_LOBBY InfinityLobby {
        get { return infinityLobby; }
        set { infinityLobby = value; }
    }

    public FRIEND_INFO[] RandomFriends {
        get { return randomFriends; }
        set { randomFriends = value; }
    }

    public SEASON_INFO SeasonInfo {
        get { return seasonInfo; }
        set { seasonInfo = value; }
    }

    public SEASON_REWARD_INFO SeasonRewardInfo {
        get { return seasonRewardInfo; }
        set { seasonRewardInfo = value; }
    }

    public Dictionary<string, object> SauthVerify {
        get { return sauthVerify; }
        set { sauthVerify = value; }
    }

    public Dictionary<string, object> GameValueTable {
        get { return gameValueTable; }
        set { gameValueTable = value; }
    }

    public ACK_GACHA_CASH_10 MultiGacha {
        get { return multiGacha; }
        set { multiGacha = value; }
    }

    public ACK_STAGE_PROGRESS_MY_INFO StageProgressMyInfo {
        get { return stageProgressMyInfo; }
        set { stageProgressMyInfo = value; }
    }

    public ACK_GIFT_ALL GiftAll {
        get { return giftAll; }
        set { giftAll = value; }
    }

    public ACK_LOGIN LoginPacket {
        get { return loginPacket; }
        set { loginPacket = value; }
    }

    public AssetBundle DownloadedResource {
        get { return downloadedResource; }
        set { downloadedResource = value; }
    }
    #endregion

    /// <summary>
    /// Returns the SkeletonDataAsset stored under _characterName in the downloaded bundle, or null
    /// when no bundle has been stored yet.
    /// </summary>
    public SkeletonDataAsset GetCharacterDataAsset(string _characterName) {
        if(DownloadedResource == null) return null;
        // The as cast yields null both when the bundle has no asset under that name and when the
        // asset is of another type, so callers get null in either case and cannot tell the two
        // apart.
        return DownloadedResource.Load(_characterName) as SkeletonDataAsset;
    }
}
