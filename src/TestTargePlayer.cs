/*
 * Debug OnGUI that lists one button per entry in the target's actionList down the right fifth of
 * the screen; pressing button i calls Play(i).
 */
using UnityEngine;

public class TestTargePlayer : MonoBehaviour {
	public eTargetPlayer targer;

	void OnGUI(){
		if(targer != null && targer.actionList.Count > 0){
			for(int i = 0;i < targer.actionList.Count; i++){
				Rect rect = new Rect(Screen.width*0.8f, i* Screen.height*0.05f, Screen.width*0.2f, Screen.height*0.05f);
				if(GUI.Button(rect,"Animation_" + i.ToString())){
					targer.Play(i);
				}
			}
		}
	}
}
