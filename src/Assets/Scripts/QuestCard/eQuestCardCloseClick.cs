/*
 * Enables multi-touch in Start; a click calls cQuestCard.CloseCardGoBackToQuest with false.
 */
using UnityEngine;

public class eQuestCardCloseClick : MonoBehaviour {
	pQuestReferences refs;
	// Use this for initialization
	void Start() {

        Input.multiTouchEnabled = true;
	}
	
	void OnClick () {
        cQuestCard.CloseCardGoBackToQuest(false);
    }
}
