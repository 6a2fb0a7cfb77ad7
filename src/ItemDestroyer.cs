/*
 * Swaps an item for an explosion at its spot under the game field, unselects and releases it,
 * hides the helper's arrows and removes it at once. The field's destroying counter is raised
 * before this and lowered after it. When the counter is back at zero, the field sets a half-second
 * win check and starts the items falling.
 */
using UnityEngine;

public class ItemDestroyer : MonoBehaviour
{
	private void Start()
	{
		var f = GameObject.Find("Game field").GetComponent<GameField>();

		++f.DestroyingItemsCount;

		var explosionRes = (GameObject)Resources.Load("Item explosion");
		var explosion = (GameObject)Instantiate(explosionRes);
		explosion.transform.parent = f.gameObject.transform;
		explosion.transform.localPosition = gameObject.transform.localPosition;
		explosion.transform.localRotation = Quaternion.identity;

		var item = gameObject.GetComponent<Item>();
		item.OnUnselect();
		item.OnRelease();

		if (Item.Helper != null)
		{
			Item.Helper.SetLeftArrowEnabled(false);
			Item.Helper.SetRightArrowEnabled(false);
		}

		DestroyImmediate(gameObject);

		--f.DestroyingItemsCount;

		if (f.DestroyingItemsCount == 0)
		{
			f.WinCheckTimer = 0.5f;
			f.StartItemsFall();
		}
	}
}
