using UnityEngine;

public class Rotate : MonoBehaviour {
    private Vector3 angle;

    // Start is called before the first frame update
    void Start() {
        // Keep our own copy of the angles so we never read back Unity's normalised euler values.
        angle = gameObject.transform.eulerAngles;
    }

    // Update is called once per frame
    void Update() {
        // Adds 100 degrees per second about Y, independent of frame rate.
        angle.y += Time.deltaTime * 100;
        gameObject.transform.eulerAngles = angle;
    }
}
