/*
 * Serializable data for one memento: sprite name, dialogue, jump scare flag and opened state.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Memento {
	[HideInInspector]
	public bool isOpened;
	public string spriteName;
	public bool HasJumpscare;
	public string Dialogue;

}
