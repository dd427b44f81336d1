/*
 * Picks the preview thumbnail for the tile passed under "tile", choosing between the gimmick, wall
 * and normal sprite names based on the current stage, the tile's type and its gimmicks.
 */
using solvoLix.View;
using System.Collections;
using UnityEngine;

public class ZZVRP_PreviewTile : ZZViewReceiverPanel
{
	public void UpdatePreviewTile( Hashtable _parameter )
	{
		ZZDP_Stage stage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage();
		ZZDP_Tile tile = (ZZDP_Tile)_parameter["tile"];
        int type = tile.Type;

		// Concentration from either the stage mode or the tile shows the gimmick thumbnail, unless
		// the tile is a NEW_JOKER or has any of the three wall gimmicks. Those tiles fall through
		// to the later checks.
		if (
			( stage.IsConcentrationMode() || tile.CheckForGimmick( GimmickTiles.Concentration ) ) &&
			( type != (int)TileData.Type.NEW_JOKER &&
			tile.CheckForGimmick( GimmickTiles.WallRed ) == false &&
			tile.CheckForGimmick( GimmickTiles.WallGreen ) == false &&
			tile.CheckForGimmick( GimmickTiles.WallBlue ) == false )
		 )
		{
			sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Gimmick";
		}
		else if (tile.CheckForGimmick( GimmickTiles.ConcentrationInstant ) && type != (int)TileData.Type.NEW_JOKER
				&& tile.CheckForGimmick(GimmickTiles.WallRed) == false
				&& tile.CheckForGimmick(GimmickTiles.WallGreen) == false
				&& tile.CheckForGimmick(GimmickTiles.WallBlue) == false)
		{
			sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Gimmick";
		}
        else if (tile.Type == (int)TileData.Type.NEW_JOKER || tile.Type == (int)TileData.Type.METAL_W || tile.Type == (int)TileData.Type.METAL_B || tile.Type == (int)TileData.Type.METAL_R)
        {
            sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Wall";
        }
        else if (tile.Type == (int)TileData.Type.CANDY || tile.Type == (int)TileData.Type.HELICOPTER || tile.Type == (int)TileData.Type.BUBBLE || tile.Type == (int)TileData.Type.BOMB || tile.Type == (int)TileData.Type.ROCKET || !tile.IsNormalTile())
		{
			sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Gimmick";
		}
		else
		{
			sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Normal";
		}

		// Freeze is checked last and overrides every earlier choice, including the wall thumbnail.
		if (tile.CheckForGimmick(GimmickTiles.Freeze))
		{
			sprites["Sprite - Tile"].SpriteName = "Piece_Thum_Gimmick";
		}
	}
}
