using UnityEngine;

/// <summary>
/// In Awake, passes this GameObject to cShop.OnOpen, as eShopSceneLoad also does.
/// </summary>
public class eShopSceneHelper : MonoBehaviour {

    void Awake()
    {
        cShop.OnOpen(gameObject);
    }
}
