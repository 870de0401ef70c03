using UnityEngine;

public class CarMovement : MonoBehaviour
{
    [SerializeField] private Rigidbody sphereRB;
    [SerializeField] private LayerMask groundLayer;

    [SerializeField] private float moveSpeed = 5f;
    [SerializeField] private float SteerSpeed = 5f;

    public bool isGrounded = false;
    float horizontalInput;

    void Start()
    {
        // Detach the sphere so its physics motion is not dragged by this transform, which instead
        // follows the sphere.
        sphereRB.transform.parent = null;
    }

    void Update()
    {
        horizontalInput = Input.GetAxis("Horizontal");
        RaycastHit hit;

        //Get distance from spherere to ground and aligns rotation to match the ground
        transform.position = sphereRB.position;

        // Ray of 0.5 units downward along the car's own up, only against groundLayer.
        isGrounded = Physics.Raycast(transform.position, -transform.up, out hit, 0.5f, groundLayer);

        // Runs even when the ray misses, in which case hit.normal is zero.
        transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;

        if (isGrounded)
        {
            // Tilts the body around Z as a visual lean; actual steering is the sideways force in
            // FixedUpdate.
            transform.Rotate(0f, 0f, 5f * -horizontalInput);
        }
    }

    private void FixedUpdate()
    {
        // Let the sphere roll on the ground, adjust their speed as needed.
        if (isGrounded)
        {
            sphereRB.AddForce(transform.forward * moveSpeed * 10);
        }
        //Give force to fall and bring the sphere under the model when not grounded
        else
        {
            sphereRB.AddForce(transform.forward * moveSpeed * 10);
            // Extra downward push while airborne pulls the sphere back to ground.
            sphereRB.AddForce(transform.up * -80);
        }
        // Sideways force is applied whether or not grounded, so the car can steer in the air.
        sphereRB.AddForce(transform.right * horizontalInput * SteerSpeed * 10);
    }
}
