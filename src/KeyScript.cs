using UnityEngine;

public class KeyScript : MonoBehaviour
{
    private bool isTaken = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Spins 50 degrees a second around world up.
        transform.Rotate(Vector3.up * 50f * Time.deltaTime, Space.World);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so isTaken keeps further trigger calls before
    /// then from adding more than one key.
    /// </summary>
    private void OnTriggerStay(Collider col) {
        if(col.gameObject.tag == "Player" && !isTaken) {
            isTaken = true;
            col.gameObject.GetComponent<PlayerController>().AddKey();
            Destroy(this.gameObject, 0f);
        }
    }
}
