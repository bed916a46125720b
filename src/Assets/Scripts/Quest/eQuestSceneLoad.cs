/*
 * Calls cQuest.OnOpen from Awake, before any Start runs.
 */
using UnityEngine;

public class eQuestSceneLoad : MonoBehaviour
{
	void Awake()
	{
		cQuest.OnOpen();
	}
}
