using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blocks match when zhuanKuaiIndex is equal.
/// </summary>
public class ZhuanKuaiPrefab : MonoBehaviour
{
    public int zhuanKuaiIndex;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
