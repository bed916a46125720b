/*
 * Component with an empty Awake, so attaching it adds no behaviour.
 */
using UnityEngine;

public class eQuestCardSceneLoad : MonoBehaviour {
	void Awake () {
	}
}
