/*
 * Draws a 64-pixel styled button below screen centre; clicking it plays this object's audio and
 * loads scene `level`.
 */
using UnityEngine;

public class StartClick : MonoBehaviour
{
	public GUIStyle stylit;
	public int level =1;

	void OnMouseDown(){}

	void OnGUI ()
	{
		// For example, on an 800×600 screen the button's top-left corner is at (367, 442).
		if (GUI.Button (new Rect ( (Screen.width/2) - 33, (Screen.height/2) + 142, 64, 64), GUIContent.none, stylit)) {

			audio.Play();
			Application.LoadLevel (level);

			}
		
		}
}
