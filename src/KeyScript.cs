using UnityEngine;

public class KeyScript : MonoBehaviour
{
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
    /// Destroy takes effect at the end of the frame, so further trigger calls in the same step can
    /// add more than one key.
    /// </summary>
    private void OnTriggerStay(Collider col) {
        if(col.gameObject.tag == "Player") {
            col.gameObject.GetComponent<PlayerController>().AddKey();
            Destroy(this.gameObject, 0f);
        }
    }
}
