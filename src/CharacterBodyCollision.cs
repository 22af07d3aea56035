/*
 * Counts how many wall triggers on each side overlap the character's body by raising the matching
 * PlayerController Block counter on enter and lowering it on exit. Counting instead of a flag
 * keeps a side blocked until every overlapping wall on it is left. Only the Character owner
 * reacts.
 */
using UnityEngine;

public class CharacterBodyCollision : MonoBehaviour {

	public enum Owner {
		Character,
		Enemies
	}
	public Owner BodyOwner;

	private PlayerController _PlayerController;

	// Use this for initialization
	void Start () {
		// _PlayerController is looked up only for the Character owner, and both trigger handlers
		// check the same condition before using it.
		if (BodyOwner == Owner.Character) {
			_PlayerController = GetComponentInParent<PlayerController>();
		}
	}

	void OnTriggerEnter2D(Collider2D coll) {
		string otherTag = coll.tag;
		if (BodyOwner == Owner.Character) {
			if (otherTag == "WallUp") {
				_PlayerController.BlockUp ++;
			}
			else if (otherTag == "WallDown") {
				_PlayerController.BlockDown ++;
			}
			else if (otherTag == "WallLeft") {
				_PlayerController.BlockLeft ++;
			}
			else if (otherTag == "WallRight") {
				_PlayerController.BlockRight ++;
			}
		}
	}

	void OnTriggerExit2D(Collider2D coll) {
		string otherTag = coll.tag;
		if (BodyOwner == Owner.Character) {
			if (otherTag == "WallUp") {
				_PlayerController.BlockUp --;
			}
			else if (otherTag == "WallDown") {
				_PlayerController.BlockDown --;
			}
			else if (otherTag == "WallLeft") {
				_PlayerController.BlockLeft --;
			}
			else if (otherTag == "WallRight") {
				_PlayerController.BlockRight --;
			}
		}
	}
}
