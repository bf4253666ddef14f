/*
 * Empty component; its Start and Update have no body.
 */
using UnityEngine;

public class XGSRRankVC : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
