/*
 * Maps each SurferID to its display name. Any ID not listed, such as None, gives an empty string.
 */
using UnityEngine;

public static class SurferIDExtensions {
	public static string GetSurferName (this SurferID sid) {
		switch (sid) {
		case SurferID.Axle :
			return "Axle";
		case SurferID.Biff :
			return "Biff";
		case SurferID.Sergio :
			return "Sergio";
		case SurferID.Slater :
			return "Slater";
		case SurferID.SurfAce :
			return "Surf  Ace";
		case SurferID.You :
			return "You";
		}
		return string.Empty;
	}
}
