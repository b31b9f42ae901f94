using UnityEngine;

/// <summary>
/// Marks a child of a ScrollMenu; the menu turns actionEnabled off while it scrolls so a drag is
/// not taken for a tap.
/// </summary>
public class ScrollItem : MonoBehaviour {
	public bool actionEnabled = true;
}
