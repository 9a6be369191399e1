// Stand-in for NGUI's UILabel (NGUI can't be had here): a behaviour that holds its text.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}
