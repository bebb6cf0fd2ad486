/*
 * Names the two world file formats, UTW and BZW.
 */
using UnityEngine;

[System.Serializable]
public enum WorldFormats{
	UTW,
	BZW
}
