/*
 * Debug helpers that log the names of every loaded texture, audio clip or GameObject that
 * Resources.FindObjectsOfTypeAll returns, including inactive ones.
 */
using UnityEngine;

public class Snippets : MonoBehaviour {

void ListLoadedTextures(){
	Object[] textureObjects = Resources.FindObjectsOfTypeAll( typeof(Texture) );
	string output = string.Empty;
	for ( int n = 0; n < textureObjects.Length; n++ ) {
	    // Unnamed objects are skipped, but n still counts them, so the printed numbers have gaps.
	    if ( textureObjects[n].name == string.Empty )
	        continue;
	    
	    output += n.ToString() + ". " + textureObjects[n].name + "\n";  
	    
	    // Logs and clears the buffer at each multiple of 500 to keep single log entries small; n >
	    // 0 avoids flushing at index 0.
	    if ( n > 0 && n % 500 == 0 ) {
	        DebugUtility.Debug.Log(output);
	        output = string.Empty;
	    }
	}
	// Logs whatever remains after the last 500-entry flush.
	DebugUtility.Debug.Log(output);
}

void ListLoadedAudio(){
	
	Object[] audioObjects = Resources.FindObjectsOfTypeAll( typeof(AudioClip) );
	string output = string.Empty;
	for ( int n = 0; n < audioObjects.Length; n++ ) {
	    if ( audioObjects[n].name == string.Empty )
	        continue;
	    output += n.ToString() + ". " + audioObjects[n].name + "\n";    
	}
	DebugUtility.Debug.Log(output);
}

void ListLoadedGameObjects() {
	Object[] gameObjects = Resources.FindObjectsOfTypeAll( typeof(GameObject) );
	string output = string.Empty;
	for ( int n = 0; n < gameObjects.Length; n++ ) {
	    if ( gameObjects[n].name == string.Empty )
	        continue;
	    output += n.ToString() + ". " + gameObjects[n].name + "\n"; 
	}
	
	DebugUtility.Debug.Log(output);
}


}
