/*
 * Turns device accelerometer tilt into two steering values, xPos and yPos, each aimed at the range
 * -1 to 1. FixedUpdate stores raw acceleration samples in private fields. Update uses those fields
 * only to test for a zero sample. It then reads Input.acceleration again, points this object's
 * forward along it, rotates by a calibration angle, and maps each axis through a deadzone and a
 * maximum. Both methods return early while ControlHandler.tilt_enabled is false. Update overwrites
 * this object's rotation on every frame.
 */
using UnityEngine;

public class TiltQuat : MonoBehaviour {
    [HideInInspector]
    public float xPos;
    [HideInInspector]
    public float yPos;

    public static TiltQuat self;
    public static bool tiltEnabled {
        get { return ControlHandler.tilt_enabled; }
    }

    public float m_calibrationAngle = 40.0f;
    public float m_deadzoneX = 0.14f;
    public float m_deadzoneY = 0.1f;
    public float m_maxX = 0.48f;
    public float m_maxY = 0.8f;
    public bool m_smoothLerp = true;
    public float m_lerpFactor = 2f;
    public bool m_doSinBoost = false;

    public GameObject dbg_OriginalAngle;
    public GameObject dbg_AdjustedAngle;
    public TextMesh dbg_TextMesh;

    private float inputAccelX;
    private float inputAccelY;
    private float inputAccelZ;

    // Use this for initialization
    public void Start() {
        // Only the first instance to start becomes self. A later one only logs an error, and it
        // still runs its own Update.
        if (self == null) {
            self = this;
        } else {
            Debug.LogError("Tilter: Duplicate instance!");
            return;
        }
    }
    // Update is called once per frame
    public void Update() {
        if (!tiltEnabled) { return; }

        // Both outputs stay at zero until FixedUpdate has stored a sample that is not all zero.
        if (inputAccelX == 0.0f && inputAccelY == 0.0f && inputAccelZ == 0.0f) {
            xPos = 0;
            yPos = 0;
            return;
        }

        // Unity reports acceleration in g, so clamping each axis to -1 to 1 caps it at about one
        // g.
        Vector3 raw = new Vector3(Mathf.Clamp(Input.acceleration.x, -1.0f, 1.0f), Mathf.Clamp(Input.acceleration.y, -1.0f, 1.0f), Mathf.Clamp(Input.acceleration.z, -1.0f, 1.0f));

        transform.forward = raw;
        // Rotating by -m_calibrationAngle about local x, 40 degrees by default, measures the
        // vertical reading from that holding angle instead of from flat.
        transform.Rotate(Vector3.right * -m_calibrationAngle); //calibrate.

        Vector3 calibrated = transform.forward;

        const float doMax = 1;

        //start with vertical axis since y is up/down ("y" being into the screen in landscaped mode):
        if (Mathf.Abs(calibrated.y) > m_deadzoneY) {
            // Maps the part of the reading past the deadzone onto 0 to 1. With the defaults 0.1
            // and 0.8, a reading of 0.45 gives (0.45-0.1)/0.7 = 0.5, and anything past 0.8 clamps
            // to 1. The sign is restored afterwards.
            float normalizedVal = (Mathf.Abs(calibrated.y) - m_deadzoneY) / (m_maxY - m_deadzoneY); //re-normalize
            normalizedVal = Mathf.Clamp(normalizedVal, -doMax, doMax);
            normalizedVal *= Mathf.Sign(calibrated.y);
            if (m_doSinBoost) {
                // Sin(v·π/2) keeps 0 and ±1 fixed and raises middle values, so 0.5 becomes about
                // 0.707.
                normalizedVal = Mathf.Sin(normalizedVal * Mathf.PI * 0.5f); //boost curve.
            }
            calibrated.y = normalizedVal;
        }
        else {
            calibrated.y = 0;
        }

        //do horizontal axis:
        if (Mathf.Abs(raw.x) > m_deadzoneX) {
            // This axis uses raw.x, not the calibrated vector, so calibration affects only y. With
            // the defaults 0.14 and 0.48, a raw.x of 0.31 gives 0.17/0.34 = 0.5.
            float normalizedVal = (Mathf.Abs(raw.x) - m_deadzoneX) / (m_maxX - m_deadzoneX);
            normalizedVal = Mathf.Clamp(normalizedVal, -doMax, doMax);
            normalizedVal *= Mathf.Sign(raw.x);
            if (m_doSinBoost) {
                normalizedVal = Mathf.Sin(normalizedVal * Mathf.PI * 0.5f); //boost curve.
            }
            calibrated.x = normalizedVal;
        }
        else {
            calibrated.x = 0;
        }

        if (m_smoothLerp) {
            // Each frame closes deltaTime·m_lerpFactor of the gap. At 60 fps with the factor at 2,
            // that is about 3.3% per frame.
            xPos += (calibrated.x - xPos) * Time.deltaTime * m_lerpFactor;
            yPos += (calibrated.y - yPos) * Time.deltaTime * m_lerpFactor;
        }
        else {
            xPos = calibrated.x;
            yPos = calibrated.y;
        }

        // This constant is true, so the debug block always runs. Each debug output is skipped when
        // its object is unassigned.
        const bool DEBUG_RAW_DATA = true;

        if (DEBUG_RAW_DATA) {
            if (dbg_OriginalAngle != null) {
                dbg_OriginalAngle.transform.eulerAngles = new Vector3(raw.y * 90, raw.x * 90, 0);
            }
            if (dbg_AdjustedAngle != null) {
                dbg_AdjustedAngle.transform.eulerAngles = new Vector3(yPos * 90, xPos * 90, 0);
            }
            if (dbg_TextMesh != null) {
                dbg_TextMesh.text = "vals:\n" +
                                     "raw:  x" + inputAccelX.ToString("#.###") +
                                            "  y" + inputAccelY.ToString("#.###") +
                                            "  z" + inputAccelZ.ToString("#.###") +

                              "\n" +
                              "\n" +
                      "newX" + xPos.ToString("#.###") + "\n" +
                      "oldX" + transform.forward.x.ToString("#.###") +
                              "\n\n" +
                      "newY" + yPos.ToString("#.###") + "\n" +
                      "oldY" + transform.forward.y.ToString("#.###");
            }
        }
    }

    public void FixedUpdate() {
        if (!tiltEnabled) { return; }

        // Stores the latest sample at the physics rate for Update's zero check.
        inputAccelX = Input.acceleration.x;
        inputAccelY = Input.acceleration.y;
        inputAccelZ = Input.acceleration.z;
    }
}
