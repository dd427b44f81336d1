/*
 * Rebuilds a scrollable leaderboard whenever "UpdateMainUI" arrives, then runs an endless cascade
 * of arrow animations behind it. UpdateUserRanking clears the scroll list and adds one profile per
 * Hashtable. It then removes the previous arrows and restarts CreateRankArrowBG.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.View;

public class ZZVRP_StageUserRankingList : ZZViewReceiverPanel
{
    public override List<ViewReceiverMessageInformation> MessageInformations 
    {
        get
        {
            if( messageInformations.Count <= 0 )
            {
                messageInformations.Add( new ViewReceiverMessageInformation( "UpdateMainUI" , "UpdateUserRanking" ) );
            }

            return messageInformations;
        }
    }

    public void UpdateUserRanking( Hashtable _parameter )
    {
        GameObject userProfilePrefab = Resources.Load<GameObject>( "Panel - StageRankProfile" );

        List<Hashtable> rankingList = _parameter[ "rankingList" ] as List<Hashtable>;

        scrollLists[ "ScrollableArea" ].RemoveAll();

        for( int i=0; i<rankingList.Count; ++i )
        {
            // Rank numbers count down from the list size: with 5 entries the first gets 5 and the
            // last 1. Hashtable.Add throws if an entry already has a "ranking" key, so the same
            // tables can't be passed in twice.
            rankingList[ i ].Add( "ranking" , rankingList.Count - i );

            GameObject newProfileObj = Instantiate( userProfilePrefab ) as GameObject;
            newProfileObj.name += "_" + i.ToString( "0000" );

            newProfileObj.SendMessage( "UpdateUserProfile" , rankingList[ i ] );

            scrollLists[ "ScrollableArea" ].AddItem( newProfileObj );
        }

        // Stopping the old loop before its arrows are destroyed keeps two cascades from running at
        // once.
        StopAllCoroutines();
        foreach( Transform trChild in guiObjects[ "Panel - RankArrowBG" ].transform )
        {
            Destroy( trChild.gameObject );
        }

        StartCoroutine( CreateRankArrowBG() );
    }

    /// <summary>
    /// Stacks 61 arrows from y = -823 upward in steps of 20, ending at 377. It then plays "Drop" on
    /// each arrow from bottom to top every 0.03 seconds, about 1.83 seconds per sweep, until
    /// stopped.
    /// </summary>
    public IEnumerator CreateRankArrowBG()
    {
        int arrowCount = 61;
        float delay = 0.03f;

        float posX = -40f;
        float posY = -823f;
        float yInc = 20f;

        GameObject arrowPrefab = Resources.Load<GameObject>( "Skel - RankArrowBG" );

        List<ZZGUIModifierSkeletonAnimator> arrowList = new List<ZZGUIModifierSkeletonAnimator>();

        for( int i=0; i<arrowCount; ++i )
        {
            GameObject arrowObj = Instantiate( arrowPrefab ) as GameObject;
            arrowObj.transform.parent = guiObjects[ "Panel - RankArrowBG" ].transform;
            arrowObj.transform.localPosition = new Vector3( posX , posY , 0f );
            arrowList.Add( (ZZGUIModifierSkeletonAnimator)arrowObj.GetComponent( "ZZGUIModifierSkeletonAnimator" ) );

            posY += yInc;
        }

        while( true )
        {
            for( int i=0; i<arrowCount; ++i )
            {
                ZZGUIModifierSkeletonAnimator arrowObj = arrowList[ i ];

                arrowObj.Play( "Drop" , false , 1f );

                yield return new WaitForSeconds( delay );
            }
        }
    }
}
