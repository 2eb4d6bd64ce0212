/*
 * Enumerates eight directions going clockwise from TOP, numbered 0 to 7.
 */
using UnityEngine;

namespace User.Audio
{
	public enum Direction
	{
		TOP,
		TOPRIGHT,
		RIGHT,
		BOTTOMRIGHT,
		BOTTOM,
		BOTTOMLEFT,
		LEFT,
		TOPLEFT
	}
}
