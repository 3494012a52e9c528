/*
 * Rotates this object every frame to match the assigned camera's rotation, so it always faces
 * along the camera's view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;

    void Update()
    {
        // 항상 앞을 바라보도록 함
        transform.LookAt(    transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
    }
}
