using UnityEngine;
using UnityEngine.UI;

public class HealthScript : MonoBehaviour
{
    public int Health = 100;

    public Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        // The slider range is set from the starting health, so Health must hold its full value
        // before Start.
        slider.maxValue = Health;
    }

    // Update is called once per frame
    void Update()
    {
        if(Health <= 0) {
            // The object is destroyed on the frame after health drops to zero or lower, not inside
            // TakeDamage.
            Destroy(this.gameObject, 0f);
        }
    }

    public void TakeDamage(int amount)
    {
        Health = Health - amount;
        slider.value = Health;
    }
}
