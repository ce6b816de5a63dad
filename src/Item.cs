using UnityEngine;

/// <summary>
/// An item on the course. It is eaten once: the callback gets its type and amount, then it is gone.
/// </summary>
public class Item : MonoBehaviour {

	public ItemType type;
	public int amount;

	private bool isEaten;

	public void EatenItem(System.Action<ItemType, int> callback) {

		if(isEaten) return;

		isEaten = true;
		callback(type, amount);
		Destroy(gameObject);
	}
}
