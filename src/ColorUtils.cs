/*
 * Static helper class declaring HexToColor, which accepts four string arguments.
 */
using UnityEngine;

public class ColorUtils {
	public static void HexToColor(string hex1,string hex2,string hex3,string hex4){

	}
}
