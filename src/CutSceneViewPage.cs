/*
 * A view page whose Start and Update hooks are empty, so it adds no behaviour beyond BaseViewPage.
 */
using UnityEngine;

public class CutSceneViewPage : BaseViewPage {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
