/*
 * Pulses the scale each frame: every axis rises by up to 0.1 from its starting value and falls
 * back, one full cycle every 1.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
public class HouseAdsScaler : MonoBehaviour
{
    Image IMG;
    Transform TR;

    Vector3 ls;

    bool S;

    void Start()
    {
        TR = transform;
        IMG = GetComponent<Image>();
        ls = transform.localScale;
    }

    void Update()
    {
        TR.localScale = new Vector3(Mathf.PingPong(Time.time / 6, 0.1f) + ls.x, Mathf.PingPong(Time.time / 6, 0.1f) + ls.y, Mathf.PingPong(Time.time / 6, 0.1f) + ls.z);
    }
}
