using UnityEngine;

public class ObjectBounce : MonoBehaviour
{
    public float bounceSpeed = 8f;
    public float bounceAmplitude = 0.05f;
    public float rotationSpeed = 90f;
    private float startHeight;
    private float timeOffset;

    void Start()
    {
        startHeight = transform.localPosition.y;
        // Random phase in 0..2π so several bouncing objects do not rise and fall in step.
        timeOffset = Random.value * Mathf.PI * 2;
    }

    void Update()
    {
        // Calculate new Y position using sine wave
        float newY = startHeight + (Mathf.Sin(Time.time * bounceSpeed + timeOffset) * bounceAmplitude);

        // Update position while maintaining x and z coordinates
        Vector3 newPosition = transform.localPosition;
        // Only Y is overwritten, and it is absolute from startHeight, so the bob never drifts;
        // with amplitude 0.05 it stays within ±0.05.
        newPosition.y = newY;
        transform.localPosition = newPosition;

        // Rotate around Y axis (vertical rotation)
        Vector3 currentRotation = transform.localRotation.eulerAngles;
        // Degrees per second, so 90 gives a quarter turn each second regardless of frame rate.
        currentRotation.y += rotationSpeed * Time.deltaTime;
        transform.localRotation = Quaternion.Euler(currentRotation.x, currentRotation.y, currentRotation.z);
    }
}
