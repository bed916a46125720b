using UnityEngine;

// the scene objects common to the screens
public class pUICommonReferences : MonoBehaviour
{
}
