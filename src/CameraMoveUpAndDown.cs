using UnityEngine;

public class CameraMoveUpAndDown : MonoBehaviour
{

    public float sensitivity = 50f;
    Quaternion cameraRotation;

    // Start is called before the first frame update
    void Start()
    {
        cameraRotation = transform.localRotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse Y is subtracted so that moving the mouse up tilts the view up, scaled by
        // sensitivity.
        cameraRotation.x += Input.GetAxis("Mouse Y") * sensitivity * -1;

        // Keeps the pitch within -90 to 90 so the view can't flip over the top.
        cameraRotation.x = Mathf.Clamp(cameraRotation.x, -90, 90);

        transform.localRotation = Quaternion.Euler(cameraRotation.x, cameraRotation.y, cameraRotation.z);
    }
}
