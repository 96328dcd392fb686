using UnityEngine;


/// <summary>
/// Pitch is applied to this transform and yaw to playerBody, so this object should be a child of
/// the body.
/// </summary>
public class MouseLook : MonoBehaviour
{
    public float mouseSensitivity = 100f;

    public Transform playerBody;
    float xRotation = 0f;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        // gets the x and y from the mouse that way the player can look around from a first person perspective
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

        // Subtracted so moving the mouse up tilts the view up; the clamp keeps the pitch between
        // straight up and straight down.
        xRotation -= mouseY;
        xRotation = Mathf.Clamp(xRotation, -90f, 90f); // clamps the x that way it doesnt over rotate 

        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        // Yaw turns the whole body, which is what makes PlayerMovement's forward follow the view.
        playerBody.Rotate(Vector3.up * mouseX);

    }



}
