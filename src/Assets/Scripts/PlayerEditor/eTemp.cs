/*
 * A component whose public OnClick does nothing when clicked.
 */
using UnityEngine;

public class eTemp : MonoBehaviour
{
	public void OnClick()
	{
	}
}
