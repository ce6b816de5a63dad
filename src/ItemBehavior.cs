/*
 * Applies item pickups to CharacterControl while the runner overlaps them. Colliders on the Magnet
 * layer are switched to magnetic only during magnetic mode; any other collider with an Item is
 * handed OnEatItem, which plays a sound, applies the item by type and, if effects are on, spawns a
 * matching effect.
 */
using UnityEngine;

public class ItemBehavior : MonoBehaviour {

	private CharacterControl control;

	private Item item;

	private Transform fxRoot;

	void Start () {

		this.control = GetComponent<CharacterControl>();

		fxRoot = GameObject.FindGameObjectWithTag("Fx").transform;

	}

	void OnTriggerStay2D(Collider2D other) {

		if(other.gameObject.layer == LayerMask.NameToLayer("Magnet")) {


			if(this.control.isMagneticMode) {

				other.gameObject.GetComponent<MagnetRange>().ChangeToMagnetic(this.gameObject);

			}

		} else {

			// OnEatItem reads this field again for the effect position, so it must still hold the
			// item that invokes the callback.
			item = other.gameObject.GetComponent<Item>();

			if(item != null) {

				item.EatenItem(OnEatItem);

			}

		}

	}

	void OnEatItem(ItemType type, int amount) {

		Vector3 targetPosition = new Vector3(item.transform.position.x - 1.0f, item.transform.position.y, -5);

		switch(type) {
		case ItemType.AbsoulteHealth:
			SoundManager.PlaySound(SFX.HEAL);
			control.AddHP(amount);

			if(FXManager.GetState())
				FXManager.CreateFX(FX.HEAL, targetPosition, 0.5f, this.fxRoot);

			break;
		case ItemType.PercentHealth:
			SoundManager.PlaySound(SFX.HEAL);
			control.AddPercentHP(amount);

			if(FXManager.GetState())
				FXManager.CreateFX(FX.HEAL, targetPosition, 0.5f, this.fxRoot);
			break;
		case ItemType.GetMoney:
			SoundManager.PlaySound(SFX.COIN);
			control.SaveMoney(amount);

			if(FXManager.GetState())
				FXManager.CreateFX(FX.COIN, targetPosition, 0.5f, this.fxRoot);
			break;
		case ItemType.PowerUp:
			SoundManager.PlaySound(SFX.FOOD);
			control.AddPower(amount);

			if(FXManager.GetState())
				FXManager.CreateFX(FX.FOOD, targetPosition, 0.5f, this.fxRoot);
			break;

		case ItemType.Magnet:
			SoundManager.PlaySound(SFX.MAGNET);
			// ChangeMagneticMode ignores this amount and uses the character's magnetTime.
			control.ChangeMagneticMode(amount);

			if(FXManager.GetState())
				FXManager.CreateFX(FX.MAGNET, targetPosition, 0.5f, this.fxRoot);

			break;
		default:
			break;
		}

	}

}
