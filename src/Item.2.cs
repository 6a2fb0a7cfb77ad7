using System;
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

public class ItemExplosion : MonoBehaviour
{
	private void Start()
	{
		particleEmitter.Emit(1);
		particleEmitter.emit = false;

		var particles = (Particle[])particleEmitter.particles.Clone();
		for (int i = 0; i < particles.Length; ++i)
		{
			var axis = (Camera.mainCamera.transform.position - transform.position).normalized;
			axis = transform.InverseTransformDirection(axis);

			particles[i].position = axis;
			particles[i].energy = 1;
		}

		particleEmitter.particles = particles;
	}

	private void Update()
	{
		if (particleEmitter.particleCount == 0)
		{
			Destroy(gameObject);
		}
	}
}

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
			UnityEngine.Object.Destroy(this);
			return;
		}

		item.LastPicked = false;

		++field.FallingItemsCount;
	}

	private void Update()
	{
		float move = Time.deltaTime * FALL_SPEED;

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
