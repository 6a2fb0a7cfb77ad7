/*
 * Drops an item to rest. Start turns the field's count of free cells below the item into a height,
 * and the field counts the item as falling. Update lowers the item at a fixed speed until that
 * height is used up. It then renames the item after its nearest cell and asks the field to check
 * for items to destroy. An item that cannot fall and was not the last picked drops the component
 * at once.
 */
using System;
using UnityEngine;

public class ItemFaller : MonoBehaviour
{
	private const float FALL_SPEED = 6;

	private GameField field;
	private int fallSpace;
	private float fallHeight;

	private void Start()
	{
		field = GameObject.Find("Game field").GetComponent<GameField>();
		int fall = field.CountFallSpaceCells(gameObject.GetComponent<Item>());

		fallHeight = fall * field.ItemHeight;

		var item = gameObject.GetComponent<Item>();

		// Если высота падения равна 0 и этот предмет не собирается сдвигатся
		if (Mathf.Approximately(fallHeight, 0) && !item.LastPicked)
		{
			Destroy(this);
			return;
		}

		item.LastPicked = false;

		++field.FallingItemsCount;
	}

	private void Update()
	{
		float move = Time.deltaTime * FALL_SPEED;

		// Clamping stops the last step from overshooting: with 0.12 left and a step of 0.2, the
		// item moves 0.12 and lands exactly on its cell.
		if (move > fallHeight)
			move = fallHeight;

		fallHeight -= move;

		transform.localPosition = new Vector3(
			transform.localPosition.x,
			transform.localPosition.y - move,
			transform.localPosition.z);

		if (fallHeight <= 0)
		{
			var item = gameObject.GetComponent<Item>();

			int x, y;
			item.GetNearestIndices(out x, out y);
			item.UpdateIndexesAndName(x, y);

			DestroyImmediate(this);

			--field.FallingItemsCount;

			field.StartItemsDestroying();
		}
	}
}
