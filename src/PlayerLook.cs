/*
 * Mouse-look for the local player: pitch turns the camera mount, yaw turns the whole body, and
 * Escape toggles between locked-cursor look and a free cursor.
 */
using Unity.Netcode;
using UnityEngine;



public class PlayerLook : NetworkBehaviour 
{
    [SerializeField] private Transform camera_location;
    [Header("Look Settings")]
    [SerializeField] private float mouse_sencitivity = 100;
    private float x_rotation = 0.001f;
    [SerializeField] private bool can_look;

    [SerializeField] private Camera playerCamera;

    public override void OnNetworkSpawn()
    {
        base.OnNetworkSpawn();
        // Disabling the component on non-owners stops Update there. Their cameras are also
        // switched off, so only the local player's camera renders.
        enabled = IsOwner;

        if (IsOwner)
        {
            Cursor.lockState = CursorLockMode.Locked;
            can_look = true;
            playerCamera.transform.position = camera_location.position;
        }
        else
        {
            playerCamera.gameObject.SetActive(false);
        }
    }

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Cursor.lockState == CursorLockMode.Locked)
                Cursor.lockState = CursorLockMode.None;

            else if (Cursor.lockState == CursorLockMode.None)
                Cursor.lockState = CursorLockMode.Locked;

            can_look = !can_look;
        }
        if (can_look)
            Look();
    }

    private void Look()
    {
        // Example: a Mouse Y of 0.5 with sensitivity 100 and a timestep of 0.02 gives 1 degree.
        float mouse_x = Input.GetAxis("Mouse X") * mouse_sencitivity * Time.fixedDeltaTime;
        float mouse_y = Input.GetAxis("Mouse Y") * mouse_sencitivity * Time.fixedDeltaTime;

        x_rotation -= mouse_y;
        // Clamping the accumulated pitch to ±90 degrees stops the camera flipping over.
        x_rotation = Mathf.Clamp(x_rotation, -90f, 90f);

        camera_location.transform.localRotation = Quaternion.Euler(x_rotation, 0, 0);
        transform.Rotate(Vector3.up * mouse_x);
    }
}
