/*
 * Builds a grid of piece objects from a character map, then runs the puzzle's per-frame hover,
 * drag and win checks over that grid. Each cell's object is named "Item[row:column]", and the
 * space, fall and neighbour queries find cells by that name with GameObject.Find, so anything that
 * moves a piece must rename it, as Item does through UpdateIndexesAndName. Update routes mouse
 * hover, press and release to the piece under the cursor and then calls Win. The public counters
 * are read by Item to block drags while pieces move, and a non-zero WinCheckTimer arms the win
 * check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameField : MonoBehaviour
{
    public int FieldWidth { get; private set; }
    public int FieldHeight { get; private set; }
    public float ItemWidth { get; private set; }
    public float ItemHeight { get; private set; }
    /// <summary>
    /// Item.OnPick refuses to start a drag while either of these counts is above zero; Cleanup
    /// resets both to zero.
    /// </summary>
    public int DestroyingItemsCount { get; set; }
    public int FallingItemsCount { get; set; }
    /// <summary>
    /// Countdown in seconds used by Win; zero means no check is pending.
    /// </summary>
    public float WinCheckTimer { get; set; }
    public int Moves { get; set; }
    /// <summary>
    /// Whole seconds of play since the last Cleanup; the cast drops the fraction, so 61.9 seconds
    /// reads as 1:01.
    /// </summary>
    public TimeSpan PlayTime
    {
        get { return new TimeSpan(0, 0, 0, (int) _playTime, 0); }
    }

    private float _playTime;

    /// <summary>
    /// _selectedItem is the hovered piece that got OnSelect; _pickedItem is the piece being
    /// dragged, held from button press to release. Both refer to the root object whose name starts
    /// with "Item", not to a child collider.
    /// </summary>
    GameObject _selectedItem;
    GameObject _pickedItem;

    /// <summary>
    /// Rebuilds the field from rows of characters. Row index i becomes local y and column j becomes
    /// local x, so row 0 is the bottom row that CountFallSpaceCells scans down to. '-' leaves a
    /// cell empty, '*' makes a fixed block, and any other character loads the realm's piece prefab
    /// of that name.
    /// </summary>
    public void Init(char[][] newData)
    {
        var game = GameObject.Find("Game").GetComponent<Game>();

        // The old field is cleared even when the new data is empty, so an empty map leaves no
        // pieces.
        Cleanup();

        if (newData == null || newData.Length == 0)
            return;

        // Width comes from the first row only, while the loop below uses each row's own length.
        FieldWidth = newData[0].Length;
        FieldHeight = newData.Length;

        // All cells share one size, the largest collider extent of any piece prefab, so the
        // spacing fits the biggest piece.
        Bounds maxItemBounds = CalculateMaxItemSize();
        ItemWidth = maxItemBounds.size.x;
        ItemHeight = maxItemBounds.size.y;

        for (int i = 0; i < newData.Length; i++)
        {
            for (int j = 0; j < newData[i].Length; j++)
            {
                char itemName = newData[i][j];

                if(itemName == '-')
                    continue;

                string s = itemName.ToString();
                // For example, a '3' in a realm named R loads "R.Item.3", and a '*' loads
                // "R.Item.Block".
                string resourceName = game.GetCurrentLevel().RealmName + ".Item." + (s == "*" ? "Block" : s);

                var prefab = (GameObject) Resources.Load(resourceName);
                GameObject currItem = (GameObject) Instantiate(prefab);
                currItem.transform.parent = transform;
                currItem.transform.localPosition = new Vector3(j*ItemWidth, i*ItemHeight, 0);
                currItem.transform.localRotation = Quaternion.identity;

                // This name is the cell's lookup key for every GameObject.Find in this class, and
                // it must stay in step with the indices set below.
                currItem.name = "Item[" + i + ":" + j + "]";

                // Only movable pieces get the tag. Their direct children are tagged too, because
                // the raycast in Update may hit a child collider and then climbs the parent chain
                // to the piece.
                if (newData[i][j] != '*')
                {
                    currItem.tag = "DragableItem";

                    for (int k = 0; k < currItem.transform.GetChildCount(); k++)
                    {
                        currItem.transform.GetChild(k).tag = "DragableItem";
                    }
                }

                Item item = currItem.AddComponent<Item>();
                item.WidthIndex = j;
                item.HeightIndex = i;
                item.Name = itemName;

                // Blocks get no tag, so they are never hovered or picked; they take the Floater
                // and BlockShaker behaviours instead.
                if (newData[i][j] == '*')
                {
                    currItem.AddComponent<Floater>();
                    currItem.AddComponent<BlockShaker>();
                }
            }
        }

        // This realm-specific placement object supplies the field's world position and rotation
        // through GetNext.
        GameObject rootPosRes =
            (GameObject) Instantiate(Resources.Load(game.GetCurrentLevel().RealmName + ".RootPositions"));
        rootPosRes.name = game.GetCurrentLevel().RealmName + ".RootPositions";

        Vector3 pos;
        Quaternion rot;
        rootPosRes.GetComponent<RootPositions>().GetNext(out pos, out rot);
        transform.position = pos;
        transform.rotation = rot;

        CreateHelperPlane();
    }

    /// <summary>
    /// Adds a large, invisible plane under the field for GetPointOnHelperPlane to hit by name. The
    /// renderer is off, but the primitive keeps its collider, so raycasts still find it. The
    /// quarter turn (0.5π radians) about the local x axis turns Unity's flat XZ plane into the
    /// field's XY plane, where the pieces lie.
    /// </summary>
    private void CreateHelperPlane()
    {
        var primitive = GameObject.CreatePrimitive(PrimitiveType.Plane);
        primitive.name = "Helper plane";
        primitive.renderer.enabled = false;
        primitive.transform.parent = transform;
        primitive.transform.localScale = new Vector3(100, 100, 100);
        primitive.transform.localPosition = Vector3.zero;
        primitive.transform.localRotation = Quaternion.identity;
        primitive.transform.RotateAroundLocal(Vector3.left, 0.5f*Mathf.PI);
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so DetachChildren is what empties the
    /// child list at once. Without it, a following Init would still see the old pieces as children.
    /// </summary>
    public void Cleanup()
    {
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        transform.DetachChildren();

        DestroyingItemsCount = 0;
        FallingItemsCount = 0;
        WinCheckTimer = 0;
        Moves = 0;

        _playTime = 0;
    }

    /// <summary>
    /// Instantiates every piece prefab the realm has (digits 0 to 9 and Block, skipping missing
    /// ones). It moves each collider's bounds to the origin and merges them, so the result's size
    /// on each axis is the largest size any collider has on that axis. For example, colliders of
    /// size (1,2,1) and (2,1,1) give (2,2,1). If no collider is found, the size stays zero.
    /// </summary>
    static Bounds CalculateMaxItemSize()
    {
        Bounds maxItemBounds = new Bounds(Vector3.zero, Vector3.zero);

        var game = GameObject.Find("Game").GetComponent<Game>();

        List<GameObject> tempItems = new List<GameObject>();

        string[] itemNames = new []{"1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Block"};

        for (uint itemIndex = 0; itemIndex < itemNames.Length; itemIndex++)
        {
            GameObject prefab =
                (GameObject) Resources.Load(game.GetCurrentLevel().RealmName + ".Item." + itemNames[itemIndex]);

            if(!prefab)
                continue;

            GameObject obj = (GameObject) Instantiate(prefab);
            tempItems.Add(obj);
        }

        foreach (GameObject tempItem in tempItems)
        {
            // The Union with the root collider removes a duplicate of it, and Where drops a
            // missing root collider.
            List<Collider> colliders =
                tempItem.GetComponentsInChildren<Collider>().
                    Union(new[] {tempItem.collider}).
                    Where(c => c != null).
                    ToList();

            foreach (Collider col in colliders)
            {
                var curBounds = col.bounds;
                curBounds.center = Vector3.zero;
                maxItemBounds.Encapsulate(curBounds);
            }
        }

        // The temporary copies are only there to be measured and are destroyed before returning.
        while (tempItems.Count > 0)
        {
            Destroy(tempItems[0]);
            tempItems.RemoveAt(0);
        }

        return maxItemBounds;
    }

    /// <summary>
    /// Returns, in local units, how far the piece may slide left and right along its row. Each scan
    /// starts from the distance to the field edge and walks outward cell by cell. It stops at the
    /// first occupied cell in the row, where the room is the empty cells in between. Above the
    /// bottom row it also stops at the first cell with nothing under it, and the room then reaches
    /// into that cell. Example: a piece at column 3 of row 2, with column 2 empty and nothing
    /// beneath it, gets left = 1 × ItemWidth.
    /// </summary>
    public void GetItemAvailableSpace(Item item, out float left, out float right)
    {
        left = ItemWidth*item.WidthIndex;
        right = ItemWidth*(FieldWidth - item.WidthIndex - 1);

        if (item.WidthIndex == 0)
        {
            left = 0;
        }
        else
        {
            for (int i = item.WidthIndex - 1; i >= 0; i--)
            {
                var nextItem = GameObject.Find("Item[" + item.HeightIndex + ":" + i + "]");

                if (nextItem != null)
                {
                    left = ItemWidth*(item.WidthIndex - i - 1);
                    break;
                }

                nextItem = GameObject.Find("Item[" + (item.HeightIndex - 1) + ":" + i + "]");

                if (item.HeightIndex != 0 && nextItem == null)
                {
                    left = ItemWidth*(item.WidthIndex - i);
                    break;
                }
            }
        }

        // For the last column the loop below has no cells to visit, so right keeps its starting
        // value of zero.
        if (item.WidthIndex == FieldWidth)
        {
            right = 0;
        }
        else
        {
            for (int i = item.WidthIndex + 1; i < FieldWidth; i++)
            {
                var nextItem = GameObject.Find("Item[" + item.HeightIndex + ":" + i + "]");

                if (nextItem != null)
                {
                    right = ItemWidth*(i - item.WidthIndex - 1);
                    break;
                }

                nextItem = GameObject.Find("Item[" + (item.HeightIndex - 1) + ":" + i + "]");

                if (item.HeightIndex != 0 && nextItem == null)
                {
                    right = ItemWidth*(i - item.WidthIndex);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts the empty cells below the piece down to the nearest block or the bottom. Every cell
    /// scanned adds one, and every non-block piece found is subtracted, since those pieces fall
    /// too. Example: below a piece in row 3 lie an empty row 2, a piece in row 1 and an empty row
    /// 0, giving 3 − 1 = 2. Returns -1 for indices outside the field and 0 on the bottom row.
    /// </summary>
    public int CountFallSpaceCells(Item item)
    {
        if (item.WidthIndex < 0 || item.WidthIndex >= FieldWidth || item.HeightIndex < 0 || item.HeightIndex >= FieldHeight)
            return -1;

        if (item.HeightIndex == 0)
            return 0;

        int result = 0;
        int itemsBelowCount = 0;
        for (int i = item.HeightIndex - 1; i >= 0; i--)
        {
            GameObject curItem = GameObject.Find("Item[" + i + ":" + item.WidthIndex + "]");

            if (!curItem)
            {
                result++;
            }
            else
            {
                if (curItem.GetComponent<Item>() &&
                    curItem.GetComponent<Item>().Name == '*')
                {
                    break;
                }
                else
                {
                    result++;
                    itemsBelowCount++;
                }
            }
        }

        result = result - itemsBelowCount;
        if (result < 0)
            result = 0;

        return result;
    }

    /// <summary>
    /// Returns [row, column] pairs of same-named pieces directly left, right, below and above, in
    /// that order; diagonal cells don't count.
    /// </summary>
    public List<int[]> GetNearbySimilarItems(Item item)
    {
        List<int[]> result = new List<int[]>();

        GameObject check = GameObject.Find("Item[" + (item.HeightIndex) + ":" + (item.WidthIndex - 1) + "]");
        if (item.WidthIndex > 0 && check && check.GetComponent<Item>().Name == item.Name)
        {
            result.Add(new []{item.HeightIndex, item.WidthIndex - 1});
        }
        check = GameObject.Find("Item[" + (item.HeightIndex) + ":" + (item.WidthIndex + 1) + "]");
        if (item.WidthIndex < FieldWidth - 1 && check && check.GetComponent<Item>().Name == item.Name)
        {
            result.Add(new[] { item.HeightIndex, item.WidthIndex + 1 });
        }
        check = GameObject.Find("Item[" + (item.HeightIndex - 1) + ":" + (item.WidthIndex) + "]");
        if (item.HeightIndex > 0 && check && check.GetComponent<Item>().Name == item.Name)
        {
            result.Add(new[] { item.HeightIndex - 1, item.WidthIndex });
        }
        check = GameObject.Find("Item[" + (item.HeightIndex + 1) + ":" + (item.WidthIndex) + "]");
        if (item.HeightIndex < FieldHeight - 1 && check && check.GetComponent<Item>().Name == item.Name)
        {
            result.Add(new[] { item.HeightIndex + 1, item.WidthIndex });
        }

        return result;
    }

    /// <summary>
    /// Gives every draggable child an ItemFaller unless it already has one. Blocks and the helper
    /// plane lack the tag and are skipped.
    /// </summary>
    public void StartItemsFall()
    {
        for (int i = transform.GetChildCount() - 1; i >= 0; i--)
        {
            if (transform.GetChild(i).tag != "DragableItem")
                continue;

            var currObj = transform.GetChild(i).gameObject;
            if (currObj.GetComponent<ItemFaller>() == null)
            {
                currObj.AddComponent<ItemFaller>();
            }
        }
    }

    /// <summary>
    /// Does nothing while any ItemFaller remains under the field, so matches are only checked once
    /// falling has ended. Every non-block piece with a same-named neighbour is marked first, and
    /// destroyers are attached only after all marks are set, so each piece is judged on the same
    /// grid. A match marks both pieces, since each finds the other.
    /// </summary>
    public void StartItemsDestroying()
    {
        var itemFallersOnScene = GetComponentsInChildren<ItemFaller>();
        if (itemFallersOnScene.Length > 0)
            return;

        Item[] itemList = GetComponentsInChildren<Item>();
        foreach (Item item in itemList)
        {
            if(item.Name == '*')
                continue;

            List<int[]> nears = GetNearbySimilarItems(item);
            if (nears.Count > 0)
            {
                item.ToDestroy = true;
            }
        }

        foreach (Item curItem in itemList)
        {
            if (curItem.ToDestroy)
            {
                var item = curItem.gameObject;
                item.AddComponent<ItemDestroyer>();
            }
        }
    }

    /// <summary>
    /// Runs each frame from Update. A non-zero WinCheckTimer counts down, and once it reaches zero
    /// or less the level is won only if no non-block piece remains. While pieces remain, the timer
    /// stays below zero and the check repeats every frame: 0.5 counts down to -0.01 and fails, then
    /// runs again at -0.03, and so on. On a win, progress is saved, blocks fade, and the in-game UI
    /// is replaced by Final on the last available level or by LevelCompleteUI otherwise. The timer
    /// then goes back to zero so this happens once.
    /// </summary>
    public void Win()
    {
        if (Mathf.Approximately(WinCheckTimer, 0))
            return;

        WinCheckTimer -= Time.deltaTime;
        if (WinCheckTimer <= 0)
        {
            for (int i = transform.GetChildCount() - 1; i >= 0; i--)
            {
                var obj = transform.GetChild(i).gameObject;
                if (obj.GetComponent<Item>() && obj.GetComponent<Item>().Name != '*')
                    return;
            }

            var game = GameObject.Find("Game").GetComponent<Game>();
            game.GetCurrentLevel().Progress = 1;
            game.SaveConfig();

            FadeBricks();

            GameObject camera = GameObject.Find("Main camera");
            Destroy(camera.GetComponent<IngameUI>());

            if (game.GetCurrentLevelNumber() == game.GetLastAvailableLevelNumber())
            {
                camera.AddComponent<Final>();
            }
            else
            {
                camera.AddComponent<LevelCompleteUI>();
            }

            WinCheckTimer = 0;
        }
    }

    private void FadeBricks()
    {
        for(int i = transform.GetChildCount() - 1; i>=0; i--)
        {
            var obj = transform.GetChild(i).GetComponent<Item>();
            if (obj && obj.Name == '*')
            {
                obj.gameObject.AddComponent<BlockFader>();
            }
        }
    }

    public Vector3 GetPointOnHelperPlaneAbsolute()
    {
        return GetPointOnHelperPlane(true);
    }

    /// <summary>
    /// Returns where the mouse ray meets the helper plane, either in world space or, by default, in
    /// the field's local space, which is how Item measures drags. RaycastAll lets the plane be
    /// found even behind other colliders; if the plane isn't hit, the result is Vector3.zero.
    /// </summary>
    public Vector3 GetPointOnHelperPlane(bool absolutePos = false)
    {
        Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in hits.Where(hit => hit.collider.gameObject.name == "Helper plane"))
        {
            return absolutePos ? hit.point : transform.InverseTransformPoint(hit.point);
        }

        return Vector3.zero;
    }

    void Update()
    {
        _playTime += Time.deltaTime;

        Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        bool rayHit = Physics.Raycast(ray, out hitInfo);

        // Hover only changes while nothing is picked; during a drag the else branch unselects the
        // hovered piece. Item.OnSelect ignores repeat calls, so calling it every frame over the
        // same piece has no further effect.
        if (!_pickedItem && rayHit && hitInfo.collider.gameObject.tag == "DragableItem")
        {
            if (hitInfo.collider.gameObject != _selectedItem && _selectedItem != null)
            {
                _selectedItem.GetComponent<Item>().OnUnselect();
            }

            _selectedItem = hitInfo.collider.gameObject;

            // The hit collider may belong to a child object, so the parent chain is climbed to the
            // piece root named "Item[...]".
            while (!_selectedItem.name.StartsWith("Item"))
            {
                _selectedItem = _selectedItem.transform.parent.gameObject;
            }

            _selectedItem.GetComponent<Item>().OnSelect();
        }
        else
        {
            if (_selectedItem != null)
            {
                _selectedItem.GetComponent<Item>().OnUnselect();
                _selectedItem = null;
            }
        }
        // The button is tested as held, not as just pressed, so holding it and then moving onto a
        // piece also picks that piece. The pick lasts until the button is up, which calls
        // OnRelease once.
        if (Input.GetMouseButton(0))
        {
            if (!_pickedItem && rayHit && hitInfo.collider.gameObject.tag == "DragableItem")
            {
                _pickedItem = hitInfo.collider.gameObject;
                while (!_pickedItem.name.StartsWith("Item"))
                {
                    _pickedItem = _pickedItem.transform.parent.gameObject;
                }
                
                _pickedItem.GetComponent<Item>().OnPick();
            }
        }
        else
        {
            if (_pickedItem != null)
            {
                _pickedItem.GetComponent<Item>().OnRelease();
                _pickedItem = null;
            }
        }

        Win();
    }
}
