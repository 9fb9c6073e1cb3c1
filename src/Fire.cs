/*
 * Switches its GameObject off once FixedUpdate has run 125 times.
 */
using UnityEngine;

public class Fire : MonoBehaviour {
	
	int fixedFrameCount = 0;
	
	
	void FixedUpdate() {
		fixedFrameCount ++;
		if(fixedFrameCount > 124.816) {
			gameObject.SetActive(false);
		}
	}
}
