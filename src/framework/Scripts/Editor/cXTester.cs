/*
 * Reads the Resources text asset "testasset" and logs each of its lines with an arrow prefix at
 * start-up.
 */
using System.IO;
using UnityEngine;
using Debug = DebugUtility.Debug;

public class cXTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		TextAsset data = Resources.Load("testasset") as TextAsset;
		        if (data==null)
					{ 
						Debug.Log("Data not found");
						return;
					}
		StringReader stringReader = new StringReader(data.text) ;
		if(stringReader == null)
					{
						Debug.Log("Data not readable");
						return;
					}
		
		string line;
		while ((line = stringReader.ReadLine())!=null)
					{
						Debug.Log("-->"+line);
					}

        // Unloading after the loop frees the asset's memory; data.text is not read after this
        // point.
        Resources.UnloadAsset(data);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
