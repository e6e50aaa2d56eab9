/*
 * Opens and closes the door when the player presses E within minDistance, turning the object
 * between 0 and 90 degrees of yaw. While requiredKey is true, a press takes one key from the
 * player's PlayerController and opens the door. After that, requiredKey stays false and each press
 * toggles the door based on isTheDoorOpen.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour
{
    public float minDistance = 3f;
    public bool isTheDoorOpen = false;
    public bool requiredKey = true;

    private bool isDoorUnlocked = false;

    private Vector3 currentLocation;

    private GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        // An object tagged Player must exist at start, because Update and RequireKey use it every
        // frame.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        float distance = Vector3.Distance(transform.position, player.transform.position);

        if (minDistance >= distance && Input.GetKeyDown("e") && requiredKey)
        {
            if (requiredKey)
            {
                RequireKey();
            }
            else
            {
                NotRequireKey(isTheDoorOpen);
            }
        }
        else if (minDistance >= distance && Input.GetKeyDown("e") && !requiredKey)
        {
            NotRequireKey(isTheDoorOpen);
        }
    }

    public void UnlockDoor()
    {
        isDoorUnlocked = true;
    }

    public void CloseDoor()
    {
        isTheDoorOpen = false;
        // Time.deltaTime * 10000 is far above 1 at any normal frame rate (for example 0.016 *
        // 10000 = 160), and Slerp clamps its t to 1, so the door snaps to its target in a single
        // call.
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.deltaTime * 10000f);
        Debug.Log("Close");
    }

    public void OpenDoor()
    {
        isTheDoorOpen = true;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 90, 0), Time.deltaTime * 10000f);
        Debug.Log("Open");
    }

    private void RequireKey()
    {
        PlayerController playerScript = player.GetComponent<PlayerController>();

        // With no keys the press does nothing and the door stays locked.
        if (playerScript.keys > 0)
        {
            playerScript.RemoveKey();
            requiredKey = false;
            OpenDoor();
        }
    }

    private void NotRequireKey(bool isDoorOpened)
    {
        if (!isDoorOpened)
        {
            OpenDoor();
        }
        else
        {
            CloseDoor();
        }
    }

    private void RemoveKey()
    {
        PlayerController playerScript = player.GetComponent<PlayerController>();
        playerScript.RemoveKey();
    }
}
