using UnityEngine;
using XLua;

[Hotfix]
public class SpriteButton : MonoBehaviour
{

    /// <summary>
    /// Cached once in Awake.
    /// </summary>
    BoxCollider col;

    // Use this for initialization
    void Awake()
    {
        col = GetComponent<BoxCollider>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
