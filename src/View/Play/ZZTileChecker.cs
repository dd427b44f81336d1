using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using solvoLix.Definition.Type;
using solvoLix.Scene;

public class ZZTileChecker : MonoBehaviour
{
	#region MEMBER
	// Tile Touch Check
	private List< Vector2 > 	touches 			   = new List<Vector2>();
	private List< ZZRayChecker >  rayCheckers		   = new List<ZZRayChecker>();
	private List<ZZDP_Tile> 	  selectedTilesData	   = new List<ZZDP_Tile>();
	private List<Point2D>		  selectedTileIndices	= new List<Point2D>();

	// Concentration Gimmick
	private ZZDP_Tile preSelectedTile = null;
	private Point2D	preSelectedTilePoint = new Point2D( -1, -1 );
	#endregion
	
	#region MEMBER_METHOD
	// Use this for initialization
	private void Start()
	{
	
	}
	
	/// <summary>
	/// Checks the touched tile every frame.<br/>
	/// 유저가 터치 시, 선택된 Tile을 색출해 처리 기능으로 넘김
	/// </summary>
	private void Update()
	{
		touches.Clear();
		rayCheckers.Clear();
		selectedTilesData.Clear();
		selectedTileIndices.Clear();

		// Input touches that touches current frame
		if( Input.touchCount > 0 )
		{
			for( int i = 0; i < Input.touchCount; ++i )
			{
				Touch touch = Input.GetTouch( i );

				// Check just touch begin
				if( touch.phase != TouchPhase.Began )
				{
					continue;
				}
				
				touches.Add( touch.position );
			}
		}

		// Parses touch all 

		foreach( Vector2 currentTouchPosition in touches )
		{
			// Ray-cast
			RaycastHit[] hits = Physics.RaycastAll( Camera.allCameras[0].ScreenPointToRay( currentTouchPosition ), float.PositiveInfinity );

			// Check exist block object
			foreach( RaycastHit hit in hits )
			{
				if( hit.transform.tag != "Block" )
					continue;

				return;
			}

			// Check ray-cast collision
			foreach( RaycastHit hit in hits )
			{
				// is not tile object
				if( hit.transform.tag != "Tile" )
					continue;

				Hashtable parameter = hit.transform.GetComponent<ZZRayChecker>().GetButtonParameter();

				Point2D tilePoint = new Point2D( (int)parameter["x"], (int)parameter["y"] );
				ZZDP_Tiles tileData = ZZGlobalSingletonData< ZZDP_Game >.Instance.GetCurrentStage().Tiles;

				// 쌓임 타일 기믹 - (실제 탭에 의한 [즉시폭파]이므로 newTile로 빼지 않아도 플로우 차단이되어 안터짐)
				if( tileData.TileTable[tilePoint.y][tilePoint.x].CheckForGimmick( GimmickTiles.Concentration ) )
				{
					rayCheckers.Add( hit.transform.GetComponent<ZZRayChecker>() );
					selectedTilesData.Add( tileData.TileTable[tilePoint.y][tilePoint.x] );
					selectedTileIndices.Add( tilePoint );
					break;
				}
				rayCheckers.Add( hit.transform.GetComponent<ZZRayChecker>() );
				selectedTilesData.Add( tileData.TileTable[tilePoint.y][tilePoint.x] );
				selectedTileIndices.Add( tilePoint );
			}
		}

		if( rayCheckers.Count > 0 )
		{
			// Concentration gimmick
			if( preSelectedTile != null )
			{
				Point2D retPoint = new Point2D( -1, -1 );

				for( int i = 0; i < selectedTilesData.Count; ++i )
				{
					Point2D point = CheckSameAroundTile( selectedTileIndices[i] );
					if( point != new Point2D( -1, -1 ) &&
					    point != preSelectedTilePoint )
					{
						retPoint = point;
						break;
					}
				}

				if( retPoint != new Point2D( -1, -1 ) )
				{
					ProcessClickTile( retPoint );
					preSelectedTile = null;
				}
				else
				{
					ProcessClickTile( rayCheckers[ 0 ] );
					preSelectedTile = null;
				}
			}
			// Normal Mode
			else
			{
				ProcessClickTile( rayCheckers[ 0 ] );
				
				if( preSelectedTile == null )
				{
					preSelectedTile = selectedTilesData[ 0 ];

					Hashtable parameter = rayCheckers[ 0 ].GetButtonParameter();
					
					Point2D tilePoint = new Point2D( (int)parameter["x"], (int)parameter["y"] );
					preSelectedTilePoint = tilePoint;
				}
			}
		}
	}

	private void ProcessClickTile( Point2D _point )
	{
		ButtonClickParameter parameter = new ButtonClickParameter();
		Hashtable param = new Hashtable();
		
		param.Add( "x", _point.x );
		param.Add( "y", _point.y );
		
		parameter.parameter = param;
		parameter.buttonObject = gameObject;

		ZZScene.Instance.SendMessage( "OnClickTile", parameter );
	}
	
	private void ProcessClickTile( ZZRayChecker _rayChecker )
	{
		ButtonClickParameter parameter = new ButtonClickParameter();


		parameter.parameter = _rayChecker.GetButtonParameter();
		parameter.buttonObject = gameObject;
		
		ZZScene.Instance.SendMessage( "OnClickTile", parameter );
	}
	
	private Point2D CheckSameAroundTile( Point2D _point )
	{
		ZZDP_Tiles tileData = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles;

		if( preSelectedTile.Type == tileData.TileTable[_point.y][_point.x].Type )
		{
			return new Point2D( _point.x, _point.y );
		}

		if( preSelectedTile.Type == tileData.TileTable[_point.y + 1][_point.x].Type )
		{
			if( tileData.TileTable[_point.y + 1][_point.x].CheckForGimmick( GimmickTiles.ConcentrationInstant ) )
			{
				return new Point2D( _point.x, _point.y );
			}
			else
			{
				return new Point2D( _point.x, _point.y + 1 );
			}
		}

		if( preSelectedTile.Type == tileData.TileTable[_point.y - 1][_point.x].Type )
		{
			if( tileData.TileTable[_point.y - 1][_point.x].CheckForGimmick( GimmickTiles.ConcentrationInstant ) )
			{
				return new Point2D( _point.x, _point.y );
			}
			else
			{
				return new Point2D( _point.x, _point.y - 1 );
			}
		}

		if( preSelectedTile.Type == tileData.TileTable[_point.y][_point.x + 1].Type )
		{
			if( tileData.TileTable[_point.y][_point.x + 1].CheckForGimmick( GimmickTiles.ConcentrationInstant ) )
			{
				return new Point2D( _point.x, _point.y );
			}
			else
			{
				return new Point2D( _point.x + 1, _point.y );
			}
		}

		if( preSelectedTile.Type == tileData.TileTable[_point.y][_point.x - 1].Type )
		{
			if( tileData.TileTable[_point.y][_point.x - 1].CheckForGimmick( GimmickTiles.ConcentrationInstant ) )
			{
				return new Point2D( _point.x, _point.y );
			}
			else
			{
				return new Point2D( _point.x - 1, _point.y );
			}
		}

		return new Point2D( -1, -1 );
	}
	#endregion
}
