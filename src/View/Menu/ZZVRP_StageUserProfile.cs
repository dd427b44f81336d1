/*
 * Fills a leaderboard profile card from a ranking entry and leader info, then adds a pet portrait
 * built from the given ZZDP_Pet as a child of the card.
 */
using UnityEngine;
using Holoville.HOTween;
using solvoLix.View;

public class ZZVRP_StageUserProfile : ZZViewReceiverPanel
{
    public void UpdateUserProfile( Packet.Web.STAGE_RANKING_ELEMENT _ranking , Packet.Web.LEADER_INFO_ELEMENT _leader , ZZDP_Pet _dpPet )
    {
        string userName = _leader.personal.nickname;
        // Nicknames longer than five characters are cut, e.g. "abcdefgh" shows as "abcde.."; a
        // null nickname passes through as null.
        if( _leader.personal.nickname != null && _leader.personal.nickname.Length > 5 )
        {
            userName = _leader.personal.nickname.Substring( 0 , 5 );
            userName += "..";
        }
        labels[ "Label - Name" ].Text = userName;
        labels[ "Label - Score" ].Text = _ranking.highScore.ToString( "#,##0" );


        // Rankings 0 to 2 show the sprites Rank1 to Rank3. From 3 up, the plain badge shows the
        // number unchanged, so ranking 7 reads "7".
        if( _ranking.ranking <= 2 )
        {
            guiObjects[ "Sprite - Rank" + (_ranking.ranking+1) ].SetActive( true );
        }
        else
        {
            guiObjects[ "Sprite - RankOut" ].SetActive( true );
            guiObjects[ "Label - Rank" ].SetActive( true );
            labels[ "Label - Rank" ].Text = _ranking.ranking.ToString();
        }

        GameObject petPortraitPrefab = Resources.Load<GameObject>( "Panel - PetPortraitIcon" );
        GameObject newPetPortraitObj = Instantiate( petPortraitPrefab ) as GameObject;


        newPetPortraitObj.transform.parent = this.transform;
        newPetPortraitObj.transform.localPosition = new Vector3( 0f , 53f , 0f );
        newPetPortraitObj.transform.localScale = Vector3.one * 0.9f;

        // The portrait receives the pet through SendMessage, so a component on the portrait object
        // must provide UpdatePetPortraitIcon.
        newPetPortraitObj.SendMessage( "UpdatePetPortraitIcon" , _dpPet );
    }
}
