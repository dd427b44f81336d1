/*
 * Draws and animates the puzzle board for a tile-matching stage. It mirrors the current stage's
 * tile table from ZZDP_Game as a grid of instantiated tile GameObjects, then forwards play events
 * to those objects. Handlers receive a Hashtable and read coordinates as Point2D lists or as
 * "x"/"y" keys. They address tiles as tileObjects[y][x] and send each tile named messages or start
 * its coroutines by name. CreateTiles, or CreatePreviewTiles for the small preview board, must
 * build that grid before nearly any other handler runs, and ShowClearTiles empties it again.
 * Multi-cell enemies are drawn as one object anchored at one cell and tracked in
 * createdEnemyObjects, while the blitz handlers reuse grid objects as preview tiles and swap them
 * back into the grid when a tile group lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using solvoLix.View;
using solvoLix.Definition.Type;
using solvoLix.GUI;
using solvoLix.Manager;
using solvoLix.Scene;

/// <summary>
/// Derives from ZZViewReceiverPanel, which supplies the messageInformations list and the guiObjects
/// lookup used here for "Panel - InputBlock" and "Effect - TileChange".
/// </summary>
public class ZZVRP_Tiles : ZZViewReceiverPanel {
   
    /// <summary>
    /// Grid of drawn objects indexed as [row y][column x], built to the same shape as the stage
    /// tile table. A slot holds an inactive placeholder for an empty (None) cell on the main board,
    /// null for an enemy cell that is not an enemy's anchor, or the tile, item or enemy object
    /// currently drawn there.
    /// </summary>
    private List<List<GameObject>> tileObjects;
    /// <summary>
    /// Local position of the top-left cell on the main board; CalcTilePosition steps right by
    /// tileWidth and down by tileHeight from here.
    /// </summary>
    private static Vector3 startPosition = new Vector3(-397f, 545f, 0f);
    /// <summary>
    /// Origin of the small preview board, used by CalcPreviewTilePosition in the same way.
    /// </summary>
    private static Vector3 previewStartPosition = new Vector3(-27.6375f, 40.0125f, 0f);
    private static float   previewScale = 1.0f;
    /// <summary>
    /// Public static cell pitch, so other code can turn indices into positions with the same
    /// numbers: horizontally adjacent cells are 62 units apart and vertically adjacent ones 85.
    /// </summary>
    public  static float   tileWidth = 62f;
    public  static float   tileHeight = 85f;
    public  static float   previewTileWidth = 15f;
    public  static float   previewTileHeight = 22f;
    /// <summary>
    /// Last tile given ShowSelectTile, so the next selection can first send it ShowDeselectTile.
    /// </summary>
    private GameObject prevSelectTileObj;

    /// <summary>
    /// Objects currently showing the blitz preview, kept parallel to currentBlitzPreviewPosition so
    /// index k of one list is the object at position k of the other.
    /// </summary>
    private List<GameObject> blitzPreviewTileObjects = new List<GameObject>();
    private List<Point2D> currentBlitzPreviewPosition = new List<Point2D>();

    /// <summary>
    /// Enemy objects made by CreateEnemyTile and CreateEnemyTileOverKill; the enemy-wide handlers
    /// (evade, target ring, fever ring, game over ring, depth shifts) loop over this list instead
    /// of the grid.
    /// </summary>
    private List<GameObject> createdEnemyObjects = new List<GameObject>();

    /// <summary>
    /// Depth offset that ShowEnemyTileForward adds and ShowEnemyTileBehind subtracts; the two calls
    /// must be paired, or each unmatched call leaves the enemies 500 units off on z.
    /// </summary>
    private float zModifier = -500f;

    /// <summary>
    /// Fills the list lazily on the first read while it is empty, so later reads add no duplicates;
    /// each of the 35 entries pairs a message name with the identical string. Public handlers such
    /// as InitTiles, ShowClearTiles or ShowGameOver do not appear in this list.
    /// </summary>
    public override List<ViewReceiverMessageInformation> MessageInformations {
        get {
            if(messageInformations.Count <= 0) {
                messageInformations.Add(new ViewReceiverMessageInformation("CreateTiles", "CreateTiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowSelectTile", "ShowSelectTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowDeselectTile", "ShowDeselectTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowWrongMatch", "ShowWrongMatch"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowMatchTile", "ShowMatchTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowTileShuffle", "ShowTileShuffle"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowHintEffect", "ShowHintEffect"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowCreateItem", "ShowCreateItem"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBombEffect", "ShowBombEffect"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowRemoveItem", "ShowRemoveItem"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowHintStart", "ShowHintStart"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlinkGhostTile", "ShowBlinkGhostTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowWrongMatchConcentration", "ShowWrongMatchConcentration"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowMatchTileConcentration", "ShowMatchTileConcentration"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowVanishingWalls", "ShowVanishingWalls"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowVanishingTiles", "ShowVanishingTiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowChangelingTiles", "ShowChangelingTiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ExplodeBombTiles", "ExplodeBombTiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowXenocide", "ShowXenocide"));
                messageInformations.Add(new ViewReceiverMessageInformation("RefreshBombTiles", "RefreshBombTiles"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowWallClear", "ShowWallClear"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzTileGroup", "ShowBlitzTileGroup"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemyDamage", "ShowEnemyDamage"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowExtraAttack", "ShowExtraAttack"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzPreviewTile", "ShowBlitzPreviewTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("UpdateBlitzPreviewTile", "UpdateBlitzPreviewTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("DestroyBlitzPreviewTile", "DestroyBlitzPreviewTile"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowComboBreak", "ShowComboBreak"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeEnd", "ShowBlitzFeverModeEnd"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverModeStart", "ShowBlitzFeverModeStart"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemyTileForward", "ShowEnemyTileForward"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowEnemyTileBehind", "ShowEnemyTileBehind"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverExplode", "ShowBlitzFeverExplode"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowBlitzFeverExplodeAll", "ShowBlitzFeverExplodeAll"));
                messageInformations.Add(new ViewReceiverMessageInformation("ShowTilesPuffFX", "ShowTilesPuffFX"));
            }
            return messageInformations;
        }
    }

    /// <summary>
    /// Builds the board through CreateTiles, then picks each live object's face from the model.
    /// Active cells whose type is not Wall or one of the three Blood types get ShowGhostTile, and
    /// the rest get ShowNormalTile. Inactive None placeholders and null enemy slots are skipped.
    /// The loop reads dpTiles with the grid's indices, so both tables must keep the same shape.
    /// </summary>
    public void InitTiles(Hashtable _parameter) {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        CreateTiles(_parameter);
        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        for(int i = 0; i < tileObjects.Count; ++i) {
            for(int j = 0; j < tileObjects[i].Count; ++j) {
                if(tileObjects[i][j] != null 
                    && dpTiles[i][j].Type != (int)TileType.Wall 
                    && dpTiles[i][j].Type != (int)TileType.Blood01 
                    && dpTiles[i][j].Type != (int)TileType.Blood02 
                    && dpTiles[i][j].Type != (int)TileType.Blood03
                    && tileObjects[i][j].activeSelf) {
                    tileObjects[i][j].SendMessage("ShowGhostTile", _parameter);
                } else if(tileObjects[i][j] != null && tileObjects[i][j].activeSelf) { 
                    tileObjects[i][j].SendMessage("ShowNormalTile", _parameter);
                }
            }
        }
    }

    /// <summary>
    /// Turns every active object face-up with ShowNormalTile and plays the card change sound once
    /// after the loop rather than once per tile.
    /// </summary>
    public void ShowTiles(Hashtable _parameter) {
        for(int i = 0; i < tileObjects.Count; ++i) {
            for(int j = 0; j < tileObjects[i].Count; ++j) {
                if(tileObjects[i][j] != null && tileObjects[i][j].activeSelf)
                    tileObjects[i][j].SendMessage("ShowNormalTile", _parameter);
            }
        }
        ZZSoundManager.Instance.PlayEffect("17_ui_cardchange");
    }

    /// <summary>
    /// Only activates the effect object taken from guiObjects; no handler here deactivates it.
    /// </summary>
    public void ShowTileChangeEffect(Hashtable _parameter) {
        guiObjects["Effect - TileChange"].SetActive(true);
    }

    /// <summary>
    /// Rebuilds tileObjects from scratch to match the current stage's tile table, scanning row by
    /// row. Objects from the previous grid are not destroyed here; ShowClearTiles is the handler
    /// that sends them ShowDestroyTile.
    /// </summary>
    public void CreateTiles(Hashtable _parameter) {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        // Parallel lists: one entry per enemy to draw, and the cell where that enemy's object will
        // be anchored.
        List<ZZDP_TileEnemy> dpTileEnemiesExisted = new List<ZZDP_TileEnemy>();
        List<Point2D> dpTileEnemyPositions = new List<Point2D>();

        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        tileObjects = new List<List<GameObject>>();

        GameObject originTileObj = Resources.Load<GameObject>("Panel - Tile");
        Vector3 tilePosition = Vector3.zero;
        GameObject tileObj = null;
        for(int i = 0; i < dpTiles.Count; ++i) {
            tileObjects.Add(new List<GameObject>());
            for(int j = 0; j < dpTiles[i].Count; ++j) {
                // Empty cells still get an inactive tile object, so GetTileFromPool can later
                // reactivate it when a blitz group fills that cell.
                if(dpTiles[i][j].Type == (int)TileType.None) {
                    tilePosition = CalcTilePosition(j, i);
                    // Depth per cell is -10 times the row minus the column minus 1, so later rows
                    // and columns sit at smaller z; row 3, column 2 gives -33. The values stay
                    // distinct while a row has at most ten columns.
                    tilePosition.z = i * -10 - j - 1;
                    tileObj = Instantiate(originTileObj) as GameObject;
                    tileObj.transform.parent = this.transform;
                    tileObj.transform.localPosition = tilePosition;
                    tileObj.SetActive(false);
                    tileObjects[i].Add(tileObj);
                } else if(dpTiles[i][j].Type >= (int)TileType.MinionSword && dpTiles[i][j].Type <= (int)TileType.MinionSkill) {
                    tileObjects[i].Add(null);

                    ZZDP_TileEnemy dpEnemyTile = dpTiles[i][j] as ZZDP_TileEnemy;
                    // Single-cell enemies are always added. Cells of a larger enemy share one
                    // Name, so only the first such cell met in the scan (lowest row, then lowest
                    // column in that row) becomes the anchor, and later cells with that Name are
                    // skipped by the continue.
                    if(dpEnemyTile.EnemySize == 1) {
                        dpTileEnemiesExisted.Add(dpEnemyTile);
                        dpTileEnemyPositions.Add(new Point2D(j, i));
                    } else {
                        ZZDP_TileEnemy dpExisted = dpTileEnemiesExisted.Find((item) => { return item.Name == dpEnemyTile.Name; });
                        if(dpExisted != null) {
                            continue;
                        } else {
                            dpTileEnemiesExisted.Add(dpEnemyTile);
                            dpTileEnemyPositions.Add(new Point2D(j, i));
                        }
                    }
                } else {
                    tilePosition = CalcTilePosition(j, i);
                    tilePosition.z = i * -10 - j - 1;
                    tileObj = Instantiate(originTileObj) as GameObject;
                    tileObj.transform.parent = this.transform;
                    tileObj.transform.localPosition = tilePosition;

                    // Button parameters carry the cell as x = column and y = row, the same way the
                    // other handlers read "x" and "y".
                    Hashtable parameter = new Hashtable();
                    parameter.Add("x", j);
                    parameter.Add("y", i);
                    tileObj.SendMessage("SetButtonParameter", parameter);

                    // The shown face can differ from the model type. With the stage in
                    // concentration mode or a Concentration gimmick on the cell, the cell shows
                    // Ghost. A ConcentrationInstant gimmick is checked afterwards, so it wins and
                    // shows GhostOsmosis. Cells of type Wall, or with a WallRed, WallGreen or
                    // WallBlue gimmick, keep their real type in both cases.
                    int showTileType = dpTiles[i][j].Type;
                    bool isConcentrationMode = dpStage.IsConcentrationMode();
                    if(isConcentrationMode || dpTiles[i][j].CheckForGimmick(GimmickTiles.Concentration)) {
                        if(showTileType != (int)TileType.Wall 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallRed) 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallGreen) 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallBlue)) {
                            showTileType = (int)TileType.Ghost;
                        }
                    }

                    if(dpTiles[i][j].CheckForGimmick(GimmickTiles.ConcentrationInstant)) {
                        if(showTileType != (int)TileType.Wall 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallRed) 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallGreen) 
                            && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallBlue)) {
                            showTileType = (int)TileType.GhostOsmosis;
                        }
                    }

                    tileObj.SendMessage("ShowCreateTile", showTileType);
                    tileObjects[i].Add(tileObj);

                    // Overlays are added after ShowCreateTile and are checked independently, so
                    // one cell can show both the area clear and the freeze effect.
                    if(dpTiles[i][j].CheckForGimmick(GimmickTiles.AreaClear)) {
                        tileObj.SendMessage("ShowAreaClearEffect", new Hashtable());
                    }
                    if(dpTiles[i][j].CheckForGimmick(GimmickTiles.Freeze)) {
                        tileObj.SendMessage("ShowFreezeEffect", new Hashtable());
                    }
                }
            }
        }

        // Enemies are created only after the whole scan, when every row exists, so their objects
        // can overwrite the null anchor slots.
        CreateEnemyTile(dpTileEnemiesExisted, dpTileEnemyPositions);
    }

    public void CreateSingleEnemyTile(Hashtable _param) {
        List<ZZDP_TileEnemy> dpTileEnemiesExisted = new List<ZZDP_TileEnemy>();
        List<Point2D> dpTileEnemyPositions = new List<Point2D>();

        CreateEnemyTile(dpTileEnemiesExisted, dpTileEnemyPositions);
    }

    /// <summary>
    /// Waits one second, then destroys the object unless it is already gone; a destroyed Unity
    /// object compares equal to null.
    /// </summary>
    IEnumerator CheckEnemyTileDestroy(GameObject _obj) {
        yield return new WaitForSeconds(1f);
        if(_obj != null) {
            Destroy(_obj);
        }
    }

    /// <summary>
    /// Draws each collected enemy as one object at its anchor cell. When at least one enemy is
    /// passed, every object from the previous call is scheduled for destruction after a second and
    /// the tracking list is emptied, so createdEnemyObjects then holds only this call's enemies; an
    /// empty list leaves everything unchanged.
    /// </summary>
    private void CreateEnemyTile(List<ZZDP_TileEnemy> _tileEnemies, List<Point2D> _tileEnemiesPosition) {
        GameObject originWaterTile = Resources.Load<GameObject>("Panel - Tile_Monster_2");
        GameObject originMudTile = Resources.Load<GameObject>("Panel - Tile_Monster_4");

        if(_tileEnemies.Count > 0) {
            foreach(GameObject _obj in createdEnemyObjects) {
                StartCoroutine(CheckEnemyTileDestroy(_obj));
            }
            createdEnemyObjects.Clear();
        }

        for(int i = 0; i < _tileEnemies.Count; ++i) {
            Point2D pos = _tileEnemiesPosition[i];
            Vector3 tilePosition = CalcTilePosition(pos.x, pos.y);
            // Uses the same depth formula as tiles, then shifts the art 85 right and 151 down from
            // the anchor cell for both resource sizes; anchor (0,0) at (-397, 545) ends at (-312,
            // 394).
            tilePosition.z = pos.y * -10 - pos.x - 1;

            GameObject tileObj = null;
            if(_tileEnemies[i].ResourceSize == 2) {
                tileObj = Instantiate(originWaterTile) as GameObject;
                tilePosition.x += 85f;
                tilePosition.y -= 151f;
            } else if(_tileEnemies[i].ResourceSize == 4) {
                tileObj = Instantiate(originMudTile) as GameObject;
                tilePosition.x += 85f;
                tilePosition.y -= 151f;
            }

            Hashtable parameter = new Hashtable();
            parameter.Add("x", pos.x);
            parameter.Add("y", pos.y);
            tileObj.SendMessage("SetButtonParameter", parameter);

            tileObj.transform.parent = this.transform;
            tileObj.transform.localPosition = tilePosition;
            // The enemy object receives its model ZZDP_TileEnemy under this message name, which
            // must match the receiver's method name exactly as written.
            tileObj.SendMessage("ShowEenemyTile", _tileEnemies[i]);

            // An object already in the anchor slot is destroyed one second later rather than at
            // once, and the slot then points at the enemy object.
            if(tileObjects[pos.y][pos.x] != null) {
                Destroy(tileObjects[pos.y][pos.x], 1f);
            }
            
            tileObjects[pos.y][pos.x] = tileObj;

            createdEnemyObjects.Add(tileObj);
        }
    }

    /// <summary>
    /// Over-kill variant whose enemies and anchors come from the parallel "tileEnemies" and
    /// "tileEnemiesPosition" entries. The art is shifted 120 down instead of 151. Earlier enemy
    /// objects are only dropped from createdEnemyObjects, not scheduled for destruction, and an
    /// object already in the anchor slot is overwritten without being destroyed.
    /// ShowEnemyTileForward at the end moves all the new enemies by zModifier, so a later
    /// ShowEnemyTileBehind restores their depth.
    /// </summary>
    public void CreateEnemyTileOverKill(Hashtable _param) {
        GameObject originWaterTile = Resources.Load<GameObject>("Panel - Tile_Monster_2");
        GameObject originMudTile = Resources.Load<GameObject>("Panel - Tile_Monster_4");

        List<ZZDP_TileEnemy> _tileEnemies = (List<ZZDP_TileEnemy>)_param["tileEnemies"];
        List<Point2D> _tileEnemiesPosition = (List<Point2D>)_param["tileEnemiesPosition"];

        if(_tileEnemies.Count > 0) {
            createdEnemyObjects.Clear();
        }

        for(int i = 0; i < _tileEnemies.Count; ++i) {
            Point2D pos = _tileEnemiesPosition[i];
            Vector3 tilePosition = CalcTilePosition(pos.x, pos.y);
            tilePosition.z = pos.y * -10 - pos.x - 1;

            GameObject tileObj = null;
            if(_tileEnemies[i].ResourceSize == 2) {
                tileObj = Instantiate(originWaterTile) as GameObject;
                tilePosition.x += 85f;
                tilePosition.y -= 120f;
            } else if(_tileEnemies[i].ResourceSize == 4) {
                tileObj = Instantiate(originMudTile) as GameObject;
                tilePosition.x += 85f;
                tilePosition.y -= 120f;
            }

            Hashtable parameter = new Hashtable();
            parameter.Add("x", pos.x);
            parameter.Add("y", pos.y);
            tileObj.SendMessage("SetButtonParameter", parameter);

            tileObj.transform.parent = this.transform;
            tileObj.transform.localPosition = tilePosition;
            tileObj.SendMessage("ShowEenemyTileOverKill", _tileEnemies[i]);

            tileObjects[pos.y][pos.x] = tileObj;

            createdEnemyObjects.Add(tileObj);
        }
        ShowEnemyTileForward(_param);
    }

    /// <summary>
    /// Builds the small preview board from "Panel - PreviewTile". Every child of this panel is
    /// destroyed first. Unity removes them at the end of the frame, so they still exist while the
    /// new ones are created. Each non-None cell then gets a preview tile that receives its model
    /// tile under "tile", and None cells get null slots.
    /// </summary>
    public void CreatePreviewTiles(Hashtable _parameter) {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();
        
        foreach(Transform child in transform) {
            Destroy(child.gameObject);
        }

        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        this.tileObjects = new List<List<GameObject>>();

        GameObject originTileObj = Resources.Load<GameObject>("Panel - PreviewTile");

        for(int i = 0; i < dpTiles.Count; ++i) {
            tileObjects.Add(new List<GameObject>());

            for(int j = 0; j < dpTiles[i].Count; ++j) {
                if(dpTiles[i][j].Type == (int)TileType.None) {
                    tileObjects[i].Add(null);
                } else {
                    Hashtable parameter = new Hashtable();
                    parameter.Add("tile", dpTiles[i][j]);

                    // Same depth formula as the main board, so cell (2,1) gets z = -13.
                    Vector3 tilePosition = CalcPreviewTilePosition(j, i);
                    tilePosition.z = i * -10 - j - 1;

                    GameObject tileObj = Instantiate(originTileObj) as GameObject;
                    tileObj.transform.parent = this.transform;
                    tileObj.transform.localPosition = tilePosition;

                    tileObj.SendMessage("UpdatePreviewTile", parameter);

                    // Scale is set after UpdatePreviewTile; with previewScale at 1 the object
                    // keeps unit scale in x and y.
                    tileObj.transform.localScale = new Vector3(previewScale, previewScale, 1.0f);

                    tileObjects[i].Add(tileObj);
                }
            }
        }
    }

    /// <summary>
    /// Maps column _x and row _y to a local position with z = 0, leaving depth to the caller; cell
    /// (2,3) gives (-397 + 124, 545 - 255) = (-273, 290).
    /// </summary>
    public static Vector3 CalcTilePosition(int _x, int _y) {
        return new Vector3(startPosition.x + tileWidth * _x, startPosition.y - tileHeight * _y, 0f);
    }

    /// <summary>
    /// Uses the same formula as CalcTilePosition, so line points fall exactly on the cell positions
    /// the tiles use.
    /// </summary>
    public static Vector3 CalcLinePosition(int _x, int _y) {
        return new Vector3(startPosition.x + tileWidth * _x, startPosition.y - tileHeight * _y, 0f);
    }

    /// <summary>
    /// Preview counterpart using the 15 by 22 pitch: cell (2,1) gives (-27.6375 + 30, 40.0125 - 22)
    /// = (2.3625, 18.0125).
    /// </summary>
    public static Vector3 CalcPreviewTilePosition(int _x, int _y) {
        return new Vector3(previewStartPosition.x + previewTileWidth * _x, previewStartPosition.y - previewTileHeight * _y, 0f);
    }

    /// <summary>
    /// Draws a matched path as sprites: one straight piece per consecutive pair of points and one
    /// corner piece at each interior point. Every piece fades out over 0.3 s and is destroyed after
    /// 0.5 s. A 4-point path makes 3 straight pieces and 2 corners, and a single point draws
    /// nothing.
    /// </summary>
    private void ShowTileLines(List<Point2D> _lineInfos) {
        List<Vector3> points = new List<Vector3>();
        for(int i = 0; i < _lineInfos.Count; ++i) {
            Vector3 pos = CalcLinePosition(_lineInfos[i].x, _lineInfos[i].y);
            points.Add(pos);
        }

        GameObject originStraightLine = Resources.Load<GameObject>("Sprite - TileLine");
        GameObject originCornerLine = Resources.Load<GameObject>("Sprite - TileLineCorner");
        for(int i = 0; i < points.Count; ++i) {
            // The last point starts no segment, and since corners are made further down the loop,
            // it gets no corner either.
            if(i + 1 >= points.Count) {
                continue;
            }

			// Each straight piece takes the depth of the cell it starts from, by the tile depth
			// formula.
			float z = (float)_lineInfos[i].y * -10 - (float)_lineInfos[i].x - 1;
            // Created at the point as a world position, but the localPosition set after parenting
            // overrides it.
            GameObject obj = Instantiate(originStraightLine, points[i], Quaternion.identity) as GameObject;
            obj.transform.parent = this.transform;
            obj.transform.localScale = Vector3.one;

            ZZGUIModifierSprite modifier = obj.GetComponent<ZZGUIModifierSprite>();

            // Pointing transform.right along the segment rotates the sprite to the path direction,
            // and the sprite width becomes the segment length: 62 for a step to the next column,
            // 85 for a step to the next row, always 17 high.
            Vector3 direction = (points[i+1] - points[i]).normalized;
            float length = ((points[i+1] - points[i])).magnitude;

            obj.transform.right = direction;
            Vector3 p = points[i];
			p.z = z;
            obj.transform.localPosition = p;

            modifier.Dimensions = new Vector2(length, 17f);

            HOTween.To(modifier, 0.3f, new TweenParms().Prop("Alpha", 0f).Ease(EaseType.EaseInCirc));
            Destroy(obj, 0.5f);

            // Corners belong only to interior points: index 0 is the path's start, and the last
            // index never reaches this point.
            if(i == 0) {  
                continue;
            }

            Vector3 pt = points[i];

			GameObject cornerLine = Instantiate(originCornerLine, pt, Quaternion.identity) as GameObject;
            ZZGUIModifierSprite cornerModifier = cornerLine.GetComponent<ZZGUIModifierSprite>();
            cornerLine.transform.parent = this.transform;
            cornerLine.transform.localScale = Vector3.one;
            cornerLine.transform.localPosition = Vector3.zero;

			// Corners use a fixed depth of -200 instead of the cell depth.
			Vector3 p2 = points[i];
			p2.z = -200f;
			cornerLine.transform.localPosition = p2;

            HOTween.To(cornerModifier, 0.3f, new TweenParms().Prop("Alpha", 0f).Ease(EaseType.EaseInCirc));
            Destroy(cornerLine, 0.5f);
        }
    }

    private float GetLineCornerAngle(Vector3 _prevDir, Vector3 _curDir) {
        if(EqualVector(_prevDir,Vector3.up) && EqualVector(_curDir, Vector3.right)) {
            return 0f;
        } else if(EqualVector(_prevDir, Vector3.down) && EqualVector(_curDir, Vector3.right)) {
            return 270f;
        } else if(EqualVector(_prevDir, Vector3.up) && EqualVector(_curDir, Vector3.left)) {
            return 90f;
        } else if(EqualVector(_prevDir, Vector3.down) && EqualVector(_curDir, Vector3.left)) {
            return 180f;
        }

        if(EqualVector(_curDir, Vector3.up) && EqualVector(_prevDir, Vector3.right)) {
            return 0f;
        } else if(EqualVector(_curDir, Vector3.down) && EqualVector(_prevDir, Vector3.right)) {
            return 270f;
        } else if(EqualVector(_curDir, Vector3.up) && EqualVector(_prevDir, Vector3.left)) {
            return 90f;
        } else if(EqualVector(_curDir, Vector3.down) && EqualVector(_prevDir, Vector3.left)) {
            return 180f;
        }

        return 0f;
    }

    private bool EqualVector(Vector3 _source, Vector3 _target) {
        float distanceSqr = (_source - _target).sqrMagnitude;
        float epsilon = 0.1f * 0.1f;
        return distanceSqr <= epsilon;
    }

    /// <summary>
    /// Expects "x", "y" and "tileType". It deselects the previous tile if that tile is still
    /// active, redraws the chosen tile with tileType, marks it selected and then remembers it.
    /// ShowWrongMatch passes its own Hashtable here, so that table must carry these keys too.
    /// </summary>
    public void ShowSelectTile(Hashtable _parameter) { 
        int tileX = (int)_parameter["x"];
        int tileY = (int)_parameter["y"];
        int tileType = (int)_parameter["tileType"];

        if(prevSelectTileObj != null && prevSelectTileObj.activeSelf) {
            prevSelectTileObj.SendMessage("ShowDeselectTile", _parameter);
        }
        tileObjects[tileY][tileX].SendMessage("ShowCreateTile", tileType);
        tileObjects[tileY][tileX].SendMessage("ShowSelectTile", _parameter);
        
        ZZSoundManager.Instance.PlayEffect("18_ui_selectcard");

        prevSelectTileObj = tileObjects[tileY][tileX];
    }

    /// <summary>
    /// Reads "x", "y" and "IsTileConcentration". A concentration tile is first flipped back to the
    /// Ghost face, then deselected, and then the undo sound plays.
    /// </summary>
    public void ShowDeselectTile(Hashtable _parameter) {
        int pX = (int)_parameter["x"];
        int pY = (int)_parameter["y"];
        bool isConcentration = (bool)_parameter["IsTileConcentration"];
        if(isConcentration) {
            tileObjects[pY][pX].SendMessage("ShowCreateTile", (int)TileType.Ghost);
        } 

        tileObjects[pY][pX].SendMessage("ShowDeselectTile", _parameter);
        ZZSoundManager.Instance.PlayEffect("19_ui_undoselectcard");
    }

    /// <summary>
    /// Handles a wrong pair in concentration mode. The first and last points of "tiles" are
    /// revealed with "tileType1" and "tileType2" through coroutines started by name on their
    /// ZZVRP_Tile components, which works only for IEnumerator methods of that component.
    /// ShowWrongMatch then runs, and ShowBackTileAnimation flips both tiles back to Ghost 0.9 s
    /// later.
    /// </summary>
    public void ShowWrongMatchConcentration(Hashtable _parameter) {
        int type1 = (int)_parameter["tileType1"];
        int type2 = (int)_parameter["tileType2"];
        List<Point2D> path = _parameter["tiles"] as List<Point2D>;
        Point2D p1 = path[0];
        Point2D p2 = path[path.Count - 1];

        ZZVRP_Tile tile = tileObjects[p1.y][p1.x].GetComponent<ZZVRP_Tile>();
        tile.StartCoroutine("ShowCreateTile", type1);

        tile = tileObjects[p2.y][p2.x].GetComponent<ZZVRP_Tile>();
        tile.StartCoroutine("ShowCreateTile", type2);

        ShowWrongMatch(_parameter);
        StartCoroutine(ShowBackTileAnimation(_parameter));
        ZZSoundManager.Instance.PlayEffect("24_vo_monsterdie");
    }

    /// <summary>
    /// The path is read from the Hashtable only after the delay, so the tiles flipped are the end
    /// points of "tiles" at that moment.
    /// </summary>
    private IEnumerator ShowBackTileAnimation(Hashtable _parameter) {
        yield return new WaitForSeconds(0.9f);

        int tileType = (int)TileType.Ghost;
        List<Point2D> path = _parameter["tiles"] as List<Point2D>;
        Point2D firstIndex = path[0];
        Point2D secondIndex = path[path.Count - 1];

        tileObjects[firstIndex.y][firstIndex.x].SendMessage("ShowCreateTile", tileType);
        tileObjects[secondIndex.y][secondIndex.x].SendMessage("ShowCreateTile", tileType);
    }

    /// <summary>
    /// Uses the first and last points of "tiles". If "IsPrevTileConcentration" is true, the first
    /// tile flips back to Ghost. The last tile is redrawn with "tileType", every path tile is
    /// deselected and shaken, and every live enemy plays its evade. ShowSelectTile then selects the
    /// cell named by "x" and "y", and ShowComboBreak hides the enemies' target rings.
    /// </summary>
    public void ShowWrongMatch(Hashtable _parameter) {
        List<Point2D> path = _parameter["tiles"] as List<Point2D>;
        Point2D firstIndex = path[0];
        Point2D secondIndex = path[path.Count - 1];

        if((bool)_parameter["IsPrevTileConcentration"]) {
            ZZVRP_Tile t = tileObjects[firstIndex.y][firstIndex.x].GetComponent<ZZVRP_Tile>();
            t.StartCoroutine("ShowCreateTile", (int)TileType.Ghost);
        }

        ZZVRP_Tile tile = tileObjects[secondIndex.y][secondIndex.x].GetComponent<ZZVRP_Tile>();
        tile.StartCoroutine("ShowCreateTile", (int)_parameter["tileType"]);

        foreach(Point2D p in path) {
            tileObjects[p.y][p.x].SendMessage("ShowDeselectTile", _parameter);
            tileObjects[p.y][p.x].SendMessage("ShowShakeTile");
        }

        createdEnemyObjects.ForEach((item) => {
            if(item != null) {
                item.SendMessage("ShowEnemyEvade");
            }
        });

        ZZSoundManager.Instance.PlayEffect("24_vo_monsterdie");

        ShowSelectTile(_parameter);
        ShowComboBreak(_parameter);
    }

    /// <summary>
    /// Shows tiles[0] and tiles[1] with the single "tileType" before the normal match animation.
    /// That animation reads "path" instead, so the Hashtable needs both keys.
    /// </summary>
    public void ShowMatchTileConcentration(Hashtable _parameter) {
        int tileType = (int)_parameter["tileType"];
        List<Point2D> tiles = _parameter["tiles"] as List<Point2D>;
        Point2D p1 = tiles[0];
        Point2D p2 = tiles[1];

        tileObjects[p1.y][p1.x].SendMessage("ShowCreateTile", tileType);
        tileObjects[p2.y][p2.x].SendMessage("ShowCreateTile", tileType);

        ShowMatchTile(_parameter);
    }

    public void ShowMatchTile(Hashtable _parameter) {
        StartCoroutine(ShowMatchTileAnimation(_parameter));
    }

    /// <summary>
    /// Needs "path", "IsConcentrationMode", "isPrevTileFreeze" and "isCurrentTileFreeze". In
    /// concentration mode the line and removal wait 0.3 s. A frozen end tile only loses its freeze
    /// effect and is deselected, while an unfrozen one plays ShowRemoveTile.
    /// </summary>
    private IEnumerator ShowMatchTileAnimation(Hashtable _parameter) {
        List<Point2D> path = _parameter["path"] as List<Point2D>;
        Point2D removeTileFirstIndex = path[0];
        Point2D removeTileSecondIndex = path[path.Count - 1];

        if((bool)_parameter["IsConcentrationMode"]) {
            yield return new WaitForSeconds(0.3f);
        }

        ShowTileLines(path);
        GameObject tileObjFirst = tileObjects[removeTileFirstIndex.y][removeTileFirstIndex.x];
		if((bool)_parameter["isPrevTileFreeze"]) {
            tileObjFirst.SendMessage("HideFreezeEffect", _parameter);
            tileObjFirst.SendMessage("ShowDeselectTile", _parameter);
        } else {
            tileObjFirst.SendMessage("ShowRemoveTile", _parameter);
        }

        GameObject tileObjSecond = tileObjects[removeTileSecondIndex.y][removeTileSecondIndex.x];
		if((bool)_parameter["isCurrentTileFreeze"]) {
            tileObjSecond.SendMessage("HideFreezeEffect", _parameter);
            tileObjSecond.SendMessage("ShowDeselectTile", _parameter);
        } else {
            tileObjSecond.SendMessage("ShowRemoveTile", _parameter);
        }

        // The neighbour ripple is centred on the last path point and leaves out the first one.
        StartCoroutine(ShowNearTileAnimation(removeTileSecondIndex, removeTileFirstIndex));

        GameObject guiRoot = GameObject.Find("Root");
        // Shakes the GUI object named "Root" by up to 10 units in x and y for 0.1 s.
        iTween.ShakePosition(guiRoot, new Vector3(10f, 10f, 0f), 0.1f);
    }

    /// <summary>
    /// Sends ShowNearTileAnimation to each neighbour 0.02 s apart, in row-then-column order; with
    /// RequireReceiver, Unity logs an error for an object without that method. A neighbour
    /// deactivated during the stagger is skipped, but its wait still happens.
    /// </summary>
    public IEnumerator ShowNearTileAnimation(Point2D _selectPt, Point2D _preSelectPt) {
        List<GameObject> nearTiles = GetNearTiles(_selectPt, _preSelectPt);
        if(nearTiles.Count <= 0) {
            yield break;
        }

        foreach(GameObject obj in nearTiles) {
            if(obj != null && obj.activeSelf) {
                obj.SendMessage("ShowNearTileAnimation", SendMessageOptions.RequireReceiver);
            }
            yield return new WaitForSeconds(0.02f);
        }

        yield return null;
    }

    /// <summary>
    /// Collects the up to eight cells around _selectPt. It skips cells outside 0 to upperLimit - 1
    /// on either axis, the centre, _preSelectPt, null slots and inactive objects. For _selectPt
    /// (0,0) and _preSelectPt (1,0), only the objects at (0,1) and (1,1) can be returned.
    /// </summary>
    private List<GameObject> GetNearTiles(Point2D _selectPt, Point2D _preSelectPt) {
        List<GameObject> tiles = new List<GameObject>();

        for(int i = -1; i < 2; ++i) {
            int y = _selectPt.y + i;
            for(int j = -1; j < 2; ++j) {
                int x = _selectPt.x + j;
                if(x >= ZZDP_Tiles.upperLimit || x < 0 || y >= ZZDP_Tiles.upperLimit || y < 0 || (x == _selectPt.x && y == _selectPt.y) || (x == _preSelectPt.x && y == _preSelectPt.y)) {
                    continue;
                }

                if(tileObjects[y][x] != null) {
                    if(!tileObjects[y][x].activeSelf) {
                        continue;
                    }
                    tiles.Add(tileObjects[y][x]);
                }
                
            }
        }

        return tiles;
    }

    /// <summary>
    /// Blocks input, then gives every drawn cell a face picked by the same concentration rules as
    /// CreateTiles and starts ShowShuffleTile on it. StopAllCoroutines first cancels face changes
    /// still running on that tile, such as ShowCreateTile coroutines started by the wrong-match
    /// handlers. None cells and null enemy slots are skipped, and the block lifts after 0.5 s.
    /// </summary>
    public void ShowTileShuffle(Hashtable _parameter) {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;
        ZZDP_Stage dpStage = dpGame.GetCurrentStage();

        guiObjects["Panel - InputBlock"].SetActive(true);

        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        for(int i = 0; i < dpTiles.Count; ++i) {
            for(int j = 0; j < dpTiles[i].Count; ++j) {
                if(dpTiles[i][j].Type == (int)TileType.None || tileObjects[i][j] == null)
                    continue;

                int type = dpTiles[i][j].Type;

                if(dpStage.IsConcentrationMode() || dpTiles[i][j].CheckForGimmick(GimmickTiles.Concentration)) {
                    if(type != (int)TileType.Wall 
                        && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallRed) 
                        && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallGreen) 
                        && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallBlue)) {
                            type = (int)TileType.Ghost;
                    }
                }

                if(dpTiles[i][j].CheckForGimmick(GimmickTiles.ConcentrationInstant)) {
                    if(type != (int)TileType.Wall && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallRed) 
                        && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallGreen) 
                        && !dpTiles[i][j].CheckForGimmick(GimmickTiles.WallBlue)) {
                        type = (int)TileType.GhostOsmosis;
                    }
                }

                tileObjects[i][j].GetComponent<ZZVRP_Tile>().StopAllCoroutines();
                tileObjects[i][j].GetComponent<ZZVRP_Tile>().StartCoroutine("ShowShuffleTile", type);
            }
        }

        StartCoroutine(HideInputBlockWithDelay(0.5f));
    }

    private IEnumerator HideInputBlockWithDelay(float _delay) {
        yield return new WaitForSeconds(_delay);
        guiObjects["Panel - InputBlock"].SetActive(false);
    }

    /// <summary>
    /// Sends ShowDestroyTile to every non-null object, without requiring a receiver, then empties
    /// each row and the grid. Until CreateTiles or CreatePreviewTiles runs again, any handler that
    /// indexes tileObjects gets an index out of range.
    /// </summary>
    public void ShowClearTiles(Hashtable _parameter) {
        for(int i = 0; i < tileObjects.Count; ++i) {
            for(int j = 0; j < tileObjects[i].Count; ++j) {
                if(tileObjects[i][j] != null)
                    tileObjects[i][j].SendMessage("ShowDestroyTile", _parameter, SendMessageOptions.DontRequireReceiver);
            }

            tileObjects[i].Clear();
        }

        tileObjects.Clear();
    }

    /// <summary>
    /// Rebuilds the board through the same path as the first creation.
    /// </summary>
    public void ShowStageClear(Hashtable _parameter) {
        CreateTiles(_parameter);
    }

    /// <summary>
    /// Only the three Bomb and five Hint item types create an object; any other value returns with
    /// nothing changed. The background sprite is "Item_" plus the enum name, for example
    /// "Item_Bomb2". The item sits at fixed depth -50 and replaces the slot's reference. Its button
    /// parameters are "item" and "itemPosition" rather than x and y.
    /// </summary>
    public void ShowCreateItem(Hashtable _parameter) {
        ItemTiles itemType = (ItemTiles)(int)_parameter["item"];
        Point2D position = (Point2D)_parameter["itemPosition"];
        GameObject originItem = null;
        GameObject itemObj = null;

        switch(itemType) {
            case ItemTiles.Bomb1:
            case ItemTiles.Bomb2:
            case ItemTiles.Bomb3:
                originItem = Resources.Load<GameObject>("Panel - Bomb");
                break;

            case ItemTiles.Hint1:
            case ItemTiles.Hint2:
            case ItemTiles.Hint3:
            case ItemTiles.Hint4:
            case ItemTiles.Hint5:
                originItem = Resources.Load<GameObject>("Panel - Hint");
                break;

            default:
                return;
        }

        itemObj = Instantiate(originItem) as GameObject;
        ZZGUIModifierSprite spriteBg = itemObj.transform.FindChildWithName("Sprite - BG").GetComponent<ZZGUIModifierSprite>();
        spriteBg.SpriteName = "Item_" + itemType.ToString();

        itemObj.transform.parent = this.transform;
        Vector3 v = CalcTilePosition(position.x, position.y);
        v.z = -50f;
        itemObj.transform.localPosition = v;

        tileObjects[position.y][position.x] = itemObj;

        Hashtable parameter = new Hashtable();
        parameter.Add("item", (int)itemType);
        parameter.Add("itemPosition", position);
        itemObj.SendMessage("SetButtonParameter", parameter);
    }

    /// <summary>
    /// Each point in "matchList" is used directly, so every one must have an object in the grid.
    /// </summary>
    public void ShowBombEffect(Hashtable _parameter) {
        List<Point2D> matchList = _parameter["matchList"] as List<Point2D>;
        foreach(Point2D pos in matchList) {
            tileObjects[pos.y][pos.x].SendMessage("ShowRemoveBombTile", _parameter);
        }
    }

    public void ShowHintEffect(Hashtable _parameter) {
        List<Point2D> matchList = _parameter["matchList"] as List<Point2D>;
        foreach(Point2D pos in matchList) {
            tileObjects[pos.y][pos.x].SendMessage("ShowHintEffect", _parameter);
        }
    }

    /// <summary>
    /// Plays the item's removal on the object at "itemPosition", then the item use sound.
    /// </summary>
    public void ShowRemoveItem(Hashtable _parameter) {
        Point2D position = (Point2D)_parameter["itemPosition"];
        tileObjects[position.y][position.x].SendMessage("ShowRemoveItem", _parameter);
        ZZSoundManager.Instance.PlayEffect("UseItem", false);
    }

    public void ShowHintStart(Hashtable _parameter) {
        List<Point2D> matchList = _parameter["matchList"] as List<Point2D>;
        foreach(Point2D pos in matchList) {
            tileObjects[pos.y][pos.x].SendMessage("ShowHintStart", _parameter);
        }
    }

    /// <summary>
    /// Disables only the cells listed in "matchList"; ShowEnableTiles re-enables the whole grid.
    /// </summary>
    public void ShowDisableTiles(Hashtable _parameter) {
        List<Point2D> matchList = _parameter["matchList"] as List<Point2D>;
        foreach(Point2D pos in matchList) {
            tileObjects[pos.y][pos.x].SendMessage("ShowDisableTile", _parameter);
        }
    }

    /// <summary>
    /// Sends ShowEnableTile with RequireReceiver to every non-null slot, so enemy and item objects
    /// in the grid also need that receiver or Unity logs an error.
    /// </summary>
    public void ShowEnableTiles(Hashtable _parameter) {
        for(int i = 0; i < tileObjects.Count; ++i) {
            for(int j = 0; j < tileObjects[i].Count; ++j) {
                if(tileObjects[i][j] == null) {
                    continue;
                }

                tileObjects[i][j].SendMessage("ShowEnableTile", SendMessageOptions.RequireReceiver);
            }
        }
    }

    /// <summary>
    /// Reflips every normal, non-None cell with ShowShuffleTile using its real model type, with no
    /// concentration masking, and indexes the grid with the model's indices.
    /// </summary>
    public void FlashTiles(Hashtable _parameter) {
        List<List<ZZDP_Tile>> dpTiles = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles.TileTable;
        for(int i = 0; i < dpTiles.Count; ++i) {
            for(int j = 0; j < dpTiles[i].Count; ++j) {
                if(dpTiles[i][j].Type == (int)TileType.None || !dpTiles[i][j].IsNormalTile()) {
                    continue;
                }
                
                int type = dpTiles[i][j].Type;
                tileObjects[i][j].GetComponent<ZZVRP_Tile>().StartCoroutine("ShowShuffleTile", type);
            }
        }
    }

    /// <summary>
    /// Selects cells the same way as FlashTiles, but starts the tile's "ShowFXPuff" coroutine.
    /// </summary>
    public void ShowTilesPuffFX(Hashtable _parameter) {
        List<List<ZZDP_Tile>> dpTiles = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage().Tiles.TileTable;
        for(int i = 0; i < dpTiles.Count; ++i) {
            for(int j = 0; j < dpTiles[i].Count; ++j) {
                if(dpTiles[i][j].Type == (int)TileType.None || !dpTiles[i][j].IsNormalTile()) {
                    continue;
                }

                tileObjects[i][j].GetComponent<ZZVRP_Tile>().StartCoroutine("ShowFXPuff");
            }
        }
    }

    /// <summary>
    /// Skips empty slots and objects whose collider is disabled; the receiver may lack the message.
    /// </summary>
    public void ShowGameOver(Hashtable _parameter) {
        for(int i = 0; i < tileObjects.Count; ++i) {
            for(int j = 0; j < tileObjects[i].Count; ++j) {
                if(tileObjects[i][j] == null) {
                    continue;
                }
                if(!tileObjects[i][j].collider.enabled) {
                    continue;
                }

                tileObjects[i][j].SendMessage("ShowGameOverTile", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Every cell in "changeTiles" is reflipped to the single "changeTileType".
    /// </summary>
    public void ShowChangeTiles(Hashtable _parameter) {
        List<Point2D> changeTiles = _parameter["changeTiles"] as List<Point2D>;
        int changeTileType = (int)_parameter["changeTileType"];
        for(int i = 0; i < changeTiles.Count; ++i) {
            Point2D pt = changeTiles[i];
            tileObjects[pt.y][pt.x].SendMessage("ShowShuffleTile", changeTileType);
        }
    }

    /// <summary>
    /// "bombTiles" and "bombCounts" are parallel: the i-th count goes to the i-th bomb, and a null
    /// slot still uses up its count, keeping the lists aligned.
    /// </summary>
    public void RefreshBombTiles(Hashtable _parameter) {
        List<Point2D> bombTiles = _parameter["bombTiles"] as List<Point2D>;
        List<int> bombCounts = _parameter["bombCounts"] as List<int>;
        for(int i = 0; i < bombTiles.Count; ++i) {
            Point2D pt = bombTiles[i];
            if(tileObjects[pt.y][pt.x] != null) {
                tileObjects[pt.y][pt.x].SendMessage("RefreshBombTile", bombCounts[i]);
            }
        }
    }

    /// <summary>
    /// Bomb explosions reuse the xenocide destroy animation on each listed slot that holds an
    /// object.
    /// </summary>
    public void ExplodeBombTiles(Hashtable _parameter) {
        List<Point2D> bombTiles = _parameter["bombTiles"] as List<Point2D>;
        for(int i = 0; i < bombTiles.Count; ++i) {
            Point2D pt = bombTiles[i];
            if(tileObjects[pt.y][pt.x] != null) {
                tileObjects[pt.y][pt.x].SendMessage("ShowDestroyTileXenocide", _parameter);
            }
        }
    }

    /// <summary>
    /// Cells in "tilesCleared" fade out. For "tilesAdded", a new tile showing Slime is made only
    /// where the slot already holds an object, and it takes over that slot. The older object is not
    /// destroyed here, and null slots get nothing.
    /// </summary>
    public void ShowVanishingWalls(Hashtable _parameter) {
        List<Point2D> tilesCleared = (List<Point2D>)_parameter["tilesCleared"];
        List<Point2D> tilesAdded = (List<Point2D>)_parameter["tilesAdded"];

        GameObject originTileObj = Resources.Load<GameObject>("Panel - Tile");

        foreach(Point2D pt in tilesCleared) {
            if(tileObjects[pt.y][pt.x] != null) {
                tileObjects[pt.y][pt.x].SendMessage("ShowFadeOutTile", null);
            }
        }

        foreach(Point2D pt in tilesAdded) {
            if(tileObjects[pt.y][pt.x] == null) {
                continue;
            }

            Vector3 tilePosition = CalcTilePosition(pt.x, pt.y);
            tilePosition.z = pt.y * -10 - pt.x - 1;


            GameObject tileObj = Instantiate(originTileObj) as GameObject;
            tileObj.transform.parent = this.transform;
            tileObj.transform.localPosition = tilePosition;

            Hashtable parameter = new Hashtable();
            parameter.Add("x", pt.x);
            parameter.Add("y", pt.y);
            tileObj.SendMessage("SetButtonParameter", parameter);

            int showTileType = (int)TileType.Slime;
            tileObj.SendMessage("ShowCreateTile", showTileType);
            tileObjects[pt.y][pt.x] = tileObj;
        }
    }

    /// <summary>
    /// Like ShowVanishingWalls, but a face-up tile is made for every added cell, showing the type
    /// at the same index of "tilesClearedTypes". The two lists must be parallel, so the k-th added
    /// cell shows the k-th cleared type.
    /// </summary>
    public void ShowVanishingTiles(Hashtable _parameter) {
        List<Point2D> tilesCleared = (List<Point2D>)_parameter["tilesCleared"];
        List<Point2D> tilesAdded = (List<Point2D>)_parameter["tilesAdded"];
        List<int> tilesClearedTypes = (List<int>)_parameter["tilesClearedTypes"];

        GameObject originTileObj = Resources.Load<GameObject>("Panel - Tile");

        foreach(Point2D pt in tilesCleared) {
            if(tileObjects[pt.y][pt.x] != null) {
                tileObjects[pt.y][pt.x].SendMessage("ShowFadeOutTile", null);
            }
        }

        for(int i = 0; i < tilesAdded.Count; ++i) {
            Point2D pt = tilesAdded[i];

            Vector3 tilePosition = CalcTilePosition(pt.x, pt.y);
            tilePosition.z = pt.y * -10 - pt.x - 1;


            GameObject tileObj = Instantiate(originTileObj) as GameObject;
            tileObj.transform.parent = this.transform;
            tileObj.transform.localPosition = tilePosition;

            Hashtable parameter = new Hashtable();
            parameter.Add("x", pt.x);
            parameter.Add("y", pt.y);
            tileObj.SendMessage("SetButtonParameter", parameter);

            int showTileType = tilesClearedTypes[i];
            tileObj.SendMessage("ShowCreateTile", showTileType);
            tileObj.SendMessage("ShowNormalTile", new Hashtable());

            tileObjects[pt.y][pt.x] = tileObj;
        }
    }

    /// <summary>
    /// The coroutine runs up to its first yield at once, so every destroy message and effect starts
    /// within this call.
    /// </summary>
    public void ShowXenocide(Hashtable _parameter) {
        StartCoroutine(ShowFXXenocide(_parameter));
    }

    /// <summary>
    /// matchList[0] is the source and plays the selected destroy; each other listed tile plays the
    /// normal destroy. Each of those also gets an effect sprite that flies from the source to it
    /// over 0.5 s with EaseOutQuad, 100 units nearer on z, and is destroyed at 0.5 s. The sprites
    /// are not parented, so world positions are used throughout.
    /// </summary>
    public IEnumerator ShowFXXenocide(Hashtable _parameter) {
        List<Point2D> matchList = _parameter["xenoTiles"] as List<Point2D>;
        tileObjects[matchList[0].y][matchList[0].x].SendMessage("ShowDestroyTileXenocideSelected", _parameter);

        GameObject originXenoFX = Resources.Load<GameObject>("Sprite - XenocideFX");
        Vector3 fxStartPosition = tileObjects[matchList[0].y][matchList[0].x].transform.position;
        fxStartPosition.z -= 100;

        for(int i = 1; i < matchList.Count; ++i) {
            Point2D pt = matchList[i];
            tileObjects[pt.y][pt.x].SendMessage("ShowDestroyTileXenocide", _parameter);

            Vector3 targetPosition = tileObjects[pt.y][pt.x].transform.position;
            targetPosition.z = fxStartPosition.z;

            GameObject xenoFX = Instantiate(originXenoFX, fxStartPosition, Quaternion.identity) as GameObject;
            HOTween.To(xenoFX.transform, 0.5f, "position", targetPosition, false, EaseType.EaseOutQuad, 0f);
            // Loops(-1) repeats one full relative turn every 0.3 s without end; only the Destroy
            // at 0.5 s stops it.
            HOTween.To(xenoFX.transform, 0.3f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 360f), true).Loops(-1).Ease(EaseType.Linear));
            Destroy(xenoFX, 0.5f);
        }

        ZZFMODManager.Instance.PlayEffect("ui_kill");
        yield return null;
    }

    public void ShowWallClear(Hashtable _parameter) {
        StartCoroutine(ShowFXWallClear(_parameter));
    }

    /// <summary>
    /// WaitForSeconds(0f) still yields, so the removals happen when the coroutine resumes on a
    /// later frame rather than inside ShowWallClear.
    /// </summary>
    public IEnumerator ShowFXWallClear(Hashtable _parameter) {
        yield return new WaitForSeconds(0f);

        List<Point2D> matchList = _parameter["wallsCleared"] as List<Point2D>;
        foreach(Point2D pos in matchList) {
            tileObjects[pos.y][pos.x].SendMessage("ShowRemoveTile", _parameter);
        }
    }

    /// <summary>
    /// "tilesChanged" and "tilesChangedTypes" are parallel; the index also advances for null slots
    /// so the two stay aligned.
    /// </summary>
    public void ShowChangelingTiles(Hashtable _parameter) {
        List<Point2D> tilesChanged = (List<Point2D>)_parameter["tilesChanged"];
        List<int> tilesChangedTypes = (List<int>)_parameter["tilesChangedTypes"];

        int index = 0;
        foreach(Point2D pt in tilesChanged) {
            if(tileObjects[pt.y][pt.x] != null) {
                int tileType = tilesChangedTypes[index];
                tileObjects[pt.y][pt.x].SendMessage("ShowChangelingTile", tileType);
            }
            ++index;
        }
    }

    /// <summary>
    /// Applies a landing blitz tile group; "tilesAdded" and "tileTypes" are parallel. Enemy cells
    /// are collected as in CreateTiles, with one entry per Name for multi-cell enemies. Other cells
    /// take the preview object at that position if one is shown, and otherwise the grid object. An
    /// inactive object is replaced by GetTileFromPool, which reactivates the grid object or
    /// instantiates one when the slot is null. The chosen object is moved back to tile depth, given
    /// its cell and stored in the grid.
    /// </summary>
    public void ShowBlitzTileGroup(Hashtable _parameter) {
        List<Point2D> tilesAdded = (List<Point2D>)_parameter["tilesAdded"];
        List<List<Point2D>> tilesRemoved = (List<List<Point2D>>)_parameter["tilesRemoved"];
        List<int> tileTypes = (List<int>)_parameter["tileTypes"];

        List<ZZDP_TileEnemy> dpTileEnemiesExisted = new List<ZZDP_TileEnemy>();
        List<Point2D> dpTileEnemyPositions = new List<Point2D>();

        ZZDP_BlitzStage dpStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage() as ZZDP_BlitzStage;
        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        GameObject originTileObj = Resources.Load<GameObject>("Panel - Tile");


        for(int i = 0; i < tilesAdded.Count; ++i) {
            Point2D pt = tilesAdded[i];

            //Create enemy tile
            if(dpTiles[pt.y][pt.x].Type >= (int)TileType.MinionSword && dpTiles[pt.y][pt.x].Type <= (int)TileType.MinionSkill) {

                ZZDP_TileEnemy dpEnemyTile = dpTiles[pt.y][pt.x] as ZZDP_TileEnemy;
                if(dpEnemyTile.EnemySize == 1) {
                    dpTileEnemiesExisted.Add(dpEnemyTile);
                    dpTileEnemyPositions.Add(new Point2D(pt.x, pt.y));
                } else {
                    ZZDP_TileEnemy dpExisted = dpTileEnemiesExisted.Find((item) => { return item.Name == dpEnemyTile.Name; });
                    if(dpExisted != null) {
                        continue;
                    } else {
                        dpTileEnemiesExisted.Add(dpEnemyTile);
                        dpTileEnemyPositions.Add(new Point2D(pt.x, pt.y));
                    }
                }
            } else {  //Common tile

                // IndexOf finds the preview entry whose position equals pt, and the same index
                // picks the object from blitzPreviewTileObjects.
                int existedIndex = currentBlitzPreviewPosition.IndexOf(pt);
                GameObject tileObj = null;
                if(existedIndex != -1) {
                    tileObj = blitzPreviewTileObjects[existedIndex];
                } else {
                    tileObj = tileObjects[pt.y][pt.x];
                }

                if(!tileObj.activeSelf) {
                    tileObj = GetTileFromPool(pt, originTileObj);
                    tileObj.transform.parent = this.transform;
                }

                Vector3 tilePosition = CalcTilePosition(pt.x, pt.y);
                tilePosition.z = pt.y * -10 - pt.x - 1;
                tileObj.transform.localPosition = tilePosition;

                Hashtable parameter = new Hashtable();
                parameter.Add("x", pt.x);
                parameter.Add("y", pt.y);
                tileObj.SendMessage("SetButtonParameter", parameter);

                int tileType = tileTypes[i];
                // Walls and the types from Gun to SwordDirectional play the appear animation with
                // their model tile. Other types are redrawn face-up, and while AttackBoostASTimer
                // is positive, a tile of the same element as AttackBoostASColor also gets the
                // attack-up highlight.
                if(tileType == (int)TileType.Wall) {
                    tileObj.SendMessage("ShowBlitTileAppear", dpTiles[pt.y][pt.x]);
                } else if(tileType >= (int)TileType.Gun && tileType <= (int)TileType.SwordDirectional) {
                    tileObj.SendMessage("ShowBlitTileAppear", dpTiles[pt.y][pt.x]);
                } else {
                    tileObj.SendMessage("ShowCreateTile", tileType);
                    if(dpStage.AttackBoostASTimer <= 0f || !dpTiles[pt.y][pt.x].IsSameElementType(dpStage.AttackBoostASColor)) {
                        tileObj.SendMessage("ShowNormalTile", new Hashtable());
                    } else {
                        tileObj.SendMessage("ShowNormalTile", new Hashtable());
                        tileObj.SendMessage("ShowActiveSkillTileAttackUp", dpTiles[pt.y][pt.x]);
                    }
                }

                tileObjects[pt.y][pt.x] = tileObj;
            }
        }

        // Cells covered by enemies are destroyed before the enemies are created, and
        // CreateEnemyTile then takes over the anchor slots.
        RemoveTileByEnemy(tilesRemoved);
        CreateEnemyTile(dpTileEnemiesExisted, dpTileEnemyPositions);
    }

    /// <summary>
    /// Groups hold the cells each enemy covers, and a null list is allowed. A destroyed object's
    /// slot still holds the reference, which compares equal to null until another handler
    /// overwrites it.
    /// </summary>
    private void RemoveTileByEnemy(List<List<Point2D>> _tilesRemoved) {
        if(_tilesRemoved != null) {
            for(int i = 0; i < _tilesRemoved.Count; ++i) {
                for(int j = 0; j < _tilesRemoved[i].Count; ++j) {
                    Point2D pt = _tilesRemoved[i][j];
                    Destroy(tileObjects[pt.y][pt.x]);
                }
            }
        }
    }

    public void ShowEnemyDamage(Hashtable _parameter) {
        StartCoroutine(ShowEnemyDamageHitAnim(_parameter));
    }

    /// <summary>
    /// Splits one damage value into combo hits: hitDamage is damagedValue / combo in integers, and
    /// the last hit also takes the remainder. The first damaged cell with an object supplies the
    /// target and its value from "tileValues", and damagedValue is added back so the hits count
    /// down to that value. With value 20, damage 100 and combo 3, hp goes 120, 87, 54, 20, with
    /// icons 0.1 s apart that each show 33.
    /// </summary>
    private IEnumerator ShowEnemyDamageHitAnim(Hashtable _parameter) {
        ZZDP_Game dpGame = ZZGlobalSingletonData<ZZDP_Game>.Instance;

        List<Point2D> damagedTiles = (List<Point2D>)_parameter["damagedTiles"];
        int damagedValue = (int)_parameter["damagedValue"];
        List<int> tileValues = (List<int>)_parameter["tileValues"];
        bool isDamageCritical = (bool)_parameter["isDamageCritical"];
        List<Point2D> path = _parameter["path"] as List<Point2D>;
        // Attack icons start from the cell at path[1], with that cell's tile depth.
        Point2D selectTileIndex = path[1];
        Vector3 attackIconPosition = CalcTilePosition(selectTileIndex.x, selectTileIndex.y);
        attackIconPosition.z = selectTileIndex.y * -10 - selectTileIndex.x - 1;

        int combo = dpGame.GetCurrentStage().CurrentCombo;
        // Clamping to at least 1 keeps the divisions below from dividing by zero when no combo is
        // counted.
        combo = Mathf.Max(combo, 1);

        GameObject originAttackIcon = Resources.Load<GameObject>("Panel - AttackIcon");

        ZZVRP_Tile vrpTile = null;
        int enemyIndex = -1;
        int enemyHp = -1;
        int hitDamage = damagedValue / combo;

        for(enemyIndex = 0; enemyIndex < damagedTiles.Count; ++enemyIndex) {
            Point2D pt = damagedTiles[enemyIndex];
            if(tileObjects[pt.y][pt.x] == null) {
                continue;
            }

            vrpTile = tileObjects[pt.y][pt.x].GetComponent<ZZVRP_Tile>();
            enemyHp = tileValues[enemyIndex];
            break;
        }
        enemyHp += damagedValue;

        float hitFreq = 0.3f / combo;

        for(int i = 0; i < combo; ++i) {
            // With no damaged cell holding an object, vrpTile stays null and every iteration skips
            // its wait as well, so the coroutine ends in the same frame.
            if(vrpTile == null) {
                continue;
            }

            GameObject attackIconObj = Instantiate(originAttackIcon, attackIconPosition, Quaternion.identity) as GameObject;
            Vector3 targetPosition = vrpTile.transform.position;
            targetPosition.z -= 10;
            // Each icon aims at a point up to 50 units from the enemy in x and y and 10 units
            // nearer on z.
            targetPosition.x += Random.Range(-50f, 50f);
            targetPosition.y += Random.Range(-50f, 50f);

            if(i == combo - 1) {
                enemyHp -= hitDamage + damagedValue % combo;
            } else {
                enemyHp -= hitDamage;
            }
            attackIconObj.GetComponent<ZZVRP_AttackIcon>().ShowAttackIcon(vrpTile, enemyHp, hitDamage, targetPosition, isDamageCritical);

            yield return new WaitForSeconds(hitFreq);
        }
    }

    public void ShowExtraAttack(Hashtable _parameter) {
        StartCoroutine(ShowExtraAttackFX(_parameter));
    }

    /// <summary>
    /// After 0.1 s, applies the same damage value to each damaged cell that holds an object, paired
    /// with its own entry in "tileValues", and plays the extra-attack display on it.
    /// </summary>
    public IEnumerator ShowExtraAttackFX(Hashtable _parameter) {

        yield return new WaitForSeconds(0.1f);

        List<Point2D> damagedTiles = (List<Point2D>)_parameter["damagedTiles"];
        int damagedValue = (int)_parameter["damagedValue"];
        List<int> tileValues = (List<int>)_parameter["tileValues"];
        bool isDamageCritical = (bool)_parameter["isDamageCritical"];

        for(int i = 0; i < damagedTiles.Count; ++i) {
            Point2D pt = damagedTiles[i];
            if(tileObjects[pt.y][pt.x] == null) {
                continue;
            }

            ZZVRP_Tile vrpTile = tileObjects[pt.y][pt.x].GetComponent<ZZVRP_Tile>();
            vrpTile.ShowDamagedMonsterTile(damagedValue, tileValues[i], isDamageCritical, true);
            vrpTile.ShowExtraAttack();
        }
    }

    /// <summary>
    /// Over-kill counterpart that runs at once, with no delay and no extra-attack effect.
    /// </summary>
    public void ShowEnemyDamageOverKill(Hashtable _parameter) {
        List<Point2D> damagedTiles = (List<Point2D>)_parameter["damagedTiles"];
        int damagedValue = (int)_parameter["damagedValue"];
        List<int> tileValues = (List<int>)_parameter["tileValues"];
        bool isDamageCritical = (bool)_parameter["isDamageCritical"];

        for(int i = 0; i < damagedTiles.Count; ++i) {
            Point2D pt = damagedTiles[i];
            if(tileObjects[pt.y][pt.x] == null) {
                continue;
            }

            ZZVRP_Tile vrpTile = tileObjects[pt.y][pt.x].GetComponent<ZZVRP_Tile>();
            vrpTile.ShowDamagedMonsterTileOverKill(damagedValue, tileValues[i], isDamageCritical);
        }
    }

    /// <summary>
    /// Shows where the next blitz group will land. The position list is taken from "previewTiles"
    /// by reference, so DestroyBlitzPreviewTile clearing it also empties the caller's list. Each
    /// object comes from GetTileFromPool, so a cell that already has a grid object reuses that
    /// object.
    /// </summary>
    public void ShowBlitzPreviewTile(Hashtable _parameter) {
        blitzPreviewTileObjects.Clear();
        currentBlitzPreviewPosition = (List<Point2D>)_parameter["previewTiles"];
        int leftPopTileCount = (int)_parameter["leftPopTileCount"];

        GameObject originTileObj = Resources.Load<GameObject>("Panel - Tile");

        for(int i = 0; i < currentBlitzPreviewPosition.Count; ++i) {
            Point2D pt = currentBlitzPreviewPosition[i];

            Vector3 tilePosition = CalcTilePosition(pt.x, pt.y);
            // Preview depth is the tile depth plus 101: cell (2,3) gets 68, against -33 for its
            // tile.
            tilePosition.z = pt.y * -10f - pt.x + 100;

            GameObject tileObj = GetTileFromPool(pt, originTileObj);
            tileObj.transform.parent = this.transform;
            tileObj.transform.localPosition = tilePosition;

            tileObj.SendMessage("ShowBlitzPreviewTile", leftPopTileCount);

            blitzPreviewTileObjects.Add(tileObj);
        }

        StartCoroutine(UpdateBlitzPreviewTileAnim());
    }

    /// <summary>
    /// Sets each preview to full alpha and stops its coroutines, then ramps alpha by elapsed /
    /// GameDefine.BlitzTileSpawnTime once per frame until the elapsed time passes the spawn time,
    /// so the last value can slightly exceed 1. With a 1 s spawn time at 60 frames per second,
    /// alpha rises about 0.017 per frame. The scene then receives "OnCompletePreviewTileAnim".
    /// </summary>
    private IEnumerator UpdateBlitzPreviewTileAnim() {
        List<ZZVRP_Tile> previewTiles = new List<ZZVRP_Tile>();
        blitzPreviewTileObjects.ForEach((item) => { previewTiles.Add(item.GetComponent<ZZVRP_Tile>()); });
        previewTiles.ForEach((item) => {
            item.UpdateBlitzPreviewTileWithAlpha(1f);
            item.StopAllCoroutines();
        });

        float previewElapseTime = 0;
        while(previewElapseTime <= GameDefine.BlitzTileSpawnTime) {
            previewElapseTime += Time.deltaTime;

            previewTiles.ForEach((item) => {
                item.UpdateBlitzPreviewTileWithAlpha(previewElapseTime / GameDefine.BlitzTileSpawnTime);
            });
            yield return new WaitForEndOfFrame();
        }

        ZZScene.Instance.SendMessage("OnCompletePreviewTileAnim");
    }    

    /// <summary>
    /// Forwards "leftPopTileCount" to each shown preview object.
    /// </summary>
    public void UpdateBlitzPreviewTile(Hashtable _parameter) {
        int leftPopTileCount = (int)_parameter["leftPopTileCount"];

        blitzPreviewTileObjects.ForEach((item) => {
            item.SendMessage("UpdateBlitzPreviewTile", leftPopTileCount);
        });
    }

    /// <summary>
    /// Only forgets the preview objects and positions, without destroying or hiding them; the next
    /// ShowBlitzTileGroup then takes objects from the grid instead.
    /// </summary>
    public void DestroyBlitzPreviewTile(Hashtable _parameter) {
        blitzPreviewTileObjects.Clear();
        currentBlitzPreviewPosition.Clear();
    }

    /// <summary>
    /// Reuses and reactivates the object already in the grid slot, and instantiates only when the
    /// slot is null. It neither parents the object nor stores it in the grid, so callers must do
    /// that.
    /// </summary>
    private GameObject GetTileFromPool(Point2D _position, GameObject _tilePrefab) {
        GameObject tileObj = null;
        if(tileObjects[_position.y][_position.x] == null) {
            tileObj = Instantiate(_tilePrefab) as GameObject;
        } else {
            tileObj = tileObjects[_position.y][_position.x];
            tileObj.SetActive(true);
        }
        return tileObj;
    }

    /// <summary>
    /// Removes the cells the boss covers, then draws the boss at the first cell of "tilesAdded"
    /// through CreateEnemyTile, which also schedules every earlier enemy object for destruction.
    /// Finally it plays the appearance on the object now in that slot.
    /// </summary>
    public void ShowBlitzBossAppear(Hashtable _parameter) {
        ZZDP_BlitzStage dpStage = ZZGlobalSingletonData<ZZDP_Game>.Instance.GetCurrentStage() as ZZDP_BlitzStage;

        List<ZZDP_TileEnemy> dpTileEnemiesExisted = new List<ZZDP_TileEnemy>();
        List<Point2D> tilesAdded = (List<Point2D>)_parameter["tilesAdded"];

        List<List<ZZDP_Tile>> dpTiles = dpStage.Tiles.TileTable;
        List<List<Point2D>> tilesRemoved = (List<List<Point2D>>)_parameter["tilesRemoved"];
        RemoveTileByEnemy(tilesRemoved);

        //Only one tile is added
        Point2D addedTile = tilesAdded[0];
        ZZDP_TileEnemy dpEnemyTile = dpTiles[addedTile.y][addedTile.x] as ZZDP_TileEnemy;
        dpTileEnemiesExisted.Add(dpEnemyTile);
        CreateEnemyTile(dpTileEnemiesExisted, tilesAdded);

        //Play boss-appear animation
        tileObjects[addedTile.y][addedTile.x].SendMessage("ShowBlitzBossAppear", dpEnemyTile);
    }

    /// <summary>
    /// Hides the target ring on every live enemy object.
    /// </summary>
    public void ShowComboBreak(Hashtable _parameter) {
        createdEnemyObjects.ForEach((item) => {
            if(item != null) {
                item.SendMessage("HideTargetRing", _parameter);
            }
        });
    }

    /// <summary>
    /// Starts the fever ring on the enemies and reflips the normal tiles; ShowBlitzFeverModeEnd
    /// reverses the ring with the same reflip.
    /// </summary>
    public void ShowBlitzFeverModeStart(Hashtable _parameter) {
        ShowBlitzFeverModeRing(_parameter);
        FlashTiles(_parameter);
    }

    public void ShowBlitzFeverModeEnd(Hashtable _parameter) {
        HideBlitzFeverModeRing(_parameter);
        FlashTiles(_parameter);
    }

    public void ShowBlitzFeverModeRing(Hashtable _parameter) {
        createdEnemyObjects.ForEach((item) => {
            if(item != null) {
                item.SendMessage("ShowBlitzFeverModeRing", _parameter);
            }
        });
    }

    public void HideBlitzFeverModeRing(Hashtable _parameter) {
        createdEnemyObjects.ForEach((item) => {
            if(item != null) {
                item.SendMessage("HideBlitzFeverModeRing", _parameter);
            }
        });
    }

    public void ShowEnemyOverKill(Hashtable _parameter) {
        Point2D pt = (Point2D)_parameter["enemyTilePosition"];
        tileObjects[pt.y][pt.x].SendMessage("ShowOverKill", _parameter);
    }

    /// <summary>
    /// Adds zModifier to each tracked enemy's z, so an enemy at -33 moves to -533;
    /// ShowEnemyTileBehind subtracts it again.
    /// </summary>
    public void ShowEnemyTileForward(Hashtable _parameter) {
        foreach(GameObject obj in createdEnemyObjects) {
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z + zModifier);
        }
    }

    public void ShowEnemyTileBehind(Hashtable _parameter) {
        foreach(GameObject obj in createdEnemyObjects) {
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z - zModifier);
        }
    }

    /// <summary>
    /// Sends the stop of the attack ring to every live enemy object.
    /// </summary>
    public void ShowBlitzGameOver(Hashtable _parameter) {
        createdEnemyObjects.ForEach((item) => {
            if(item != null) {
                item.SendMessage("ShowStopMonsterAttackRing", _parameter);
            }
        });
    }

    /// <summary>
    /// Only active objects in "removeTiles" play ShowRemoveTile, so inactive placeholders are left
    /// alone.
    /// </summary>
    public void ShowBlitzFeverExplode(Hashtable _parameter) {
        List<Point2D> removeTiles = _parameter["removeTiles"] as List<Point2D>;
        for(int i = 0; i < removeTiles.Count; ++i) {
            Point2D pt = removeTiles[i];
            if(tileObjects[pt.y][pt.x].activeSelf) {
                tileObjects[pt.y][pt.x].SendMessage("ShowRemoveTile", _parameter);
            }
        }
    }

    public void ShowBlitzFeverExplodeAll(Hashtable _parameter) {
        StartCoroutine(ShowFXBlitzFeverExplodeAll(_parameter));
    }

    /// <summary>
    /// removeTiles[0] is the hub: a line runs from it to every other active listed tile, each drawn
    /// as its own two-point path so no corners appear. After 0.3 s, ShowBlitzFeverExplode removes
    /// every active listed tile, the hub included.
    /// </summary>
    private IEnumerator ShowFXBlitzFeverExplodeAll(Hashtable _parameter) {
        List<Point2D> removeTiles = _parameter["removeTiles"] as List<Point2D>;
        List<Point2D> lineTiles = new List<Point2D>();
        for(int i = 1; i < removeTiles.Count; ++i) {
            Point2D pt = removeTiles[i];
            if(tileObjects[pt.y][pt.x].activeSelf) {
                lineTiles = new List<Point2D>();
                lineTiles.Add(removeTiles[0]);
                lineTiles.Add(pt);
                ShowTileLines(lineTiles);
            }
        }

        yield return new WaitForSeconds(0.3f);
        ShowBlitzFeverExplode(_parameter);
    }
}
