/*
 * Fires a hitscan shot from the camera on left click and tracks a magazine and a reserve, shown in
 * the text tagged DisplayAmmo. Reload moves the counts at once and sets isReloading, which blocks
 * firing until Update has counted reloadTime seconds. A shot that hits an object tagged Enemy
 * damages its HealthScript and makes its EnemyController chase with a fresh timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PistolScript : MonoBehaviour
{
    public int damage = 10;
    public GameObject camera;
    public float delay = 1f;
    public float reloadTime = 1f;
    public int maxCurrentAmmo = 12;
    public int currentAmmo = 10;
    public int storedAmmo = 50; 

    public AudioClip audioShoot;
    public AudioClip audioReload;


    private GameObject particlesObject;
    private AudioSource audioSource;

    private ParticleSystem particles;

    private float delayCounter;
    private float reloadTimeCounter;

    private bool isReloading = false;


    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = audioShoot;
        particlesObject = GameObject.FindGameObjectWithTag("Pistol");
        particles = particlesObject.GetComponent<ParticleSystem>();
        // Starting the cooldown at delay lets the first shot fire once a frame has added time,
        // since firing needs delayCounter strictly above delay.
        delayCounter = delay;
        GameObject displayManager = GameObject.FindGameObjectWithTag("DisplayAmmo");
        displayManager.GetComponent<Text>().text = "Ammo: " + currentAmmo + " / " + storedAmmo;
    }

    // Update is called once per frame
    void Update()
    {

        // A manual reload needs a partly filled magazine. An empty magazine with reserve left
        // reloads automatically on the next frame without a key press.
        if (Input.GetKeyDown("r") && storedAmmo != 0 && currentAmmo != 0 && currentAmmo != maxCurrentAmmo)
        {
            Reload();
        }
        else if (storedAmmo != 0 && currentAmmo == 0)
        {
            Reload();
        }

        if (Input.GetMouseButtonDown(0) && delayCounter > delay && currentAmmo > 0 && !isReloading)
        {
            currentAmmo--;
            GameObject displayManager = GameObject.FindGameObjectWithTag("DisplayAmmo");
            displayManager.GetComponent<Text>().text = "Ammo: " + currentAmmo + " / " + storedAmmo;

            particles.Play();
            audioSource.PlayOneShot(audioShoot, 0.2f);

            delayCounter = 0f;
            RaycastHit hit;

            int layerMask = 1 <<8;

            layerMask = ~layerMask;

            // The ray reaches 1000 units and skips layer 8.
            if(Physics.Raycast(camera.transform.position, camera.transform.TransformDirection(Vector3.forward), out hit, 1000f, layerMask))
            {
                Debug.DrawRay(camera.transform.position, camera.transform.TransformDirection(Vector3.forward) * hit.distance, Color.yellow);
                if(hit.collider.tag == "Enemy")
                {
                    HealthScript healthScript = hit.collider.GetComponent<HealthScript>();
                    EnemyController enemyControllerScript = hit.collider.GetComponent<EnemyController>();
                    healthScript.TakeDamage(damage);
                    // Chasing with a zeroed timer makes the shot enemy follow the player for
                    // StopChaseOnOutOfRangeTime seconds, even from beyond its minDistance.
                    enemyControllerScript.StartChasing();
                    enemyControllerScript.ResetTimer();
                }
            }
        }
        delayCounter += Time.deltaTime;


        if (isReloading)
        {
            reloadTimeCounter += Time.deltaTime;
            if (reloadTimeCounter >= reloadTime)
            {
                isReloading = false;
                reloadTimeCounter = 0f;

                GameObject displayManager = GameObject.FindGameObjectWithTag("DisplayAmmo");
                displayManager.GetComponent<Text>().text = "Ammo: " + currentAmmo + " / " + storedAmmo;
            }
        }
    }

    void Reload()
    {
        // Rounds already in the magazine go back to the reserve before refilling. With
        // maxCurrentAmmo 12: stored 50 and current 10 give 48 and 12; stored 5 and current 8 give
        // 1 and 12; stored 3 and current 4 give 0 and 7.
        if (storedAmmo >= maxCurrentAmmo)
        {
            storedAmmo += currentAmmo;
            storedAmmo -= maxCurrentAmmo;
            currentAmmo = maxCurrentAmmo;
            isReloading = true;
            audioSource.PlayOneShot(audioReload, 0.2f);
        }
        else if (storedAmmo + currentAmmo >= maxCurrentAmmo)
        {
            storedAmmo += currentAmmo;
            currentAmmo = maxCurrentAmmo;
            storedAmmo -= maxCurrentAmmo;
            isReloading = true;
            audioSource.PlayOneShot(audioReload, 0.2f);
        }
        else if (storedAmmo + currentAmmo < maxCurrentAmmo)
        {
            storedAmmo = storedAmmo + currentAmmo;
            currentAmmo = storedAmmo;
            storedAmmo = 0;
            isReloading = true;
            audioSource.PlayOneShot(audioReload, 0.2f);
        }
    }
}
