/*
 * Each frame turns the object so its forward axis points away from the main camera, keeping the
 * camera's up, and draws debug rays.
 */
using UnityEngine;

public class BillboardEffect : MonoBehaviour
{
    void Update()
    {
        transform.rotation =
            Quaternion.LookRotation(transform.position - Camera.main.transform.position,
                Camera.main.transform.up);
        Debug.DrawRay(transform.position, transform.forward * 10f, Color.red);
        Debug.DrawRay(transform.position, transform.forward * -10f, Color.blue);
    }
}
