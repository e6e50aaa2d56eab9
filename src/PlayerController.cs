/*
 * Drives a Rigidbody first-person player: Update reads input and ground state into flags, and
 * FixedUpdate acts on them by moving, jumping, crouching and turning. The ground check is a 1-unit
 * downward ray that also sets drag to 5 on the ground and 0 in the air. Keys picked up or spent
 * are counted in keys and shown in the text tagged DisplayKeys, and holding L reloads the active
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float sensitivity = 2f;
    public float jumpSpeed = 120f;
    public float crouchSpeed = 400;
    public bool isPlayerOnGround = true;
    private bool isCrouchingOver = true;
    public float keys;
    public bool isPlayerMoving;
    private Rigidbody playerRB;
    private bool isJumping = false;
    private bool isCrouching = false;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        playerRB = this.GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {

        float straMovement = Input.GetAxis("Horizontal");
        float verMovement = Input.GetAxis("Vertical");

        if(verMovement != 0 || straMovement != 0)
        {
            StartPlayerMove();
        }

        if(straMovement == 0 && verMovement == 0)
        {
            StopPlayerMove();
        }
        
        RaycastHit hit;

        int layerMask = 1 << 8;

        layerMask = ~layerMask;


        if(Input.GetKey("l"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        // Detecao de chao
        if (Physics.Raycast(transform.position, transform.TransformDirection(-Vector3.up), out hit, 1f, layerMask))
        {
            playerRB.drag = 5f;
            isPlayerOnGround = true;
            isJumping = false;
        }
        else
        {
            playerRB.drag = 0f;
        }

        // A second ray makes the jump also need the surface below to be tagged Ground. The flag
        // set here is consumed by Jump in FixedUpdate.
        if (Input.GetKey(KeyCode.Space) && isPlayerOnGround && Physics.Raycast(transform.position, transform.TransformDirection(-Vector3.up), out hit, 1f, layerMask) && hit.collider.tag == "Ground")
        {
            isJumping = true;
        }

        // While crouched, Crouch runs every frame here, so standing up is checked even when
        // FixedUpdate's shift-and-ground condition no longer holds.
        if(!isCrouchingOver)
        {
            Crouch();
        }
    }

    private void FixedUpdate() {

        if (Input.GetKey(KeyCode.LeftShift) && isPlayerOnGround)
        {
            Crouch();
        }

        if (isPlayerMoving)
        {
            MovePlayer();
        }

        if (isJumping)
        {
            Jump();
        }

        MoveMouse();
    }

    public void AddKey() 
    {
        keys++;
        Text displayKeys = GameObject.FindGameObjectWithTag("DisplayKeys").GetComponent<Text>();
        displayKeys.text = "Keys: " + keys;
    }

    public void RemoveKey()
    {
        keys -= 1;
        Text displayKeys = GameObject.FindGameObjectWithTag("DisplayKeys").GetComponent<Text>();
        displayKeys.text = "Keys: " + keys;
    }

    private void MovePlayer()
    {
        
        Vector3 movement = new Vector3();

        if (Input.GetAxis("Horizontal") != 0)
        {
            movement = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, 0));

            // MovePosition takes effect in the physics step, so the forward move below adds to this
            // one and replaces it; only X and Z change so gravity keeps control of height.
            playerRB.MovePosition(new Vector3(playerRB.position.x + movement.x*moveSpeed*Time.deltaTime, playerRB.position.y, playerRB.position.z + movement.z*moveSpeed*Time.deltaTime));
        }
        if (Input.GetAxis("Vertical") != 0)
        {

    
            // Adding to the sideways vector makes this second MovePosition carry both axes, so
            // with both at 1 the speed is about 1.41 times moveSpeed.
            movement += transform.TransformDirection(new Vector3(0, 0, Input.GetAxis("Vertical")));

            playerRB.MovePosition(new Vector3(playerRB.position.x + movement.x*moveSpeed*Time.deltaTime, playerRB.position.y, playerRB.position.z + movement.z*moveSpeed*Time.deltaTime));
        }
    }

    private void Jump()
    {
        playerRB.AddForce(0f, jumpSpeed, 0f, ForceMode.Impulse);
        // Clearing the flag makes the impulse apply once, and the next Update sets
        // isPlayerOnGround again if the downward ray still hits.
        isPlayerOnGround = false;
        isJumping = false;
    }

    private void MoveMouse()
    {
        // Only yaw is applied to the body.
        playerRB.rotation = Quaternion.Euler(playerRB.rotation.eulerAngles + new Vector3(0f, sensitivity * Input.GetAxis("Mouse X"), 0));
    }

    private void StopPlayerMove()
    {
        isPlayerMoving = false;
    }

    private void StartPlayerMove()
    {
        isPlayerMoving = true;
    }

    private void Crouch()
    {
        // Crouching starts only while shift is held, Vertical is above zero and the player is
        // standing. It lowers the Y scale by 0.5 and quarters jumpSpeed, for example from 120 to
        // 30.
        if (Input.GetAxis("Vertical") > 0 && !isCrouching && isCrouchingOver)
        {
            transform.localScale -= new Vector3(0f, 0.5f, 0f);
            isCrouching = true;
            isCrouchingOver = false;
            jumpSpeed = jumpSpeed / 4;
        }
        // Standing needs shift released and no hit from IsCeilingAbove. It restores the scale and
        // multiplies jumpSpeed by 4, so 30 returns to 120.
        if (!isCrouchingOver && isCrouching && !Input.GetKey(KeyCode.LeftShift) && !IsCeilingAbove(this.gameObject))
        {
            transform.localScale += new Vector3(0f, 0.5f, 0);
            isCrouchingOver = true;
            isCrouching = false;
            jumpSpeed = jumpSpeed * 4;
        }
    }

    private bool IsCeilingAbove(GameObject obj)
    {
        var r = obj.GetComponent<CapsuleCollider>();
        var arrayPosition = new Vector3[8];
        // The local point is twice the collider's center: for a center of (0, 0.5, 0), the ray
        // starts at local (0, 1, 0) and tests 2 units upward against every layer.
        arrayPosition[0] = obj.transform.TransformPoint(r.center + new Vector3(r.center.x, r.center.y, r.center.z));

        if (Physics.Raycast(arrayPosition[0], transform.up, 2f, ~0))
        {
            Debug.Log("Inside " + 0);
            return true;
        }

        return false;
    }
}
