/*
 * Handles hover, drag and drop for one grid piece; GameField's Update calls OnSelect, OnUnselect,
 * OnPick and OnRelease. While the piece is picked, Update slides it only along its row, within the
 * room GetItemAvailableSpace reported, and renames it as it moves so GameField's name lookups
 * follow it. On release the piece snaps to the nearest cell and every draggable piece is set
 * falling. A single ItemHelper shared by all pieces shows arrows on the first level.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    const float FallSpeed = 6f;

    /// <summary>
    /// Shared by every Item. It is created by the first Item to start on level 0 and destroyed by
    /// the first Item to start on any other level.
    /// </summary>
    public static ItemHelper Helper;

    public int WidthIndex { get; set; }
    public int HeightIndex { get; set; }
    public bool LastPicked { get; set; }
    public bool ToDestroy { get; set; }
    /// <summary>
    /// The piece's map character; '*' marks a block, which ignores all input.
    /// </summary>
    public char Name { get; set; }

    private GameField _field;
    private Game _game;
    bool _selected;
    bool _picked;
    /// <summary>
    /// Offset in field-local units between the mouse point on the helper plane and the piece's
    /// position when it was picked, so the piece doesn't jump to the cursor.
    /// </summary>
    Vector3 _mousePickDelta;
    int _pickWidthInd;
    int _pickHeightInd;
    /// <summary>
    /// Room left to slide each way, in local units. While dragging, the two change by the same
    /// delta in opposite directions.
    /// </summary>
    float _slideLeftSpace;
    float _slideRightSpace;

    /// <summary>
    /// Ignored for blocks, for pieces that are falling or being destroyed, and for repeat calls.
    /// </summary>
    public void OnSelect()
    {
        if(Name == '*')
            return;

        if (GetComponent<ItemFaller>() != null || GetComponent<ItemDestroyer>() != null)
            return;


        if (_selected)
            return;

        if (Helper != null)
        {
            Helper.transform.position = this.transform.position;
            Helper.transform.rotation = _field.transform.rotation;
            _field.GetItemAvailableSpace(this, out _slideLeftSpace, out _slideRightSpace);
            // The left arrow is tied to room on the right, and the right arrow to room on the
            // left.
            Helper.SetLeftArrowEnabled(_slideRightSpace > 0);
            Helper.SetRightArrowEnabled(_slideLeftSpace > 0);
        }

        _selected = true;
    }

    public void OnUnselect()
    {
        if (!_selected)
            return;

        if (Name == '*')
            return;

        if (GetComponent<ItemFaller>() != null || GetComponent<ItemDestroyer>() != null)
            return;

        if (Helper != null)
        {
            Helper.SetLeftArrowEnabled(false);
            Helper.SetRightArrowEnabled(false);
        }

        _selected = false;
    }

    public void OnPick()
    {
        if (Name == '*')
            return;

        if (GetComponent<ItemFaller>() != null || GetComponent<ItemDestroyer>() != null)
            return;

        // No drag may start while any piece is still being destroyed or falling.
        if (_field.DestroyingItemsCount > 0 || _field.FallingItemsCount > 0)
            return;

        _mousePickDelta = _field.GetPointOnHelperPlane() - transform.localPosition;
        _mousePickDelta.z = 0;
        // Room is measured once when the piece is picked, and Update then uses it up as the piece
        // moves.
        _field.GetItemAvailableSpace(this, out _slideLeftSpace, out _slideRightSpace);

        _picked = true;
        _pickWidthInd = WidthIndex;
        _pickHeightInd = HeightIndex;
    }

    /// <summary>
    /// Snaps the piece to the nearest cell and renames it. A move is counted only if that cell
    /// differs from the one it was picked from, and then every piece is set falling.
    /// </summary>
    public void OnRelease()
    {
        if (!_picked)
            return;
        _picked = false;

        LastPicked = true;
        int nearestWidthInd, nearestHeightInd;
        GetNearestIndices(out nearestWidthInd, out nearestHeightInd);

        transform.localPosition = GetNearestNormalizedPos(nearestWidthInd, nearestHeightInd);

        UpdateIndexesAndName(nearestWidthInd, nearestHeightInd);

        if (WidthIndex != _pickWidthInd || HeightIndex != _pickHeightInd)
        {
            _field.Moves++;
        }

        if (Helper != null)
        {
            Helper.SetLeftArrowEnabled(false);
            Helper.SetRightArrowEnabled(false);
        }

        _field.StartItemsFall();
    }

	// Use this for initialization
	void Start ()
	{
        // The Helper is kept only on level 0; other levels remove any Helper left over.
        _field = transform.parent.GetComponent<GameField>();
	    _game = GameObject.Find("Game").GetComponent<Game>();

	    bool newRealm = _game.GetCurrentLevelNumber() == 0;

        if (newRealm)
        {
            if (Helper == null)
            {
                var prefab = (GameObject)Resources.Load("Item helper");
                GameObject obj = (GameObject)Instantiate(prefab);

                obj.transform.position = transform.position;
                obj.transform.rotation = transform.rotation;

                Helper = obj.GetComponent<ItemHelper>();

                Helper.SetLeftArrowEnabled(false);
                Helper.SetRightArrowEnabled(false);
            }
        }
	    else
	    {
	        if (Helper != null)
	        {
                Destroy(Helper.gameObject);
	            Helper = null;
	        }
	    }
    }
	
	// Update is called once per frame
	void Update () 
    {
        // While picked, the piece follows the mouse along x only. The nearest cell is read before
        // moving, so the name set at the end lags one frame behind the position. Each delta is cut
        // to the remaining room: with 1.0 of room on the right and a mouse delta of 1.5, the delta
        // becomes 1.0, the right room drops to 0 and the left room grows by 1.0.
        if(Name == '*')
            return;

	    if (_picked)
	    {
            int newWidthInd, newHeightInd;
	        GetNearestIndices(out newWidthInd, out newHeightInd);

            Vector3 newMousePos = _field.GetPointOnHelperPlane() - _mousePickDelta;
	        Vector3 delta = newMousePos - transform.localPosition;
	        delta.y = delta.z = 0;

	        if (delta.x > 0)
	        {
	            if (_slideRightSpace - delta.x <= 0)
	            {
	                delta.x = _slideRightSpace;
	            }
	            _slideRightSpace = _slideRightSpace - delta.x;
	            _slideLeftSpace = _slideLeftSpace + delta.x;
	        }
            else if (delta.x <= 0)
            {
                if (_slideLeftSpace + delta.x <= 0)
                {
                    delta.x = -_slideLeftSpace;
                }
                _slideLeftSpace = _slideLeftSpace + delta.x;
                _slideRightSpace = _slideRightSpace - delta.x;
            }

	        transform.localPosition = transform.localPosition + delta;

	        if (Helper != null)
	        {
                Helper.transform.position = this.transform.position;
                Helper.SetLeftArrowEnabled(_slideRightSpace > 0);
                Helper.SetRightArrowEnabled(_slideLeftSpace > 0);
	        }

	        UpdateIndexesAndName(newWidthInd, newHeightInd);
        }
	}

    /// <summary>
    /// Divides the local position by the cell size and rounds; for example, x = 2.6 with a width of
    /// 1 gives column 3.
    /// </summary>
    public void GetNearestIndices(out int widthInd, out int heightInd)
    {
        widthInd = Mathf.RoundToInt(transform.localPosition.x / _field.ItemWidth);
        heightInd = Mathf.RoundToInt(transform.localPosition.y / _field.ItemHeight);
    }

    public Vector3 GetNearestNormalizedPos(int nearestWidthInd, int nearestHeightInd)
    {
        return new Vector3(nearestWidthInd * _field.ItemWidth, nearestHeightInd * _field.ItemHeight, 0);
    }

    /// <summary>
    /// True when the piece is within half a cell of the given position on both x and y.
    /// </summary>
    public bool IsCloseToNormalizedPos(Vector3 normalizedPos)
    {
        var delta = transform.localPosition - normalizedPos;

        return Mathf.Abs(delta.x) <= _field.ItemWidth/2 && Mathf.Abs(delta.y) <= _field.ItemHeight/2;
    }

    /// <summary>
    /// Must produce the same "Item[row:column]" form that GameField.Init uses, since all cell
    /// lookups go by name.
    /// </summary>
    void UpdateName()
    {
        name = "Item[" + HeightIndex + ":" + WidthIndex + "]";
    }

    public void UpdateIndexesAndName(int newWidthInd, int newHeightInd)
    {
        WidthIndex = newWidthInd;
        HeightIndex = newHeightInd;
        UpdateName();
    }
}
