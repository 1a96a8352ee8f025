/*
 * Declares three named positions, Middle, Bottom and Bottom02, valued 0 to 2.
 */
using UnityEngine;

public enum Position {
	Middle = 0,
	Bottom = 1,
	Bottom02 = 2,
}
