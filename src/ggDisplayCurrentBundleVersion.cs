using UnityEngine;

public class ggDisplayCurrentBundleVersion : MonoBehaviour {
    void Start () {
		//if guiTExt required, it means we use it
		if(guiText==null){
			// With no GUIText, a TextMesh is used; with neither, nothing is shown.
			TextMesh tm = gameObject.GetComponent<TextMesh>();
			if(tm!=null){
				tm.text = "v" + ggCurrentBundleVersion.version;
			}
		}else{
			guiText.text = "Build v" + ggCurrentBundleVersion.version;
			 
		}
    }
}
