/*
 * Static helper that marks a GameObject and every ancestor up to the root to survive scene loads.
 */
using UnityEngine;

public class AdsUtils {

	private AdsUtils(){}

	public static void DontDestroyOnLoadInHierarchy(GameObject go) {
		while(go != null) {
			GameObject.DontDestroyOnLoad(go);
			// Climbs one parent per pass until the root's null parent ends the loop.
			go = go.transform.parent != null ? go.transform.parent.gameObject : null; 
		}
	}

}
